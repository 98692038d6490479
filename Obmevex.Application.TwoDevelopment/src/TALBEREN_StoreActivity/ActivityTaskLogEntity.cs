/*
 * Holds one row of Store_ActivityTaskLog, mapped column by column through Table and Column
 * attributes. Create sets the key and fills the creation fields from the clock and the logged-in
 * user before an insert. Modify only sets the key.
 */
using Obmevex.Util;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_StoreActivity
{
    /// <summary>
    /// 日 期：2018-07-23 18:42
    /// 描 述：门店活动任务日志实体类
    /// </summary>
    [Table("Store_ActivityTaskLog")]
    public class ActivityTaskLogEntity
    {
        #region 实体成员
        /// <summary>
        /// ActivityTaskLogId
        /// </summary>
        [Column("ACTIVITYTASKLOGID")]
        public string ActivityTaskLogId { get; set; }
        /// <summary>
        /// 任务Id
        /// </summary>
        [Column("TASKID")]
        public string TaskId { get; set; }
        /// <summary>
        /// 活动Id
        /// </summary>
        [Column("ACTIVITYID")]
        public string ActivityId { get; set; }
        /// <summary>
        /// 用户Id
        /// </summary>
        [Column("ACCOUNTID")]
        public string AccountId { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        [Column("REMARKS")]
        public string Remarks { get; set; }
        /// <summary>
        /// 完成标记
        /// </summary>
        [Column("USEMARK")]
        public int? UseMark { get; set; }
        /// <summary>
        /// 有效标记
        /// </summary>
        [Column("ENABLEDMARK")]
        public int? EnabledMark { get; set; }
        /// <summary>
        /// 创建日期
        /// </summary>
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// 创建用户Id
        /// </summary>
        [Column("CREATEUSERID")]
        public string CreateUserId { get; set; }
        /// <summary>
        /// 创建用户姓名
        /// </summary>
        [Column("CREATEUSERNAME")]
        public string CreateUserName { get; set; }
        #endregion

        #region 扩展操作
        /// <summary>
        /// 写入创建
        /// </summary>
        public void Create()
        {
            // A new GUID string becomes the primary key, so Create belongs only to rows being
            // inserted; calling it on a loaded row would give that row a new identity.
            this.ActivityTaskLogId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
            // Creator id and name come from the current login. userInfo is dereferenced with no
            // check, so a null result from LoginUserInfo.Get throws here.
            UserInfo userInfo = LoginUserInfo.Get();
            this.CreateUserId = userInfo.userId;
            this.CreateUserName = userInfo.realName;
            // New log rows always start with EnabledMark 1.
            this.EnabledMark = 1;
        }
        /// <summary>
        /// 写入修改
        /// </summary>
        public void Modify(string keyValue)
        {
            // Only the key is set. The table has no modify-date or modify-user columns, so unlike
            // ActivityTaskEntity.Modify, nothing is stamped.
            this.ActivityTaskLogId = keyValue;            
        }
        #endregion
    }
}
