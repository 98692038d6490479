using Obmevex.Util;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_StoreActivity
{
    /// <summary>
    /// 日 期：2018-07-23 18:41
    /// 描 述：门店活动任务表实体类
    /// </summary>
    [Table("Store_ActivityTask")]
    public class ActivityTaskEntity
    {
        #region 实体成员
        /// <summary>
        /// TaskId
        /// </summary>
        [Column("TASKID")]
        public string TaskId { get; set; }
        /// <summary>
        /// 任务编号
        /// </summary>
        [Column("TASKNO")]
        public string TaskNo { get; set; }
        /// <summary>
        /// 活动Id
        /// </summary>
        [Column("ACTIVITYID")]
        public string ActivityId { get; set; }
        /// <summary>
        /// 主任务描述
        /// </summary>
        [Column("TASKTITLE")]
        public string TaskTitle { get; set; }
        /// <summary>
        /// 具体任务描述
        /// </summary>
        [Column("SUBTASKTITLE")]
        public string SubTaskTitle { get; set; }
        /// <summary>
        /// 时间范围类型
        /// </summary>
        [Column("DATECATEGORY")]
        public int? DateCategory { get; set; }
        /// <summary>
        /// 每次最大参与数量
        /// </summary>
        [Column("MAXCOUNT")]
        public int? MaxCount { get; set; }
        /// <summary>
        /// 累计最大参与次数
        /// </summary>
        [Column("TOTALMAXCOUNT")]
        public int? TotalMaxCount { get; set; }
        /// <summary>
        /// 多次奖励上限
        /// </summary>
        [Column("AWARDCOUNT")]
        public int? AwardCount { get; set; }
        /// <summary>
        /// 目标值A
        /// </summary>
        [Column("CONDITIONVALUEA")]
        public int? ConditionValueA { get; set; }
        /// <summary>
        /// 目标值B
        /// </summary>
        [Column("CONDITIONVALUEB")]
        public int? ConditionValueB { get; set; }
        /// <summary>
        /// 优惠信息
        /// </summary>
        [Column("CONDITIONVALUEC")]
        public decimal? ConditionValueC { get; set; }
        /// <summary>
        /// ConditionJson
        /// </summary>
        [Column("CONDITIONJSON")]
        public string ConditionJson { get; set; }
        /// <summary>
        /// 冻结标记
        /// </summary>
        [Column("SYSTEMMARK")]
        public int? SystemMark { get; set; }
        /// <summary>
        /// 有效标志
        /// </summary>
        [Column("ENABLEDMARK")]
        public int? EnabledMark { get; set; }
        /// <summary>
        /// 创建日期
        /// </summary>
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// 创建用户
        /// </summary>
        [Column("CREATEUSERID")]
        public string CreateUserId { get; set; }
        /// <summary>
        /// 创建用户
        /// </summary>
        [Column("CREATEUSERNAME")]
        public string CreateUserName { get; set; }
        /// <summary>
        /// 修改日期
        /// </summary>
        [Column("MODIFYDATE")]
        public DateTime? ModifyDate { get; set; }
        /// <summary>
        /// 修改用户
        /// </summary>
        [Column("MODIFYUSERID")]
        public string ModifyUserId { get; set; }
        /// <summary>
        /// 修改用户
        /// </summary>
        [Column("MODIFYUSERNAME")]
        public string ModifyUserName { get; set; }
        #endregion

        #region 扩展操作
        /// <summary>
        /// 写入创建
        /// </summary>
        public void Create()
        {
            // Each call generates a new Guid, so calling Create twice gives the entity a different
            // key. CreateUserId and CreateUserName are left for the caller to set.
            this.TaskId = Guid.NewGuid().ToString();
            // Local server time is used, not UTC.
            this.CreateDate = DateTime.Now;
        }
        /// <summary>
        /// 写入修改
        /// </summary>
        public void Modify(string keyValue)
        {
            // The key passed to Modify replaces any TaskId the caller set on the entity.
            this.TaskId = keyValue;
            // Only ModifyDate is stamped here. ModifyUserId and ModifyUserName stay as the caller
            // set them.
            this.ModifyDate = DateTime.Now;
        }
        #endregion
    }
}
