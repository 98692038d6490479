using System;
using SqlSugar;

namespace Obmevex.Application.WorkFlow
{
    /// <summary>
    /// 描 述：流程实例（lr_nwf_process）
    /// </summary>
    [SugarTable("lr_nwf_process")]
    public class NWFProcessEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string F_Id { get; set; }
        /// <summary>流程模板编码</summary>
        public string F_SchemeCode { get; set; }
        public string F_SchemeName { get; set; }
        /// <summary>流程标题</summary>
        public string F_Title { get; set; }
        /// <summary>项目Id</summary>
        public string ProjectId { get; set; }
        /// <summary>
        /// Only value 1 counts as enabled; other values and null are left out of the task and
        /// message lists.
        /// </summary>
        public int? F_EnabledMark { get; set; }
        /// <summary>1 已结束</summary>
        public int? F_IsFinished { get; set; }
        /// <summary>
        /// Nullable; a null date fails the StartTime and EndTime filters.
        /// </summary>
        public DateTime? F_CreateDate { get; set; }
        public string F_CreateUserId { get; set; }
        public string F_CreateUserName { get; set; }
    }

    /// <summary>
    /// 描 述：流程任务（lr_nwf_task）：给某用户的审批任务（F_Type 1）或传阅消息（F_Type 2）
    /// </summary>
    [SugarTable("lr_nwf_task")]
    public class NWFTaskEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string F_Id { get; set; }
        public string F_ProcessId { get; set; }
        public string F_UserId { get; set; }
        /// <summary>
        /// Compared with 1 or 2 by GetList; null matches neither.
        /// </summary>
        public int? F_Type { get; set; }
        /// <summary>任务已办／消息已阅为 1</summary>
        public int? F_IsFinished { get; set; }
    }
}
