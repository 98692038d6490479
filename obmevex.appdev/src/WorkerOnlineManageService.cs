/*
 * Stores and queries worker online records in dl_wm_workeronlinemanage. Searches take a
 * caller-written condition, searchWhere, and its values, searchParams, from the query JSON.
 * CheckWhere tokenizes that condition and lets through only known column names, keywords, @
 * placeholders, numbers and comparison symbols before it is spliced into the SQL, while the values
 * travel as Dapper parameters. Saving creates a GUID ID and an online timestamp on insert, or
 * targets the given ID on update.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using obmevex.application;
using obmevex.util;
using obmevex.iappdev;
using Dapper;
using Newtonsoft.Json;

namespace obmevex.appdev
{
    /// <summary>
    /// 作业人员在线管理服务类
    /// </summary>
    public class WorkerOnlineManageService : ServiceBase
    {
        /// <summary>
        /// 获取作业人员在线管理列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public Task<IEnumerable<Dl_wm_workeronlinemanageEntity>> GetList(string queryJson)
        {
            var expression =
                @"SELECT 
                            t.id,t.UserAccount,t.UserName,t.BelongStationId,t.BelongStationName,t.IpAddress,t.param1,t.param2,t.param3,t.OnlineTime,t.OfficeTime
                            FROM dl_wm_workeronlinemanage t 
                            ";
            expression += " where 1 = 1";
            DynamicParameters dp = new DynamicParameters(new { });
            #region 查询参数
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();       
                // Any other key in the query JSON is ignored. Only a non-empty searchWhere changes
                // the query.
                if (!queryParam["searchWhere"].IsEmpty())
                {
                    var where = CheckWhere(queryParam["searchWhere"].ToString());
                    // The base query, including its where 1 = 1, becomes a derived table aliased
                    // t, so a t.column prefix in the checked condition still resolves.
                    expression = "SELECT * FROM (" + expression.ToString() + ") t WHERE " + where;                
                    // searchParams is read whenever searchWhere is present. Its keys become the
                    // parameter names that the @ placeholders in the condition refer to.
                    dynamic searchParams = JsonConvert.DeserializeObject<ExpandoObject>(queryParam["searchParams"].ToString());
                    dp.AddDynamicParams(searchParams);
                }

            }
            #endregion
            return this.BaseRepository().FindList<Dl_wm_workeronlinemanageEntity>(expression.ToString(), dp);
        }
        /// <summary>
        /// 获取作业人员在线管理列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public Task<IEnumerable<Dl_wm_workeronlinemanageEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            var expression =
                @"SELECT 
                            t.id,t.UserAccount,t.UserName,t.BelongStationId,t.BelongStationName,t.IpAddress,t.param1,t.param2,t.param3,t.OnlineTime,t.OfficeTime
                            FROM dl_wm_workeronlinemanage t 
                            ";
            expression += " where 1 = 1";
            DynamicParameters dp = new DynamicParameters(new { });
            #region 查询参数
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
               
                if (!queryParam["searchWhere"].IsEmpty())
                {
                    var where = CheckWhere(queryParam["searchWhere"].ToString());
                    expression = "SELECT * FROM (" + expression.ToString() + ") t WHERE " + where;
                    dynamic searchParams = JsonConvert.DeserializeObject<ExpandoObject>(queryParam["searchParams"].ToString());
                    dp.AddDynamicParams(searchParams);
                }


            }
            #endregion
            return this.BaseRepository().FindList<Dl_wm_workeronlinemanageEntity>(expression.ToString(), dp, pagination);
        }
        /// <summary>
        /// 获取作业人员在线管理实体
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        public Task<Dl_wm_workeronlinemanageEntity> GetEntity(string keyValue)
        {
            return this.BaseRepository().FindEntityByKey<Dl_wm_workeronlinemanageEntity>(keyValue);
        }
        /// <summary>
        /// 删除作业人员在线管理
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        public async Task Delete(string keyValue)
        {
            await this.BaseRepository().DeleteAny<Dl_wm_workeronlinemanageEntity>(new { id = keyValue });
        }
        /// <summary>
        /// 保存作业人员在线管理（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="dl_wm_workeronlinemanageEntity">作业人员在线管理实体</param>
        /// <returns></returns>
        public async Task<string> SaveEntity(string keyValue,Dl_wm_workeronlinemanageEntity dl_wm_workeronlinemanageEntity)
        {
            if (string.IsNullOrEmpty(keyValue))
            {      
                // Insert always assigns a fresh GUID and overwrites any ID the caller put in the
                // entity.
                dl_wm_workeronlinemanageEntity.id = Guid.NewGuid().ToString();
                // The online time is taken from the server's local clock at save time.
                dl_wm_workeronlinemanageEntity.OnlineTime = DateTime.Now;
                await this.BaseRepository().Insert(dl_wm_workeronlinemanageEntity);
            }
            else
            {
                // Update targets the row named by keyValue, whatever ID the entity carried.
                dl_wm_workeronlinemanageEntity.id = keyValue;
                await this.BaseRepository().Update(dl_wm_workeronlinemanageEntity, true);
            }
            return dl_wm_workeronlinemanageEntity.id.ToString();
        }

        /// <summary>
        /// Lists the only identifiers allowed in searchWhere, compared case-insensitively: the
        /// table's eleven columns plus a few SQL keywords. Quoted strings are not in the token
        /// grammar at all, so literal text values have to come through @ parameters.
        /// </summary>
        private static readonly HashSet<string> allowedWhereWords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "id", "UserAccount", "UserName", "BelongStationId", "BelongStationName", "IpAddress",
            "param1", "param2", "param3", "OnlineTime", "OfficeTime",
            "AND", "OR", "NOT", "LIKE", "IN", "IS", "NULL", "BETWEEN"
        };

        /// <summary>
        /// 校验查询条件仅包含已知列、参数占位符与比较运算
        /// </summary>
        private static string CheckWhere(string where)
        {
            int pos = 0;
            // \G anchors each match at the end of the previous one, so the matches tile the string
            // from the start and scanning stops at the first character that fits no token.
            // Parameters are matched before identifiers, so @name never reaches group 1.
            foreach (Match m in Regex.Matches(where, @"\G(?:\s+|@\w+|(?:t\.)?([A-Za-z_]\w*)|\d+(?:\.\d+)?|<>|<=|>=|!=|[=<>(),])"))
            {
                // For example, in "t.UserName LIKE @name" the captured words UserName and LIKE
                // pass, and @name and the spaces capture nothing. "x.UserName" fails because x
                // itself is captured as an unknown word.
                if (m.Groups[1].Success && !allowedWhereWords.Contains(m.Groups[1].Value))
                {
                    throw new ArgumentException("searchWhere contains unsupported content");
                }
                pos = m.Index + m.Length;
            }
            // The position marks how far the tokens reached. For "UserName = 'x'" the scan stops
            // at the quote, at 11 of 14 characters, so the method throws.
            if (pos != where.Length)
            {
                throw new ArgumentException("searchWhere contains unsupported content");
            }
            return where;
        }
    }
}
