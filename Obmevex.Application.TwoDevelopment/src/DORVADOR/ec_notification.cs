/*
 * Handles notifications sent from one user to another about a drawing, stored per project. New
 * notifications get a GUID, creation time and creator through Create. Lists for a receiver or a
 * sender come back newest first. Approve marks a batch as confirmed by setting CheckFLG to 1 with
 * a check time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obmevex.Util;
using SqlSugar;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>
    /// 通知（项目分表 ec_notification_序号）：图纸入库后发给同事；CheckFLG 1 为已确认
    /// </summary>
    [SugarTable("ec_notification")]
    public class ec_notificationEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string NotificationID { get; set; }
        public string SenderUserID { get; set; }
        public string RetrieveUserID { get; set; }
        public string DrawingSynID { get; set; }
        public int? CheckFLG { get; set; }
        public DateTime? CheckTime { get; set; }
        public DateTime? CreateTime { get; set; }
        public string CreateUserID { get; set; }

        /// <summary>
        /// Only the key and creation fields are set here. Sender, receiver and drawing come from
        /// the caller.
        /// </summary>
        public void Create()
        {
            this.NotificationID = Guid.NewGuid().ToString();
            this.CreateTime = Time.MySqlTime;
            this.CreateUserID = LoginUserInfo.Get()?.userId;
        }
    }

    public class ec_notificationBLL
    {
        public void SaveEntity(string keyValue, ec_notificationEntity entity, string ProjectId)
        {
            if (string.IsNullOrEmpty(keyValue))
            {
                entity.Create();
                ProjectDb.Insert(ProjectId, entity);
            }
            else
            {
                // No creation fields are reloaded here, so the update writes whatever the passed
                // entity carries.
                entity.NotificationID = keyValue;
                ProjectDb.Update(ProjectId, entity);
            }
        }

        /// <summary>
        /// 发给用户 User 的通知，新的在前
        /// </summary>
        public List<ec_notificationEntity> GetUserAllNotification(string ProjectId, string User)
        {
            return ProjectDb.Query<ec_notificationEntity>(ProjectId).Where(x => x.RetrieveUserID == User).OrderBy(x => x.CreateTime, OrderByType.Desc).ToList();
        }

        /// <summary>
        /// 用户 User 发出的通知，新的在前
        /// </summary>
        public List<ec_notificationEntity> GetUserSendOutNotification(string ProjectId, string User)
        {
            return ProjectDb.Query<ec_notificationEntity>(ProjectId).Where(x => x.SenderUserID == User).OrderBy(x => x.CreateTime, OrderByType.Desc).ToList();
        }

        /// <summary>
        /// 确认通知（IDs 逗号分隔）
        /// </summary>
        public void Approve(string IDs, string ProjectId)
        {
            // A null or empty IDs string yields an empty id list. Empty segments such as ",," are
            // dropped.
            var ids = (IDs ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            // Ids with no matching notification are silently ignored.
            var list = ProjectDb.Query<ec_notificationEntity>(ProjectId).Where(x => ids.Contains(x.NotificationID)).ToList();
            list.ForEach(x => { x.CheckFLG = 1; x.CheckTime = Time.MySqlTime; });
            ProjectDb.Update(ProjectId, list);
        }
    }
}
