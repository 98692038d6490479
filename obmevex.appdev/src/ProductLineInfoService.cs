/*
 * Reads and writes product line records in dl_em_productlineinfo through the ServiceBase
 * repository. GetList and GetPageList build one fixed column query. When the JSON query holds a
 * searchWhere, they wrap that query in an outer WHERE whose text must first pass CheckSearchWhere,
 * and named values come from searchParams. GetEntity, Delete and SaveEntity act on the
 * ProductlineId key.
 */
using evtelio.autofac.@extension;
using obmevex.application;
using obmevex.iappdev;
using obmevex.util;
using Dapper;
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
    /// <summary>
    /// 描 述：产品库服务类
    /// </summary>
    public class ProductLineInfoService : ServiceBase
    {
        #region 获取数据
        public async Task<IEnumerable<Dl_em_productlineinfoEntity>> GetList(string queryJson)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.ProductlineId,t.ProductLineName,t.ProductCode,t.ProductLineMark,t.line_Prama1,t.line_Prama2,t.line_Prama3,t.line_Prama4
                            FROM dl_em_productlineinfo t 
                            ");
            // This always true inner condition leaves all filtering to the outer wrapper.
            strSql.Append(" where 1 = 1");
            var dp = new DynamicParameters(new { });
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                // 关键词查询
                if (!queryParam["searchWhere"].IsEmpty())
                {
                    // The condition is spliced into the SQL as text, so it is checked token by
                    // token first; a rejected condition throws before any query runs.
                    var searchWhere = CheckSearchWhere(queryParam["searchWhere"].ToString());
                    strSql = new StringBuilder("SELECT * FROM (" + strSql + ") t WHERE " + searchWhere);
                    // Each property of searchParams becomes a named parameter; for example
                    // {"name":"%line%"} binds @name.
                    dp.AddDynamicParams(JsonConvert.DeserializeObject<ExpandoObject>(queryParam["searchParams"].ToString()));
                }
            }
            return await this.BaseRepository().FindList<Dl_em_productlineinfoEntity>(strSql.ToString(), dp);
        }
        public async Task<IEnumerable<Dl_em_productlineinfoEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.ProductlineId,t.ProductLineName,t.ProductCode,t.ProductLineMark,t.line_Prama1,t.line_Prama2,t.line_Prama3,t.line_Prama4
                            FROM dl_em_productlineinfo t 
                            ");
            strSql.Append(" where 1 = 1");
            var dp = new DynamicParameters(new { });
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                // 关键词查询
                if (!queryParam["searchWhere"].IsEmpty())
                {
                    var searchWhere = CheckSearchWhere(queryParam["searchWhere"].ToString());
                    strSql = new StringBuilder("SELECT * FROM (" + strSql + ") t WHERE " + searchWhere);
                    dp.AddDynamicParams(JsonConvert.DeserializeObject<ExpandoObject>(queryParam["searchParams"].ToString()));
                }
            }
            // Identical to GetList, except that the repository also receives the pagination
            // object.
            return await this.BaseRepository().FindList<Dl_em_productlineinfoEntity>(strSql.ToString(), dp, pagination);
        }

        private static string CheckSearchWhere(string searchWhere)
        {
            var allowed = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            {
                "t", "ProductlineId", "ProductLineName", "ProductCode", "ProductLineMark",
                "line_Prama1", "line_Prama2", "line_Prama3", "line_Prama4",
                "and", "or", "not", "like", "in", "is", "null", "between"
            };
            foreach (Match m in Regex.Matches(searchWhere, @"@?\w+|\S"))
            {
                var token = m.Value;
                // Multi character operators need no entry of their own because the pattern splits
                // them, so >= arrives as > and then =.
                if (token.StartsWith("@") || allowed.Contains(token) || Regex.IsMatch(token, @"^\d+$") || "()=<>!,.".Contains(token))
                {
                    continue;
                }
                throw new ArgumentException("searchWhere");
            }
            // The input is returned unchanged; the method only accepts or rejects it.
            return searchWhere;
        }
        public async Task<Dl_em_productlineinfoEntity> GetEntity(string keyValue)
        {
            return await this.BaseRepository().FindEntityByKey<Dl_em_productlineinfoEntity>(keyValue);
        }
        #endregion

        #region 提交数据

        public async Task Delete(string keyValue)
        {
            // Deletes by matching ProductlineId to keyValue.
            await this.BaseRepository().DeleteAny<Dl_em_productlineinfoEntity>(new { ProductlineId = keyValue });
        }

        public async Task<string> SaveEntity(string keyValue, Dl_em_productlineinfoEntity dl_em_productlineinfoEntity)
        {
            // An empty keyValue means insert, keeping the entity's ProductlineId if it is set and
            // otherwise assigning a new GUID string. A non empty keyValue replaces the entity's
            // id, and that row is updated. Either way the key used is returned.
            if (string.IsNullOrEmpty(keyValue))
            {
                if (string.IsNullOrEmpty(dl_em_productlineinfoEntity.ProductlineId))
                {
                    dl_em_productlineinfoEntity.ProductlineId = Guid.NewGuid().ToString();
                }
                await this.BaseRepository().Insert<Dl_em_productlineinfoEntity>(dl_em_productlineinfoEntity);
            }
            else
            {
                dl_em_productlineinfoEntity.ProductlineId = keyValue;
                await this.BaseRepository().Update<Dl_em_productlineinfoEntity>(dl_em_productlineinfoEntity, true);
            }
            return dl_em_productlineinfoEntity.ProductlineId.ToString();
        }
        #endregion
    }
}
