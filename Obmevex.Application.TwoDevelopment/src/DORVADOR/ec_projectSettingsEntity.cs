/*
 * Keeps per-project name/value settings. The entity's Create and Modify stamp key, time and user.
 * ec_projectSettingsBLL reads settings by project or by name. It saves them as an upsert that
 * matches first by SettingID and then by SettingName, so saving a known name without an id updates
 * that setting.
 */
using System;
using Obmevex.Util;
using SqlSugar;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>
    /// 项目设置（项目分表 ec_projectSettings_序号）：名称-值
    /// </summary>
    [SugarTable("ec_projectSettings")]
    public class ec_projectSettingsEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string SettingID { get; set; }
        public string SettingName { get; set; }
        public string SettingValue { get; set; }
        public int? OrderID { get; set; }
        public string Remark { get; set; }
        public DateTime? CreateTime { get; set; }
        public string CreateUserID { get; set; }
        public DateTime? UpdateTime { get; set; }
        public string UpdateUserID { get; set; }

        /// <summary>
        /// Sets a new GUID key plus the creation time and user id. No user name is kept for
        /// settings.
        /// </summary>
        public void Create()
        {
            this.SettingID = Guid.NewGuid().ToString();
            this.CreateTime = Time.MySqlTime;
            this.CreateUserID = LoginUserInfo.Get()?.userId;
        }
        /// <summary>
        /// Fixes the key and stamps the update time and user. The creation fields are restored by
        /// SaveEntity.
        /// </summary>
        public void Modify(string keyValue)
        {
            this.SettingID = keyValue;
            this.UpdateTime = Time.MySqlTime;
            this.UpdateUserID = LoginUserInfo.Get()?.userId;
        }
    }
}

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// 项目设置
    /// </summary>
    public class ec_projectSettingsBLL
    {
        /// <summary>
        /// 项目的全部设置；参数可以是项目主键，也可以是带 ProjectId、SettingName 的查询 JSON
        /// </summary>
        public List<ec_projectSettingsEntity> GetList(string queryJson)
        {
            // Any text not starting with '{' after leading spaces is taken as a bare project id. A
            // null queryJson counts as non-JSON and is passed on as the project id.
            bool isJson = (queryJson ?? "").TrimStart().StartsWith("{");
            var queryParam = isJson ? queryJson.ToJObject() : new Newtonsoft.Json.Linq.JObject();
            string projectId = isJson ? queryParam["ProjectId"]?.ToString() : queryJson;
            // For a bare id the empty JObject yields null, so no name filter applies.
            string settingName = queryParam["SettingName"]?.ToString();
            // SettingName is matched as a substring, unlike GetEntity's exact match, and results
            // are ordered by OrderID.
            return ProjectDb.Query<ec_projectSettingsEntity>(projectId)
                .WhereIF(!string.IsNullOrEmpty(settingName), x => x.SettingName.Contains(settingName))
                .OrderBy(x => x.OrderID).ToList();
        }

        /// <summary>
        /// 按设置名称取
        /// </summary>
        public ec_projectSettingsEntity GetEntity(string settingName, string projId)
        {
            // Exact name match. When several rows share a name, First returns just one of them.
            return ProjectDb.Query<ec_projectSettingsEntity>(projId).First(x => x.SettingName == settingName);
        }

        /// <summary>
        /// 有 SettingID 时修改；没有时按名称找已有的修改，找不到新增
        /// </summary>
        public void SaveEntity(ec_projectSettingsEntity entity, string projId)
        {
            // An id that matches no row gives null. That leads to an insert under a fresh key, not
            // under the given id.
            var old = string.IsNullOrEmpty(entity.SettingID)
                ? GetEntity(entity.SettingName, projId)
                : ProjectDb.Query<ec_projectSettingsEntity>(projId).First(x => x.SettingID == entity.SettingID);
            if (old == null)
            {
                entity.Create();
                ProjectDb.Insert(projId, entity);
            }
            else
            {
                // Uses the stored key, so an update found by name lands on the existing row.
                entity.Modify(old.SettingID);
                entity.CreateTime = old.CreateTime;
                entity.CreateUserID = old.CreateUserID;
                // A missing OrderID keeps the stored order instead of clearing it.
                if (entity.OrderID == null) entity.OrderID = old.OrderID;
                ProjectDb.Update(projId, entity);
            }
        }

        public void DeleteEntity(string keyValue, string projId)
        {
            ProjectDb.Delete<ec_projectSettingsEntity>(projId, x => x.SettingID == keyValue);
        }
    }
}
