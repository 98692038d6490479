/*
 * Reads and writes rows of dl_materialtraceinfo, keyed by UseMaterialId, through the ServiceBase
 * repository. GetList and GetPageList build the same column list. When queryJson carries a
 * searchWhere condition, they wrap that list in an outer query filtered by the condition and bind
 * its values from searchParams; GetPageList only adds Pagination. CheckSearchWhere tokenizes the
 * condition first and rejects any identifier outside a fixed set of this table's columns and SQL
 * keywords. Single-row reads, deletes and saves use UseMaterialId.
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
    public class MaterialTraceService : ServiceBase
    {
        private static readonly Regex SearchToken = new Regex(@"\G(?:\s+|'(?:[^'\\]|'')*'|@\w+|-?\d+(?:\.\d+)?|(?:t\.)?[A-Za-z_]\w*|<>|!=|<=|>=|[=<>(),])", RegexOptions.IgnoreCase);
        /// <summary>
        /// The identifiers a filter may use, compared ignoring case: the eight selected columns
        /// plus the SQL keywords a condition may need.
        /// </summary>
        private static readonly HashSet<string> SearchWords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "UseMaterialId", "MaterialCode", "MaterialName", "MaterialBarCode", "Supplier", "ProductCode", "Param2", "Param3",
            "AND", "OR", "NOT", "LIKE", "IN", "IS", "NULL", "BETWEEN"
        };

        private static string CheckSearchWhere(string search)
        {
            int pos = 0;
            // Walks the string token by token; if no token starts at pos, the whole filter is
            // rejected.
            while (pos < search.Length)
            {
                var m = SearchToken.Match(search, pos);
                if (!m.Success || m.Length == 0)
                {
                    throw new ArgumentException("searchWhere");
                }
                var word = m.Value;
                // Only identifiers are checked against SearchWords; strings, numbers, parameters
                // and operators pass once tokenized. "t.MaterialCode like @c and Param2 = 'x'"
                // passes. "Foo = 1" throws because Foo is not listed, and a lone t is read as an
                // identifier and rejected.
                if (char.IsLetter(word[0]) || word[0] == '_')
                {
                    if (word.StartsWith("t.", StringComparison.OrdinalIgnoreCase))
                    {
                        // Drops the t. prefix so that t.Supplier and Supplier are looked up the
                        // same way.
                        word = word.Substring(2);
                    }
                    if (!SearchWords.Contains(word))
                    {
                        throw new ArgumentException("searchWhere");
                    }
                }
                pos += m.Length;
            }
            return search;
        }
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询字符串</param>
        /// <returns></returns>
        public async Task<IEnumerable<Dl_materialtraceinfoEntity>> GetList(string queryJson)
        {
            var strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.UseMaterialId,t.MaterialCode,t.MaterialName,t.MaterialBarCode,t.Supplier,t.ProductCode,t.Param2,t.Param3
                            FROM dl_materialtraceinfo t 
                            ");
            strSql.Append(" where 1 = 1");
            var dp = new DynamicParameters(new { });

            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                if (!queryParam["searchWhere"].IsEmpty())
                {
                    var search = CheckSearchWhere(queryParam["searchWhere"].ToString());
                    // The outer alias t matches the prefix CheckSearchWhere accepts, so filters
                    // may use t.Column or a bare Column.
                    strSql = new StringBuilder("SELECT * FROM (" + strSql.ToString() + ") t WHERE " + search);
                    // Properties of searchParams become named parameters; for example, {"c":"M%"}
                    // binds @c.
                    dynamic expandoObj = JsonConvert.DeserializeObject<ExpandoObject>(queryParam["searchParams"].ToString());
                    dp.AddDynamicParams(expandoObj);
                }
            }

            return await this.BaseRepository().FindList<Dl_materialtraceinfoEntity>(strSql.ToString(), dp);
        }
        /// <summary>
        /// 获取页面显示列表
        /// </summary>
        /// <param name="pagination">分页</param>
        /// <param name="queryJson">查询字符串</param>
        /// <returns></returns>
        public async Task<IEnumerable<Dl_materialtraceinfoEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            var strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.UseMaterialId,t.MaterialCode,t.MaterialName,t.MaterialBarCode,t.Supplier,t.ProductCode,t.Param2,t.Param3
                            FROM dl_materialtraceinfo t 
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

            // Identical to GetList except that Pagination is passed to the repository.
            return await this.BaseRepository().FindList<Dl_materialtraceinfoEntity>(strSql.ToString(), dp, pagination);
        }
        /// <summary>
        /// 获取信息
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public async Task<Dl_materialtraceinfoEntity> GetEntity(string keyValue)
        {
            return await this.BaseRepository().FindEntityByKey<Dl_materialtraceinfoEntity>(keyValue);
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public async Task Delete(string keyValue)
        {
            // Deletes by matching UseMaterialId to keyValue.
            await this.BaseRepository().DeleteAny<Dl_materialtraceinfoEntity>(new { UseMaterialId = keyValue });
        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="dl_materialtraceinfoEntity">实体</param>
        /// <returns></returns>
        public async Task<string> SaveEntity(string keyValue, Dl_materialtraceinfoEntity dl_materialtraceinfoEntity)
        {
            // An empty or null keyValue inserts a new row, keeping a supplied UseMaterialId or
            // assigning a GUID string. Otherwise keyValue overwrites UseMaterialId so that the
            // update targets that row.
            if (string.IsNullOrEmpty(keyValue))
            {
                if (string.IsNullOrEmpty(dl_materialtraceinfoEntity.UseMaterialId))
                {
                    dl_materialtraceinfoEntity.UseMaterialId = Guid.NewGuid().ToString();
                }
                await this.BaseRepository().Insert(dl_materialtraceinfoEntity);
            }
            else
            {
                dl_materialtraceinfoEntity.UseMaterialId = keyValue;
                await this.BaseRepository().Update(dl_materialtraceinfoEntity, true);
            }
            return dl_materialtraceinfoEntity.UseMaterialId.ToString();
        }
    }
}
