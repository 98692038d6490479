using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// StoreClientOrderEntryService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class ResOrderEntryModel
    {
        public string OrderEntryId { get; set; }
        public string OrderId { get; set; }
        public string Barcode { get; set; }
        public string InnerNumber { get; set; }
        public int? GoodsType { get; set; }
        public string ScmEnCode { get; set; }
        public string StockShelf { get; set; }
        public string Title { get; set; }
        public string Parameters { get; set; }
        public string GoodsImg { get; set; }
        public string GoodsNo { get; set; }
        public string GoodsId { get; set; }
        public int? CustomizeMark { get; set; }
        public string GoodsJson { get; set; }
        public string StockJson { get; set; }
        public string StockExpansionJson { get; set; }
        public string CustomizeJson { get; set; }
        public string EShopSkuId { get; set; }
        public string GoldTypeId { get; set; }
        public decimal? GoldPrice { get; set; }
        public decimal? RecalculateGoldPrice { get; set; }
        public decimal? GoldWeight { get; set; }
        public string DetectionGoldId { get; set; }
        public string DetectionGoldName { get; set; }
        public decimal? DetectionGoldWeight { get; set; }
        public decimal? Fee { get; set; }
        public int? FeeType { get; set; }
        public decimal? AddFee { get; set; }
        public int? AddFeeType { get; set; }
        public int? Quantity { get; set; }
        public decimal? AccessoryFeePrice { get; set; }
        public string OtherPriceAsName { get; set; }
        public decimal? OtherFeePrice { get; set; }
        public decimal? RatePrice { get; set; }
        public decimal? WorkFee { get; set; }
        public decimal? GoodsPrice { get; set; }
        public decimal? DiscountedPrice { get; set; }
        public decimal? CertificatePrice { get; set; }
        public decimal? CostPrice { get; set; }
        public decimal? SellPrice { get; set; }
        public decimal? TradePrice { get; set; }
        public string CustomerSellCategory { get; set; }
        public decimal? CustomerFee { get; set; }
        public int? CustomerFeeType { get; set; }
        public decimal? CustomerAddFee { get; set; }
        public int? CustomerAddFeeType { get; set; }
        public decimal? CustomerSellPrice { get; set; }
        public int? PreOrderDeliveryMark { get; set; }
        public decimal? PreOrderPrice { get; set; }
        public string PreOrderSize { get; set; }
        public string PreOrderSizeUnit { get; set; }
        public string PreFaceWidth { get; set; }
        public decimal? PreOrderGoldWeight { get; set; }
        public decimal? PreOrderGoldWeightStart { get; set; }
        public decimal? PreOrderGoldWeightEnd { get; set; }
        public string PreOrderFactoryGoodsNo { get; set; }
        public int? PreOrderDays { get; set; }
        public int? SendOutMark { get; set; }
        public int? CertificateOutMark { get; set; }
        public string ActivityId { get; set; }
        public string ActivityTitle { get; set; }
        public int? DistributionMark { get; set; }
        public int? ReturnMark { get; set; }
        public int? EnabledMark { get; set; }
        public int? DeleteMark { get; set; }
        public int? SortCode { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string ModifyUserId { get; set; }
        public string ModifyUserName { get; set; }
        public DateTime? RecalculateTime { get; set; }
        public string RecalculateUserId { get; set; }
        public string RecalculateUserName { get; set; }
    }
}
