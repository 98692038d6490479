/*
 * Holds one sub add-price row tied to a parent by PriceAddId, with a search band, value and flags.
 * It has no behaviour.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// StoreCommonPriceSonAddService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class ResCommonPriceSonAddEntity
    {
        public string PriceSonAddId { get; set; }
        public string PriceAddId { get; set; }
        public string PriceSonAddEnCode { get; set; }
        public string PriceSonAddName { get; set; }
        public int? AddPriceCategory { get; set; }
        /// <summary>
        /// Both bounds are nullable decimals. Comparison against them happens wherever the row is
        /// used.
        /// </summary>
        public decimal? StartSearch { get; set; }
        public decimal? EndSearch { get; set; }
        public decimal? AddPriceValue { get; set; }
        public string Note { get; set; }
        /// <summary>
        /// This member is spelled EnableMark, as in ResClientAddPriceBatchEntity, not EnabledMark.
        /// </summary>
        public int? EnableMark { get; set; }
        public int? DeleteMark { get; set; }
        public int? SortCode { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? ModifyDate { get; set; }
    }
}
