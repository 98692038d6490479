/*
 * Reads and writes rows of the dl_em_stationandproduct table as Dl_em_stationandproductEntity,
 * building SQL text and Dapper parameters by hand and handing both to the repository from
 * BaseRepository. GetList turns named keys in a JSON query string into exact, substring and
 * inclusive date-range filters. GetPageList instead wraps the base query in an outer select
 * filtered by a caller-supplied condition and its parameters, and lets the repository page it.
 * GetEntity, Delete and SaveEntity work on the EqProuctid key, and SaveEntity picks insert or
 * update from whether a key is passed.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using obmevex.application;
using obmevex.util;
using obmevex.database;
using obmevex.iappdev;

namespace obmevex.appdev
{
    public class StationAndProductService : ServiceBase
    {
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public Task<IEnumerable<Dl_em_stationandproductEntity>> GetList(string queryJson)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.EqProuctid,t.StationId,t.StationName,t.ProductCode,t.TrayId,t.EnterDateTime,t.EndDateTime,t.Eq_Param1,t.Eq_Param2,t.Eq_Param3
                            FROM dl_em_stationandproduct t 
                            ");
            // The always-true condition lets each filter below be appended with a leading AND
            // whether or not another filter came before it.
            strSql.Append(" where 1 = 1");
            var dp = new DynamicParameters(new { });
            // A null or empty query string skips all filters, so every row is selected.
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                if (!queryParam["StationId"].IsEmpty())
                {
                    dp.Add("StationId", queryParam["StationId"].ToString(), DbType.String);
                    strSql.Append(" AND t.StationId = @StationId ");
                }
                // Like filters wrap the value in % on both sides, so StationId_like "A1" matches
                // "A1", "xA1" and "xA1y"; the value is still bound as a parameter, not pasted into
                // the SQL.
                if (!queryParam["StationId_like"].IsEmpty())
                {
                    dp.Add("StationId_like", "%" + queryParam["StationId_like"].ToString() + "%", DbType.String);
                    strSql.Append(" AND t.StationId like @StationId_like ");
                }
                if (!queryParam["StationName"].IsEmpty())
                {
                    dp.Add("StationName", queryParam["StationName"].ToString(), DbType.String);
                    strSql.Append(" AND t.StationName = @StationName ");
                }
                if (!queryParam["StationName_like"].IsEmpty())
                {
                    dp.Add("StationName_like", "%" + queryParam["StationName_like"].ToString() + "%", DbType.String);
                    strSql.Append(" AND t.StationName like @StationName_like ");
                }
                if (!queryParam["ProductCode"].IsEmpty())
                {
                    dp.Add("ProductCode", queryParam["ProductCode"].ToString(), DbType.String);
                    strSql.Append(" AND t.ProductCode = @ProductCode ");
                }
                if (!queryParam["ProductCode_like"].IsEmpty())
                {
                    dp.Add("ProductCode_like", "%" + queryParam["ProductCode_like"].ToString() + "%", DbType.String);
                    strSql.Append(" AND t.ProductCode like @ProductCode_like ");
                }
                if (!queryParam["ProductCode"].IsEmpty())
                {
                    dp.Add("ProductCode", queryParam["ProductCode"].ToString(), DbType.String);
                    strSql.Append(" AND t.ProductCode = @ProductCode ");
                }
                if (!queryParam["ProductCode_like"].IsEmpty())
                {
                    dp.Add("ProductCode_like", "%" + queryParam["ProductCode_like"].ToString() + "%", DbType.String);
                    strSql.Append(" AND t.ProductCode like @ProductCode_like ");
                }
                // A date range applies only when both ends are present and includes both ends; a
                // lone start or end is ignored. This pair bounds EnterDateTime.
                if (!queryParam["d_PlanStartDate_start"].IsEmpty() && !queryParam["d_PlanStartDate_end"].IsEmpty())
                {
                    dp.Add("d_PlanStartDate_start", queryParam["d_PlanStartDate_start"].ToDate(), DbType.DateTime);
                    dp.Add("d_PlanStartDate_end", queryParam["d_PlanStartDate_end"].ToDate(), DbType.DateTime);
                    strSql.Append(" AND( t.EnterDateTime >= @d_PlanStartDate_start AND t.EnterDateTime <= @d_PlanStartDate_end )");
                }
                // This pair bounds EndDateTime in the same inclusive way.
                if (!queryParam["d_PlanEndDate_start"].IsEmpty() && !queryParam["d_PlanEndDate_end"].IsEmpty())
                {
                    dp.Add("d_PlanEndDate_start", queryParam["d_PlanEndDate_start"].ToDate(), DbType.DateTime);
                    dp.Add("d_PlanEndDate_end", queryParam["d_PlanEndDate_end"].ToDate(), DbType.DateTime);
                    strSql.Append(" AND( t.EndDateTime >= @d_PlanEndDate_start AND t.EndDateTime <= @d_PlanEndDate_end )");
                }
            }
            return this.BaseRepository().FindList<Dl_em_stationandproductEntity>(strSql.ToString(), dp);
        }
        /// <summary>
        /// 获取页面显示列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public Task<IEnumerable<Dl_em_stationandproductEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.EqProuctid,t.StationId,t.StationName,t.ProductCode,t.TrayId,t.EnterDateTime,t.EndDateTime,t.Eq_Param1,t.Eq_Param2,t.Eq_Param3
                            FROM dl_em_stationandproduct t 
                            ");
            strSql.Append(" where 1 = 1");
            var dp = new DynamicParameters(new { });
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                // Only searchWhere turns on filtering here; the named keys GetList reads are not
                // looked at by this method.
                if (!queryParam["searchWhere"].IsEmpty() )
                {
                    // SearchWhere.Check receives both the condition and the current SQL text, and
                    // its result, not the raw searchWhere, is what gets spliced into the query.
                    string searchWhere = SearchWhere.Check(queryParam["searchWhere"].ToString(), strSql.ToString());
                    // The base query becomes a derived table again aliased t, so the condition can
                    // name its columns bare or with a t. prefix, as in "t.StationId = @p0".
                    strSql = new StringBuilder("SELECT * FROM (" + strSql.ToString() + ") t WHERE " + searchWhere);
                    // searchParams is read as a JSON object whose property names become Dapper
                    // parameters, so each @name in the condition needs a matching property, for
                    // example {"p0":"S01"}.
                    dynamic searchParams = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Dynamic.ExpandoObject>(queryParam["searchParams"].ToString());
                    dp.AddDynamicParams(searchParams);
                }
            }
            // Paging is left to the repository, which receives the pagination object along with
            // the SQL and parameters.
            return this.BaseRepository().FindList<Dl_em_stationandproductEntity>(strSql.ToString(), dp, pagination);
        }
        /// <summary>
        /// 获取信息
        /// </summary>
        /// <param name="keyValue"></param>
        public Task<Dl_em_stationandproductEntity> GetEntity(string keyValue)
        {
            return this.BaseRepository().FindEntityByKey<Dl_em_stationandproductEntity>(keyValue);
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="keyValue"></param>
        public async Task Delete(string keyValue)
        {
            // Deletes by EqProuctid equal to keyValue; the anonymous object's property name gives
            // the column.
            await this.BaseRepository().DeleteAny<Dl_em_stationandproductEntity>(new { EqProuctid = keyValue });
        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="keyValue"></param>
        /// <param name="dl_em_stationandproductEntity"></param>
        public async Task<string> SaveEntity(string keyValue, Dl_em_stationandproductEntity dl_em_stationandproductEntity)
        {
            // A null or empty keyValue means insert; any other value means update of the row with
            // that key.
            if (string.IsNullOrEmpty(keyValue))
            {
                // An EqProuctid the caller already set is kept on insert; only a missing one gets
                // a new GUID.
                if (string.IsNullOrEmpty(dl_em_stationandproductEntity.EqProuctid))
                {
                    dl_em_stationandproductEntity.EqProuctid = Guid.NewGuid().ToString();
                }
                await this.BaseRepository().Insert<Dl_em_stationandproductEntity>(dl_em_stationandproductEntity);
            }
            else
            {
                // keyValue overrides whatever EqProuctid the entity carried, so the update targets
                // the row the caller named.
                dl_em_stationandproductEntity.EqProuctid = keyValue;
                await this.BaseRepository().Update<Dl_em_stationandproductEntity>(dl_em_stationandproductEntity, true);
            }
            // Returns the key used, which for a new row may be the freshly generated GUID.
            return dl_em_stationandproductEntity.EqProuctid.ToString();
        }
    }
}
