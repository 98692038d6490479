/*
 * Maps one row of the lr_crm_invoice table through the Table and Key attributes, one property per
 * column of the same name; the int and date columns are nullable, so a row may leave them empty.
 */
using cd.dapper.extension;
using System;

namespace obmevex.iappdev
{
    /// <summary>
    /// 开票信息
    /// </summary>
    [Table("lr_crm_invoice")]
    public class Lr_crm_invoiceEntity
    {
        [Key]
        public string F_InvoiceId { get; set; }
        /// <summary>
        /// The customer's id, code and name are all stored on the invoice row, so the code and name
        /// are read without looking up the customer.
        /// </summary>
        public string F_CustomerId { get; set; }
        public string F_CustomerCode { get; set; }
        public string F_CustomerName { get; set; }
        public string F_InvoiceContent { get; set; }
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
