/*
 * Maps one row of Store_SpecialMain, a special page for a CustomerId. It holds a title, a cover, a
 * chosen style, share text, a StartDate-to-EndDate window and status marks. Create stamps a GUID
 * key and CreateDate before an insert, and Modify sets the key and ModifyDate before an update.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 表 Store_SpecialMain 的一行
    /// </summary>
    [Table("Store_SpecialMain")]
    public class SpecialMainEntity
    {
        public string SpecialMainId { get; set; }
        public string CustomerId { get; set; }
        public string Title { get; set; }
        public string SubTitle { get; set; }
        public string CoverPicture { get; set; }
        public int? CategoryId { get; set; }
        public string StyleMainId { get; set; }
        /// <summary>
        /// StyleExtendJson is stored as a plain string, and nothing here parses it or checks that
        /// it is valid JSON.
        /// </summary>
        public string StyleExtendJson { get; set; }
        public string ShareLogo { get; set; }
        public string ShareTitle { get; set; }
        public string ShareDescription { get; set; }
        /// <summary>
        /// StartDate and EndDate are both nullable, and nothing in this class checks that StartDate
        /// comes before EndDate.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public int? EnabledMark { get; set; }
        public int? DeleteMark { get; set; }
        public int? SortCode { get; set; }
        public int? ProductEditMark { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateUserName { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string ModifyUserId { get; set; }
        public string ModifyUserName { get; set; }
        /// <summary>
        /// ActivityType is a string while DiscountType is an int?, the same type as DiscountType on
        /// CouponEntity.
        /// </summary>
        public string ActivityType { get; set; }
        public int? DiscountType { get; set; }

        /// <summary>
        /// 新增前调用：生成主键
        /// </summary>
        public void Create()
        {
            this.SpecialMainId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
        }

        /// <summary>
        /// 修改前调用：主键取 keyValue
        /// </summary>
        public void Modify(string keyValue)
        {
            this.SpecialMainId = keyValue;
            this.ModifyDate = DateTime.Now;
        }
    }
}
