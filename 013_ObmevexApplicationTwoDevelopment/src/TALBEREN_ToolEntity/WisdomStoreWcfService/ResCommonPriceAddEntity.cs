using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// StoreCommonPriceAddService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class ResCommonPriceAddEntity
    {
        public string PriceAddId { get; set; }
        public string PriceAddEnCode { get; set; }
        public int? CategoryId { get; set; }
        public string ConditionId { get; set; }
        public string PriceAddName { get; set; }
        public string NickName { get; set; }
        public string Note { get; set; }
        public int? BatchMark { get; set; }
        public int? GoldPriceMark { get; set; }
        public int? BaseFeeMark { get; set; }
        public int? DefaultModel { get; set; }
        public int? DefaultCateogry { get; set; }
        public decimal? AddPriceValue { get; set; }
        public int? GoldPriceCategory { get; set; }
        public decimal? GoldPriceUnitA { get; set; }
        public decimal? GoldPriceUnitB { get; set; }
        public int? EnableMark { get; set; }
        public int? DeleteMark { get; set; }
        public int? SortCode { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateUserName { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string ModifyUserId { get; set; }
        public string ModifyUserName { get; set; }
        public int WorkFeeCategory { get; set; }
        public decimal? AddWorkFeeValue { get; set; }
    }
}
