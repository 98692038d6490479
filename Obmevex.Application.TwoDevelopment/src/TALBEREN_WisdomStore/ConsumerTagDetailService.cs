/*
 * Reads the detail rows of one consumer tag from the WSDBRead connection. It builds one
 * parameterized SQL string from the filters in queryJson and returns either every match or one
 * page of matches.
 */
using Dapper;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 会员标签明细（Store_ConsumerTagDetail）
    /// </summary>
    public class ConsumerTagDetailService : RepositoryFactory
    {
        /// <summary>
        /// 某标签的明细行：queryJson 带 ConsumerTagMainId，可带 CustomerId（标签所属客户）与 ConsumerMainIds（只取这些会员）；
        /// pagination 为 null 时不分页
        /// </summary>
        public IEnumerable<ConsumerTagDetailEntity> GetTagDetailPageList(string queryJson, Pagination pagination)
        {
            var queryParam = queryJson.ToJObject();
            var strSql = new StringBuilder("SELECT t.* FROM Store_ConsumerTagDetail t WHERE t.ConsumerTagMainId = @ConsumerTagMainId ");
            var dp = new DynamicParameters(new { });
            // ConsumerTagMainId is required because the base WHERE always uses it. If the key is
            // missing, the JObject indexer returns null and ToString() throws.
            dp.Add("ConsumerTagMainId", queryParam["ConsumerTagMainId"].ToString(), DbType.String);
            if (!queryParam["CustomerId"].IsEmpty())
            {
                dp.Add("CustomerId", queryParam["CustomerId"].ToString(), DbType.String);
                // EXISTS keeps only rows whose parent Store_ConsumerTagMain row has this
                // CustomerId. If the tag belongs to another customer, the result is empty.
                strSql.Append(" AND EXISTS (SELECT 1 FROM Store_ConsumerTagMain m WHERE m.ConsumerTagMainId = t.ConsumerTagMainId AND m.CustomerId = @CustomerId) ");
            }
            if (!queryParam["ConsumerMainIds"].IsEmpty())
            {
                // 数组或逗号分隔的字符串
                var ids = queryParam["ConsumerMainIds"];
                // Dapper expands IN @ConsumerMainIds into one parameter per list item. For
                // example, "a,b" splits to ["a","b"] and matches both ids, while "a, b" keeps the
                // space in " b".
                dp.Add("ConsumerMainIds", ids.Type == Newtonsoft.Json.Linq.JTokenType.Array ? ids.ToObject<List<string>>() : ids.ToString().Split(',').ToList());
                strSql.Append(" AND t.ConsumerMainId IN @ConsumerMainIds ");
            }
            // A null pagination returns every matching row, and otherwise the repository overload
            // applies the paging.
            return pagination == null
                ? this.BaseRepository("WSDBRead").FindList<ConsumerTagDetailEntity>(strSql.ToString(), dp)
                : this.BaseRepository("WSDBRead").FindList<ConsumerTagDetailEntity>(strSql.ToString(), dp, pagination);
        }
    }
}
