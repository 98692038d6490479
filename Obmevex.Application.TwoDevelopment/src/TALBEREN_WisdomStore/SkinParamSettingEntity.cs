using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 表 Store_SkinParamSetting 的一行
    /// </summary>
    public class SkinParamSettingEntity
    {
    }
}
