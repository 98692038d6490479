/*
 * Holds one processing-fee band attached to a sale rate through SaleRateId. It has no logic.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ClientSaleRateAddFeeEntity 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class ResClientSaleRateAddFee
    {
        public string SaleRateAddFeeId { get; set; }
        public string SaleRateId { get; set; }
        public string ProcessFeeName { get; set; }
        /// <summary>
        /// The start and end bounds are both nullable decimals. Band matching happens outside this
        /// class.
        /// </summary>
        public decimal? ProcessFeeStart { get; set; }
        public decimal? ProcessFeeEnd { get; set; }
        public decimal? ProcessFee { get; set; }
        public int? EnabledMark { get; set; }
    }
}
