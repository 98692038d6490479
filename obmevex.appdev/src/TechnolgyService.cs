/*
 * Queries and writes rows of dl_cm_technolgy through the repository from ServiceBase. Both list
 * reads start from the same column list. When the query JSON carries searchWhere, they wrap that
 * base query in an outer select and bind searchParams as Dapper parameters. Only the paged read
 * passes pagination along. SaveEntity writes one row without a transaction and stamps the creator
 * and time, and step rows are read by their foreign key.
 */
using Dapper;
using obmevex.application;
using obmevex.iappdev;
using obmevex.util;
using Newtonsoft.Json.Linq;
using System;
using System.Threading.Tasks;
using System.Text;
using System.Collections.Generic; // 使用List需要加入引用

namespace obmevex.appdev
{
    /// <summary>
    /// 描 述：TechnolgyService
    /// </summary>
    public class TechnolgyService : ServiceBase
    {
        #region 获取数据
        public async Task<IEnumerable<Dl_cm_technolgyEntity>> GetList(string queryJson)
        {
            var sqlBuilder = new StringBuilder();
            sqlBuilder.Append(@"SELECT 
                            t.c_TechnologyID,t.c_TechnologyName,t.c_Remark,t.n_EFlag,t.n_Sort,t.d_CreateTime,t.c_CreateUserID_FK,t.t_Param1,t.t_Param2,t.t_Param3,t.t_Param4,t.t_ProductLineId
                            FROM dl_cm_technolgy t 
                            ");
            // An always-true clause; without a searchWhere the query returns every row.
            sqlBuilder.Append(" where 1 = 1");
            var dp = new DynamicParameters(new { });
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                if (!queryParam["searchWhere"].IsEmpty())
                {
                    var searchWhere = SearchWhere.Check(queryParam["searchWhere"].ToString(), sqlBuilder.ToString());
                    // The condition from SearchWhere.Check applies to the output of the base
                    // query, which becomes a subquery aliased t.
                    sqlBuilder = new StringBuilder("SELECT * FROM (" + sqlBuilder.ToString() + ") t WHERE " + searchWhere);
                    // The keys of searchParams become the parameter names the condition can use.
                    dynamic searchJson = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Dynamic.ExpandoObject>(queryParam["searchParams"].ToString());
                    dp.AddDynamicParams(searchJson);
                }
            }
            return await this.BaseRepository().FindList<Dl_cm_technolgyEntity>(sqlBuilder.ToString(), dp);
        }
        public async Task<IEnumerable<Dl_cm_technolgyEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            var sqlBuilder = new StringBuilder();
            sqlBuilder.Append(@"SELECT 
                            t.c_TechnologyID,t.c_TechnologyName,t.c_Remark,t.n_EFlag,t.n_Sort,t.d_CreateTime,t.c_CreateUserID_FK,t.t_Param1,t.t_Param2,t.t_Param3,t.t_Param4,t.t_ProductLineId
                            FROM dl_cm_technolgy t 
                            ");
            sqlBuilder.Append(" where 1 = 1");
            var dp = new DynamicParameters(new { });

            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                if (!queryParam["searchWhere"].IsEmpty())
                {
                    var searchWhere = SearchWhere.Check(queryParam["searchWhere"].ToString(), sqlBuilder.ToString());
                    sqlBuilder = new StringBuilder("SELECT * FROM (" + sqlBuilder.ToString() + ") t WHERE " + searchWhere);
                    dynamic searchJson = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Dynamic.ExpandoObject>(queryParam["searchParams"].ToString());
                    dp.AddDynamicParams(searchJson);
                }
            }
            return await this.BaseRepository().FindList<Dl_cm_technolgyEntity>(sqlBuilder.ToString(), dp, pagination);
        }
        public async Task<Dl_cm_technolgyEntity> GetEntity(string keyValue)
        {
            return await this.BaseRepository().FindEntityByKey<Dl_cm_technolgyEntity>(keyValue);
        }
        #endregion

        #region 提交数据
        /// <summary>
        /// Deletes by c_TechnologyID, and only from this table; step rows that point at the id are
        /// not touched here.
        /// </summary>
        public async Task Delete(string keyValue)
        {
            await this.BaseRepository().DeleteAny<Dl_cm_technolgyEntity>(new
            {
                c_TechnologyID = keyValue
            });
        }
        /// <summary>
        /// On insert, only an entity without an id gets a GUID, a creator id from GetUserId and the
        /// current local time. An entity that arrives with an id is inserted with its own values.
        /// On update, keyValue replaces the id, and creator and time are set again on each call.
        /// Returns the id: a new GUID when keyValue and the entity id are both empty, or keyValue
        /// itself on update.
        /// </summary>
        public async Task<string> SaveEntity(string keyValue, Dl_cm_technolgyEntity dl_cm_technolgyEntity)
        {
            if (string.IsNullOrEmpty(keyValue))
            {
                if (string.IsNullOrEmpty(dl_cm_technolgyEntity.c_TechnologyID))
                {
                    dl_cm_technolgyEntity.c_TechnologyID = Guid.NewGuid().ToString();
                    dl_cm_technolgyEntity.c_CreateUserID_FK = this.GetUserId();
                    dl_cm_technolgyEntity.d_CreateTime = DateTime.Now;
                }
                await this.BaseRepository().Insert(dl_cm_technolgyEntity);
            }
            else
            {
                dl_cm_technolgyEntity.c_TechnologyID = keyValue;
                dl_cm_technolgyEntity.c_CreateUserID_FK = this.GetUserId();
                dl_cm_technolgyEntity.d_CreateTime = DateTime.Now;
                await this.BaseRepository().Update(dl_cm_technolgyEntity, true);
            }
            return dl_cm_technolgyEntity.c_TechnologyID.ToString();
        }
        #endregion
        #region 根据主表主键获取dl_productmodelandprocess集合
        /// <summary>
        /// The same lookup as GetTModelAndprocessList in ProductModelAndProcessService: step rows
        /// are matched on c_TechnologyID_FK, and the task is returned without being awaited.
        /// </summary>
        public Task<IEnumerable<Dl_bm_productmodelandprocessEntity>> GetDL_productmodelAndprocessList(string c_TechnologyID_FK)
        {
            return this.BaseRepository().FindList<Dl_bm_productmodelandprocessEntity>(new
            {
                c_TechnologyID_FK = c_TechnologyID_FK
            });

        }
        #endregion
    }
}
