/*
 * Maps one row of the lr_crm_order table through the Table and Key attributes, one property per
 * column of the same name; every number, amount and date is nullable, so a column left unset reads
 * back as null.
 */
using cd.dapper.extension;
using System;

namespace obmevex.iappdev
{
    /// <summary>
    /// 订单
    /// </summary>
    [Table("lr_crm_order")]
    public class Lr_crm_orderEntity
    {
        /// <summary>
        /// Lr_crm_orderproductEntity rows point back to this key through their own F_OrderId.
        /// </summary>
        [Key]
        public string F_OrderId { get; set; }
        public string F_CustomerId { get; set; }
        public string F_SellerId { get; set; }
        public DateTime? F_OrderDate { get; set; }
        public string F_OrderCode { get; set; }
        /// <summary>
        /// Money columns are decimal?, so amounts keep exact decimal places rather than
        /// floating-point rounding.
        /// </summary>
        public decimal? F_DiscountSum { get; set; }
        public decimal? F_Accounts { get; set; }
        public decimal? F_ReceivedAmount { get; set; }
        public DateTime? F_PaymentDate { get; set; }
        public string F_PaymentMode { get; set; }
        public int? F_PaymentState { get; set; }
        public decimal? F_SaleCost { get; set; }
        public string F_AbstractInfo { get; set; }
        public string F_ContractCode { get; set; }
        public string F_ContractFile { get; set; }
        public int? F_SortCode { get; set; }
        public int? F_DeleteMark { get; set; }
        public int? F_EnabledMark { get; set; }
        public string F_Description { get; set; }
        public DateTime? F_CreateDate { get; set; }
        public string F_CreateUserId { get; set; }
        public string F_CreateUserName { get; set; }
        public DateTime? F_ModifyDate { get; set; }
        public string F_ModifyUserId { get; set; }
        public string F_ModifyUserName { get; set; }
    }
}
