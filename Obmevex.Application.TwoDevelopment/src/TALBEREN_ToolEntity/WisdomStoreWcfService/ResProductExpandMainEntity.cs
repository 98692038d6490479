/*
 * Carries one product row together with the names of its category, gold type, classification and
 * price mechanism, and has no behavior. Each lookup appears as an id plus a name. CategoryId is a
 * nullable int while the other ids are strings, so comparisons must use the matching type.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// StoreProductExpandMainService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class ResProductExpandMainEntity
    {
        public string ProductExpandMainId { get; set; }
        public string SupplierId { get; set; }
        public string ProductId { get; set; }
        public string PriceAddId { get; set; }
        public string GoodsNo { get; set; }
        public string InternalGoodsNo { get; set; }
        public string Title { get; set; }
        public string ZhaiYao { get; set; }
        public string Content { get; set; }
        public string CoverPicture { get; set; }
        public string VideoUrl { get; set; }
        public int? CategoryId { get; set; }
        public string CategoryName { get; set; }
        public string CategoryItemId { get; set; }
        public string CategoryItemName { get; set; }
        public string GoldTypeId { get; set; }
        public string GoldTypeName { get; set; }
        public string GoldTypeItemId { get; set; }
        public string GoldTypeItemName { get; set; }
        public string ClassificationId { get; set; }
        public string ClassificationName { get; set; }
        public string PriceMechanismId { get; set; }
        public string PriceMechanismName { get; set; }
        /// <summary>
        /// StockQuantity is nullable, so a row without a stock figure reads as null rather than 0.
        /// </summary>
        public int? StockQuantity { get; set; }
        /// <summary>
        /// The three price properties are independent nullable decimals, and nothing in this class
        /// derives one from another.
        /// </summary>
        public decimal? CustPrice { get; set; }
        public decimal? SellPrice { get; set; }
        public decimal? CustSellPrice { get; set; }
        /// <summary>
        /// MinGoldWeight and MaxGoldWeight are not checked against each other here, so no ordering
        /// between them is guaranteed.
        /// </summary>
        public decimal? MinGoldWeight { get; set; }
        public decimal? MaxGoldWeight { get; set; }
        public int? PreOrderMark { get; set; }
        /// <summary>
        /// ParameterA through ParameterK are eleven free string slots, and this class fixes no
        /// meaning for any of them.
        /// </summary>
        public string ParameterA { get; set; }
        public string ParameterB { get; set; }
        public string ParameterC { get; set; }
        public string ParameterD { get; set; }
        public string ParameterE { get; set; }
        public string ParameterF { get; set; }
        public string ParameterG { get; set; }
        public string ParameterH { get; set; }
        public string ParameterI { get; set; }
        public string ParameterJ { get; set; }
        public string ParameterK { get; set; }
        public int? SortCode { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? ModifyDate { get; set; }
    }
}
