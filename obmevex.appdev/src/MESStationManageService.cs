/*
 * Reads and writes dl_bm_messtaionmanage rows through the repository that ServiceBase provides.
 * GetList and GetPageList share one base SELECT. When the query JSON carries a searchWhere,
 * CheckSearchWhere checks that text token by token against a fixed word list, and the text is then
 * placed in an outer WHERE. The searchParams object supplies the @ values for that condition
 * through Dapper. SaveEntity inserts or updates depending on whether a key is passed, and Delete
 * and GetEntity act on the m_id key.
 */
using Dapper;
using obmevex.application;
using obmevex.database;
using obmevex.iappdev;
using obmevex.util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace obmevex.appdev
{
    /// <summary>
    /// The class has no instance fields, so every call builds its own SQL text and parameter set.
    /// </summary>
    public class MESStationManageService : ServiceBase
    {
        #region 获取数据
 
        /// <summary>
        /// Returns every row, unpaged, when queryJson is null or empty or its searchWhere is empty.
        /// Otherwise it returns only the rows that pass the checked condition.
        /// </summary>
        public async Task<IEnumerable<Dl_bm_messtaionmanageEntity>> GetList(string queryJson)
        {
            var strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.m_id,t.m_operationIdFK,t.m_operationCodeFk,t.m_param1,t.m_param2
                            FROM dl_bm_messtaionmanage t 
                            ");
            // This clause only keeps the inner SELECT valid on its own. Filtering is done by the
            // outer query built below, not by appending to this clause.
            strSql.Append(" where 1 = 1");
            var dp = new DynamicParameters(new { });
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                if (!queryParam["searchWhere"].IsEmpty())
                { 
                    var searchWhere = queryParam["searchWhere"].ToString();
                    // Validation runs before the condition is concatenated into SQL. A rejected
                    // token throws ArgumentException, so no query reaches the repository.
                    CheckSearchWhere(searchWhere);
                    // Wrapping the base SELECT as a subquery aliased t means the condition can
                    // only name the five selected columns, with or without a t. prefix. For
                    // example, "t.m_param1 LIKE @p" becomes SELECT * FROM (...) t WHERE t.m_param1
                    // LIKE @p.
                    strSql = new StringBuilder("SELECT * FROM (" + strSql.ToString() + ") t WHERE " + searchWhere);
                    // searchParams must accompany searchWhere, and each of its JSON keys becomes a
                    // parameter. For example, {"p":"%A%"} supplies @p.
                    var searchParams = queryParam["searchParams"].ToString();
                    //拷贝动态模态框中的查询
                    dynamic m = JsonConvert.DeserializeObject<ExpandoObject>(searchParams);
                    dp.AddDynamicParams(m);//这里添加进去将所有的键值对转换为属性
                }
            }
            return await this.BaseRepository().FindList<Dl_bm_messtaionmanageEntity>(strSql.ToString(),dp);                       
        }
        /// <summary>
        /// 获取页面显示列表数据
        /// </summary>
        /// <param name="pagination">分页数据</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public async Task<IEnumerable<Dl_bm_messtaionmanageEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            var strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.m_id,t.m_operationIdFK,t.m_operationCodeFk,t.m_param1,t.m_param2
                            FROM dl_bm_messtaionmanage t 
                            ");
            strSql.Append(" where 1 = 1");
            var dp = new DynamicParameters(new { });
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                if (!queryParam["searchWhere"].IsEmpty())
                {
                    var searchWhere = queryParam["searchWhere"].ToString();
                    strSql = new StringBuilder("SELECT * FROM (" + strSql.ToString() + ") t WHERE " + searchWhere);
                    var searchParams = queryParam["searchParams"].ToString();
                    //拷贝动态模态框中的查询
                    dynamic m = JsonConvert.DeserializeObject<ExpandoObject>(searchParams);
                    dp.AddDynamicParams(m);//这里添加进去将所有的键值对转换为属性
                    // The check here comes after the string is built but still before FindList
                    // runs. A rejected condition therefore throws before any query executes.
                    CheckSearchWhere(searchWhere);
                }
            }


            // Filters the same way as GetList, but the pagination object is also handed to
            // FindList.
            return await this.BaseRepository().FindList<Dl_bm_messtaionmanageEntity>(strSql.ToString(),dp, pagination);
        }
        /// <summary>
        /// 获取详情
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public async Task<Dl_bm_messtaionmanageEntity> GetEntity(string keyValue)
        {
            return await this.BaseRepository().FindEntityByKey<Dl_bm_messtaionmanageEntity>(keyValue);
        }

        private static readonly Regex SearchWhereToken = new Regex(@"(?<space>\s+)|(?<param>@\w+)|(?<word>[A-Za-z_]\w*(?:\.\w+)?)|(?<text>'[^'\\]*')|(?<num>\d+(?:\.\d+)?)|(?<op><>|<=|>=|!=|[=<>(),])|(?<bad>.)", RegexOptions.Singleline);

        /// <summary>
        /// A case-insensitive list of allowed SQL keywords and the five selected column names.
        /// Whitespace, parameters, quoted text, numbers and operators are accepted by their regex
        /// group, not by this set.
        /// </summary>
        private static readonly HashSet<string> SearchWhereWords = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase)
        {
            "and", "or", "not", "like", "in", "is", "null", "between",
            "m_id", "m_operationIdFK", "m_operationCodeFk", "m_param1", "m_param2"
        };

        private static void CheckSearchWhere(string searchWhere)
        {
            foreach (Match token in SearchWhereToken.Matches(searchWhere))
            {
                if (token.Groups["bad"].Success)
                {
                    throw new System.ArgumentException("Invalid search condition.");
                }
                if (token.Groups["word"].Success)
                {
                    // Only a leading t. is stripped. So t.m_id is looked up as m_id, while x.m_id
                    // is looked up whole and rejected.
                    var word = token.Value.StartsWith("t.", System.StringComparison.OrdinalIgnoreCase) ? token.Value.Substring(2) : token.Value;
                    if (!SearchWhereWords.Contains(word))
                    {
                        throw new System.ArgumentException("Invalid search condition.");
                    }
                }
            }
        }
        #endregion
        #region 提交数据
        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        public async Task Delete(string keyValue)
        {
            // Deletes by matching m_id, the same key that SaveEntity fills in.
            await this.BaseRepository().DeleteAny<Dl_bm_messtaionmanageEntity>(new { m_id = keyValue });
        }
        /// <summary>
        /// 保存实体数据（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="dl_bm_messtaionmanageEntity">实体对象</param>
        /// <returns></returns>
        public async Task<string> SaveEntity(string keyValue, Dl_bm_messtaionmanageEntity dl_bm_messtaionmanageEntity)
        {
            // An empty keyValue means a new row. The entity's own m_id is kept if it is already
            // set; otherwise a new GUID string is generated.
            if (string.IsNullOrEmpty(keyValue))
            {
                if (string.IsNullOrEmpty(dl_bm_messtaionmanageEntity.m_id))
                {
                    dl_bm_messtaionmanageEntity.m_id =System.Guid.NewGuid().ToString();
                }
                await this.BaseRepository().Insert(dl_bm_messtaionmanageEntity);
            }
            else
            {
                // On update, keyValue replaces any m_id already on the entity, so the row written
                // is the one the caller named.
                dl_bm_messtaionmanageEntity.m_id =keyValue;
                await this.BaseRepository().Update(dl_bm_messtaionmanageEntity, true);
            }
            // Returns the key actually used, including a freshly generated GUID, so the caller can
            // locate an inserted row.
            return dl_bm_messtaionmanageEntity.m_id.ToString();
        }
        #endregion
    }
}
