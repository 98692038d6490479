/*
 * Maps one Store_CommonAPPSkin row describing a skin's name, logo, colors and font, plus marks and
 * audit fields. Create and Modify stamp the key and a timestamp before an insert or update. Create
 * makes a new GUID string and sets CreateDate. Modify takes the key from keyValue and sets only
 * ModifyDate.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 表 Store_CommonAPPSkin 的一行
    /// </summary>
    [Table("Store_CommonAPPSkin")]
    public class CommonAPPSkinEntity
    {
        public string APPSkinId { get; set; }
        public int? CategoryId { get; set; }
        public int? UseMode { get; set; }
        public string SkinName { get; set; }
        public string SkinLogoUrl { get; set; }
        public string GlobalColor { get; set; }
        public string GlobalBackground { get; set; }
        public string FontName { get; set; }
        /// <summary>
        /// FontSize is a nullable int, and no range is enforced here.
        /// </summary>
        public int? FontSize { get; set; }
        public string FontColor { get; set; }
        public string Note { get; set; }
        public string Tag { get; set; }
        public int? SystemMark { get; set; }
        public int? EnabledMark { get; set; }
        public int? DeleteMark { get; set; }
        public int? SortCode { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateUserName { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string ModifyUserId { get; set; }
        public string ModifyUserName { get; set; }

        /// <summary>
        /// 新增前调用：生成主键
        /// </summary>
        public void Create()
        {
            this.APPSkinId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
        }

        /// <summary>
        /// 修改前调用：主键取 keyValue
        /// </summary>
        public void Modify(string keyValue)
        {
            // An empty or null keyValue is stored as given, because Modify does not check it.
            this.APPSkinId = keyValue;
            this.ModifyDate = DateTime.Now;
        }
    }
}
