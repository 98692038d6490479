/*
 * Reads and writes member rows in Client_ConsumerMain, and in the link and clerk tables joined to
 * it, through Dapper SQL sent to the repository named "WSDataLink". The query methods build each
 * statement as a base SELECT plus one bound filter per non-empty key in a JSON query string, using
 * AddListParameters for comma-separated id lists. The save methods give a new member the next
 * ConsumerIntId after the current maximum and derive its ConsumerCode from that number. They
 * allocate ids under the static Lock, and the guarded paths retry up to three times. Every public
 * method except GetCustomerIntId rethrows an ExceptionEx unchanged and wraps any other exception
 * with ExceptionEx.ThrowServiceException.
 */
using Dapper;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using static Dapper.SqlMapper;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// Service object for member records; it inherits BaseRepository from RepositoryFactory, and
    /// every call here asks for the "WSDataLink" repository by name.
    /// </summary>
    public class ClientConsumerMainService : RepositoryFactory
    {
        /// <summary>
        /// Static, so one lock object is shared by every instance in the process; the save methods
        /// hold it while they read the highest ConsumerIntId and write the next one, so two threads
        /// here cannot pick the same number.
        /// </summary>
        static public readonly object Lock = new object();
        /// <summary>
        /// Column list shared by GetList, GetPageList, GetEntity and GetEntityByQuery, always read
        /// through the alias t, so every table those queries read must be aliased t.
        /// </summary>
        private string fieldSql;
        public ClientConsumerMainService()
        {
            // Set once in the constructor and never changed afterwards; it is spliced straight
            // after "SELECT " (or "SELECT top 1"), so it must stay a comma-separated list with no
            // leading or trailing comma.
            fieldSql = @"
                t.ConsumerMainId,
                t.CustomerAPPExpandId,
                t.UniteId,
                t.ConsumerIntId,
                t.ConsumerCode,
                t.OpenId,
                t.NickName,
                t.Sex,
                t.Language,
                t.City,
                t.Province,
                t.Country,
                t.HeadImgUrl,
                t.Remark,
                t.EnabledMark,
                t.SortCode,
                t.CreateDate,
                t.ModifyDate,
                t.Mobile
            ";
        }

        #region get
        /// <summary>
        /// Returns every member row matching the filters in queryJson; an empty queryJson leaves
        /// only "where 1=1", so the whole table comes back.
        /// </summary>
        public IEnumerable<ClientConsumerMainEntity> GetList(string queryJson)
        {
            try
            {
                var strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // The "where 1=1" lets each optional filter below start with AND, whichever of
                // them are present.
                strSql.Append(" FROM Client_ConsumerMain t(nolock) where 1=1 ");
                if (queryJson.IsNotEmpty())
                {
                    var queryConvert = queryJson.ToJObject();
                    // 参数拼接
                    if (queryConvert["CustomerId"].IsNotEmpty())
                    {
                        dp.Add("CustomerId", queryConvert["CustomerId"].ToString(), DbType.String);
                        strSql.Append(" AND t.CustomerId=@CustomerId ");
                    }

                    if (queryConvert["ConsumerMainId"].IsNotEmpty())
                    {
                        var OpenId = queryConvert["ConsumerMainId"].ToString();
                        dp.Add("ConsumerMainId", OpenId, DbType.String);
                        strSql.Append(" and t.ConsumerMainId =@ConsumerMainId ");
                    }
                    if (queryConvert["OpenId"].IsNotEmpty())
                    {
                        var OpenId = queryConvert["OpenId"].ToString();
                        dp.Add("OpenId", OpenId, DbType.String);
                        strSql.Append(" and t.OpenId =@OpenId ");
                    }
                    // A comma list becomes one bound parameter per item, e.g. "o1,o2" gives
                    // OpenIds0 and OpenIds1 and the clause "t.OpenId in (@OpenIds0,@OpenIds1)"; an
                    // empty item between two commas is still bound as an empty string.
                    if (queryConvert["OpenIds"].IsNotEmpty())
                    {
                        List<string> listIds = queryConvert["OpenIds"].ToString().Split(',').ToList();
                        strSql.Append(" and t.OpenId in (" + AddListParameters(dp, "OpenIds", listIds) + ") ");
                    }
                    // Only whether the key is present matters; its value is never read, so
                    // {"IsIntIdNull":"0"} still keeps only rows with no ConsumerIntId.
                    if (queryConvert["IsIntIdNull"].IsNotEmpty())
                    {
                        strSql.Append(" and t.ConsumerIntId is null ");
                    }
                    if (queryConvert["IsCodeNull"].IsNotEmpty())
                    {
                        strSql.Append(" and t.ConsumerCode is null ");
                    }
                }
                // All values travel in dp as parameters; only fixed SQL text and generated
                // parameter names are appended to strSql.
                return this.BaseRepository("WSDataLink").FindList<ClientConsumerMainEntity>(strSql.ToString(), dp);
            }
            catch (Exception ex)
            {
                // An ExceptionEx is rethrown with "throw;" so its stack trace is kept; anything
                // else is converted once by ThrowServiceException, so callers only ever see
                // ExceptionEx from this method.
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }
        /// <summary>
        /// Sends the bare column SELECT with the pagination object to the paging overload of
        /// FindList; no WHERE clause is built, so the page is taken over the whole table.
        /// </summary>
        public IEnumerable<ClientConsumerMainEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                var strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Client_ConsumerMain t(NOLOCK) ");

                return this.BaseRepository("WSDataLink").FindList<ClientConsumerMainEntity>(strSql.ToString(), pagination);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }
        /// <summary>
        /// Looks up one member by ConsumerMainId and returns null when nothing matches.
        /// </summary>
        public ClientConsumerMainEntity GetEntity(string keyValue)
        {
            try
            {
                // An empty key returns a new, unsaved entity rather than null, so callers can bind
                // a blank form without a null check.
                if (keyValue.IsEmpty())
                {
                    return new ClientConsumerMainEntity();
                }
                var strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });
                dp.Add("keyValue", keyValue, DbType.String);
                strSql.Append("SELECT top 1 ");
                strSql.Append(fieldSql);
                // "where 1=1" is kept for consistency with the other queries; ConsumerMainId has
                // no alias here but only one table is in the FROM.
                strSql.Append(" FROM Client_ConsumerMain t(nolock) where 1=1 and ConsumerMainId=@keyValue ");
                return this.BaseRepository("WSDataLink").FindList<ClientConsumerMainEntity>(strSql.ToString(), dp).FirstOrDefault();
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }
        /// <summary>
        /// Hands the predicate to the repository's FindEntity, which turns it into the query; the
        /// result is whatever that method returns for no match.
        /// </summary>
        public ClientConsumerMainEntity GetEntitysByField(System.Linq.Expressions.Expression<Func<ClientConsumerMainEntity, bool>> expression)
        {
            try
            {
                return this.BaseRepository("WSDataLink").FindEntity(expression);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }
        /// <summary>
        /// Like GetList but returns only the first match; the query has TOP 1 and no ORDER BY, so
        /// when several rows match, SQL Server decides which comes back, and an empty queryJson
        /// returns an arbitrary row.
        /// </summary>
        public ClientConsumerMainEntity GetEntityByQuery(string queryJson)
        {
            try
            {
                var strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });
                strSql.Append("SELECT top 1  ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Client_ConsumerMain t with(nolock) where 1=1 ");
                if (queryJson.IsNotEmpty())
                {
                    var queryConvert = queryJson.ToJObject();

                    if (queryConvert["ConsumerMainId"].IsNotEmpty())
                    {
                        dp.Add("ConsumerMainId", queryConvert["ConsumerMainId"].ToString(), DbType.String);
                        strSql.Append(" and t.ConsumerMainId=@ConsumerMainId ");
                    }

                    // 参数拼接
                    if (queryConvert["CustomerId"].IsNotEmpty())
                    {
                        dp.Add("CustomerId", queryConvert["CustomerId"].ToString(), DbType.String);
                        strSql.Append(" and t.CustomerId=@CustomerId ");
                    }

                    if (queryConvert["OpenId"].IsNotEmpty())
                    {
                        dp.Add("OpenId", queryConvert["OpenId"].ToString(), DbType.String);
                        strSql.Append(" and t.OpenId=@OpenId ");
                    }

                    // ConsumerCode is a filter only this method offers, so it is the lookup to use
                    // when a caller holds the encoded code rather than the id.
                    if (queryConvert["ConsumerCode"].IsNotEmpty())
                    {
                        dp.Add("ConsumerCode", queryConvert["ConsumerCode"].ToString(), DbType.String);
                        strSql.Append(" and t.ConsumerCode=@ConsumerCode ");
                    }
                }
                return this.BaseRepository("WSDataLink").FindList<ClientConsumerMainEntity>(strSql.ToString(), dp).FirstOrDefault();
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }
        /// <summary>
        /// Counts Client_ConsumerLink rows, not member rows; the ConsumerMainId key in queryJson is
        /// matched against ParentConsumerId, so the count is of links whose parent is that member.
        /// </summary>
        public int GetConsumerShareNum(string queryJson)
        {
            try
            {
                var strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });
                strSql.Append(" SELECT count(1) FROM dbo.Client_ConsumerLink t WITH(NOLOCK)  WHERE 1=1 ");

                if (queryJson.IsNotEmpty())
                {
                    var queryConvert = queryJson.ToJObject();
                    // 参数拼接
                    if (queryConvert["CustomerId"].IsNotEmpty())
                    {
                        dp.Add("CustomerId", queryConvert["CustomerId"].ToString(), DbType.String);
                        strSql.Append(" AND t.CustomerId=@CustomerId ");
                    }
                    if (queryConvert["ConsumerMainId"].IsNotEmpty())
                    {
                        var OpenId = queryConvert["ConsumerMainId"].ToString();
                        dp.Add("ParentConsumerId", OpenId, DbType.String);
                        strSql.Append(" and t.ParentConsumerId =@ParentConsumerId ");
                    }
                    // The date range is added only when both ends are present; BETWEEN includes
                    // both bounds, and the strings are passed as text for the server to convert,
                    // e.g. StartTime "2020-01-01" and EndTime "2020-01-31" only match times up to
                    // midnight at the start of the 31st.
                    if (!queryConvert["StartTime"].IsEmpty() && !queryConvert["EndTime"].IsEmpty())
                    {
                        dp.Add("StartTime", queryConvert["StartTime"].ToString(), DbType.String);
                        dp.Add("EndTime", queryConvert["EndTime"].ToString(), DbType.String);
                        strSql.Append("  and t.CreateDate between @StartTime and @EndTime ");
                    }
                }
                // FindObject returns the single COUNT value, and ToInt turns it into an int.
                return this.BaseRepository("WSDataLink").FindObject(strSql.ToString(), dp).ToInt();
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }
        /// <summary>
        /// Returns the Client_ConsumerLink rows selected by the same filters as
        /// GetConsumerShareNum, so the count and the list stay consistent for one queryJson.
        /// </summary>
        public IEnumerable<ResConsumerMainModel> GetConsumerShareList(string queryJson, Pagination pagination)
        {
            try
            {
                var strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });
                strSql.Append(" SELECT * FROM dbo.Client_ConsumerLink t WITH(NOLOCK)  WHERE 1=1 ");
                if (queryJson.IsNotEmpty())
                {
                    var queryConvert = queryJson.ToJObject();
                    // 参数拼接
                    if (queryConvert["CustomerId"].IsNotEmpty())
                    {
                        dp.Add("CustomerId", queryConvert["CustomerId"].ToString(), DbType.String);
                        strSql.Append(" AND t.CustomerId=@CustomerId ");
                    }
                    if (queryConvert["ConsumerMainId"].IsNotEmpty())
                    {
                        var OpenId = queryConvert["ConsumerMainId"].ToString();
                        dp.Add("ParentConsumerId", OpenId, DbType.String);
                        strSql.Append(" and t.ParentConsumerId =@ParentConsumerId ");
                    }
                    if (!queryConvert["StartTime"].IsEmpty() && !queryConvert["EndTime"].IsEmpty())
                    {
                        dp.Add("StartTime", queryConvert["StartTime"].ToString(), DbType.String);
                        dp.Add("EndTime", queryConvert["EndTime"].ToString(), DbType.String);
                        strSql.Append("  and t.CreateDate between @StartTime and @EndTime ");
                    }
                }

                // A null pagination returns every matching row; otherwise the paging overload of
                // FindList applies it to the same SQL and parameters.
                if (pagination == null)
                {
                    return this.BaseRepository("WSDataLink").FindList<ResConsumerMainModel>(strSql.ToString(), dp);
                }
                else
                {
                    return this.BaseRepository("WSDataLink").FindList<ResConsumerMainModel>(strSql.ToString(), dp, pagination);
                }
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }

        /// <summary>
        /// Returns a member together with its clerk's id, nickname, mobile and contact; the clerk
        /// columns are renamed ClerkNickname and ClerkMobile so they do not collide with the
        /// member's NickName and Mobile.
        /// </summary>
        public ResClerkConsumerModel GetResClerkConsumerModel(string queryJson)
        {
            try
            {
                var strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });

                // Both joins are INNER, so a member without a row in
                // Client_CustomerClerkConsumerLink, or whose link points at no clerk, is never
                // returned.
                strSql.Append(@" SELECT t.ConsumerMainId,t.CustomerAPPExpandId,t.UniteId,t.OpenId,t.NickName,t.Sex 
,t.HeadImgUrl,t.Remark,t.EnabledMark 
,t.Mobile,t.ConsumerIntId,t.ConsumerCode
,b.CustomerClerkId,b.Nickname ClerkNickname,b.Mobile ClerkMobile,b.Contact,t.RealName
 FROM Client_ConsumerMain t(NOLOCK)
INNER JOIN dbo.Client_CustomerClerkConsumerLink a(NOLOCK) ON a.consumerId=t.ConsumerMainId
INNER JOIN dbo.Client_CustomerClerk b(NOLOCK) ON b.CustomerClerkId=a.CustomerClerkId
WHERE 1=1 ");

                if (queryJson.IsNotEmpty())
                {
                    var queryConvert = queryJson.ToJObject();

                    // 参数拼接

                    if (queryConvert["CustomerId"].IsNotEmpty())
                    {
                        var ConsumerMainId = queryConvert["CustomerId"].ToString();
                        dp.Add("CustomerId", ConsumerMainId, DbType.String);
                        // CustomerId is tested on the link table a, so the same member can match
                        // for one CustomerId and not for another.
                        strSql.Append(" and a.CustomerId =@CustomerId ");
                    }
                    if (queryConvert["ConsumerMainId"].IsNotEmpty())
                    {
                        var ConsumerMainId = queryConvert["ConsumerMainId"].ToString();
                        dp.Add("ConsumerMainId", ConsumerMainId, DbType.String);
                        strSql.Append(" and t.ConsumerMainId =@ConsumerMainId ");
                    }

                    if (queryConvert["OpenId"].IsNotEmpty())
                    {
                        var OpenId = queryConvert["OpenId"].ToString();
                        dp.Add("OpenId", OpenId, DbType.String);
                        strSql.Append(" and t.OpenId =@OpenId ");
                    }
                }

                // No ORDER BY is given, so if the member is linked to several clerks,
                // FirstOrDefault keeps whichever row the server returns first; null is returned
                // when nothing matches.
                return this.BaseRepository("WSDataLink").FindList<ResClerkConsumerModel>(strSql.ToString(), dp).FirstOrDefault();
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }
        /// <summary>
        /// List form of GetResClerkConsumerModel with the same INNER joins, so a member linked to
        /// two clerks appears twice; it also accepts comma lists of OpenIds and ConsumerMainIds.
        /// </summary>
        public List<ResClerkConsumerModel> GetResClerkConsumerList(string queryJson)
        {
            try
            {
                var strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });

                strSql.Append(@" SELECT t.ConsumerMainId,t.CustomerAPPExpandId,t.OpenId,t.NickName,t.Sex 
,t.HeadImgUrl,t.Remark,t.EnabledMark 
,t.Mobile,t.ConsumerIntId,t.ConsumerCode
,b.CustomerClerkId,b.Nickname ClerkNickname,b.Mobile ClerkMobile,b.Contact,t.RealName
 FROM Client_ConsumerMain t(NOLOCK)
INNER JOIN dbo.Client_CustomerClerkConsumerLink a(NOLOCK) ON a.consumerId=t.ConsumerMainId
INNER JOIN dbo.Client_CustomerClerk b(NOLOCK) ON b.CustomerClerkId=a.CustomerClerkId
WHERE 1=1 ");

                if (queryJson.IsNotEmpty())
                {
                    var queryConvert = queryJson.ToJObject();

                    // 参数拼接

                    if (queryConvert["CustomerId"].IsNotEmpty())
                    {
                        dp.Add("CustomerId", queryConvert["CustomerId"].ToString(), DbType.String);
                        strSql.Append(" AND a.CustomerId=@CustomerId ");
                    }

                    if (queryConvert["ConsumerMainId"].IsNotEmpty())
                    {
                        var ConsumerMainId = queryConvert["ConsumerMainId"].ToString();
                        dp.Add("ConsumerMainId", ConsumerMainId, DbType.String);
                        strSql.Append(" and t.ConsumerMainId =@ConsumerMainId ");
                    }

                    if (queryConvert["OpenId"].IsNotEmpty())
                    {
                        var OpenId = queryConvert["OpenId"].ToString();
                        dp.Add("OpenId", OpenId, DbType.String);
                        strSql.Append(" and t.OpenId =@OpenId ");
                    }
                    if (queryConvert["OpenIds"].IsNotEmpty())
                    {
                        List<string> listIds = queryConvert["OpenIds"].ToString().Split(',').ToList();
                        strSql.Append(" and t.OpenId in (" + AddListParameters(dp, "OpenIds", listIds) + ") ");
                    }
                    // The list filters AND together with the single-value filters, so giving both
                    // OpenIds and ConsumerMainIds returns only rows matching both lists.
                    if (queryConvert["ConsumerMainIds"].IsNotEmpty())
                    {
                        List<string> listIds = queryConvert["ConsumerMainIds"].ToString().Split(',').ToList();
                        strSql.Append(" and t.ConsumerMainId in (" + AddListParameters(dp, "ConsumerMainIds", listIds) + ") ");
                    }
                }

                // ToList materializes the rows so the method can return the concrete List type.
                return this.BaseRepository("WSDataLink").FindList<ResClerkConsumerModel>(strSql.ToString(), dp).ToList();
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }

        #endregion

        #region 保存数据
        /// <summary>
        /// Reads the current highest ConsumerIntId; callers add 1 to get the next number. In SQL
        /// Server NULLs sort last in DESC order, so rows with no id do not hide the maximum.
        /// </summary>
        public int GetCustomerIntId()
        {
            return this.BaseRepository("WSDataLink").FindObject("select top 1 ConsumerIntId from Client_ConsumerMain order by ConsumerIntId desc").ToInt();
        }
        /// <summary>
        /// Returns the tags to display for the member with this OpenId; a null openId is bound as
        /// an empty string instead.
        /// </summary>
        public IEnumerable<NormalTag> GetShowTag(string openId)
        {
            try
            {
                var dp = new DynamicParameters(new { });
                dp.Add("openId", openId ?? "", DbType.String);
                // The WHERE tests columns of both left-joined tables, so detail rows without a
                // matching member or a tag with ShowMark = 1 drop out, just as with inner joins;
                // FontColor is always returned as an empty string.
                var sql = @"select a.TagMainName 'TagName','' 'FontColor' from Store_ConsumerTagDetail t
left join Store_ConsumerTagMain a on a.ConsumerTagMainId = t.ConsumerTagMainId
left join Client_ConsumerMain b on b.ConsumerMainId = t.ConsumerMainId
where b.OpenId =@openId and a.ShowMark = 1";
                return this.BaseRepository("WSDataLink").FindList<NormalTag>(sql, dp);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }
        /// <summary>
        /// 删除实体数据
        /// </summary>
        /// <param name="keyValue"></param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Deletes by ConsumerMainId through the repository's expression-based Delete; no
                // link or tag rows are touched here.
                this.BaseRepository("WSDataLink").Delete<ClientConsumerMainEntity>(t => t.ConsumerMainId == keyValue);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }
        /// <summary>
        /// 保存实体数据（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="entity">实体对象</param>
        public void SaveEntity(string keyValue, ClientConsumerMainEntity entity)
        {
            try
            {
                // This path is taken when the entity has neither an integer id nor a code, so one
                // must be allocated before the row is written.
                if (entity.ConsumerIntId.IsEmpty() && entity.ConsumerCode.IsEmpty())
                {
                    // The lock keeps threads in this process from reading the same maximum;
                    // writers outside the process are caught by the ">MAX" guard in the SQL below.
                    lock (Lock)
                    {
                        var tryNum = 0;
                        while (tryNum < 3)
                        {
                            try
                            {
                                // Worked case: if the highest stored id is 41, this attempt uses
                                // 42; if another writer stores 42 first, the guard fails, num is
                                // 0, and the next attempt reads 42 and tries 43.
                                entity.ConsumerIntId = GetCustomerIntId() + 1;

                                // ConsumerCode is always recomputed from the new ConsumerIntId
                                // through getLongEncode32, so the two values never disagree on
                                // this path.
                                entity.ConsumerCode = entity.ConsumerIntId.Value.getLongEncode32();
                                var num = 0;
                                var dp = new DynamicParameters(new { });
                                dp.Add("ConsumerIntId", entity.ConsumerIntId, DbType.Int64);
                                dp.Add("ConsumerCode", entity.ConsumerCode ?? "", DbType.String);
                                if (keyValue.IsNotEmpty())
                                {
                                    entity.Modify(keyValue);
                                    dp.Add("keyValue", keyValue, DbType.String);
                                    // The row is updated only if the new id is still above every
                                    // stored id, checked in the same statement; if the key matches
                                    // no row, num is 0 and the attempt is counted as failed.
                                    num = this.BaseRepository("WSDataLink").ExecuteBySql(@" UPDATE a SET a.ConsumerIntId=@ConsumerIntId,a.ModifyDate=GETDATE(),a.ConsumerCode=@ConsumerCode FROM Client_ConsumerMain a WHERE a.ConsumerMainId=@keyValue  AND @ConsumerIntId>(select MAX( ConsumerIntId) from Client_ConsumerMain );", dp);
                                }
                                else
                                {
                                    // Create runs again on each retry, before ConsumerMainId is
                                    // read into the parameters.
                                    entity.Create();
                                    dp.Add("ConsumerMainId", entity.ConsumerMainId ?? "", DbType.String);
                                    dp.Add("CustomerAPPExpandId", entity.CustomerAPPExpandId ?? "", DbType.String);
                                    dp.Add("OpenId", entity.OpenId ?? "", DbType.String);
                                    dp.Add("NickName", entity.NickName ?? "", DbType.String);
                                    dp.Add("Mobile", entity.Mobile ?? "", DbType.String);
                                    dp.Add("RealName", entity.RealName ?? "", DbType.String);
                                    // INSERT ... SELECT TOP 1 FROM the same table produces one row
                                    // only when the table already has rows and the guard holds;
                                    // otherwise nothing is inserted and num is 0.
                                    num = this.BaseRepository("WSDataLink").ExecuteBySql(@" INSERT INTO dbo.Client_ConsumerMain ( ConsumerMainId , CustomerAPPExpandId , UniteId , OpenId , NickName , EnabledMark , SortCode , CreateDate , ModifyDate , Mobile , RealName , ConsumerIntId , ConsumerCode  ) SELECT TOP 1 @ConsumerMainId, @CustomerAPPExpandId, NULL, @OpenId, @NickName, 1, 99, GETDATE(), null, @Mobile, @RealName, @ConsumerIntId, @ConsumerCode from Client_ConsumerMain WHERE @ConsumerIntId>(select MAX( ConsumerIntId) from Client_ConsumerMain ) ", dp);
                                }
                                // num == 1 means the guard held and the row was written. Setting
                                // tryNum to 3 ends the loop; an edited member then saves its other
                                // fields too.
                                if (num == 1)
                                {
                                    tryNum = 3;
                                    if (keyValue.IsNotEmpty())
                                    {
                                        this.BaseRepository("WSDataLink").Update(entity);
                                    }
                                }
                                else
                                {
                                    // After three attempts that each return a count other than 1,
                                    // the loop ends and the method returns without an exception.
                                    tryNum++;
                                }
                            }
                            catch (Exception ex)
                            {
                                tryNum++;
                                if (tryNum >= 3)
                                {
                                    throw ex;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The entity already has an id or a code, so no allocation is needed for an
                    // edit; Modify is applied and all fields are written by Update.
                    if (!string.IsNullOrEmpty(keyValue))
                    {
                        entity.Modify(keyValue);
                        this.BaseRepository("WSDataLink").Update(entity);
                    }
                    else
                    {
                        // A new member on this path is always given the next id and a fresh code,
                        // replacing any id or code it came with, and is inserted without the SQL
                        // guard, relying only on the lock.
                        lock (Lock)
                        {
                            entity.Create();
                            entity.ConsumerIntId = GetCustomerIntId() + 1;
                            entity.ConsumerCode = entity.ConsumerIntId.Value.getLongEncode32();
                            this.BaseRepository("WSDataLink").Insert(entity);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }
        /// <summary>
        /// Fills in missing numbering for an existing member: it writes a code derived from a known
        /// id, or allocates both, without the full field Update that SaveEntity does.
        /// </summary>
        public void UpdateOldEntity(string keyValue, ClientConsumerMainEntity entity)
        {
            try
            {
                // With an id but no code, only the ConsumerCode column is written, and the code is
                // computed from the id the entity already holds.
                if (entity.ConsumerIntId.IsNotEmpty() && entity.ConsumerCode.IsEmpty())
                {
                    {
                        entity.ConsumerCode = entity.ConsumerIntId.Value.getLongEncode32();
                        var dp = new DynamicParameters(new { });
                        dp.Add("ConsumerCode", entity.ConsumerCode ?? "", DbType.String);
                        dp.Add("keyValue", keyValue ?? "", DbType.String);
                        // A null keyValue is bound as an empty string, which matches no
                        // ConsumerMainId unless a row has an empty key.
                        this.BaseRepository("WSDataLink").ExecuteBySql(@" UPDATE a SET a.ConsumerCode=@ConsumerCode FROM Client_ConsumerMain a WHERE a.ConsumerMainId=@keyValue ", dp);
                    }

                }
                else
                {
                    // With neither value set, the same guarded allocate-and-retry loop as
                    // SaveEntity runs, but a successful update stops there and does not call
                    // Modify or Update.
                    if (entity.ConsumerIntId.IsEmpty() && entity.ConsumerCode.IsEmpty())
                    {
                        lock (Lock)
                        {
                            var tryNum = 0;
                            while (tryNum < 3)
                            {
                                try
                                {
                                    entity.ConsumerIntId = GetCustomerIntId() + 1;

                                    entity.ConsumerCode = entity.ConsumerIntId.Value.getLongEncode32();
                                    var num = 0;
                                    var dp = new DynamicParameters(new { });
                                    dp.Add("ConsumerIntId", entity.ConsumerIntId, DbType.Int64);
                                    dp.Add("ConsumerCode", entity.ConsumerCode ?? "", DbType.String);
                                    if (keyValue.IsNotEmpty())
                                    {
                                        dp.Add("keyValue", keyValue, DbType.String);
                                        // Same guard as in SaveEntity: the write happens only
                                        // while the new id is greater than the stored maximum.
                                        num= this.BaseRepository("WSDataLink").ExecuteBySql(@" UPDATE a SET a.ConsumerIntId=@ConsumerIntId,a.ModifyDate=GETDATE(),a.ConsumerCode=@ConsumerCode FROM Client_ConsumerMain a WHERE a.ConsumerMainId=@keyValue  AND @ConsumerIntId>(select MAX( ConsumerIntId) from Client_ConsumerMain );", dp);
                                    }
                                    else
                                    {
                                        entity.Create();
                                        dp.Add("ConsumerMainId", entity.ConsumerMainId ?? "", DbType.String);
                                        dp.Add("CustomerAPPExpandId", entity.CustomerAPPExpandId ?? "", DbType.String);
                                        dp.Add("OpenId", entity.OpenId ?? "", DbType.String);
                                        dp.Add("NickName", entity.NickName ?? "", DbType.String);
                                        dp.Add("Mobile", entity.Mobile ?? "", DbType.String);
                                        dp.Add("RealName", entity.RealName ?? "", DbType.String);
                                        num = this.BaseRepository("WSDataLink").ExecuteBySql(@" INSERT INTO dbo.Client_ConsumerMain ( ConsumerMainId , CustomerAPPExpandId , UniteId , OpenId , NickName , EnabledMark , SortCode , CreateDate , ModifyDate , Mobile , RealName , ConsumerIntId , ConsumerCode  ) SELECT TOP 1 @ConsumerMainId, @CustomerAPPExpandId, NULL, @OpenId, @NickName, 1, 99, GETDATE(), null, @Mobile, @RealName, @ConsumerIntId, @ConsumerCode from Client_ConsumerMain WHERE @ConsumerIntId>(select MAX( ConsumerIntId) from Client_ConsumerMain ) ", dp);
                                    }
                                    // Unlike SaveEntity, a count of 1 only ends the loop; no
                                    // further update follows.
                                    if (num == 1)
                                    {
                                        tryNum = 3;
                                    }
                                    else
                                    {
                                        tryNum++;
                                    }
                                }
                                catch (Exception)
                                {
                                    // A failing statement counts as an attempt. Only the third
                                    // failure is rethrown, so the earlier ones are retried.
                                    tryNum++;
                                    if (tryNum >= 3)
                                    {
                                        throw;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Reached when the entity has a code; an edit writes every field, and a
                        // new row gets a freshly allocated id and code under the lock.
                        if (!string.IsNullOrEmpty(keyValue))
                        {
                            entity.Modify(keyValue);
                            this.BaseRepository("WSDataLink").Update(entity);
                        }
                        else
                        {
                            lock (Lock)
                            {
                                entity.Create();
                                entity.ConsumerIntId = GetCustomerIntId() + 1;
                                entity.ConsumerCode = entity.ConsumerIntId.Value.getLongEncode32();
                                this.BaseRepository("WSDataLink").Insert(entity);
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }
        /// <summary>
        /// Lists members through their Client_ConsumerLink rows, so a member appears once per link
        /// row; pagination is optional and null returns everything.
        /// </summary>
        public IEnumerable<ResConsumerMainModel> GetConsumerPageList(string queryJson, Pagination pagination = null)
        {
            try
            {
                var strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });
                strSql.Append(@" SELECT  a.CustomerId,t.ConsumerMainId, t.CustomerAPPExpandId, t.UniteId, t.ConsumerIntId,t.ConsumerCode,t.OpenId,t.NickName,t.RealName,t.Mobile,t.Sex,t.Language,t.City,t.Province,t.Country, t.HeadImgUrl, t.Remark, t.EnabledMark, t.SortCode, t.CreateDate,t.ModifyDate
                        FROM dbo.Client_ConsumerMain t WITH(NOLOCK) 
                        INNER JOIN dbo.Client_ConsumerLink a WITH(NOLOCK) ON a.consumerId=t.ConsumerMainId
                        WHERE 1=1 ");

                if (queryJson.IsNotEmpty())
                {
                    var queryConvert = queryJson.ToJObject();
                    // 参数拼接
                    if (!queryConvert["NoMobile"].IsNotEmpty())
                    {
                        strSql.Append(" AND ISNULL(t.Mobile,'')!='' ");
                    }

                    if (queryConvert["CustomerId"].IsNotEmpty())
                    {
                        dp.Add("CustomerId", queryConvert["CustomerId"].ToString(), DbType.String);
                        strSql.Append(" and a.CustomerId=@CustomerId ");
                    }

                    if (queryConvert["ConsumerMainId"].IsNotEmpty())
                    {
                        var ConsumerMainId = queryConvert["ConsumerMainId"].ToString();
                        dp.Add("ConsumerMainId", ConsumerMainId, DbType.String);
                        strSql.Append(" and t.ConsumerMainId=@ConsumerMainId ");
                    }
                    if (queryConvert["ParentConsumerId"].IsNotEmpty())
                    {
                        var OpenId = queryConvert["ParentConsumerId"].ToString();
                        dp.Add("ParentConsumerId", OpenId, DbType.String);
                        strSql.Append(" and a.ParentConsumerId =@ParentConsumerId ");
                    }
                    // 筛选特定门店会员
                    if (queryConvert["CustomerAdminMainId"].IsNotEmpty())
                    {
                        var CustomerAdminMainId = queryConvert["CustomerAdminMainId"].ToString();
                        dp.Add("CustomerAdminMainId", CustomerAdminMainId, DbType.String);
                        // EXISTS keeps a row when the link's CustomerId is tied to the given
                        // CustomerAdminMainId in Client_CustomerAdminLink, without adding
                        // duplicate rows the way a join would.
                        strSql.Append(" AND EXISTS(SELECT * FROM  dbo.Client_CustomerAdminLink b WITH(NOLOCK)  WHERE  b.CustomerId=a.CustomerId AND b.CustomerAdminMainId=@CustomerAdminMainId) ");
                    }

                    if (queryConvert["SearchString"].IsNotEmpty())
                    {
                        dp.Add("SearchString", queryConvert["SearchString"].ToString(), DbType.String);
                        // The search text is bound and wrapped in % on the server, matching it
                        // anywhere in the nickname or mobile; % or _ typed by the user act as LIKE
                        // wildcards.
                        strSql.Append(" AND ( t.NickName  LIKE '%' + @SearchString + '%' OR t.Mobile  LIKE '%' + @SearchString + '%' ) ");
                    }
                }

                // A given pagination goes to the paging overload of FindList; without it every
                // matching row is returned.
                if (pagination != null)
                {
                    return this.BaseRepository("WSDataLink").FindList<ResConsumerMainModel>(strSql.ToString(), dp, pagination);
                }
                else
                {
                    return this.BaseRepository("WSDataLink").FindList<ResConsumerMainModel>(strSql.ToString(), dp);
                }
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }
        /// <summary>
        /// Saves a member whose ConsumerIntId is supplied by the caller; if none is supplied,
        /// nothing is written and no exception is raised.
        /// </summary>
        public void WcfSaveEntity(string keyValue, ClientConsumerMainEntity entity)
        {
            try
            {
                // No id is allocated here and no lock is taken; the caller's ConsumerIntId is
                // stored as given.
                if (entity.ConsumerIntId.IsNotEmpty())
                {
                    if (keyValue.IsNotEmpty())
                    {
                        entity.Modify(keyValue);
                        if (entity.ConsumerCode.IsEmpty())
                        {
                            // A code the caller supplies is kept; only an empty code is derived
                            // from the id through getLongEncode32.
                            entity.ConsumerCode = entity.ConsumerIntId.Value.getLongEncode32();
                        }
                        this.BaseRepository("WSDataLink").Update(entity);
                    }
                    else
                    {
                        entity.Create();
                        if (entity.ConsumerCode.IsEmpty())
                        {
                            entity.ConsumerCode = entity.ConsumerIntId.Value.getLongEncode32();
                        }
                        this.BaseRepository("WSDataLink").Insert(entity);
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }
        #endregion

        private static string AddListParameters(DynamicParameters dp, string prefix, List<string> values)
        {
            var names = new List<string>();
            for (int i = 0; i < values.Count; i++)
            {
                // The index suffix keeps names unique within one call; two calls on the same dp
                // must use different prefixes or their names would collide.
                var name = prefix + i;
                dp.Add(name, values[i], DbType.String);
                names.Add("@" + name);
            }
            // An empty list gives an empty string, which would leave "in ()"; the callers split a
            // non-empty string, and Split always returns at least one item.
            return string.Join(",", names);
        }
    }
}
