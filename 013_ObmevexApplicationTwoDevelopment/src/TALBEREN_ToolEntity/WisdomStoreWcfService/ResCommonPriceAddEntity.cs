using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ResCommonPriceAddEntity
    /// </summary>
    public class ResCommonPriceAddEntity
    {
        public string PriceAddId { get; set; }
        public string PriceAddEnCode { get; set; }
        public string CategoryId { get; set; }
        public string ConditionId { get; set; }
        public string PriceAddName { get; set; }
        public string NickName { get; set; }
        public string Note { get; set; }
        public int? BatchMark { get; set; }
        public int? GoldPriceMark { get; set; }
        public int? BaseFeeMark { get; set; }
        public string DefaultModel { get; set; }
        public string DefaultCateogry { get; set; }
        public string AddPriceValue { get; set; }
        public int? GoldPriceCategory { get; set; }
        public string GoldPriceUnitA { get; set; }
        public string GoldPriceUnitB { get; set; }
        public int? EnableMark { get; set; }
        public int? DeleteMark { get; set; }
        public int? SortCode { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateUserName { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string ModifyUserId { get; set; }
        public string ModifyUserName { get; set; }
        public int? WorkFeeCategory { get; set; }
        public string AddWorkFeeValue { get; set; }
    }
}
