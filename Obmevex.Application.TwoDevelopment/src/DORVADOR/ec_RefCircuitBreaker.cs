/*
 * Lists and saves breaker models in one table shared by all projects, reached through
 * SqlSugarHelper.Db directly rather than through project tables. GetList filters by a name keyword
 * and a breaker type taken from a JSON query, and pages newest first. SaveEntity inserts when no
 * key is given and updates otherwise, returning a new key through its ref parameter.
 */
using System;
using System.Collections.Generic;
using Obmevex.Util;
using Obmevex.Util.SqlSugar;
using SqlSugar;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>
    /// 厂家开关型号（共用表）
    /// </summary>
    [SugarTable("ec_RefCircuitBreaker")]
    public class ec_RefCircuitBreakerEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string ID { get; set; }
        public string Name { get; set; }
        public string breakerType { get; set; }
        public string Maker { get; set; }
        public string Capacity_Min { get; set; }
        public string Capacity_Max { get; set; }
        public string Remark { get; set; }
        public DateTime? CreateTime { get; set; }
        public string CreateUserID { get; set; }
        public DateTime? UpdateTime { get; set; }
        public string UpdateUserID { get; set; }
    }

    public class ec_RefCBService
    {
        /// <summary>
        /// queryJson：keyword（名称）、breakerType
        /// </summary>
        public List<ec_RefCircuitBreakerEntity> GetList(string queryJson, Pagination pagination = null)
        {
            // An absent key gives null and leaves its filter out. keyword is matched as a
            // substring of Name, and breakerType must match exactly.
            var queryParam = queryJson.ToJObject();
            string keyword = queryParam["keyword"]?.ToString();
            string breakerType = queryParam["breakerType"]?.ToString();
            var query = SqlSugarHelper.Db.Queryable<ec_RefCircuitBreakerEntity>()
                .WhereIF(!string.IsNullOrEmpty(keyword), x => x.Name.Contains(keyword))
                .WhereIF(!string.IsNullOrEmpty(breakerType), x => x.breakerType == breakerType);
            return ProjectSugarPage.Page(query, pagination, "CreateTime DESC");
        }

        /// <summary>
        /// 保存；新增时 keyValue 带回新主键
        /// </summary>
        public void SaveEntity(ref string keyValue, ec_RefCircuitBreakerEntity entity)
        {
            string userId = LoginUserInfo.Get()?.userId;
            // Only an empty key means insert. Any given key goes to the update branch, even one
            // with no stored row.
            if (string.IsNullOrEmpty(keyValue))
            {
                entity.ID = Guid.NewGuid().ToString();
                entity.CreateTime = Time.MySqlTime;
                entity.CreateUserID = userId;
                SqlSugarHelper.Db.Insertable(entity).ExecuteCommand();
                keyValue = entity.ID;
            }
            else
            {
                string id = keyValue;
                // Read first so the creation fields of the stored row carry over; with no stored
                // row they become null.
                var old = SqlSugarHelper.Db.Queryable<ec_RefCircuitBreakerEntity>().First(x => x.ID == id);
                entity.ID = keyValue;
                entity.CreateTime = old?.CreateTime;
                entity.CreateUserID = old?.CreateUserID;
                entity.UpdateTime = Time.MySqlTime;
                entity.UpdateUserID = userId;
                // Updateable matches the row by its primary key, ID.
                SqlSugarHelper.Db.Updateable(entity).ExecuteCommand();
            }
        }
    }
}
