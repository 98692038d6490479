/*
 * Reads and writes the process-step rows of dl_bm_productmodelandprocess, which point at a
 * technology row through c_TechnologyID_FK. The two list reads build SQL text and a Dapper
 * DynamicParameters bag and pass both to the repository. The plain list filters on fixed columns,
 * and the paged list filters on a condition the caller supplies. SaveEntity writes a technology
 * row and all of its steps in one transaction, and on update it replaces the old steps.
 */
using Dapper;
using obmevex.application;
using obmevex.iappdev;
using obmevex.util;
using Newtonsoft.Json.Linq;
using System;
using System.Data;
using System.Threading.Tasks;
using System.Text;
using System.Collections.Generic; // 使用List需要加入引用

namespace obmevex.appdev
{
    /// <summary>
    /// 描 述：ProductModelAndProcessService
    /// </summary>
    public class ProductModelAndProcessService : ServiceBase
    {
        #region 获取数据
        public async Task<IEnumerable<Dl_bm_productmodelandprocessEntity>> GetList(string queryJson)
        {
            var sqlBuilder = new StringBuilder();
            sqlBuilder.Append(@"SELECT 
                            t.c_TechPcsID,t.c_TechnologyID_FK,t.c_StationID_FK,t.c_CurrentProcessID_FK,t.c_sort,t.n_IsFirst,t.n_IsLast,t.c_Para1,t.c_Para2,t.c_Para3,t.c_Para4,t.c_Para5,t.c_Remark,t.n_EFlag,t.d_CreateTime,t.c_CreateUserID_FK
                            FROM dl_bm_productmodelandprocess t 
                            ");
            // The always-true clause lets each later filter start with AND without checking
            // whether it is the first one.
            sqlBuilder.Append(" where 1 = 1");
            var dp = new DynamicParameters(new { });
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                if (!queryParam["c_TechnologyID_FK"].IsEmpty())
                {
                    dp.Add("c_TechnologyID_FK", queryParam["c_TechnologyID_FK"].ToString(), DbType.String);
                    sqlBuilder.Append(" AND t.c_TechnologyID_FK = @c_TechnologyID_FK ");
                }
                if (!queryParam["c_StationID_FK"].IsEmpty())
                {
                    dp.Add("c_StationID_FK", queryParam["c_StationID_FK"].ToString(), DbType.String);
                    sqlBuilder.Append(" AND t.c_StationID_FK = @c_StationID_FK ");
                }
                if (!queryParam["c_CurrentProcessID_FK"].IsEmpty())
                {
                    dp.Add("c_CurrentProcessID_FK", queryParam["c_CurrentProcessID_FK"].ToString(), DbType.String);
                    sqlBuilder.Append(" AND t.c_CurrentProcessID_FK = @c_CurrentProcessID_FK ");
                }
            }
            return await this.BaseRepository().FindList<Dl_bm_productmodelandprocessEntity>(sqlBuilder.ToString(), dp);
        }
        /// <summary>
        /// Unlike GetList, this ignores the column keys and filters only through searchWhere and
        /// searchParams, then passes pagination on to the repository.
        /// </summary>
        public async Task<IEnumerable<Dl_bm_productmodelandprocessEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            var sqlBuilder = new StringBuilder();
            sqlBuilder.Append(@"SELECT 
                            t.c_TechPcsID,t.c_TechnologyID_FK,t.c_StationID_FK,t.c_CurrentProcessID_FK,t.c_sort,t.n_IsFirst,t.n_IsLast,t.c_Para1,t.c_Para2,t.c_Para3,t.c_Para4,t.c_Para5,t.c_Remark,t.n_EFlag,t.d_CreateTime,t.c_CreateUserID_FK
                            FROM dl_bm_productmodelandprocess t 
                            ");
            sqlBuilder.Append(" where 1 = 1");
            var dp = new DynamicParameters(new { });

            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                if (!queryParam["searchWhere"].IsEmpty())
                {
                    var searchWhere = SearchWhere.Check(queryParam["searchWhere"].ToString(), sqlBuilder.ToString());
                    // The base query becomes a subquery aliased t, so the condition from
                    // SearchWhere.Check applies to that query's output columns.
                    sqlBuilder = new StringBuilder("SELECT * FROM (" + sqlBuilder.ToString() + ") t WHERE " + searchWhere);
                    // Each property of the searchParams JSON becomes a named Dapper parameter that
                    // the condition can reference.
                    dynamic searchJson = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Dynamic.ExpandoObject>(queryParam["searchParams"].ToString());
                    dp.AddDynamicParams(searchJson);
                }
            }
            return await this.BaseRepository().FindList<Dl_bm_productmodelandprocessEntity>(sqlBuilder.ToString(), dp, pagination);
        }
        public async Task<Dl_bm_productmodelandprocessEntity> GetEntity(string keyValue)
        {
            return await this.BaseRepository().FindEntityByKey<Dl_bm_productmodelandprocessEntity>(keyValue);
        }
        #endregion

        #region 提交数据
        /// <summary>
        /// Removes only the step row whose c_TechPcsID matches; the other steps of the same
        /// technology stay.
        /// </summary>
        public async Task Delete(string keyValue)
        {
            await this.BaseRepository().DeleteAny<Dl_bm_productmodelandprocessEntity>(new
            {
                c_TechPcsID = keyValue
            });
        }
        /// <summary>
        /// All writes go through the db handle from BeginTrans, so the technology row and its steps
        /// commit together or roll back together, and the exception is rethrown. On insert, a
        /// technology without an id gets a new GUID G, and each step gets a fresh GUID with G as
        /// its foreign key. For example, two steps give one technology row G and two step rows
        /// pointing at G, and G is returned. A null step list throws inside the try, which rolls
        /// back the technology insert.
        /// </summary>
        public async Task<string> SaveEntity(string keyValue, Dl_cm_technolgyEntity dl_cm_technolgyEntity, IEnumerable<Dl_bm_productmodelandprocessEntity> dl_bm_productmodelandprocessEntityList)
        {
            var db = this.BaseRepository().BeginTrans();
            try
            {
                if (string.IsNullOrEmpty(keyValue))
                {

                    if (string.IsNullOrEmpty(dl_cm_technolgyEntity.c_TechnologyID))
                    {
                        dl_cm_technolgyEntity.c_TechnologyID = Guid.NewGuid().ToString();
                    }
                    await db.Insert(dl_cm_technolgyEntity);
                    foreach (var item in dl_bm_productmodelandprocessEntityList)
                    {
                        item.c_TechPcsID = Guid.NewGuid().ToString();
                        item.c_TechnologyID_FK = dl_cm_technolgyEntity.c_TechnologyID;
                        await db.Insert(item);
                    }
                }
                else
                {
                    // On update the technology is bound to keyValue, whatever id it carried.
                    dl_cm_technolgyEntity.c_TechnologyID = keyValue;
                    await db.Update(dl_cm_technolgyEntity, true);
                    // All existing steps are deleted before the list is reinserted. Steps left out
                    // of the list are removed, and reused c_TechPcsID values cannot collide with
                    // the old rows.
                    await db.DeleteAny<Dl_bm_productmodelandprocessEntity>(new { c_TechnologyID_FK = keyValue });
                    foreach (var item in dl_bm_productmodelandprocessEntityList)
                    {
                        // Steps that arrive with an id keep it; steps without one get a new GUID.
                        if (string.IsNullOrEmpty(item.c_TechPcsID))
                        {
                            item.c_TechPcsID = Guid.NewGuid().ToString();
                        }
                        item.c_TechPcsID = item.c_TechPcsID;
                        item.c_TechnologyID_FK = keyValue;
                        await db.Insert(item);
                    }
                }
                db.Commit();
                return dl_cm_technolgyEntity.c_TechnologyID.ToString();
            }
            catch (Exception)
            {
                db.Rollback();
                throw;
            }
        }
        #endregion
        #region 根据主表主键获取t_productmodelandprocess集合
        /// <summary>
        /// Returns the repository task without awaiting it; rows are matched on c_TechnologyID_FK
        /// through the anonymous object.
        /// </summary>
        public Task<IEnumerable<Dl_bm_productmodelandprocessEntity>> GetTModelAndprocessList(string c_TechnologyID_FK)
        {
            return this.BaseRepository().FindList<Dl_bm_productmodelandprocessEntity>(new
            {
                c_TechnologyID_FK = c_TechnologyID_FK
            });

        }
        #endregion
    }
}
