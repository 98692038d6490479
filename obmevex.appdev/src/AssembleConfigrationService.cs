/*
 * Reads and writes rows of dl_bb_configurationtable through the repository from ServiceBase.
 * GetList and GetPageList build the same fixed column list. When the caller supplies a WHERE
 * fragment, they wrap that list in an outer query filtered by it and bind the fragment's values
 * from a JSON object as Dapper parameters. GetPageList differs only by passing a Pagination to the
 * repository. Before the fragment is spliced into the SQL, CheckSearchWhere rejects it unless it
 * is built only from whitelisted tokens. GetEntity, Delete and SaveEntity each work on a single
 * row keyed by id.
 */
using Dapper;
using obmevex.application;
using obmevex.database;
using obmevex.iappdev;
using obmevex.util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace obmevex.appdev
{
    public class AssembleConfigrationService : ServiceBase
    {
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询字符串</param>
        /// <returns></returns>
        public async Task<IEnumerable<Dl_bb_configurationtableEntity>> GetList(string queryJson)
        {
            var strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.id,t.p_WorkStation,t.p_ProductType,t.p_MaterialNo,t.p_MaterialName,t.p_AssembleSort,t.p_ChannelLocation,t.p_Quantity,t.p_IsOrNoTight,t.p_TightValue,t.p_IsServo,t.p_Servo1,t.p_Servo2,t.p_SleeveSelection,t.p_param1,t.p_param2,t.p_param3,t.p_param4,t.p_param5
                            FROM dl_bb_configurationtable t 
                            ");
            // The always-true predicate leaves a valid base query that can also be wrapped as a
            // subquery when a filter is present.
            strSql.Append(" where 1 = 1");
            var dp = new DynamicParameters(new { });

            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                // queryJson is expected to carry searchWhere, an SQL condition using @names, and
                // searchParams, a JSON object whose properties supply those @names. When
                // searchWhere is empty the base query runs unfiltered and searchParams is not
                // read.
                if (!queryParam["searchWhere"].IsEmpty())
                {
                    var search = CheckSearchWhere(queryParam["searchWhere"].ToString());
                    // Wrapping in an outer SELECT aliased t lets the fragment name columns bare or
                    // as t.column. For example, searchWhere "t.p_Quantity >= @q" becomes SELECT *
                    // FROM (...) t WHERE t.p_Quantity >= @q.
                    strSql = new StringBuilder("SELECT * FROM (" + strSql.ToString() + ") t WHERE " + search);
                    // Each property of searchParams becomes a named Dapper parameter, so {"q":3}
                    // binds @q to 3.
                    dynamic expandoObj = JsonConvert.DeserializeObject<ExpandoObject>(queryParam["searchParams"].ToString());
                    dp.AddDynamicParams(expandoObj);
                }
            }

            return await this.BaseRepository().FindList<Dl_bb_configurationtableEntity>(strSql.ToString(), dp);
        }
        /// <summary>
        /// 获取页面显示列表
        /// </summary>
        /// <param name="pagination">分页</param>
        /// <param name="queryJson">查询字符串</param>
        /// <returns></returns>
        public async Task<IEnumerable<Dl_bb_configurationtableEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            var strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.id,t.p_WorkStation,t.p_ProductType,t.p_MaterialNo,t.p_MaterialName,t.p_AssembleSort,t.p_ChannelLocation,t.p_Quantity,t.p_IsOrNoTight,t.p_TightValue,t.p_IsServo,t.p_Servo1,t.p_Servo2,t.p_SleeveSelection,t.p_param1,t.p_param2,t.p_param3,t.p_param4,t.p_param5
                            FROM dl_bb_configurationtable t 
                            ");
            strSql.Append(" where 1 = 1");
            var dp = new DynamicParameters(new { });

            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                if (!queryParam["searchWhere"].IsEmpty())
                {
                    var search = CheckSearchWhere(queryParam["searchWhere"].ToString());
                    strSql = new StringBuilder("SELECT * FROM (" + strSql.ToString() + ") t WHERE " + search);
                    dynamic expandoObj = JsonConvert.DeserializeObject<ExpandoObject>(queryParam["searchParams"].ToString());
                    dp.AddDynamicParams(expandoObj);
                }
            }

            return await this.BaseRepository().FindList<Dl_bb_configurationtableEntity>(strSql.ToString(), dp, pagination);
        }
        private static readonly Regex SearchWhereToken = new Regex(@"\s+|@\w+|\b(?:t\.)?(?:id|p_\w+)\b|\b(?:and|or|not|like|in|is|null|between)\b|<>|!=|<=|>=|[=<>(),]|\b\d+(?:\.\d+)?\b", RegexOptions.IgnoreCase);

        private static string CheckSearchWhere(string search)
        {
            // Deleting every matched token must leave nothing behind. "p_WorkStation = @ws and
            // p_Quantity > 3" reduces to empty and is accepted. "p_MaterialName = 'A'" leaves the
            // quotes and A behind and throws, so literal text has to arrive through parameters.
            if (SearchWhereToken.Replace(search, "").Length > 0)
            {
                throw new ArgumentException("searchWhere");
            }
            return search;
        }
        /// <summary>
        /// 获取信息
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public async Task<Dl_bb_configurationtableEntity> GetEntity(string keyValue)
        {
            return await this.BaseRepository().FindEntityByKey<Dl_bb_configurationtableEntity>(keyValue);
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public async Task Delete(string keyValue)
        {
            // Deletes by matching the id column to keyValue.
            await this.BaseRepository().DeleteAny<Dl_bb_configurationtableEntity>(new { id = keyValue });
        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="dl_bb_configurationtableEntity">实体</param>
        /// <returns></returns>
        public async Task<string> SaveEntity(string keyValue, Dl_bb_configurationtableEntity dl_bb_configurationtableEntity)
        {
            // An empty or null keyValue means a new row: the entity's own id is kept if set,
            // otherwise a GUID string is assigned before insertion. A non-empty keyValue
            // overwrites the entity's id so that the update targets that row.
            if (string.IsNullOrEmpty(keyValue))
            {
                if (string.IsNullOrEmpty(dl_bb_configurationtableEntity.id))
                {
                    dl_bb_configurationtableEntity.id = Guid.NewGuid().ToString();
                }
                await this.BaseRepository().Insert(dl_bb_configurationtableEntity);
            }
            else
            {
                dl_bb_configurationtableEntity.id = keyValue;
                await this.BaseRepository().Update(dl_bb_configurationtableEntity, true);
            }
            return dl_bb_configurationtableEntity.id.ToString();
        }
    }
}
