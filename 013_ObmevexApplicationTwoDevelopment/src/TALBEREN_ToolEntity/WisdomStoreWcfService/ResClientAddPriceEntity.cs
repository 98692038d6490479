using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ResClientAddPriceEntity
    /// </summary>
    public class ResClientAddPriceEntity
    {
        public string ClientAddPriceId { get; set; }
        public string CustomerId { get; set; }
        public string PriceAddId { get; set; }
        public string CategoryId { get; set; }
        public string PriceAddName { get; set; }
        public string AddPriceModel { get; set; }
        public int? AddPriceCategory { get; set; }
        public string AddPriceValue { get; set; }
        public int? AddPriceRuleMark { get; set; }
        public string AddPriceRuleValue { get; set; }
        public int? GoldPriceCategory { get; set; }
        public string GoldPriceUnitA { get; set; }
        public string GoldPriceUnitB { get; set; }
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
        public int? WorkFeeCategory { get; set; }
        public string AddWorkFeeValue { get; set; }
        public int? CustomMark { get; set; }
    }
}
