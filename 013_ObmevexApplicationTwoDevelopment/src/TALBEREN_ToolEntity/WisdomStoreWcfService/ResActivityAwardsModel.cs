using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ResActivityAwardsModel
    /// </summary>
    public class ResActivityAwardsModel
    {
        public string AwardId { get; set; }
        public string ActivityId { get; set; }
        public string Probability { get; set; }
        public int? PrizeCategory { get; set; }
        public string PrizeId { get; set; }
        public string PrizeType { get; set; }
        public string AwardTitle { get; set; }
        public string CoverPicture { get; set; }
        public string AcceptType { get; set; }
        public int? PrizeLevel { get; set; }
        public string PrizesNumber { get; set; }
        public int? SortCode { get; set; }
        public string ReturnValueA { get; set; }
        public string ReturnValueB { get; set; }
        public string ReturnValueC { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateUserName { get; set; }
        public int? AwardCount { get; set; }
    }
}
