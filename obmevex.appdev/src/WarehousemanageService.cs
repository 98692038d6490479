/*
 * Reads and writes dl_bm_warehouseinfo rows through the ServiceBase repository. GetList filters by
 * station through fixed parameterized conditions, an exact match and a substring match, which may
 * both apply at once. GetPageList instead accepts a caller WHERE fragment passed through
 * SearchWhere.Check, takes its values from searchParams, and pages the result. SaveEntity inserts
 * or updates depending on whether a key is supplied.
 */
using Dapper;
using obmevex.iappdev;
using obmevex.util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Threading.Tasks;
using obmevex.application;

namespace obmevex.appdev
{
    /// <summary>
    /// 描 述：服务类:仓库维护
    /// </summary>
    public class WarehousemanageService : ServiceBase 
    {
        #region 获取数据

        public async Task<IEnumerable<Dl_bm_warehouseinfoEntity>> GetList(string queryJson)
        {
            var strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.w_wareId,t.w_stationIdFK,t.w_wareHouseName,t.w_wareHouseCode,t.w_param1,t.w_param2,t.w_param3
                            FROM dl_bm_warehouseinfo t 
                            ");
            // The always-true condition keeps every optional filter appendable as " AND ...".
            strSql.Append(" where 1 = 1");
            var dp = new DynamicParameters(new { });

            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                if (!queryParam["w_stationIdFK"].IsEmpty())
                {
                    dp.Add("w_stationIdFK", queryParam["w_stationIdFK"].ToString(), DbType.String);
                    strSql.Append(" AND t.w_stationIdFK = @w_stationIdFK ");
                }
                if (!queryParam["w_stationIdFK_like"].IsEmpty())
                {
                    // The value is wrapped in % so the LIKE matches it anywhere; for example, "A1"
                    // becomes "%A1%" and matches a station id such as "XA12". When both station
                    // keys are given, rows must satisfy both the exact match and the substring
                    // match.
                    dp.Add("w_stationIdFK_like", "%" + queryParam["w_stationIdFK_like"].ToString() + "%", DbType.String);
                    strSql.Append(" AND t.w_stationIdFK like @w_stationIdFK_like ");
                }
            }
            return await this.BaseRepository().FindList<Dl_bm_warehouseinfoEntity>(strSql.ToString(), dp);
        }

        public async Task<IEnumerable<Dl_bm_warehouseinfoEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            var strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.w_wareId,t.w_stationIdFK,t.w_wareHouseName,t.w_wareHouseCode,t.w_param1,t.w_param2,t.w_param3
                            FROM dl_bm_warehouseinfo t 
                            ");
            strSql.Append(" where 1 = 1");
            var dp = new DynamicParameters(new { });

            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                // 虚拟参数 
                if (!queryParam["searchWhere"].IsEmpty())
                {
                    // The check also receives the base query text. Its return value, not the raw
                    // input, is what gets spliced in as the WHERE clause of the wrapping SELECT *
                    // FROM (...) t. searchParams must be present alongside searchWhere, and its
                    // properties become named parameters.
                    string sWhere = SearchWhere.Check(queryParam["searchWhere"].ToString(), strSql.ToString());
                    strSql = new StringBuilder("SELECT * FROM (" + strSql.ToString() + ") t WHERE " + sWhere);
                    var filterStruct = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Dynamic.ExpandoObject>(queryParam["searchParams"].ToString());
                    dp.AddDynamicParams(filterStruct);
                }
            }
            return await this.BaseRepository().FindList<Dl_bm_warehouseinfoEntity>(strSql.ToString(), dp, pagination);
        }

        public async Task<Dl_bm_warehouseinfoEntity> GetEntity(string keyValue)
        {
            return await this.BaseRepository().FindEntityByKey<Dl_bm_warehouseinfoEntity>(keyValue);
        }
        #endregion

        #region 提交数据
        public async Task Delete(string keyValue)
        {
            // Removes rows whose w_wareId equals keyValue.
            await this.BaseRepository().DeleteAny<Dl_bm_warehouseinfoEntity>(new { w_wareId = keyValue });
        }
        public async Task<string> SaveEntity(string keyValue, Dl_bm_warehouseinfoEntity dl_bm_warehouseinfoEntity)
        {
            // An empty key means insert, keeping an existing w_wareId or generating a GUID.
            // Otherwise the key overwrites w_wareId and the row is updated. The id used is
            // returned.
            if (string.IsNullOrEmpty(keyValue))
            {
                if (string.IsNullOrEmpty(dl_bm_warehouseinfoEntity.w_wareId))
                {
                    dl_bm_warehouseinfoEntity.w_wareId = Guid.NewGuid().ToString();
                }

                await this.BaseRepository().Insert(dl_bm_warehouseinfoEntity);
            }
            else
            {
                dl_bm_warehouseinfoEntity.w_wareId = keyValue;
                await this.BaseRepository().Update(dl_bm_warehouseinfoEntity, true);
            }

            return dl_bm_warehouseinfoEntity.w_wareId.ToString();
        }
        #endregion
    }
}
