/*
 * Queries and saves history loading rows in dl_mm_hiscomematerialmanage, keyed by the nullable
 * integer h_commaterialId. Both list methods build the same column list. When the query JSON holds
 * searchWhere, they check it with IsSafeSearchWhere against searchWords, then wrap the base query
 * in an outer filter whose placeholders bind from searchParams. GetPageList adds only the
 * pagination object. SaveEntity inserts when no key is given and stores the returned key;
 * otherwise it forces the key onto the entity and updates.
 */
using Dapper;
using obmevex.application;
using obmevex.iappdev;
using obmevex.util;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace obmevex.appdev
{
    /// <summary>
    /// 描 述：历史上料记录表
    /// </summary>
    public class HisComeMaterialRecordService : ServiceBase
    {
        /// <summary>
        /// 获取表格数据列表
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public async Task<IEnumerable<Dl_mm_hiscomematerialmanageEntity>> GetList(string queryJson)
        {
            var strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.h_commaterialId,t.I_LoadingIdFK,t.h_MaterialId,t.h_MaterialName,t.h_MaterialType,t.h_MaterialBatchCode,t.h_MaterialNumber,t.h_SupplyCompany,t.h_SupplyCompanyCode,t.h_Quantity,t.h_CreateTime,t.h_CreatorId,t.h_CreatorUser,t.h_StationID,t.tags1,t.tag2,t.channelLocationFK,t.offtime,t.param5
                            FROM dl_mm_hiscomematerialmanage t 
                            ");
            // The always-true condition keeps the base SQL complete and remains inside the
            // subquery after wrapping.
            strSql.Append(" where 1 = 1");
            var dp = new DynamicParameters(new { });
            #region 关键字查询
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                if (!queryParam["searchWhere"].IsEmpty())
                {
                    string value = queryParam["searchWhere"].ToString();
                    // A condition that fails the check throws ArgumentException before any SQL is
                    // built.
                    if (!IsSafeSearchWhere(value)) throw new System.ArgumentException("searchWhere");
                    // Wrapping the base query as derived table t lets the condition use the
                    // selected column names.
                    strSql = new StringBuilder("SELECT * FROM (" + strSql.ToString() + ") t WHERE " + value);

                    // 动态传递数据库参数
                    var filter = JsonConvert.DeserializeObject<System.Dynamic.ExpandoObject>(queryParam["searchParams"].ToString());
                    // Names in searchParams become bound parameters for placeholders in the
                    // condition.
                    dp.AddDynamicParams(filter);
                }
            }
            #endregion
            // No pagination is passed, so every matching row is returned.
            return await this.BaseRepository().FindList<Dl_mm_hiscomematerialmanageEntity>(strSql.ToString(),dp:dp);
        }
        /// <summary>
        /// 获取表格数据列表
        /// </summary>
        /// <param name="pagination">分页</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns>实体列表</returns>
        public async Task<IEnumerable<Dl_mm_hiscomematerialmanageEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            var strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.h_commaterialId,t.I_LoadingIdFK,t.h_MaterialId,t.h_MaterialName,t.h_MaterialType,t.h_MaterialBatchCode,t.h_MaterialNumber,t.h_SupplyCompany,t.h_SupplyCompanyCode,t.h_Quantity,t.h_CreateTime,t.h_CreatorId,t.h_CreatorUser,t.h_StationID,t.tags1,t.tag2,t.channelLocationFK,t.offtime,t.param5
                            FROM dl_mm_hiscomematerialmanage t 
                            ");
            strSql.Append(" where 1 = 1");
            var dp = new DynamicParameters(new { });
            #region 关键字查询
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                if (!queryParam["searchWhere"].IsEmpty())
                {
                    string value = queryParam["searchWhere"].ToString();
                    // This uses the same check as GetList, so both list methods accept identical
                    // conditions.
                    if (!IsSafeSearchWhere(value)) throw new System.ArgumentException("searchWhere");
                    strSql = new StringBuilder("SELECT * FROM (" + strSql.ToString() + ") t WHERE " + value);

                    // 动态传递数据库参数
                    var filter = JsonConvert.DeserializeObject<System.Dynamic.ExpandoObject>(queryParam["searchParams"].ToString());
                    dp.AddDynamicParams(filter);
                }
            }
            #endregion
            // Paging is applied by the repository to the wrapped or unwrapped SQL.
            return await this.BaseRepository().FindList<Dl_mm_hiscomematerialmanageEntity>(strSql.ToString(), dp: dp , pagination: pagination);
        }
        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public async Task<Dl_mm_hiscomematerialmanageEntity> GetEntity(int? keyValue)
        {
            return await this.BaseRepository().FindEntityByKey<Dl_mm_hiscomematerialmanageEntity>(keyValue);
        }
        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public async Task Delete(int? keyValue)
        {
           // Removes rows whose h_commaterialId equals the key.
           await this.BaseRepository().DeleteAny<Dl_mm_hiscomematerialmanageEntity>(new { h_commaterialId = keyValue });
        }
        /// <summary>
        /// 保存实体数据（新增、修改）
        /// </summary>
        /// <param name="keyValue"></param>
        /// <param name="dl_mm_hiscomematerialmanageEntity"></param>
        /// <returns></returns>
        public async Task<string> SaveEntity(int? keyValue, Dl_mm_hiscomematerialmanageEntity dl_mm_hiscomematerialmanageEntity)
        {
            if (!keyValue.HasValue)
            {
                // The key returned by Insert is written back so the string returned below
                // identifies the new row.
                dl_mm_hiscomematerialmanageEntity.h_commaterialId = await this.BaseRepository().Insert(dl_mm_hiscomematerialmanageEntity);
            }
            else
            {
                // The key argument replaces any id on the entity before updating.
                dl_mm_hiscomematerialmanageEntity.h_commaterialId=keyValue;
                await this.BaseRepository().Update(dl_mm_hiscomematerialmanageEntity,true);
            }
            return dl_mm_hiscomematerialmanageEntity.h_commaterialId.ToString();
        }

        /// <summary>
        /// This is the allow-list of bare words: the nineteen selected columns plus SQL keywords,
        /// compared ignoring case.
        /// </summary>
        private static readonly HashSet<string> searchWords = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase)
        {
            "h_commaterialId","I_LoadingIdFK","h_MaterialId","h_MaterialName","h_MaterialType","h_MaterialBatchCode","h_MaterialNumber",
            "h_SupplyCompany","h_SupplyCompanyCode","h_Quantity","h_CreateTime","h_CreatorId","h_CreatorUser","h_StationID",
            "tags1","tag2","channelLocationFK","offtime","param5",
            "AND","OR","NOT","LIKE","IN","IS","NULL","BETWEEN"
        };

        /// <summary>
        /// Accepts the condition only if its tokens cover every character and every word-like token
        /// is on the allow-list.
        /// </summary>
        private static bool IsSafeSearchWhere(string where)
        {
            int covered = 0;
            // Matches here skips characters that fit no alternative, so rejecting such characters
            // depends on the length check at the end. Whitespace is its own token so that it
            // counts toward coverage. Parameters may start with @, : or ?, and a number may carry
            // one decimal part.
            foreach (Match m in Regex.Matches(where, @"\s+|[@:?]\w+|\d+(\.\d+)?|(t\.)?[A-Za-z_]\w*|<>|!=|<=|>=|[=<>(),]"))
            {
                // Sums the characters consumed by tokens. Matches never overlap, so the sum equals
                // the covered length.
                covered += m.Length;
                // Only a lowercase t. prefix is recognised. In T.tag2 the dot matches nothing, so
                // the length check fails.
                string word = m.Value.StartsWith("t.") ? m.Value.Substring(2) : m.Value;
                // Only tokens starting with a letter or underscore are looked up; whitespace,
                // numbers, operators and parameters pass. No alternative matches an empty string,
                // so word[0] always exists.
                if ((char.IsLetter(word[0]) || word[0] == '_') && !searchWords.Contains(word))
                {
                    return false;
                }
            }
            // For example, h_Quantity >= 10 AND t.tag2 = @v is fully covered and returns true.
            // h_Quantity > '5' leaves its two quote characters uncovered, so covered falls two
            // short and the result is false.
            return covered == where.Length;
        }
    }
}
