/*
 * Holds one order detail row that mixes order-level fields, buyer and clerk names, and per-item
 * weight and price figures. Every member is a settable property, and all value types are nullable.
 * Because order fields appear on each row, several rows can repeat the same OrderId.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// StoreClientOrderTocService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class ResGetValidOrderDetails
    {
        /// <summary>
        /// OrderNo, OrderNoToc and OrderId are three separate string identifiers.
        /// </summary>
        public string OrderNo { get; set; }
        public int? OrderState { get; set; }
        public decimal? TotalPrice { get; set; }
        public string OrderNoToc { get; set; }
        public string OrderId { get; set; }
        public string ClerkNickName { get; set; }
        public string ConsumerMainId { get; set; }
        /// <summary>
        /// NickNameMobile is one combined string, not two fields.
        /// </summary>
        public string NickNameMobile { get; set; }
        public string Title { get; set; }
        public string Barcode { get; set; }
        public string CategoryName { get; set; }
        /// <summary>
        /// GoldWeight and the price and fee members are nullable decimals, so a sum over them must
        /// treat null explicitly.
        /// </summary>
        public decimal? GoldWeight { get; set; }
        public int? Quantity { get; set; }
        public decimal? GoldPrice { get; set; }
        public decimal? Fee { get; set; }
        public decimal? AddFee { get; set; }
        public decimal? TotalAddFee { get; set; }
        public decimal? CertificatePrice { get; set; }
        public decimal? AccessoryFeePrice { get; set; }
        public decimal? SellPrice { get; set; }
        /// <summary>
        /// The Shop-prefixed values are stored apart from GoldPrice, AddFee and AccessoryFeePrice,
        /// and nothing here reconciles them.
        /// </summary>
        public decimal? ShopGoldPrice { get; set; }
        public decimal? ShopAddFee { get; set; }
        public decimal? ShopAccessoryFeePrice { get; set; }
        public decimal? CostPrice { get; set; }
        public string CoverPicture { get; set; }
        public string Description { get; set; }
    }
}
