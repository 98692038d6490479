/*
 * Manages f_parent rows and their f_children rows, which are linked by F_ParentId. List reads use
 * GetSql, with the same vetted searchWhere wrapping and searchParams binding as the other
 * services. Delete and SaveEntity each run in a single repository transaction that commits only if
 * every step succeeds, and otherwise rolls back and rethrows. Saving treats the child list as a
 * full replacement for the parent's existing children.
 */
using Dapper;
using obmevex.application;
using obmevex.iappdev;
using obmevex.util;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Text;
using System.Threading.Tasks;

namespace obmevex.appdev
{
    /// <summary>
    /// 描 述：Test（主表 f_parent，子表 f_children 以 F_ParentId 关联）
    /// </summary>
    public class TestService : ServiceBase
    {
        #region 获取数据
        private static string GetSql(string queryJson, DynamicParameters dp)
        {
            // Only F_ParentId is selected, so it is the only column name SearchWhere.Check will
            // accept in a filter.
            var strSql = new StringBuilder("SELECT t.F_ParentId FROM f_parent t where 1 = 1");
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                if (!queryParam["searchWhere"].IsEmpty())
                {
                    strSql = new StringBuilder("SELECT * FROM (" + strSql.ToString() + ") t WHERE " + SearchWhere.Check(queryParam["searchWhere"].ToString(), strSql.ToString()));
                    dp.AddDynamicParams(JsonConvert.DeserializeObject<ExpandoObject>(queryParam["searchParams"].ToString()));
                }
            }
            return strSql.ToString();
        }
        public Task<IEnumerable<F_parentEntity>> GetList(string queryJson)
        {
            var dp = new DynamicParameters(new { });
            return this.BaseRepository().FindList<F_parentEntity>(GetSql(queryJson, dp), dp);
        }
        public Task<IEnumerable<F_parentEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            var dp = new DynamicParameters(new { });
            return this.BaseRepository().FindList<F_parentEntity>(GetSql(queryJson, dp), dp, pagination);
        }
        public Task<IEnumerable<F_childrenEntity>> GetF_childrenList(string f_parentId)
        {
            // Returns every child row whose F_ParentId equals the given id.
            return this.BaseRepository().FindList<F_childrenEntity>(new { F_ParentId = f_parentId });
        }
        public Task<F_parentEntity> GetEntity(string keyValue)
        {
            return this.BaseRepository().FindEntityByKey<F_parentEntity>(keyValue);
        }
        #endregion

        #region 提交数据
        /// <summary>
        /// 主表与子表一同删除（一个事务）
        /// </summary>
        public async Task Delete(string keyValue)
        {
            // Both deletes go through this transaction, so parent and children are removed
            // together or not at all.
            var db = this.BaseRepository().BeginTrans();
            try
            {
                await db.DeleteAny<F_parentEntity>(new { F_ParentId = keyValue });
                await db.DeleteAny<F_childrenEntity>(new { F_ParentId = keyValue });
                db.Commit();
            }
            catch (Exception)
            {
                // Rolls back, then rethrows the original exception to the caller.
                db.Rollback();
                throw;
            }
        }
        /// <summary>
        /// 保存主表，子表整体替换（一个事务）
        /// </summary>
        public async Task<string> SaveEntity(string keyValue, F_parentEntity f_parentEntity, IEnumerable<F_childrenEntity> f_childrenList)
        {
            var db = this.BaseRepository().BeginTrans();
            try
            {
                if (string.IsNullOrEmpty(keyValue))
                {
                    if (string.IsNullOrEmpty(f_parentEntity.F_ParentId))
                    {
                        f_parentEntity.F_ParentId = Guid.NewGuid().ToString();
                    }
                    await db.Insert(f_parentEntity);
                }
                else
                {
                    f_parentEntity.F_ParentId = keyValue;
                    // With a key, the parent keeps that id and its current children are removed,
                    // so the list below replaces them entirely.
                    await db.DeleteAny<F_childrenEntity>(new { F_ParentId = keyValue });
                }
                foreach (var item in f_childrenList)
                {
                    // Each child gets a new id on every save, even if it was sent unchanged.
                    item.F_ChildrenId = Guid.NewGuid().ToString();
                    item.F_ParentId = f_parentEntity.F_ParentId;
                    await db.Insert(item);
                }
                // Commit comes before return. A failing child insert rolls back everything,
                // including a new parent insert.
                db.Commit();
                return f_parentEntity.F_ParentId;
            }
            catch (Exception)
            {
                db.Rollback();
                throw;
            }
        }
        #endregion
    }
}
