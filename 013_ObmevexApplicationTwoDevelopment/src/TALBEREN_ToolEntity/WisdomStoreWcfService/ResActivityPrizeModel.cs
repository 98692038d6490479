using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// StoreActivityPrizeService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class ResActivityPrizeModel
    {
        public string PrizeId { get; set; }
        public string CustomerId { get; set; }
        public string PrizeNo { get; set; }
        public string PrizeTitle { get; set; }
        public string CoverPicture { get; set; }
        public int? PrizeType { get; set; }
        public string Summary { get; set; }
        public string Content { get; set; }
        public int? GoldScore { get; set; }
        public int? Integral { get; set; }
        public int? MarketPrice { get; set; }
        public int? SellingPrice { get; set; }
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
