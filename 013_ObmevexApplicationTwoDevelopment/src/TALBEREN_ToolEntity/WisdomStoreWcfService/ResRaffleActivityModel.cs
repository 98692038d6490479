using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ResRaffleActivityModel
    /// </summary>
    public class ResRaffleActivityModel
    {
        public string ActivityId { get; set; }
        public string CustomerId { get; set; }
        public string CategoryId { get; set; }
        public string Title { get; set; }
        public string SubTitle { get; set; }
        public string TotalProbability { get; set; }
        public string BackgroundImage { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string RedemptionType { get; set; }
        public int? RedemptionDay { get; set; }
        public DateTime? RedemptionEndDate { get; set; }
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
        public string ActivityStatusMsg { get; set; }
        public int? ActivityStatus { get; set; }
    }
}
