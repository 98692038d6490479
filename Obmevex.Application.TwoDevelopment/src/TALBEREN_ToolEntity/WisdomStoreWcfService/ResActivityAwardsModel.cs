/*
 * Carries one award row for an activity. Probability is a plain decimal, so it reads 0 when unset,
 * while the other counts, levels and types are nullable ints. ReturnValueA, ReturnValueB and
 * ReturnValueC have different types: int, string and decimal.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// StoreAwardLogService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class ResActivityAwardsModel
    {
        public string AwardId { get; set; }
        public string ActivityId { get; set; }
        public decimal Probability { get; set; }
        public int? PrizeCategory { get; set; }
        public string PrizeId { get; set; }
        public int? PrizeType { get; set; }
        public string AwardTitle { get; set; }
        public string CoverPicture { get; set; }
        public int? AcceptType { get; set; }
        public int? PrizeLevel { get; set; }
        public int? PrizesNumber { get; set; }
        public int? SortCode { get; set; }
        public int? ReturnValueA { get; set; }
        public string ReturnValueB { get; set; }
        public decimal? ReturnValueC { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateUserName { get; set; }
        public int? AwardCount { get; set; }
    }
}
