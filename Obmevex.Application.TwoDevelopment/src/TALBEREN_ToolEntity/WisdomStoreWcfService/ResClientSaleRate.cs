/*
 * Holds one client sale-rate row of per-unit gold price, fees, rate, expansion values and three
 * rebates. Every value-type member is nullable, so callers must supply their own default before
 * calculating.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// StoreClientSaleRateService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class ResClientSaleRate
    {
        public string SaleRateId { get; set; }
        public string StoreCustomerId { get; set; }
        public string GoldTypeFeeId { get; set; }
        public int? CategoryId { get; set; }
        public int? SaleRateType { get; set; }
        /// <summary>
        /// The nullable mode int sits beside the nullable UnitGoldPrice decimal. Which one applies
        /// is decided by the reading code.
        /// </summary>
        public int? UnitGoldPriceMode { get; set; }
        public decimal? UnitGoldPrice { get; set; }
        public decimal? UnitFee { get; set; }
        public decimal? UnitAddFee { get; set; }
        /// <summary>
        /// This int flag accompanies UnitAddFee. The related per-range fees appear as separate rows
        /// sharing the same SaleRateId.
        /// </summary>
        public int? UnitAddFeeListMark { get; set; }
        public decimal? UnitRate { get; set; }
        public decimal? UnitExpandA { get; set; }
        public decimal? UnitExpandB { get; set; }
        /// <summary>
        /// RebateA, RebateB and RebateC are three independent nullable decimals.
        /// </summary>
        public decimal? RebateA { get; set; }
        public decimal? RebateB { get; set; }
        public decimal? RebateC { get; set; }
        public int? EnabledMark { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? ModifyDate { get; set; }
    }
}
