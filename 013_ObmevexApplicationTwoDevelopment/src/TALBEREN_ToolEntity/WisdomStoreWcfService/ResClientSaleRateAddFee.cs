using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ResClientSaleRateAddFee
    /// </summary>
    public class ResClientSaleRateAddFee
    {
        public string SaleRateAddFeeId { get; set; }
        public string SaleRateId { get; set; }
        public string ProcessFeeName { get; set; }
        public string ProcessFeeStart { get; set; }
        public string ProcessFeeEnd { get; set; }
        public decimal? ProcessFee { get; set; }
        public int? EnabledMark { get; set; }
    }
}
