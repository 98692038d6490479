using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 表 Store_SkinParamSetting 的一行
    /// </summary>
    [Table("Store_SkinParamSetting")]
    public class SkinParamSettingEntity
    {
        public string SkinParamSettingId { get; set; }
        public string StoreCustomerId { get; set; }
        public string APPSkinStyleId { get; set; }
    }
}
