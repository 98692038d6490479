/*
 * Records operations against an owning object such as a drawing, in project-keyed log tables.
 * ec_operate_logBLL filters by owner and by content text and pages the results newest first.
 * SaveEntity inserts when no key is given, stamping key, time and user through Create. Otherwise
 * it rewrites the row under the given key and copies the original creation fields back.
 */
using System;
using System.Collections.Generic;
using Obmevex.Util;
using SqlSugar;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>
    /// 操作日志（项目分表 ec_operate_log_序号）；OwnerID 为所记对象（如图纸）的主键
    /// </summary>
    [SugarTable("ec_operate_log")]
    public class ec_operate_logEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string OperateLogID { get; set; }
        public string OwnerID { get; set; }
        public string OperateType { get; set; }
        public string OperateContent { get; set; }
        public string Remark { get; set; }
        public DateTime? CreateTime { get; set; }
        public string CreateUserID { get; set; }
        public string CreateUserName { get; set; }

        /// <summary>
        /// Gives a new GUID key and stamps the creation time and the current user's id and name.
        /// The user fields become null when no user is logged in.
        /// </summary>
        public void Create()
        {
            this.OperateLogID = Guid.NewGuid().ToString();
            this.CreateTime = Time.MySqlTime;
            this.CreateUserID = LoginUserInfo.Get()?.userId;
            this.CreateUserName = LoginUserInfo.Get()?.realName;
        }
        /// <summary>
        /// Only sets the key: log entries have no update stamp, so SaveEntity restores the creation
        /// fields itself.
        /// </summary>
        public void Modify(string keyValue)
        {
            this.OperateLogID = keyValue;
        }
    }

    public interface ec_operate_logIBLL
    {
        IEnumerable<ec_operate_logEntity> GetList(string queryJson, Pagination pagination = null);
        ec_operate_logEntity GetEntity(string keyValue, string ProjectId);
        void DeleteEntity(string keyValue, string ProjectId);
        void SaveEntity(string keyValue, ec_operate_logEntity entity, string ProjectId);
    }

    public class ec_operate_logBLL : ec_operate_logIBLL
    {
        /// <summary>
        /// queryJson：ProjectId、OwnerID、keyword（内容），新的在前
        /// </summary>
        public IEnumerable<ec_operate_logEntity> GetList(string queryJson, Pagination pagination = null)
        {
            var queryParam = queryJson.ToJObject();
            string ownerId = queryParam["OwnerID"]?.ToString();
            string keyword = queryParam["keyword"]?.ToString();
            // Both filters are optional. With neither, every log row of the project table is
            // paged.
            var query = ProjectDb.Query<ec_operate_logEntity>(queryParam["ProjectId"]?.ToString())
                .WhereIF(!string.IsNullOrEmpty(ownerId), x => x.OwnerID == ownerId)
                .WhereIF(!string.IsNullOrEmpty(keyword), x => x.OperateContent.Contains(keyword));
            return ProjectSugarPage.Page(query, pagination, "CreateTime DESC");
        }
        public ec_operate_logEntity GetEntity(string keyValue, string ProjectId)
        {
            return ProjectDb.Query<ec_operate_logEntity>(ProjectId).First(x => x.OperateLogID == keyValue);
        }
        public void DeleteEntity(string keyValue, string ProjectId)
        {
            ProjectDb.Delete<ec_operate_logEntity>(ProjectId, x => x.OperateLogID == keyValue);
        }
        public void SaveEntity(string keyValue, ec_operate_logEntity entity, string ProjectId)
        {
            if (string.IsNullOrEmpty(keyValue))
            {
                entity.Create();
                ProjectDb.Insert(ProjectId, entity);
            }
            else
            {
                // Reads the stored row before Modify. A missing row leaves the creation fields
                // null in the update.
                var old = GetEntity(keyValue, ProjectId);
                entity.Modify(keyValue);
                entity.CreateTime = old?.CreateTime;
                entity.CreateUserID = old?.CreateUserID;
                entity.CreateUserName = old?.CreateUserName;
                ProjectDb.Update(ProjectId, entity);
            }
        }
    }
}
