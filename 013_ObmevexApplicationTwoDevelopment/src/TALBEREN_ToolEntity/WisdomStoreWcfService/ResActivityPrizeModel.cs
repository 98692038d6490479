using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ResActivityPrizeModel
    /// </summary>
    public class ResActivityPrizeModel
    {
        public string PrizeId { get; set; }
        public string CustomerId { get; set; }
        public string PrizeNo { get; set; }
        public string PrizeTitle { get; set; }
        public string CoverPicture { get; set; }
        public string PrizeType { get; set; }
        public string Summary { get; set; }
        public string Content { get; set; }
        public decimal? GoldScore { get; set; }
        public string Integral { get; set; }
        public decimal? MarketPrice { get; set; }
        public decimal? SellingPrice { get; set; }
        public int? CashMark { get; set; }
        public int? EnabledMark { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateUserName { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string ModifyUserId { get; set; }
        public string ModifyUserName { get; set; }
    }
}
