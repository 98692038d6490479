/*
 * Reads and writes dl_om_materialtraceinfo rows through the ServiceBase repository. Both list
 * reads run the SQL from GetSql, which may wrap the base select in a vetted searchWhere filter and
 * add the searchParams values as Dapper parameters. GetEntity reads by key. Delete matches
 * MatBindId. SaveEntity inserts or updates depending on whether keyValue is empty, and returns the
 * row's key.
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
    /// 描 述：关键物料追溯
    /// </summary>
    public class ProductMaterialTraceService : ServiceBase
    {
        #region 获取数据
        /// <summary>
        /// 查询语句：searchWhere（以 t 为别名的条件）与 searchParams（其参数）包在基础查询外
        /// </summary>
        private static string GetSql(string queryJson, DynamicParameters dp)
        {
            var strSql = new StringBuilder();
            // SearchWhere.Check accepts only names appearing here after "t.", such as MaterialCode
            // or StationName, as filter columns.
            strSql.Append(@"SELECT 
                            t.MatBindId,t.StationIdFK,t.ProductCode,t.StationName,t.MaterialCode,t.MaterialName,t.MaterialNumber,t.Mark,t.CreatedTime,t.Param1,t.Param2
                            FROM dl_om_materialtraceinfo t 
                            ");
            strSql.Append(" where 1 = 1");
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                if (!queryParam["searchWhere"].IsEmpty())
                {
                    // Example: "MaterialCode = @m AND Mark IS NULL" passes Check, and the result
                    // is the base query as derived table t with that condition appended.
                    strSql = new StringBuilder("SELECT * FROM (" + strSql.ToString() + ") t WHERE " + SearchWhere.Check(queryParam["searchWhere"].ToString(), strSql.ToString()));
                    // The searchParams object supplies the values for the @names in searchWhere;
                    // {"m":"X1"} binds @m.
                    dp.AddDynamicParams(JsonConvert.DeserializeObject<ExpandoObject>(queryParam["searchParams"].ToString()));
                }
            }
            return strSql.ToString();
        }
        public Task<IEnumerable<Dl_om_materialtraceinfoEntity>> GetList(string queryJson)
        {
            var dp = new DynamicParameters(new { });
            // dp starts empty and is filled by GetSql during argument evaluation, before FindList
            // runs.
            return this.BaseRepository().FindList<Dl_om_materialtraceinfoEntity>(GetSql(queryJson, dp), dp);
        }
        public Task<IEnumerable<Dl_om_materialtraceinfoEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            var dp = new DynamicParameters(new { });
            return this.BaseRepository().FindList<Dl_om_materialtraceinfoEntity>(GetSql(queryJson, dp), dp, pagination);
        }
        public Task<Dl_om_materialtraceinfoEntity> GetEntity(string keyValue)
        {
            return this.BaseRepository().FindEntityByKey<Dl_om_materialtraceinfoEntity>(keyValue);
        }
        #endregion

        #region 提交数据
        public async Task Delete(string keyValue)
        {
            await this.BaseRepository().DeleteAny<Dl_om_materialtraceinfoEntity>(new { MatBindId = keyValue });
        }
        public async Task<string> SaveEntity(string keyValue, Dl_om_materialtraceinfoEntity entity)
        {
            if (string.IsNullOrEmpty(keyValue))
            {
                // A caller-supplied MatBindId is kept on insert. Only an empty one gets a fresh
                // Guid string.
                if (string.IsNullOrEmpty(entity.MatBindId))
                {
                    entity.MatBindId = Guid.NewGuid().ToString();
                }
                await this.BaseRepository().Insert(entity);
            }
            else
            {
                // On update the route key wins over any MatBindId sent in the entity.
                entity.MatBindId = keyValue;
                await this.BaseRepository().Update(entity, true);
            }
            return entity.MatBindId;
        }
        #endregion
    }
}
