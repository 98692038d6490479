/*
 * Serves the alarm-type definitions stored in dl_basedata_alarmdefine: lists, pages and single
 * rows for reading, and delete and save for writing, each through a repository from
 * BaseRepository(). Reads start from a fixed column list. A JSON query string may add a filter and
 * its parameters, which are bound through the same DynamicParameters that the caller then passes
 * to FindList. SaveEntity treats an empty keyValue as a create and any other value as an update.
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
    /// 描 述：报警类型定义
    /// </summary>
    public class BaseDataAlarmdefineService : ServiceBase
    {
        #region 获取数据
        /// <summary>
        /// 查询语句：searchWhere（以 t 为别名的条件）与 searchParams（其参数）包在基础查询外
        /// </summary>
        private static string GetSql(string queryJson, DynamicParameters dp)
        {
            var strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.s_id,t.s_alarmname,t.s_alarmcode,t.n_startbyte,t.n_bytelength,t.n_startbit,t.s_description,t.s_stationname,t.n_eflag,t.s_spare1,t.s_spare2,t.s_spare3
                            FROM dl_basedata_alarmdefine t 
                            ");
            strSql.Append(" where 1 = 1");
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                if (!queryParam["searchWhere"].IsEmpty())
                {
                    // Wraps the base query as the derived table t, so the searchWhere condition
                    // refers to the same column names at the outer level.
                    strSql = new StringBuilder("SELECT * FROM (" + strSql.ToString() + ") t WHERE " + SearchWhere.Check(queryParam["searchWhere"].ToString(), strSql.ToString()));
                    // Each member of the searchParams JSON object becomes a named parameter, for
                    // example {"name":"x"} binds @name; searchParams must be present whenever
                    // searchWhere is.
                    dp.AddDynamicParams(JsonConvert.DeserializeObject<ExpandoObject>(queryParam["searchParams"].ToString()));
                }
            }
            return strSql.ToString();
        }
        public Task<IEnumerable<Dl_basedata_alarmdefineEntity>> GetList(string queryJson)
        {
            // GetSql fills dp through its argument, so dp must be created before GetSql runs and
            // passed on to FindList afterwards.
            var dp = new DynamicParameters(new { });
            return this.BaseRepository().FindList<Dl_basedata_alarmdefineEntity>(GetSql(queryJson, dp), dp);
        }
        public Task<IEnumerable<Dl_basedata_alarmdefineEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            var dp = new DynamicParameters(new { });
            // The pagination object goes on to FindList with the same query and parameters.
            return this.BaseRepository().FindList<Dl_basedata_alarmdefineEntity>(GetSql(queryJson, dp), dp, pagination);
        }
        public Task<Dl_basedata_alarmdefineEntity> GetEntity(string keyValue)
        {
            return this.BaseRepository().FindEntityByKey<Dl_basedata_alarmdefineEntity>(keyValue);
        }
        #endregion

        #region 提交数据
        public async Task Delete(string keyValue)
        {
            // Deletes the rows whose s_id equals keyValue.
            await this.BaseRepository().DeleteAny<Dl_basedata_alarmdefineEntity>(new { s_id = keyValue });
        }
        public async Task<string> SaveEntity(string keyValue, Dl_basedata_alarmdefineEntity entity)
        {
            if (string.IsNullOrEmpty(keyValue))
            {
                // A caller-supplied s_id is kept; a new GUID is made only when it is empty.
                if (string.IsNullOrEmpty(entity.s_id))
                {
                    entity.s_id = Guid.NewGuid().ToString();
                }
                await this.BaseRepository().Insert(entity);
            }
            else
            {
                // The keyValue passed in overrides any s_id already on the entity.
                entity.s_id = keyValue;
                await this.BaseRepository().Update(entity, true);
            }
            // Returns the id of the saved row, whether new or existing.
            return entity.s_id;
        }
        #endregion
    }
}
