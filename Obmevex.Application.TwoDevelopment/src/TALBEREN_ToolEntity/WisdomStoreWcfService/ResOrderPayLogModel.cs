/*
 * Holds one payment-log row for an order as settable properties with no logic. Amount is a
 * nullable int while PayAmount is a nullable decimal, so the two are not interchangeable, and a
 * fractional value only fits in PayAmount.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// StoreConsumerPayLogService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class ResOrderPayLogModel
    {
        public string PayLogId { get; set; }
        public string PayLogNo { get; set; }
        public string CustomerId { get; set; }
        public string OrderId { get; set; }
        public string OrderNo { get; set; }
        public int? Amount { get; set; }
        public decimal? PayAmount { get; set; }
        public int? PayMark { get; set; }
        public int? EnabledMark { get; set; }
        public int? PaymentState { get; set; }
        public string PaymentMode { get; set; }
        public DateTime? PaymentDate { get; set; }
        public string PaymentNo { get; set; }
        public DateTime? CreateDate { get; set; }
        public string rw { get; set; }
    }
}
