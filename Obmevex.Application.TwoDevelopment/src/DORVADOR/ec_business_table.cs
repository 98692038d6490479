/*
 * Manages two shared, non-project tables through SqlSugarHelper.Db. The first is the register of
 * business tables, whose codes name the per-project tables and whose IsCopyData marks tables whose
 * data is copied into a new project. The second holds the relations that say which business tables
 * are synced along with a main one. Both SaveEntity methods stamp rows through the entity's
 * Create/Modify before writing. For business tables, an empty keyValue means insert and any other
 * value means update. The relation save looks up table codes through ec_business_tableBLL.GetList,
 * so relation rows store both the id and the code of each table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obmevex.Util;
using Obmevex.Util.SqlSugar;
using SqlSugar;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>
    /// 业务表（共用表）：按项目分表的表（编号为基础表名）；IsCopyData 为 1 的在新建项目时连数据抄过去
    /// </summary>
    [SugarTable("ec_business_table")]
    public class ec_business_tableEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string BusinessTableID { get; set; }
        public string BusinessTableCode { get; set; }
        public string BusinessTableName { get; set; }
        /// <summary>
        /// 1 means the table's rows are copied along when a project is created; other values or
        /// null copy only the structure.
        /// </summary>
        public int? IsCopyData { get; set; }
        public int? OrderID { get; set; }
        public string Remark { get; set; }
        public DateTime? CreateTime { get; set; }
        public string CreateUserID { get; set; }
        public DateTime? UpdateTime { get; set; }
        public string UpdateUserID { get; set; }

        /// <summary>
        /// Called only for new rows: it assigns a fresh GUID key and the creator stamp.
        /// CreateUserID is null when no login user is available.
        /// </summary>
        public void Create()
        {
            this.BusinessTableID = Guid.NewGuid().ToString();
            this.CreateTime = Time.MySqlTime;
            this.CreateUserID = LoginUserInfo.Get()?.userId;
        }
        /// <summary>
        /// Called before an update. The key comes from the caller's keyValue, not from the posted
        /// entity, so the row addressed is the one named by keyValue.
        /// </summary>
        public void Modify(string keyValue)
        {
            this.BusinessTableID = keyValue;
            this.UpdateTime = Time.MySqlTime;
            this.UpdateUserID = LoginUserInfo.Get()?.userId;
        }
    }

    public interface ec_business_tableIBLL
    {
        List<ec_business_tableEntity> GetList(string queryJson = "{}", Pagination pagination = null);
        ec_business_tableEntity GetEntity(string keyValue);
        void DeleteEntity(string keyValue);
        void SaveEntity(string keyValue, ec_business_tableEntity entity);
    }

    public class ec_business_tableBLL : ec_business_tableIBLL
    {
        /// <summary>
        /// queryJson：keyword（编号或名称）
        /// </summary>
        public List<ec_business_tableEntity> GetList(string queryJson = "{}", Pagination pagination = null)
        {
            // keyword is matched as a substring against either the code or the name.
            string keyword = queryJson.ToJObject()["keyword"]?.ToString();
            var query = SqlSugarHelper.Db.Queryable<ec_business_tableEntity>()
                .WhereIF(!string.IsNullOrEmpty(keyword), x => x.BusinessTableCode.Contains(keyword) || x.BusinessTableName.Contains(keyword));
            // Results are sorted by OrderID ascending before paging.
            return ProjectSugarPage.Page(query, pagination, "OrderID ASC");
        }
        public ec_business_tableEntity GetEntity(string keyValue)
        {
            return SqlSugarHelper.Db.Queryable<ec_business_tableEntity>().First(x => x.BusinessTableID == keyValue);
        }
        public void DeleteEntity(string keyValue)
        {
            SqlSugarHelper.Db.Deleteable<ec_business_tableEntity>().Where(x => x.BusinessTableID == keyValue).ExecuteCommand();
        }
        public void SaveEntity(string keyValue, ec_business_tableEntity entity)
        {
            // An empty or null keyValue is the insert path; the entity's own id is then replaced
            // by a new GUID.
            if (string.IsNullOrEmpty(keyValue))
            {
                entity.Create();
                SqlSugarHelper.Db.Insertable(entity).ExecuteCommand();
            }
            else
            {
                // The stored row is read first because Updateable writes every column. Without
                // copying CreateTime and CreateUserID back, they would be overwritten by whatever
                // the caller sent. If no row has that key, they become null.
                var old = GetEntity(keyValue);
                entity.Modify(keyValue);
                entity.CreateTime = old?.CreateTime;
                entity.CreateUserID = old?.CreateUserID;
                SqlSugarHelper.Db.Updateable(entity).ExecuteCommand();
            }
        }
    }

    /// <summary>
    /// 同步关联表（共用表）：同步主业务表时一并同步的业务表
    /// </summary>
    [SugarTable("ec_synrel_table")]
    public class ec_synrel_tableEntity
    {
        /// <summary>
        /// Primary key; each save assigns a new one, so ids are not stable across saves.
        /// </summary>
        [SugarColumn(IsPrimaryKey = true)]
        public string SynRelTableID { get; set; }
        /// <summary>
        /// The business table whose sync pulls in RelBusinessTableID; MainBusinessTableCode is a
        /// copy of its code filled in at save time.
        /// </summary>
        public string MainBusinessTableID { get; set; }
        public string MainBusinessTableCode { get; set; }
        public string RelBusinessTableID { get; set; }
        public string RelBusinessTableCode { get; set; }
        public DateTime? CreateTime { get; set; }
        public string CreateUserID { get; set; }

        public void Create()
        {
            this.SynRelTableID = Guid.NewGuid().ToString();
            this.CreateTime = Time.MySqlTime;
            this.CreateUserID = LoginUserInfo.Get()?.userId;
        }
    }

    public interface ec_synrel_tableIBLL
    {
        List<ec_synrel_tableEntity> GetList(string queryJson);
        List<ec_synrel_tableEntity> GetEntity(string keyValue);
        void SaveEntity(string mainBusinessTableID, List<ec_synrel_tableEntity> entityList);
    }

    public class ec_synrel_tableBLL : ec_synrel_tableIBLL
    {
        /// <summary>
        /// queryJson：MainBusinessTableID、MainBusinessTableCode
        /// </summary>
        public List<ec_synrel_tableEntity> GetList(string queryJson)
        {
            var queryParam = queryJson.ToJObject();
            // Either key, or both, may be given; an absent or empty key adds no filter, so "{}"
            // returns every relation.
            string mainId = queryParam["MainBusinessTableID"]?.ToString();
            string mainCode = queryParam["MainBusinessTableCode"]?.ToString();
            return SqlSugarHelper.Db.Queryable<ec_synrel_tableEntity>()
                .WhereIF(!string.IsNullOrEmpty(mainId), x => x.MainBusinessTableID == mainId)
                .WhereIF(!string.IsNullOrEmpty(mainCode), x => x.MainBusinessTableCode == mainCode)
                .ToList();
        }

        /// <summary>
        /// 主业务表 keyValue 的全部关联
        /// </summary>
        public List<ec_synrel_tableEntity> GetEntity(string keyValue)
        {
            // Returns a list, not a single row: all relations whose main table is keyValue, or an
            // empty list when none exist.
            return SqlSugarHelper.Db.Queryable<ec_synrel_tableEntity>().Where(x => x.MainBusinessTableID == keyValue).ToList();
        }

        /// <summary>
        /// 以 entityList 替换主业务表的关联；编号按业务表补齐
        /// </summary>
        public void SaveEntity(string mainBusinessTableID, List<ec_synrel_tableEntity> entityList)
        {
            // All business tables are loaded once so that codes can be resolved in memory for the
            // main table and for each related table.
            var tables = new ec_business_tableBLL().GetList();
            // Null when mainBusinessTableID is not a registered business table; every inserted row
            // then gets a null main code.
            string mainCode = tables.FirstOrDefault(x => x.BusinessTableID == mainBusinessTableID)?.BusinessTableCode;
            // Existing relations are deleted first and the list is then inserted, so saving
            // replaces the set. Passing null or an empty list clears all relations of the main
            // table.
            SqlSugarHelper.Db.Deleteable<ec_synrel_tableEntity>().Where(x => x.MainBusinessTableID == mainBusinessTableID).ExecuteCommand();
            foreach (var item in entityList ?? new List<ec_synrel_tableEntity>())
            {
                // Create gives each item a new id, so any SynRelTableID the caller sent is
                // discarded.
                item.Create();
                item.MainBusinessTableID = mainBusinessTableID;
                item.MainBusinessTableCode = mainCode;
                // A code the caller supplied is kept as is; only a missing one is looked up from
                // RelBusinessTableID, and stays null if that id is unknown.
                if (string.IsNullOrEmpty(item.RelBusinessTableCode))
                {
                    item.RelBusinessTableCode = tables.FirstOrDefault(x => x.BusinessTableID == item.RelBusinessTableID)?.BusinessTableCode;
                }
                SqlSugarHelper.Db.Insertable(item).ExecuteCommand();
            }
        }
    }
}
