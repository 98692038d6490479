/*
 * Reads and writes dl_mm_productandchannel rows through the ServiceBase repository with Dapper
 * parameters. GetList lets the caller pass a WHERE fragment plus parameter values; IsSafeWhere
 * must approve the fragment before the base query is wrapped as a subquery filtered by it.
 * GetPageList filters only by an optional P_channelFK value and pages through the repository.
 * SaveEntity inserts when no key is given, generating a GUID id if needed, and otherwise updates
 * the row named by the key.
 */
using Dapper;
using obmevex.iappdev;
using obmevex.util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using obmevex.application;

namespace obmevex.appdev
{
    /// <summary>
    /// 描 述：服务类:产品和通道对应表
    /// </summary>
    public class ProductAndChannelService : ServiceBase 
    {
        #region 获取数据

        public async Task<IEnumerable<Dl_mm_productandchannelEntity>> GetList(string queryJson)
        {
            var strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.P_PrdouctTypeID,t.P_ProductName,t.P_ProductType,t.P_ProductCode,t.P_channelFK,t.p_param2
                            FROM dl_mm_productandchannel t 
                            ");
            strSql.Append(" where 1 = 1");
            var dp = new DynamicParameters(new { });

            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                // 虚拟参数 
                if (!queryParam["searchWhere"].IsEmpty())
                {
                    string sWhere = queryParam["searchWhere"].ToString();
                    // A rejected fragment aborts the query with ArgumentException before any SQL
                    // runs.
                    if (!IsSafeWhere(sWhere))
                    {
                        throw new ArgumentException("searchWhere");
                    }
                    // Wrapping keeps the base where 1 = 1 inside and exposes the selected columns
                    // under alias t. searchParams must accompany searchWhere, and each of its
                    // properties becomes a named parameter.
                    strSql = new StringBuilder("SELECT * FROM (" + strSql.ToString() + ") t WHERE " + sWhere);
                    var filterStruct = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Dynamic.ExpandoObject>(queryParam["searchParams"].ToString());
                    dp.AddDynamicParams(filterStruct);
                }
            }
            return await this.BaseRepository().FindList<Dl_mm_productandchannelEntity>(strSql.ToString(), dp);
        }

        public async Task<IEnumerable<Dl_mm_productandchannelEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            var strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.P_PrdouctTypeID,t.P_ProductName,t.P_ProductType,t.P_ProductCode,t.P_channelFK,t.p_param2
                            FROM dl_mm_productandchannel t 
                            ");
            strSql.Append(" where 1 = 1");
            var dp = new DynamicParameters(new { });

            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                if (!queryParam["P_channelFK"].IsEmpty())
                {
                    // This is an equality test on the channel foreign key, bound as a string.
                    // Without it, every mapping row is paged.
                    dp.Add("P_channelFK", queryParam["P_channelFK"].ToString(), DbType.String);
                    strSql.Append(" AND t.P_channelFK = @P_channelFK ");
                }
            }
            return await this.BaseRepository().FindList<Dl_mm_productandchannelEntity>(strSql.ToString(), dp, pagination);
        }

        public async Task<Dl_mm_productandchannelEntity> GetEntity(string keyValue)
        {
            return await this.BaseRepository().FindEntityByKey<Dl_mm_productandchannelEntity>(keyValue);
        }

        /// <summary>
        /// Allowed words for IsSafeWhere, compared case-insensitively: the six selected columns and
        /// the condition keywords.
        /// </summary>
        private static readonly HashSet<string> whereWords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "P_PrdouctTypeID", "P_ProductName", "P_ProductType", "P_ProductCode", "P_channelFK", "p_param2",
            "AND", "OR", "NOT", "LIKE", "IN", "IS", "NULL", "BETWEEN"
        };

        private static bool IsSafeWhere(string sWhere)
        {
            foreach (Match m in Regex.Matches(sWhere, @"\s+|@\w+|(?i:t\.)?\w+|<>|!=|<=|>=|[=<>(),]|."))
            {
                string tk = m.Value;
                if (tk.Trim().Length == 0 || tk[0] == '@' || Regex.IsMatch(tk, @"^(<>|!=|<=|>=|[=<>(),]|\d+)$"))
                {
                    continue;
                }
                if (tk.StartsWith("t.", StringComparison.OrdinalIgnoreCase))
                {
                    tk = tk.Substring(2);
                }
                if (!whereWords.Contains(tk))
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region 提交数据
        public async Task Delete(string keyValue)
        {
            await this.BaseRepository().DeleteAny<Dl_mm_productandchannelEntity>(new { P_PrdouctTypeID = keyValue });
        }
        /// <summary>
        /// An empty key means insert, using the entity's own id or a new GUID. A non-empty key
        /// replaces the entity's id before updating. The id actually used is returned.
        /// </summary>
        public async Task<string> SaveEntity(string keyValue, Dl_mm_productandchannelEntity dl_mm_productandchannelEntity)
        {
            if (string.IsNullOrEmpty(keyValue))
            {
                if (string.IsNullOrEmpty(dl_mm_productandchannelEntity.P_PrdouctTypeID))
                {
                    dl_mm_productandchannelEntity.P_PrdouctTypeID = Guid.NewGuid().ToString();
                }

                await this.BaseRepository().Insert(dl_mm_productandchannelEntity);
            }
            else
            {
                dl_mm_productandchannelEntity.P_PrdouctTypeID = keyValue;
                await this.BaseRepository().Update(dl_mm_productandchannelEntity, true);
            }

            return dl_mm_productandchannelEntity.P_PrdouctTypeID.ToString();
        }
        #endregion
    }
}
