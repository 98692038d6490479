using System;
using Obmevex.Util;
using SqlSugar;

namespace Obmevex.Application.Scheduler
{
    /// <summary>
    /// 实体类：Job_Schedule
    /// 日 期：2018-06-14 14:52
    /// </summary>
    [SugarTable("Job_Schedule")]
    public class Job_ScheduleEntity
    {
        #region 实体成员
        /// <summary>
        /// ID
        /// </summary>
        [SugarColumn(ColumnName = "ID", IsPrimaryKey = true)]
        public string id { get; set; }
        /// <summary>
        /// 作业名称
        /// </summary>
        [SugarColumn(ColumnName = "JOBNAME")]
        public string JobName { get; set; }
        /// <summary>
        /// 作业分组
        /// </summary>
        [SugarColumn(ColumnName = "JOBGROUP")]
        public string JobGroup { get; set; }
        /// <summary>
        /// 运行状态
        /// </summary>
        [SugarColumn(ColumnName = "RUNSTATUS")]
        public string RunStatus { get; set; }
        /// <summary>
        /// 调度表达式
        /// </summary>
        [SugarColumn(ColumnName = "CROMEXPRESS")]
        public string CromExpress { get; set; }
        /// <summary>
        /// 作业别名
        /// </summary>
        [SugarColumn(ColumnName = "ALIASNAME")]
        public string AliasName { get; set; }
        /// <summary>
        /// 任务类全名
        /// </summary>
        [SugarColumn(ColumnName = "TASKCLASS")]
        public string TaskClass { get; set; }
        /// <summary>
        /// 描述
        /// </summary>
        [SugarColumn(ColumnName = "DESCRIPTION")]
        public string Description { get; set; }
        #endregion

        #region 扩展操作
        /// <summary>
        /// 新建
        /// </summary>
        public void Create()
        {
            // A new Guid string, 36 characters, for example
            // "xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx".
            this.id = Guid.NewGuid().ToString();
        }
        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="keyValue">主键值</param>
        public void Modify(string keyValue)
        {
            // Overwrites whatever id the entity held, so Update targets keyValue's row.
            this.id = keyValue;
        }
        #endregion
    }
}
