/*
 * Reads and writes rows of dl_mm_onlinematerialinfo through the ServiceBase repository, with
 * values bound as Dapper DynamicParameters. GetList and GetOnlineList accept a caller-written
 * WHERE fragment (searchWhere) whose values come in searchParams. They pass the fragment through
 * CheckSearchWhere and then wrap the base query so the fragment filters its columns; GetOnlineList
 * also adds channel, equipment and production line columns from left joins. GetPageList supports
 * only a fixed equality filter on channelLocation and hands the Pagination object to the
 * repository. SaveEntity chooses insert or update from whether a key was passed.
 */
using Dapper;
using obmevex.iappdev;
using obmevex.util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using obmevex.application;

namespace obmevex.appdev
{
    /// <summary>
    /// 描 述：服务类:在库物料表
    /// </summary>
    public class OnlineMatrtialInfoService : ServiceBase 
    {
        #region 获取数据

        public async Task<IEnumerable<Dl_mm_onlinematerialinfoEntity>> GetList(string queryJson)
        {
            var strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.OlineMaterialId,t.MaterialId,t.MaterialName,t.MaterialType,t.MaterialBatchCode,t.MaterialNumber,t.SupplyCompany,t.SupplyCompanyCode,t.Quantity,t.CreateTime,t.CreatorId,t.CreatorUser,t.StationID,t.channelLocation,t.param2,t.param3,t.param4,t.param5
                            FROM dl_mm_onlinematerialinfo t 
                            ");
            strSql.Append(" where 1 = 1");
            var dp = new DynamicParameters(new { });

            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                // 虚拟参数 
                if (!queryParam["searchWhere"].IsEmpty())
                {
                    string sWhere = CheckSearchWhere(queryParam["searchWhere"].ToString());
                    // The original query, including its where 1 = 1, becomes a subquery aliased t,
                    // so the fragment can name any selected column either bare or as t.Column.
                    // Example: searchWhere "MaterialName LIKE @name" with searchParams
                    // {"name":"%bolt%"} gives SELECT * FROM (...) t WHERE MaterialName LIKE @name,
                    // and @name is bound from the expando.
                    strSql = new StringBuilder("SELECT * FROM (" + strSql.ToString() + ") t WHERE " + sWhere);
                    // searchParams must be present whenever searchWhere is non-empty, because its
                    // token is converted to text here. Each JSON property becomes a parameter of
                    // the same name.
                    var filterStruct = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Dynamic.ExpandoObject>(queryParam["searchParams"].ToString());
                    dp.AddDynamicParams(filterStruct);
                }
            }
            return await this.BaseRepository().FindList<Dl_mm_onlinematerialinfoEntity>(strSql.ToString(), dp);
        }

        public async Task<IEnumerable<Dl_mm_onlinematerialinfoEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            var strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.OlineMaterialId,t.MaterialId,t.MaterialName,t.MaterialType,t.MaterialBatchCode,t.MaterialNumber,t.SupplyCompany,t.SupplyCompanyCode,t.Quantity,t.CreateTime,t.CreatorId,t.CreatorUser,t.StationID,t.channelLocation,t.param2,t.param3,t.param4,t.param5
                            FROM dl_mm_onlinematerialinfo t 
                            ");
            // The always-true condition lets optional filters be appended as " AND ..." without
            // checking whether a WHERE already exists.
            strSql.Append(" where 1 = 1");
            var dp = new DynamicParameters(new { });

            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                if (!queryParam["channelLocation"].IsEmpty())
                {
                    // The value is bound as a string parameter, so it never enters the SQL text.
                    // Without channelLocation, every row is paged.
                    dp.Add("channelLocation", queryParam["channelLocation"].ToString(), DbType.String);
                    strSql.Append(" AND t.channelLocation = @channelLocation ");
                }
            }
            return await this.BaseRepository().FindList<Dl_mm_onlinematerialinfoEntity>(strSql.ToString(), dp, pagination);
        }

        public async Task<Dl_mm_onlinematerialinfoEntity> GetEntity(string keyValue)
        {
            return await this.BaseRepository().FindEntityByKey<Dl_mm_onlinematerialinfoEntity>(keyValue);
        }
        #endregion

        #region 提交数据
        public async Task Delete(string keyValue)
        {
            await this.BaseRepository().DeleteAny<Dl_mm_onlinematerialinfoEntity>(new { OlineMaterialId = keyValue });
        }
        public async Task<string> SaveEntity(string keyValue, Dl_mm_onlinematerialinfoEntity dl_mm_onlinematerialinfoEntity)
        {
            // An empty or null keyValue means insert: an id already set on the entity is kept,
            // otherwise a new GUID string is generated. A non-empty keyValue overwrites the
            // entity's id before the update. The returned string is the id actually used.
            if (string.IsNullOrEmpty(keyValue))
            {
                if (string.IsNullOrEmpty(dl_mm_onlinematerialinfoEntity.OlineMaterialId))
                {
                    dl_mm_onlinematerialinfoEntity.OlineMaterialId = Guid.NewGuid().ToString();
                }

                await this.BaseRepository().Insert(dl_mm_onlinematerialinfoEntity);
            }
            else
            {
                dl_mm_onlinematerialinfoEntity.OlineMaterialId = keyValue;
                await this.BaseRepository().Update(dl_mm_onlinematerialinfoEntity, true);
            }

            return dl_mm_onlinematerialinfoEntity.OlineMaterialId.ToString();
        }
        #endregion

        #region 获取在线工装流水
        /// <summary>
        /// 获取在线工装流水
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public async Task<IEnumerable<Dl_mm_onlinematerialinfoEntity>> GetOnlineList(string queryJson)
        {
            var strSql = new StringBuilder();
            // The left joins keep material rows that have no matching channel, equipment or
            // production line, and those joined columns then come back null. The chain links
            // channelLocation to the channel's o_OnlineId, the channel's o_StationFK to the
            // equipment, and the equipment's ProductLineFk to the production line.
            strSql.Append(@"SELECT 
                            t.OlineMaterialId,t.MaterialId,t.MaterialName,t.MaterialType,t.MaterialBatchCode,t.MaterialNumber,t.SupplyCompany,t.SupplyCompanyCode,t.Quantity,t.CreateTime,t.CreatorId,t.CreatorUser,t.StationID,t.channelLocation,t.param2,t.param3,t.param4,t.param5
                            ,t1.o_OnlneChannelLocation,t3.EquipmentId,t3.EquipmentName,t4.ProductlineId,t4.ProductLineName FROM  dl_mm_onlinematerialinfo t 
                    left join dl_mm_onlinematerialchannel t1 on  t.channelLocation=t1.o_OnlineId
                    
                    left join dl_em_equipmentmanage t3 on t1.o_StationFK=t3.EquipmentId
                    left join dl_em_productlineinfo t4 on t3.ProductLineFk=t4.ProductlineId
                            ");
            strSql.Append(" where 1 = 1");
            var dp = new DynamicParameters(new { });

            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                // 虚拟参数 
                if (!queryParam["searchWhere"].IsEmpty())
                {
                    string sWhere = CheckSearchWhere(queryParam["searchWhere"].ToString());
                    strSql = new StringBuilder("SELECT * FROM (" + strSql.ToString() + ") t WHERE " + sWhere);
                    var filterStruct = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Dynamic.ExpandoObject>(queryParam["searchParams"].ToString());
                    dp.AddDynamicParams(filterStruct);
                }
            }
            return await this.BaseRepository().FindList<Dl_mm_onlinematerialinfoEntity>(strSql.ToString(), dp);
        }
        #endregion

        /// <summary>
        /// These are the identifiers a searchWhere fragment may contain, compared
        /// case-insensitively: the allowed condition keywords plus every column selected by GetList
        /// and GetOnlineList. A column that is selected but not listed here cannot be filtered on.
        /// </summary>
        private static readonly HashSet<string> SearchWords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "AND", "OR", "NOT", "LIKE", "IN", "IS", "NULL", "BETWEEN",
            "OlineMaterialId", "MaterialId", "MaterialName", "MaterialType", "MaterialBatchCode", "MaterialNumber",
            "SupplyCompany", "SupplyCompanyCode", "Quantity", "CreateTime", "CreatorId", "CreatorUser", "StationID",
            "channelLocation", "param2", "param3", "param4", "param5",
            "o_OnlneChannelLocation", "EquipmentId", "EquipmentName", "ProductlineId", "ProductLineName"
        };

        private static string CheckSearchWhere(string sWhere)
        {
            // The fragment is split into tokens, and ArgumentException is thrown at the first
            // disallowed one; otherwise the text is returned unchanged. Identifiers, with or
            // without a t. prefix, must be in SearchWords. Also allowed: whitespace, any longer
            // token (quoted literals without inner quotes or backslashes, @parameters, multi-digit
            // numbers, <>, !=, <=, >=), single digits, and = < > ( ) ,. Example: "t.Quantity >= 5
            // AND MaterialType = 'A'" passes, while "Quantity;" fails at ';'.
            foreach (Match m in Regex.Matches(sWhere, @"\s+|'[^'\\]*'|@\w+|\d+(?:\.\d+)?|(?:t\.)?(?<w>[A-Za-z_]\w*)|<>|!=|<=|>=|."))
            {
                string v = m.Value;
                bool ok = m.Groups["w"].Success ? SearchWords.Contains(m.Groups["w"].Value)
                    : v.Trim().Length == 0 || v.Length > 1 || char.IsDigit(v[0]) || "=<>(),".IndexOf(v[0]) >= 0;
                if (!ok) throw new ArgumentException("searchWhere");
            }
            return sWhere;
        }
    }
}
