/*
 * Reads and writes dl_bm_runmodel rows through the ServiceBase repository. GetSql supplies the SQL
 * for both list reads, optionally wrapping it in a searchWhere filter vetted by SearchWhere.Check
 * and binding searchParams as Dapper parameters. Delete removes by RunID. SaveEntity inserts when
 * keyValue is empty and updates otherwise, and returns the RunID in both cases.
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
    /// 描 述：与云服务器同步表（运行模式）
    /// </summary>
    public class RunModelConvertService : ServiceBase
    {
        #region 获取数据
        /// <summary>
        /// 查询语句：searchWhere（以 t 为别名的条件）与 searchParams（其参数）包在基础查询外
        /// </summary>
        private static string GetSql(string queryJson, DynamicParameters dp)
        {
            var strSql = new StringBuilder();
            // Only RunID, Run_flag and Run_Mark are selected, so these three are the only names a
            // searchWhere may use as columns.
            strSql.Append(@"SELECT 
                            t.RunID,t.Run_flag,t.Run_Mark
                            FROM dl_bm_runmodel t 
                            ");
            strSql.Append(" where 1 = 1");
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                if (!queryParam["searchWhere"].IsEmpty())
                {
                    // Example: "Run_flag = @f" turns into SELECT * FROM (base query) t WHERE
                    // Run_flag = @f once Check has accepted every token.
                    strSql = new StringBuilder("SELECT * FROM (" + strSql.ToString() + ") t WHERE " + SearchWhere.Check(queryParam["searchWhere"].ToString(), strSql.ToString()));
                    // Property names in searchParams must match the @names used in searchWhere,
                    // for example {"f":1} for @f.
                    dp.AddDynamicParams(JsonConvert.DeserializeObject<ExpandoObject>(queryParam["searchParams"].ToString()));
                }
            }
            return strSql.ToString();
        }
        public Task<IEnumerable<Dl_bm_runmodelEntity>> GetList(string queryJson)
        {
            // GetSql runs while the arguments are evaluated, so dp holds the search parameters by
            // the time FindList gets it.
            var dp = new DynamicParameters(new { });
            return this.BaseRepository().FindList<Dl_bm_runmodelEntity>(GetSql(queryJson, dp), dp);
        }
        public Task<IEnumerable<Dl_bm_runmodelEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            var dp = new DynamicParameters(new { });
            return this.BaseRepository().FindList<Dl_bm_runmodelEntity>(GetSql(queryJson, dp), dp, pagination);
        }
        public Task<Dl_bm_runmodelEntity> GetEntity(string keyValue)
        {
            return this.BaseRepository().FindEntityByKey<Dl_bm_runmodelEntity>(keyValue);
        }
        #endregion

        #region 提交数据
        public async Task Delete(string keyValue)
        {
            await this.BaseRepository().DeleteAny<Dl_bm_runmodelEntity>(new { RunID = keyValue });
        }
        public async Task<string> SaveEntity(string keyValue, Dl_bm_runmodelEntity entity)
        {
            if (string.IsNullOrEmpty(keyValue))
            {
                // An existing RunID on the entity is kept, and an empty one becomes a new Guid
                // string.
                if (string.IsNullOrEmpty(entity.RunID))
                {
                    entity.RunID = Guid.NewGuid().ToString();
                }
                await this.BaseRepository().Insert(entity);
            }
            else
            {
                // On update, keyValue replaces whatever RunID the entity carried.
                entity.RunID = keyValue;
                await this.BaseRepository().Update(entity, true);
            }
            return entity.RunID;
        }
        #endregion
    }
}
