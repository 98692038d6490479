/*
 * Holds one raffle activity row plus two status members, as settable properties without logic. The
 * activity window uses nullable DateTime. RedemptionEndDate is kept as a string, so it is never
 * compared as a date here.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// StoreRaffleActivityService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class ResRaffleActivityModel
    {
        public string ActivityId { get; set; }
        public string CustomerId { get; set; }
        public int? CategoryId { get; set; }
        public string Title { get; set; }
        public string SubTitle { get; set; }
        /// <summary>
        /// TotalProbability is a nullable int with no range enforced in this class.
        /// </summary>
        public int? TotalProbability { get; set; }
        public string BackgroundImage { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public int? RedemptionType { get; set; }
        public int? RedemptionDay { get; set; }
        public string RedemptionEndDate { get; set; }
        public string StyleMainId { get; set; }
        public string DrawEntry { get; set; }
        public string ParameterA { get; set; }
        public string ParameterB { get; set; }
        public int? EnabledMark { get; set; }
        public int? OnLineMark { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateUserName { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string ModifyUserId { get; set; }
        public string ModifyUserName { get; set; }
        /// <summary>
        /// ActivityStatusMsg and ActivityStatus are separate members, and nothing in this class
        /// keeps the text in step with the number.
        /// </summary>
        public string ActivityStatusMsg { get; set; }
        public int? ActivityStatus { get; set; }
    }
}
