/*
 * Holds one prize-redemption log row, joined with award and activity titles, as settable
 * properties with no behavior. Quantity, GoldScore, Integral and Cash are all nullable ints.
 * Fractional amounts therefore cannot be stored, and null means the column had no value.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// StoreRedemptionLogService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class ResRedemptionLogModel
    {
        public string RedemptionLogId { get; set; }
        public string RedemptionNo { get; set; }
        public string CustomerId { get; set; }
        public string AccountId { get; set; }
        public string CustomerClerkId { get; set; }
        public string ActivityId { get; set; }
        public string AwardId { get; set; }
        public string PrizeId { get; set; }
        public string AwardTitle { get; set; }
        public int? PrizeType { get; set; }
        public string CoverPicture { get; set; }
        public int? Quantity { get; set; }
        public int? GoldScore { get; set; }
        public int? Integral { get; set; }
        public int? Cash { get; set; }
        public string Remarks { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// RedemptionEndDate is kept as text, unlike RedemptionTime further down, which is a
        /// nullable DateTime.
        /// </summary>
        public string RedemptionEndDate { get; set; }
        public int? ProcessMark { get; set; }
        public int? EnabledMark { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateUserName { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string ModifyUserId { get; set; }
        public string ModifyUserName { get; set; }
        public DateTime? RedemptionTime { get; set; }
        public int? PrizeLevel { get; set; }
        /// <summary>
        /// PrizeStatus and PrizeStatusMsg are independent, and this class does not derive the
        /// message from the number.
        /// </summary>
        public int? PrizeStatus { get; set; }
        public string PrizeStatusMsg { get; set; }
    }
}
