using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ResClientSaleRate
    /// </summary>
    public class ResClientSaleRate
    {
        public string SaleRateId { get; set; }
        public string StoreCustomerId { get; set; }
        public string GoldTypeFeeId { get; set; }
        public string CategoryId { get; set; }
        public string SaleRateType { get; set; }
        public string UnitGoldPriceMode { get; set; }
        public decimal? UnitGoldPrice { get; set; }
        public decimal? UnitFee { get; set; }
        public decimal? UnitAddFee { get; set; }
        public int? UnitAddFeeListMark { get; set; }
        public decimal? UnitRate { get; set; }
        public string UnitExpandA { get; set; }
        public string UnitExpandB { get; set; }
        public string RebateA { get; set; }
        public string RebateB { get; set; }
        public string RebateC { get; set; }
        public int? EnabledMark { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? ModifyDate { get; set; }
    }
}
