/*
 * Maps one row of Store_Coupon, a coupon held by a ConsumerMainId and tied to a CouponConfigId and
 * a CouponLogId. Create stamps a new GUID key and CreateDate before an insert. Modify sets the key
 * from keyValue and stamps ModifyDate before an update.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 表 Store_Coupon 的一行
    /// </summary>
    [Table("Store_Coupon")]
    public class CouponEntity
    {
        public string CouponId { get; set; }
        public string ConsumerMainId { get; set; }
        public string CouponConfigId { get; set; }
        public string CouponLogId { get; set; }
        public int? DiscountType { get; set; }
        public string CouponNo { get; set; }
        /// <summary>
        /// Amount is an int? and DiscountType is an int?, and neither helper sets or checks them.
        /// </summary>
        public int? Amount { get; set; }
        public int? Status { get; set; }
        public int? UseMark { get; set; }
        public int? EnabledMark { get; set; }
        public int? DeleteMark { get; set; }
        public int? ExpirationMark { get; set; }
        public DateTime? ExpirationDate { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateUserName { get; set; }
        public DateTime? ModifyDate { get; set; }

        /// <summary>
        /// 新增前调用：生成主键
        /// </summary>
        public void Create()
        {
            this.CouponId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
        }

        /// <summary>
        /// 修改前调用：主键取 keyValue
        /// </summary>
        public void Modify(string keyValue)
        {
            // The key comes from the caller, so whatever CouponId the object held before is
            // replaced by keyValue. CreateDate and the other fields keep their current values.
            this.CouponId = keyValue;
            this.ModifyDate = DateTime.Now;
        }
    }
}
