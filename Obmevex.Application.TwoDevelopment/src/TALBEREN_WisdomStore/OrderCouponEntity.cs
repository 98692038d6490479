/*
 * Maps one Store_OrderCoupon row, which pairs an order id with a coupon id, and prepares it for
 * saving. Create assigns a new GUID key and the creation time, while Modify only reapplies an
 * existing key.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using SqlSugar;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 日 期：2023-09-27 16:40
    /// 描 述：实体类
    /// </summary>
    [Table("Store_OrderCoupon")]
    public class OrderCouponEntity 
    {
        #region 属性成员

        [Column("ORDERCOUPONID")]
        public string OrderCouponId { get; set; }
        [Column("ORDERID")]
        public string OrderId { get; set; }
        [Column("COUPONID")]
        public string CouponId { get; set; }
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        [Column("CREATEUSERID")]
        public string CreateUserId { get; set; }
        [Column("CREATEUSERNAME")]
        public string CreateUserName { get; set; }
        #endregion

        #region 扩展操作
        /// <summary>
        /// 新建前调用的方法
        /// </summary>
        public void Create()
        {
            this.OrderCouponId = Guid.NewGuid().ToString();
            // CreateDate is local server time. CreateUserId and CreateUserName are not filled here
            // and stay null unless the caller sets them.
            this.CreateDate = DateTime.Now;
        }
        /// <summary>
        /// 修改前的赋值方法
        /// </summary>
        public void Modify(string keyValue)
        {
            this.OrderCouponId = keyValue;
        }
        #endregion
    }
}
