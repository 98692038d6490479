/*
 * Maps one row of the Store_CouponMain table to properties whose column names come from
 * attributes, with two helpers that stamp key and audit fields before a write. Create suits a new
 * row and Modify an existing one; neither sets the user id or user name fields, so callers fill
 * those themselves.
 */
using System;
using Obmevex.Util;
using Dapper;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    [Table("Store_CouponMain")]
    public class CouponMainEntity
    {
        #region 属性 
        [Column("COUPONMAINID")]
        public string CouponMainId { get; set; }
        [Column("CUSTOMERID")]
        public string CustomerId { get; set; }
        [Column("COUPONKEY")]
        public string CouponKey { get; set; }
        [Column("COUPONNAME")]
        public string CouponName { get; set; }
        [Column("DISCOUNTTYPE")]
        public int? DiscountType { get; set; }
        [Column("ISLIMIT")]
        public int? IsLimit { get; set; }
        [Column("PRIORITYLEVEL")]
        public int? PriorityLevel { get; set; }
        [Column("STACKABLE")]
        public int? Stackable { get; set; }
        [Column("TOTALQUANTITY")]
        public int? TotalQuantity { get; set; }
        [Column("TOTALAMOUNT")]
        public int? TotalAmount { get; set; }
        /// <summary>
        /// DateMark is the one non-nullable int here, so an entity built in code without setting it
        /// carries 0 rather than null.
        /// </summary>
        [Column("DATEMARK")]
        public int DateMark { get; set; }
        [Column("VALIDFROM")]
        public DateTime? ValidFrom { get; set; }
        [Column("VALIDTO")]
        public DateTime? ValidTo { get; set; }
        [Column("VALIDDAY")]
        public int? ValidDay { get; set; }
        [Column("CONDITIONJSON")]
        public string ConditionJson { get; set; }
        [Column("SORTCODE")]
        public int? SortCode { get; set; }
        [Column("REMARK")]
        public string Remark { get; set; }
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
        [Column("MODIFYDATE")]
        public DateTime? ModifyDate { get; set; }
        [Column("MODIFYUSERID")]
        public string ModifyUserId { get; set; }
        [Column("MODIFYUSERNAME")]
        public string ModifyUserName { get; set; }
        #endregion

        #region 初始化
        /// <summary>
        /// Makes a fresh random GUID string the key, so calling it on an entity that already has an
        /// id replaces that id; it also enables the row, clears the delete flag and gives it sort
        /// code 99.
        /// </summary>
        public void Create()
        {
            this.CouponMainId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
            this.EnabledMark = 1;
            this.DeleteMark = 0;
            this.SortCode = 99;
        }

        /// <summary>
        /// Overwrites the key with keyValue so the update targets that row, whatever id the entity
        /// held before.
        /// </summary>
        public void Modify(string keyValue)
        {
            this.CouponMainId = keyValue;
            this.ModifyDate = DateTime.Now;
        }
        #endregion
    }
}
