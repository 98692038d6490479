/*
 * Holds one client add-price row with its pricing, gold-price unit, work-fee and audit fields.
 * Most value types are nullable. WorkFeeCategory and CustomMark are plain ints, so they read 0
 * when unset.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// StoreClientAddPriceService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class ResClientAddPriceEntity
    {
        public string ClientAddPriceId { get; set; }
        public string CustomerId { get; set; }
        public string PriceAddId { get; set; }
        public int? CategoryId { get; set; }
        public string PriceAddName { get; set; }
        public int? AddPriceModel { get; set; }
        public int? AddPriceCategory { get; set; }
        public decimal? AddPriceValue { get; set; }
        public int? AddPriceRuleMark { get; set; }
        public int? AddPriceRuleValue { get; set; }
        public int? GoldPriceCategory { get; set; }
        /// <summary>
        /// GoldPriceUnitA and GoldPriceUnitB are both nullable decimals. GoldPriceCategory is the
        /// int next to them in the row.
        /// </summary>
        public decimal? GoldPriceUnitA { get; set; }
        public decimal? GoldPriceUnitB { get; set; }
        public int? BatchMark { get; set; }
        public int? SortCode { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateUserName { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string ModifyUserId { get; set; }
        public string ModifyUserName { get; set; }
        public decimal? GroupGoldWeight { get; set; }
        public decimal? AccessoryAddPrice { get; set; }
        /// <summary>
        /// This is non-nullable, unlike the other ints, so a null column cannot be held here and an
        /// unset value is 0.
        /// </summary>
        public int WorkFeeCategory { get; set; }
        public decimal? AddWorkFeeValue { get; set; }
        /// <summary>
        /// This is a plain int like WorkFeeCategory, so 0 is indistinguishable from unset.
        /// </summary>
        public int CustomMark { get; set; }
    }
}
