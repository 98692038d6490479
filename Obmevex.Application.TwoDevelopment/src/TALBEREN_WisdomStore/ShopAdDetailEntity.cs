/*
 * Maps one row of Store_ShopAdDetail, an ad item under a ShopAdCategoryId with titles, picture
 * URLs, content, counters and audit fields. Create stamps a GUID key and CreateDate before an
 * insert. Modify sets the key from keyValue and stamps ModifyDate before an update.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 表 Store_ShopAdDetail 的一行
    /// </summary>
    [Table("Store_ShopAdDetail")]
    public class ShopAdDetailEntity
    {
        public string ShopAdDetailId { get; set; }
        public string ShopAdCategoryId { get; set; }
        public string Title { get; set; }
        public string SubTitle { get; set; }
        public int? Category { get; set; }
        public string CoverPictureUrl { get; set; }
        public string OriginalPictureUrl { get; set; }
        public string Content { get; set; }
        /// <summary>
        /// VP, IP, Likes and Shares are int? counters. A new object starts with them null, not 0,
        /// and neither helper sets or increments them.
        /// </summary>
        public int? VP { get; set; }
        public int? IP { get; set; }
        public int? Likes { get; set; }
        public int? Shares { get; set; }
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
            this.ShopAdDetailId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
        }

        /// <summary>
        /// 修改前调用：主键取 keyValue
        /// </summary>
        public void Modify(string keyValue)
        {
            // Only the key and ModifyDate change, so the counters and content go with whatever
            // values the object holds.
            this.ShopAdDetailId = keyValue;
            this.ModifyDate = DateTime.Now;
        }
    }
}
