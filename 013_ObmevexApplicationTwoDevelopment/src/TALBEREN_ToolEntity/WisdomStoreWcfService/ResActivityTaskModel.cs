using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// StoreActivityTaskService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class ResActivityTaskModel
    {
        public string TaskId { get; set; }
        public string TaskNo { get; set; }
        public string ActivityId { get; set; }
        public string TaskTitle { get; set; }
        public string SubTaskTitle { get; set; }
        public int? DateCategory { get; set; }
        public int? MaxCount { get; set; }
        public int? TotalMaxCount { get; set; }
        public int? AwardCount { get; set; }
        public int? ConditionValueA { get; set; }
        public int? ConditionValueB { get; set; }
        public decimal? ConditionValueC { get; set; }
        public string ConditionJson { get; set; }
        public int? SystemMark { get; set; }
        public int? EnabledMark { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateUserName { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string ModifyUserId { get; set; }
        public string ModifyUserName { get; set; }
    }
}
