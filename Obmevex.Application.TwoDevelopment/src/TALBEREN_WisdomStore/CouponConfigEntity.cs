/*
 * Maps one row of the Store_CouponConfig table. A row ties a coupon role id and a coupon main id
 * to an amount, a quantity, a minimum condition amount and a discount type. Create fills in the
 * key with a new GUID and stamps the local creation time, EnabledMark 1, DeleteMark 0 and SortCode
 * 99. Modify only sets the key to the value it is given.
 */
using System;
using Obmevex.DataBase.Repository;
using System.ComponentModel.DataAnnotations.Schema;
namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{ 
    [Table("Store_CouponConfig")]
    public class CouponConfigEntity 
    { 
        #region 实体成员

        [Column("COUPONCONFIGID")] 
        public string CouponConfigId { get; set; }


        [Column("COUPONROLEID")] 
        public string CouponRoleId { get; set; }


        [Column("COUPONMAINID")] 
        public string CouponMainId { get; set; }


        [Column("AMOUNT")] 
        public int? Amount { get; set; }


        [Column("QUANTITY")] 
        public int? Quantity { get; set; }
        /// <summary>
        /// Held as int?, like Amount, so this property cannot carry a fractional amount.
        /// </summary>
        [Column("CONDITIONMINAMOUNT")]
        public int? ConditionMinAmount { get; set; }


        /// <summary>
        /// 优惠券的折扣类型 0为无折扣/1为满减/2为满折/
        /// </summary>
        /// <returns></returns>
        [Column("DISCOUNTTYPE")] 
        public int? DiscountType { get; set; }


        [Column("SORTCODE")] 
        public int? SortCode { get; set; }


        [Column("ENABLEDMARK")] 
        public int? EnabledMark { get; set; }


        [Column("DELETEMARK")] 
        public int? DeleteMark { get; set; }


        [Column("CREATEDATE")] 
        public DateTime? CreateDate { get; set; }


        [Column("CREATEUSERID")] 
        public string CreateUserId { get; set; }


        [Column("CREATEUSERNAME")] 
        public string CreateUserName { get; set; }


        #endregion
        
        #region 扩展操作
        /// <summary>
        ///  创建
        /// </summary>
        public void Create()
        {
            this.CouponConfigId = Guid.NewGuid().ToString(); 
            this.CreateDate = DateTime.Now;
            // Unlike ActivityCenterEntity.Create, this also marks a new row as enabled with
            // EnabledMark 1.
            this.EnabledMark = 1;
            this.DeleteMark = 0;
            this.SortCode = 99;
        }
        /// <summary>
        ///  修改
        /// </summary>
        public void Modify(string keyValue)
        { 
            // Only the key changes, so an update writes every other property exactly as the caller
            // left it.
            this.CouponConfigId = keyValue;
        }
        #endregion
    }
}
