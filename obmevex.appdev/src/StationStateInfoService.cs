/*
 * Reads and writes rows of dl_em_stationstateinfo as Dl_em_stationstateinfoEntity, building SQL
 * text and Dapper parameters and passing them to the repository from BaseRepository. GetList maps
 * named keys of a JSON query string to exact, substring and inclusive date-range filters.
 * GetPageList wraps the base query in an outer select filtered by a caller condition, which must
 * first pass the token check in IsSafeSearchWhere, then hands it to the repository with the paging
 * object. GetEntity, Delete and SaveEntity all work on the Id key.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

using obmevex.application;
using obmevex.util;
using obmevex.database;
using obmevex.iappdev;
using evtelio.autofac.extension;

namespace obmevex.appdev
{
    public class StationStateInfoService : ServiceBase 
    {
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public Task<IEnumerable<Dl_em_stationstateinfoEntity>> GetList(string queryJson)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.Id,t.StationFK,t.StationStatus,t.StartTime,t.EndTime,t.SpendSeconds,t.OEE,t.Beat,t.UpdateTime,t.PlanID_FK
                            FROM dl_em_stationstateinfo t 
                            ");
            // The always-true condition lets every filter below start with AND.
            strSql.Append(" where 1 = 1");
            var dp = new DynamicParameters(new { });
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                if (!queryParam["StationFK"].IsEmpty())
                {
                    dp.Add("StationFK", queryParam["StationFK"].ToString(), DbType.String);
                    strSql.Append(" AND t.StationFK = @StationFK ");
                }
                if (!queryParam["StationFK_like"].IsEmpty())
                {
                    // The value is wrapped in % on both ends, so StationFK_like "07" matches
                    // "ST07" and "07A".
                    dp.Add("StationFK_like", "%" + queryParam["StationFK_like"].ToString() + "%", DbType.String);
                    strSql.Append(" AND t.StationFK like @StationFK_like ");
                }
                // Each date range needs both bounds and includes both; with only one bound the
                // filter is dropped. Values go through ToDate before being bound as DateTime.
                if (!queryParam["d_StartTime_start"].IsEmpty() && !queryParam["d_StartTime_end"].IsEmpty())
                {
                    dp.Add("d_StartTime_start", queryParam["d_StartTime_start"].ToDate(), DbType.DateTime);
                    dp.Add("d_StartTime_end", queryParam["d_StartTime_end"].ToDate(), DbType.DateTime);
                    strSql.Append(" AND( t.StartTime >= @d_StartTime_start AND t.StartTime <= @d_StartTime_end )");
                }
                if (!queryParam["d_EndTime_start"].IsEmpty() && !queryParam["d_EndTime_end"].IsEmpty())
                {
                    dp.Add("d_EndTime_start", queryParam["d_EndTime_start"].ToDate(), DbType.DateTime);
                    dp.Add("d_EndTime_end", queryParam["d_EndTime_end"].ToDate(), DbType.DateTime);
                    strSql.Append(" AND( t.EndTime >= @d_EndTime_start AND t.EndTime <= @d_EndTime_end )");
                }
                if (!queryParam["OEE"].IsEmpty())
                {
                    // OEE is bound with DbType.String for both the exact and the like filter.
                    dp.Add("OEE", queryParam["OEE"].ToString(), DbType.String);
                    strSql.Append(" AND t.OEE = @OEE ");
                }
                if (!queryParam["OEE_like"].IsEmpty())
                {
                    dp.Add("OEE_like", "%" + queryParam["OEE_like"].ToString() + "%", DbType.String);
                    strSql.Append(" AND t.OEE like @OEE_like ");
                }
                if (!queryParam["d_UpdateTime_start"].IsEmpty() && !queryParam["d_UpdateTime_end"].IsEmpty())
                {
                    dp.Add("d_UpdateTime_start", queryParam["d_UpdateTime_start"].ToDate(), DbType.DateTime);
                    dp.Add("d_UpdateTime_end", queryParam["d_UpdateTime_end"].ToDate(), DbType.DateTime);
                    strSql.Append(" AND( t.UpdateTime >= @d_UpdateTime_start AND t.UpdateTime <= @d_UpdateTime_end )");
                }
            }
            return this.BaseRepository().FindList<Dl_em_stationstateinfoEntity>(strSql.ToString(), dp);
        }
        /// <summary>
        /// 获取页面显示列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public Task<IEnumerable<Dl_em_stationstateinfoEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.Id,t.StationFK,t.StationStatus,t.StartTime,t.EndTime,t.SpendSeconds,t.OEE,t.Beat,t.UpdateTime,t.PlanID_FK
                            FROM dl_em_stationstateinfo t 
                            ");
            strSql.Append(" where 1 = 1");
            var dp = new DynamicParameters(new { });
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                // Only searchWhere enables filtering here; the named keys GetList reads are
                // ignored.
                if (!queryParam["searchWhere"].IsEmpty() )
                {
                    string searchWhere = queryParam["searchWhere"].ToString();
                    // The condition is pasted into the SQL text, so it is checked first; a failing
                    // condition throws ArgumentException before any query runs.
                    if (!IsSafeSearchWhere(searchWhere))
                    {
                        throw new ArgumentException("searchWhere");
                    }
                    // The base select becomes a derived table aliased t, letting the condition use
                    // bare or t.-prefixed column names, both of which the token check permits.
                    strSql = new StringBuilder("SELECT * FROM (" + strSql.ToString() + ") t WHERE " + searchWhere);
                    // Property names in the searchParams JSON become Dapper parameters, so every
                    // @name in the condition needs one, for example "StationFK = @s" with
                    // {"s":"ST07"}.
                    dynamic searchParams = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Dynamic.ExpandoObject>(queryParam["searchParams"].ToString());
                    dp.AddDynamicParams(searchParams);
                }
            }
            return this.BaseRepository().FindList<Dl_em_stationstateinfoEntity>(strSql.ToString(), dp, pagination);
        }
        /// <summary>
        /// 条件只允许列名、参数、数字和比较/逻辑运算符
        /// </summary>
        private static bool IsSafeSearchWhere(string searchWhere)
        {
            // Matches only when the whole string, ignoring case, is a run of whitespace, the ten
            // column names with an optional t. prefix, @parameters, unsigned numbers, the keywords
            // AND, OR, NOT, LIKE, IN, IS, NULL and BETWEEN, comparison operators, parentheses and
            // commas. So "t.OEE >= 0.85 AND Beat < @b" passes, while "OEE = 'x'" fails on the
            // quote and "OEEx = 1" fails because \b demands a word boundary after a column name.
            return Regex.IsMatch(searchWhere,
                @"^(?:\s|(?:t\.)?(?:Id|StationFK|StationStatus|StartTime|EndTime|SpendSeconds|OEE|Beat|UpdateTime|PlanID_FK)\b|(?>@\w+)|(?>\d+(?:\.\d+)?)|\b(?:AND|OR|NOT|LIKE|IN|IS|NULL|BETWEEN)\b|<>|!=|<=|>=|=|<|>|\(|\)|,)*$",
                RegexOptions.IgnoreCase);
        }
        /// <summary>
        /// 获取信息
        /// </summary>
        /// <param name="keyValue"></param>
        public Task<Dl_em_stationstateinfoEntity> GetEntity(string keyValue)
        {
            return this.BaseRepository().FindEntityByKey<Dl_em_stationstateinfoEntity>(keyValue);
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="keyValue"></param>
        public async Task Delete(string keyValue)
        {
            // Deletes rows whose Id equals keyValue; the anonymous object's property name selects
            // the column.
            await this.BaseRepository().DeleteAny<Dl_em_stationstateinfoEntity>(new { Id = keyValue });
        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="keyValue"></param>
        /// <param name="dl_em_stationstateinfoEntity"></param>
        public async Task<string> SaveEntity(string keyValue, Dl_em_stationstateinfoEntity dl_em_stationstateinfoEntity)
        {
            // A null or empty keyValue inserts; any other value updates the row with that Id.
            if (string.IsNullOrEmpty(keyValue))
            {
                // An Id already set by the caller is kept; only a missing one is replaced by a new
                // GUID.
                if (string.IsNullOrEmpty(dl_em_stationstateinfoEntity.Id) )
                {
                    dl_em_stationstateinfoEntity.Id = Guid.NewGuid().ToString();
                }
                await this.BaseRepository().Insert<Dl_em_stationstateinfoEntity>(dl_em_stationstateinfoEntity);
            }
            else
            {
                // The key argument wins over the entity's own Id, so the update hits the row named
                // by keyValue.
                dl_em_stationstateinfoEntity.Id = keyValue;
                await this.BaseRepository().Update<Dl_em_stationstateinfoEntity>(dl_em_stationstateinfoEntity, true);
            }
            // Returns the Id actually used, including a GUID generated for a new row.
            return dl_em_stationstateinfoEntity.Id.ToString();
        }
    }
}
