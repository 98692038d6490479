/*
 * Reads and writes electronic tag rows in dl_mm_electtaginfo, keyed by the nullable integer E_Id.
 * Both list queries share one column list and accept an optional free-form condition from the
 * query JSON. That condition must pass IsSafeWhere, checked against the WhereWords set, before it
 * is wrapped around the base query; text that fails raises ArgumentException. GetPageList differs
 * from GetList only by passing the pagination object to the repository. SaveEntity stamps the
 * current user id, and on insert it takes the new key from the value Insert returns.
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
    /// 描 述：电子标签库
    /// </summary>
    public class ElecttagManageService : ServiceBase
    {
        /// <summary>
        /// 获取表格数据列表
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public async Task<IEnumerable<Dl_mm_electtaginfoEntity>> GetList(string queryJson)
        {
            var strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.E_Id,t.E_TagAddress,t.E_MaterialNo,t.E_MaterialName,t.E_IsFlag,t.E_Mark,t.E_Param1,t.E_CreatedTime,t.E_CreatedUserId,t.E_Param4
                            FROM dl_mm_electtaginfo t 
                            ");
            // The always-true condition keeps the base SQL valid and stays harmlessly inside the
            // subquery once it is wrapped.
            strSql.Append(" where 1 = 1");
            var dp = new DynamicParameters(new { });
            #region 关键字查询
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                if (!queryParam["searchWhere"].IsEmpty())
                {
                    string value = queryParam["searchWhere"].ToString();
                    // The check runs before any SQL is built, so a rejected condition throws
                    // ArgumentException naming searchWhere and no query is sent.
                    if (!IsSafeWhere(value)) throw new System.ArgumentException("searchWhere");
                    // The base query becomes a derived table aliased t, so the condition can name
                    // the selected columns, either bare or with the t. prefix.
                    strSql = new StringBuilder("SELECT * FROM (" + strSql.ToString() + ") t WHERE " + value);

                    // 动态传递数据库参数
                    var filter = JsonConvert.DeserializeObject<System.Dynamic.ExpandoObject>(queryParam["searchParams"].ToString());
                    // Properties of searchParams become named parameters, matching placeholders
                    // such as @m in the accepted condition.
                    dp.AddDynamicParams(filter);
                }
            }
            #endregion
            return await this.BaseRepository().FindList<Dl_mm_electtaginfoEntity>(strSql.ToString(),dp:dp);
        }
        /// <summary>
        /// 获取表格数据列表
        /// </summary>
        /// <param name="pagination">分页</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns>实体列表</returns>
        public async Task<IEnumerable<Dl_mm_electtaginfoEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            var strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.E_Id,t.E_TagAddress,t.E_MaterialNo,t.E_MaterialName,t.E_IsFlag,t.E_Mark,t.E_Param1,t.E_CreatedTime,t.E_CreatedUserId,t.E_Param4
                            FROM dl_mm_electtaginfo t 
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
                    // This uses the same check and wrapping as GetList, so both queries accept
                    // exactly the same conditions.
                    if (!IsSafeWhere(value)) throw new System.ArgumentException("searchWhere");
                    strSql = new StringBuilder("SELECT * FROM (" + strSql.ToString() + ") t WHERE " + value);

                    // 动态传递数据库参数
                    var filter = JsonConvert.DeserializeObject<System.Dynamic.ExpandoObject>(queryParam["searchParams"].ToString());
                    dp.AddDynamicParams(filter);
                }
            }
            #endregion
            // The only difference from GetList is that the repository applies paging here.
            return await this.BaseRepository().FindList<Dl_mm_electtaginfoEntity>(strSql.ToString(), dp: dp , pagination: pagination);
        }
        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public async Task<Dl_mm_electtaginfoEntity> GetEntity(int? keyValue)
        {
            return await this.BaseRepository().FindEntityByKey<Dl_mm_electtaginfoEntity>(keyValue);
        }
        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public async Task Delete(int? keyValue)
        {
           // Removes rows whose E_Id equals the key.
           await this.BaseRepository().DeleteAny<Dl_mm_electtaginfoEntity>(new { E_Id = keyValue });
        }
        /// <summary>
        /// 保存实体数据（新增、修改）
        /// </summary>
        /// <param name="keyValue"></param>
        /// <param name="dl_mm_electtaginfoEntity"></param>
        /// <returns></returns>
        public async Task<string> SaveEntity(int? keyValue, Dl_mm_electtaginfoEntity dl_mm_electtaginfoEntity)
        {
            // A null key selects the insert path.
            if (!keyValue.HasValue)
            {
                dl_mm_electtaginfoEntity.E_CreatedUserId=base.GetUserId();
                // The value Insert returns is stored as E_Id, so the string returned below is the
                // key the repository reports for the new row.
                dl_mm_electtaginfoEntity.E_Id =  await this.BaseRepository().Insert(dl_mm_electtaginfoEntity);
            }
            else
            {
                dl_mm_electtaginfoEntity.E_Id=keyValue;
                // On update, the creator id and creation time are overwritten with the current
                // user and the local current time.
                dl_mm_electtaginfoEntity.E_CreatedUserId=base.GetUserId();
                dl_mm_electtaginfoEntity.E_CreatedTime=System.DateTime.Now;
                await this.BaseRepository().Update(dl_mm_electtaginfoEntity,true);
            }
            return dl_mm_electtaginfoEntity.E_Id.ToString();
        }

        /// <summary>
        /// This is the allow-list for bare words in a condition: the ten selected columns plus SQL
        /// keywords. The comparison ignores case, so and or e_mark pass too.
        /// </summary>
        private static readonly HashSet<string> WhereWords = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase)
        {
            "E_Id", "E_TagAddress", "E_MaterialNo", "E_MaterialName", "E_IsFlag", "E_Mark", "E_Param1", "E_CreatedTime", "E_CreatedUserId", "E_Param4",
            "AND", "OR", "NOT", "LIKE", "IN", "IS", "NULL", "BETWEEN"
        };

        /// <summary>
        /// Tokenizes the condition from the start and accepts it only if every token is allowed and
        /// nothing but whitespace is left over.
        /// </summary>
        private static bool IsSafeWhere(string where)
        {
            int pos = 0;
            // \G anchors each match where the previous one ended, so the scan stops at the first
            // character that fits no token, such as a quote, a minus sign or a stray dot.
            foreach (Match m in Regex.Matches(where, @"\G\s*(@\w+|(?:t\.)?\w+|<>|!=|<=|>=|[=<>(),])"))
            {
                pos = m.Index + m.Length;
                string tok = m.Groups[1].Value;
                // Parameters, plain digit runs and operators skip the allow-list. For example, 10
                // passes, but 1.5 stops the scan at the dot.
                if (tok.StartsWith("@") || Regex.IsMatch(tok, @"^(\d+|<>|!=|<=|>=|[=<>(),])$")) continue;
                // A t. prefix in any case is stripped, so t.E_Mark is checked as E_Mark.
                if (tok.StartsWith("t.", System.StringComparison.OrdinalIgnoreCase)) tok = tok.Substring(2);
                if (!WhereWords.Contains(tok)) return false;
            }
            // pos marks the end of the last accepted token, and any leftover non-space text means
            // the scan stopped early. For example, E_Mark = @m is fully consumed and returns true,
            // while E_Mark = 'x' stops after the equals sign and returns false.
            return where.Substring(pos).Trim().Length == 0;
        }
    }
}
