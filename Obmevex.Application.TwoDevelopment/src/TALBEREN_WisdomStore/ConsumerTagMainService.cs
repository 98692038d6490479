/*
 * Builds SQL Server queries over the consumer-tag tables and runs them through the "WSDataLink"
 * repository connection. It also writes tag rows and their consumer links. Most read methods parse
 * an optional JSON filter string and append one " and ..." clause per non-empty key to a "where
 * 1=1" base. They then pass the text to FindList, with or without a Pagination. Quoted string
 * values pass through EscapeSql, and caller-supplied sort text passes through SortField and
 * SortOrder, before being spliced in. The consumer-list methods share one shape: a tmpA common
 * table expression of tag links, a per-consumer STUFF/FOR XML PATH tag-name list, and, when paged,
 * a separate count query. The two batch writers run inside one repository transaction.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.DataBase;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 标签基础
    /// </summary>
    public class ConsumerTagMainService : RepositoryFactory
    {
        #region 构造函数和属性

        /// <summary>
        /// Column list shared by GetList, GetPageList, GetEntity and GetMainPageList. Every column
        /// carries the alias t, so any query that uses it must name Store_ConsumerTagMain as t. It
        /// is assigned only in the constructor.
        /// </summary>
        private string fieldSql;

        public ConsumerTagMainService()
        {
            fieldSql = @"
                t.ConsumerTagMainId,
                t.CustomerId,
                t.TagMainName,
                t.EnabledMark,
                t.DeleteMark,
                t.CreateDate,
                t.CreateUserId,
                t.CreateUserName,
                t.SystemMark,
                t.ModifyDate
            ";
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value">值</param>
        /// <returns></returns>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote, so O'Neil becomes O''Neil and stays inside a '...'
            // literal in T-SQL. A null input comes back as null through ?., and C# string
            // concatenation then appends it as nothing.
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// 校验排序字段（仅允许字段名、别名前缀、逗号及空白）
        /// </summary>
        /// <param name="sidx">排序字段</param>
        /// <returns></returns>
        private static string SortField(string sidx)
        {
            // Only word characters, dots, whitespace, commas and square brackets pass. For
            // example, "t.CreateDate" and "[SortCode], t.NickName" are accepted, while
            // "CreateDate)" fails on the parenthesis. Null, empty or whitespace input skips the
            // check and is returned unchanged.
            if (!string.IsNullOrWhiteSpace(sidx) && !Regex.IsMatch(sidx, @"^[\w\.\s,\[\]]+$"))
            {
                // ArgumentException is not an ExceptionEx, so the catch block of whichever public
                // method called this wraps it through ExceptionEx.ThrowServiceException.
                throw new ArgumentException("排序字段格式不正确", nameof(sidx));
            }
            return sidx;
        }

        /// <summary>
        /// 规范排序方向
        /// </summary>
        /// <param name="sord">排序方向</param>
        /// <returns></returns>
        private static string SortOrder(string sord)
        {
            // Trims the input and compares it without regard to case, so " DESC " gives "desc".
            // Any other value, including null, gives an empty string, so no direction keyword is
            // appended after the sort field.
            if (string.Equals(sord?.Trim(), "asc", StringComparison.OrdinalIgnoreCase))
            {
                return "asc";
            }
            if (string.Equals(sord?.Trim(), "desc", StringComparison.OrdinalIgnoreCase))
            {
                return "desc";
            }
            return "";
        }

        #endregion

        #region 获取数据

        /// <summary>
        /// 获取数据列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ConsumerTagMainEntity> GetList(string queryJson)
        {
            // Unpaged filtered read of tag rows. No ORDER BY is added, so the row order is
            // whatever the database returns.
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // with(nolock) reads without shared locks, so rows from uncommitted transactions
                // can appear. The "where 1=1" lets every optional filter below start with " and".
                strSql.Append(" FROM Store_ConsumerTagMain t with(nolock) where 1=1  ");
                if (queryJson.IsNotEmpty())
                {
                    // Keys are looked up by exact name. A key missing from the JSON gives null
                    // from the JObject indexer, and IsNotEmpty decides whether each clause is
                    // added at all.
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["SystemMark"].IsNotEmpty())
                    {
                        // The value goes through ToInt and is spliced as a bare number without
                        // quotes. isnull(...,0) makes rows with a NULL SystemMark match a filter
                        // of 0; for example, {"SystemMark":"1"} appends " and
                        // isnull(SystemMark,0)= 1".
                        strSql.Append(" and isnull(SystemMark,0)= " + queryParam["SystemMark"].ToString().ToInt() + "  ");
                    }
                    if (queryParam["EnabledMark"].IsNotEmpty())
                    {
                        strSql.Append(" and isnull(EnabledMark,0)= " + queryParam["EnabledMark"].ToString().ToInt() + "  ");
                    }
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        // String keys are quoted, escaped and matched exactly; several keys given
                        // together are ANDed.
                        strSql.Append(" and CustomerId='" + EscapeSql(queryParam["CustomerId"].ToString()) + "' ");
                    }
                    if (queryParam["ConsumerTagMainId"].IsNotEmpty())
                    {
                        strSql.Append(" and ConsumerTagMainId='" + EscapeSql(queryParam["ConsumerTagMainId"].ToString()) + "' ");
                    }
                    if (queryParam["TagMainName"].IsNotEmpty())
                    {
                        // Exact equality on the name here, whereas GetMainPageList and
                        // GetTagPageList match names with LIKE '%...%'.
                        strSql.Append(" and TagMainName ='" + EscapeSql(queryParam["TagMainName"].ToString()) + "' ");
                    }
                }
                // All matches are returned in one list; GetPageList is the variant that accepts a
                // Pagination.
                return this.BaseRepository("WSDataLink").FindList<ConsumerTagMainEntity>(strSql.ToString());
            }
            catch (Exception ex)
            {
                // An ExceptionEx is rethrown with throw; so its stack is kept. Any other exception
                // is wrapped by ExceptionEx.ThrowServiceException, and the result is thrown. The
                // same pattern closes every read method in this class.
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }

        /// <summary>
        /// 获取分页数据
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ConsumerTagMainEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // Builds the same base query and filters as GetList; only the final call differs.
                strSql.Append(" FROM Store_ConsumerTagMain t with(nolock) where 1=1 ");
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["SystemMark"].IsNotEmpty())
                    {
                        strSql.Append(" and isnull(SystemMark,0)= " + queryParam["SystemMark"].ToString().ToInt() + "  ");
                    }
                    if (queryParam["EnabledMark"].IsNotEmpty())
                    {
                        strSql.Append(" and isnull(EnabledMark,0)= " + queryParam["EnabledMark"].ToString().ToInt() + "  ");
                    }
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        strSql.Append(" and CustomerId='" + EscapeSql(queryParam["CustomerId"].ToString()) + "' ");
                    }
                    if (queryParam["ConsumerTagMainId"].IsNotEmpty())
                    {
                        strSql.Append(" and ConsumerTagMainId='" + EscapeSql(queryParam["ConsumerTagMainId"].ToString()) + "' ");
                    }
                    if (queryParam["TagMainName"].IsNotEmpty())
                    {
                        strSql.Append(" and TagMainName ='" + EscapeSql(queryParam["TagMainName"].ToString()) + "' ");
                    }
                }
                // A null pagination falls back to the unpaged overload, so callers may pass null
                // and get every match.
                if (pagination == null)
                {
                    return this.BaseRepository("WSDataLink").FindList<ConsumerTagMainEntity>(strSql.ToString());
                }
                // Paging, sorting and any total count are handled inside the FindList overload
                // that takes the Pagination object.
                return this.BaseRepository("WSDataLink").FindList<ConsumerTagMainEntity>(strSql.ToString(), pagination);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }

        /// <summary>
        /// 获取单条数据
        /// </summary>
        /// <param name="keyValue">关键值</param>
        /// <returns></returns>
        public ConsumerTagMainEntity GetEntity(string keyValue)
        {
            try
            {
                // An empty key returns a fresh, empty entity rather than null. A non-empty key
                // that matches nothing, or that matches a disabled row, returns null through
                // FirstOrDefault. Callers such as RemoveBatch must handle both outcomes.
                if (keyValue.IsEmpty())
                {
                    return new ConsumerTagMainEntity();
                }
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT top 1 ");
                strSql.Append(fieldSql);
                // EnabledMark = 1 hides disabled tags here, even though GetList and GetPageList
                // return them when no EnabledMark filter is given.
                strSql.Append(" FROM Store_ConsumerTagMain t WITH(NOLOCK) where 1=1  and ConsumerTagMainId='" + EscapeSql(keyValue) + "' and EnabledMark = 1");
                return this.BaseRepository("WSDataLink").FindList<ConsumerTagMainEntity>(strSql.ToString()).FirstOrDefault();
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }

        #endregion

        #region 提交数据

        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="keyValue">关键值</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Removes only the Store_ConsumerTagMain row whose key equals keyValue. This
                // method issues no delete for Store_ConsumerTagDetail links; RemoveBatch deletes
                // those links itself before the tag row.
                this.BaseRepository("WSDataLink").Delete<ConsumerTagMainEntity>(t => t.ConsumerTagMainId == keyValue);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="keyValue">关键值</param>
        /// <param name="entity">实体</param>
        public void SaveEntity(string keyValue, ConsumerTagMainEntity entity)
        {
            try
            {
                // A non-empty key selects the update path and an empty or null key selects insert.
                // Modify or Create runs on the entity before it is handed to the repository. A
                // null entity throws, and that exception is wrapped by the catch below.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    entity.Modify(keyValue);
                    this.BaseRepository("WSDataLink").Update(entity);
                }
                else
                {
                    entity.Create();
                    this.BaseRepository("WSDataLink").Insert(entity);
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
                    throw ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }
        #endregion

        #region WCF接口

        /// <summary>
        /// 获取客户标签列表 
        /// </summary>
        /// <param name="queryJson"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        public IEnumerable<ResConsumerTagMain> GetMainPageList(string queryJson, Pagination pagination = null)
        {
            try
            {
                // Same base query as GetList, but mapped to ResConsumerTagMain. This method has no
                // EnabledMark filter key, so disabled tags are included.
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_ConsumerTagMain t WITH(NOLOCK) where 1=1  ");
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["SystemMark"].IsNotEmpty())
                    {
                        strSql.Append(" and isnull(SystemMark,0)= " + queryParam["SystemMark"].ToString().ToInt() + "  ");
                    }
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        strSql.Append(" and CustomerId='" + EscapeSql(queryParam["CustomerId"].ToString()) + "' ");
                    }
                    if (queryParam["ConsumerTagMainId"].IsNotEmpty())
                    {
                        strSql.Append(" and ConsumerTagMainId='" + EscapeSql(queryParam["ConsumerTagMainId"].ToString()) + "' ");
                    }
                    if (queryParam["TagMainName"].IsNotEmpty())
                    {
                        // Substring match: "VIP" also matches "Old VIP" and "VIP2".
                        strSql.Append(" and TagMainName like '%" + EscapeSql(queryParam["TagMainName"].ToString()) + "%' ");
                    }
                    if (queryParam["TagMainNames"].IsNotEmpty())
                    {
                        // TagMainNames is converted to a list of strings, and each name is escaped
                        // on its own. Str.GetWhereIds receives only escaped values when it builds
                        // the IN (...) contents.
                        var tagMainNames = ((string)queryParam["TagMainNames"].ToString()).ToList<string>()?.Select(t => EscapeSql(t)).ToList();
                        strSql.Append(" and TagMainName in (" + Str.GetWhereIds(tagMainNames) + ") ");
                    }
                }
                // As in GetPageList, a null pagination returns every match unpaged.
                if (pagination == null)
                {
                    return this.BaseRepository("WSDataLink").FindList<ResConsumerTagMain>(strSql.ToString());
                }
                return this.BaseRepository("WSDataLink").FindList<ResConsumerTagMain>(strSql.ToString(), pagination);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }
        /// <summary>
        ///客户端获取标签及数量列表（分页）
        /// </summary>
        /// <param name="queryJson"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        public IEnumerable<ResConsumerTagMainList> GetTagPageList(string queryJson, Pagination pagination = null)
        {
            try
            {
                // queryParam stays null when queryJson is empty. The later block checks queryJson
                // again before touching queryParam, so it is never dereferenced while null.
                JObject queryParam = null;
                string customerId = string.Empty;
                if (queryJson.IsNotEmpty())
                {
                    queryParam = queryJson.ToJObject();
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        // Escaped once here and reused in both count subqueries and in the
                        // CustomerId filter further down.
                        customerId = EscapeSql(queryParam["CustomerId"].ToString());
                    }
                }
                StringBuilder strSql = new StringBuilder();
                // TagDetailQty takes one of two paths. For the two specific system tag ids, it is
                // counted from Client_ConsumerMain: consumers of this customer's apps (joined
                // through WX_APPMain) that have a non-empty Mobile, with the second id also
                // requiring no Store_ConsumerTagDetail row at all. For every other tag it is COUNT
                // of its own detail rows from the LEFT JOIN, and a tag with no links gives 0
                // because COUNT ignores NULLs.
                strSql.Append(@"  SELECT t.ConsumerTagMainId,t.TagMainName,
                            CASE
							WHEN t.SystemMark = 1 AND t.ConsumerTagMainId='02FFA261-A121-46CF-BB92-550FB3FF2FED' THEN
							(select count(1) FROM Client_ConsumerMain y WITH(NOLOCK)
								LEFT JOIN WX_APPMain x WITH(NOLOCK) on y.CustomerAPPExpandId = x.APPMainId
								WHERE x.CustomerId = '" + customerId + @"' and ISNULL( y.Mobile,'') !=''
							)
							WHEN t.SystemMark = 1 AND t.ConsumerTagMainId='E80A7DB8-3C43-44B8-A281-A20FBF769428' THEN
							(select count(1) FROM Client_ConsumerMain y WITH(NOLOCK)
								LEFT JOIN WX_APPMain x WITH(NOLOCK) on y.CustomerAPPExpandId = x.APPMainId
								WHERE x.CustomerId = '" + customerId + @"' and ISNULL( y.Mobile,'') !=''
								AND NOT EXISTS (SELECT 1 FROM Store_ConsumerTagDetail b1 WITH(NOLOCK) WHERE b1.ConsumerMainId=y.ConsumerMainId)
							)
							ELSE
								COUNT(b.ConsumerTagDetailId)
							END as TagDetailQty,
                            CONVERT(varchar(30), t.CreateDate, 20) CreateDate,t.SystemMark,t.ShowMark 
                            FROM Store_ConsumerTagMain t WITH(NOLOCK)
                            LEFT JOIN dbo.Store_ConsumerTagDetail b WITH(NOLOCK) ON b.ConsumerTagMainId=t.ConsumerTagMainId
                            WHERE 1=1 and t.EnabledMark = 1 ");

                if (queryJson.IsNotEmpty())
                {
                    // Read with ?., so a missing key gives null. Only the exact string "0" widens
                    // the customer filter, and only when CustomerId is present. For example,
                    // {"CustomerId":"A","CustomizationMark":"0"} appends " and (t.CustomerId='A'
                    // or t.SystemMark=1)".
                    var CustomizationMark=queryParam["CustomizationMark"]?.ToString();
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        strSql.Append(" and (t.CustomerId='" + customerId + "' "+(CustomizationMark=="0"? "or t.SystemMark=1" : "") + ")");
                    }
                    if (queryParam["ConsumerTagMainId"].IsNotEmpty())
                    {
                        strSql.Append(" and t.ConsumerTagMainId='" + EscapeSql(queryParam["ConsumerTagMainId"].ToString()) + "' ");
                    }
                    if (queryParam["TagMainName"].IsNotEmpty())
                    {
                        strSql.Append(" and t.TagMainName like '%" + EscapeSql(queryParam["TagMainName"].ToString()) + "%' ");
                    }
                    // SearchString and TagMainName both filter t.TagMainName with LIKE. If both
                    // are given, the two conditions are ANDed.
                    if (queryParam["SearchString"].IsNotEmpty())
                    {
                        strSql.Append(" and t.TagMainName like '%" + EscapeSql(queryParam["SearchString"].ToString()) + "%' ");
                    }
                }
                // Every non-aggregated selected column is listed so that COUNT per tag is valid.
                // Any column added to the SELECT above must be added here as well.
                strSql.Append(" GROUP BY t.ConsumerTagMainId,t.TagMainName ,t.CreateDate,t.SystemMark,t.ShowMark");
                if (pagination == null)
                {
                    // Unpaged results put system tags first, then the newest tags.
                    return this.BaseRepository("WSDataLink").FindList<ResConsumerTagMainList>(strSql.Append(" order by  t.SystemMark desc,t.CreateDate desc ").ToString());
                }
                // The caller's sort field is validated and prefixed so that system tags stay first
                // on every page. For example, sidx "t.CreateDate" with sord "DESC" becomes "
                // t.SystemMark desc,t.CreateDate desc". This overwrites sidx on the caller's
                // Pagination object.
                if (pagination.sidx.IsNotEmpty())
                {
                    pagination.sidx = " t.SystemMark desc," + SortField(pagination.sidx) + " " + SortOrder(pagination.sord);
                }
                else
                {
                    // With no caller sort, the order is only by SystemMark descending.
                    pagination.sidx = "  t.SystemMark desc ";
                }
                return this.BaseRepository("WSDataLink").FindList<ResConsumerTagMainList>(strSql.ToString(), pagination);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }

        /// <summary>
        /// 客户端获取统计用户列表
        /// </summary>
        /// <param name="queryJson"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        public ResStatisticConsumerModel GetStatisticConsumerModel(string queryJson, Pagination pagination)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                StringBuilder strWhere = new StringBuilder();
                // strWhere1 holds the filters shared by all three subqueries below, so each count
                // uses the same consumer set.
                StringBuilder strWhere1 = new StringBuilder();
                string orderSql = "";
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        strWhere1.Append(" and c1.CustomerId='" + EscapeSql(queryParam["CustomerId"].ToString()) + "' ");
                    }
                    if (queryParam["CustomerAdminMainId"].IsNotEmpty())
                    {
                        // Restricts the counts to customers linked to the given admin through
                        // Client_CustomerAdminLink.
                        strWhere1.Append(@" AND  EXISTS(SELECT 1 FROM  dbo.Client_CustomerAdminLink b WITH(NOLOCK)  WHERE  b.CustomerId=c1.CustomerId AND b.CustomerAdminMainId='" + EscapeSql(queryParam["CustomerAdminMainId"].ToString()) + "')  ");
                    }
                    if (queryParam["CustomerClerkId"].IsNotEmpty())
                    {
                        strWhere1.Append(" AND c1.CustomerClerkId='" + EscapeSql(queryParam["CustomerClerkId"].ToString()) + "' ");
                    }
                    // Added only inside the queryJson block, so with an empty queryJson the counts
                    // cover every link row across all customers, with no Mobile condition.
                    strWhere1.Append(" AND ISNULL(d1.Mobile,'')!='' ");
                }
                // Three scalar subqueries return exactly one row.
                // DATEADD(DAY,DATEDIFF(DAY,0,getdate()),0) truncates now to midnight today. The
                // month bounds are the first day of this month (exclusive, via >) and the first
                // day of next month (exclusive, via <). Both lower bounds use a strict >, so a
                // link created exactly at midnight, or exactly at the month's start, is not
                // counted. The cumulative count has no date bound.
                strSql.Append($@" SELECT (
                    --当天
                    SELECT COUNT(1) FROM dbo.Client_CustomerClerkConsumerLink c1 WITH(NOLOCK)
					INNER JOIN dbo.Client_ConsumerMain d1 WITH(NOLOCK)  ON d1.ConsumerMainId=c1.ConsumerId
                     WHERE 1=1 {strWhere1.ToString()}
                    AND c1.CreateDate >DATEADD(DAY,DATEDIFF(DAY,0,getdate()),0)
                    ) ToDayConsumersCnt,
                    --当月
                    (SELECT COUNT(1) FROM dbo.Client_CustomerClerkConsumerLink c1 WITH(NOLOCK)
					INNER JOIN dbo.Client_ConsumerMain d1 WITH(NOLOCK)  ON d1.ConsumerMainId=c1.ConsumerId
                     WHERE 1=1 {strWhere1.ToString()}
                    AND c1.CreateDate >DATEADD(MONTH,DATEDIFF(MONTH,0,getdate()),0) AND c1.CreateDate<DATEADD(MONTH,DATEDIFF(MONTH,0,DATEADD(MONTH,1,GETDATE())),0)
                    ) ToMonthConsumersCnt,
                    --累计
                    (SELECT COUNT(1) FROM dbo.Client_CustomerClerkConsumerLink c1 WITH(NOLOCK)
					INNER JOIN dbo.Client_ConsumerMain d1 WITH(NOLOCK)  ON d1.ConsumerMainId=c1.ConsumerId
                     WHERE 1=1 {strWhere1.ToString()}
                    ) CumulativeConsumersCnt 
                 ");

                // The single result row is mapped to ResStatisticConsumerModel; FirstOrDefault
                // gives null only if no row comes back.
                return this.BaseRepository("WSDataLink").FindList<ResStatisticConsumerModel>(strSql.Append(orderSql).ToString()).FirstOrDefault();
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }

        /// <summary>
        /// 客户端获取有标签用户列表 
        /// </summary>
        /// <param name="queryJson"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        public IEnumerable<ResConsumerMainModel> GetConsumerMainPageList(string queryJson, Pagination pagination = null)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                StringBuilder strWhere = new StringBuilder();
                StringBuilder strWhere1 = new StringBuilder();
                string orderSql = "";
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    var consumerTagMainId = queryParam["ConsumerTagMainId"]?.ToString();
                    // System-tag branch: it is taken only when ConsumerTagMainId is non-empty and
                    // SystemMark converts to 1. In this branch consumers are read directly from
                    // Client_ConsumerMain instead of from tag links, and TagMainName is returned
                    // as ''.
                    if (consumerTagMainId.IsNotEmpty() && queryParam["SystemMark"]?.ToString().ToInt() == 1)
                    {
                        // In this branch CustomerId is required: a missing key makes
                        // queryParam["CustomerId"] null, and the ToString call then throws. That
                        // exception is wrapped by the catch below.
                        strSql.Append(@"select t.ConsumerMainId,t.CustomerAPPExpandId,t.UniteId,t.OpenId,t.NickName,t.Sex,t.Language,t.City,t.Province,t.Country,t.HeadImgUrl,t.Remark,t.EnabledMark,t.SortCode,CONVERT(varchar(30), t.CreateDate, 20) CreateDate,t.Mobile,t.RealName,'' TagMainName 
												FROM Client_ConsumerMain t WITH(NOLOCK) 
			                    left join WX_APPMain a WITH(NOLOCK) on t.CustomerAPPExpandId = a.APPMainId
		                     where a.CustomerId = '" + EscapeSql(queryParam["CustomerId"].ToString()) + "' and t.Mobile is not null and t.Mobile !=''");
                        // The UnmarkedTag id keeps only consumers with no link row in
                        // Store_ConsumerTagDetail. Any other system tag id lists every consumer of
                        // the customer that has a mobile.
                        if (consumerTagMainId == TALBEREN.Application.ToolEntity.EnumSysConsumerTag.UnmarkedTag)
                        {
                            strSql.Append(@" AND NOT EXISTS (SELECT 1 FROM Store_ConsumerTagDetail b1 WITH(NOLOCK) WHERE b1.ConsumerMainId=t.ConsumerMainId)");
                        }
                        if (pagination == null)
                        {
                            return this.BaseRepository("WSDataLink").FindList<ResConsumerMainModel>(strSql.ToString());
                        }
                        // This branch returns here in both cases, so none of the tag-link code
                        // below runs for system tags.
                        return this.BaseRepository("WSDataLink").FindList<ResConsumerMainModel>(strSql.ToString(), pagination);
                    }
                    else
                    {
                        // Tag-link branch. Clauses appended to strWhere filter tmpA (links joined
                        // to their tag), and clauses appended to strWhere1 filter the outer query
                        // over consumers and apps. CustomerId goes into both builders.
                        if (queryParam["CustomerId"].IsNotEmpty())
                        {
                            strWhere.Append(" and c.CustomerId='" + EscapeSql(queryParam["CustomerId"].ToString()) + "' ");
                            strWhere1.Append(" and c1.CustomerId='" + EscapeSql(queryParam["CustomerId"].ToString()) + "' ");
                        }
                        if (queryParam["CustomerClerkId"].IsNotEmpty())
                        {
                            // Keeps only consumers linked to the given clerk in
                            // Client_CustomerClerkConsumerLink.
                            strWhere1.Append(@" AND  EXISTS(SELECT 1 FROM dbo.Client_CustomerClerkConsumerLink d WITH(NOLOCK) WHERE d.CustomerClerkId='" + EscapeSql(queryParam["CustomerClerkId"].ToString()) + @"'  AND b1.ConsumerMainId = d.ConsumerId ) ");
                        }
                        if (queryParam["ConsumerTagMainId"].IsNotEmpty())
                        {
                            strWhere.Append(" and c.ConsumerTagMainId='" + EscapeSql(queryParam["ConsumerTagMainId"].ToString()) + "' ");
                        }
                        // For example, "A,B" is split, each part is escaped, and the parts are put
                        // in an IN list. A consumer with either tag qualifies. Because the filter
                        // is applied inside tmpA, the aggregated TagMainName lists only the
                        // matching tags.
                        if (queryParam["ConsumerTagMainIds"].IsNotEmpty())
                        {
                            //多标签搜用户
                            var TagMainIds = queryParam["ConsumerTagMainIds"].ToString().Split(',').Select(t => EscapeSql(t)).ToList();
                            strWhere.Append(" AND c.ConsumerTagMainId in (" + Str.GetWhereIds(TagMainIds) + ") ");
                        }
                        if (queryParam["TagMainName"].IsNotEmpty())
                        {
                            strWhere.Append(" and c.TagMainName like '%" + EscapeSql(queryParam["TagMainName"].ToString()) + "%' ");
                        }
                        if (queryParam["ConsumerMainId"].IsNotEmpty())
                        {
                            strWhere.Append(" and b.ConsumerMainId ='" + EscapeSql(queryParam["ConsumerMainId"].ToString()) + "' ");
                            strWhere1.Append(" and b1.ConsumerMainId ='" + EscapeSql(queryParam["ConsumerMainId"].ToString()) + "'  ");
                        }
                        if (queryParam["SearchString"].IsNotEmpty())
                        {
                            var searchString = EscapeSql(queryParam["SearchString"].ToString());
                            // The search covers nickname, mobile and the comma-joined tag-name
                            // string, so a match on any one of a consumer's tags includes that
                            // consumer.
                            strWhere1.Append(" AND ( b1.NickName  LIKE '%" + searchString + "%' OR b1.Mobile  LIKE '%" + searchString + "%' OR a1.TagMainName LIKE '%" + searchString + "%') ");
                        }
                        // strSql holds only the CTE, and orderSql holds the SELECT that reads
                        // tmpA. Every query sent from here on is strSql followed by a SELECT,
                        // because a CTE must directly precede the statement that uses it.
                        strSql.Append($@" WITH tmpA AS(
                            SELECT b.ConsumerMainId, c.CustomerId, c.TagMainName
	                         FROM dbo.Store_ConsumerTagDetail b WITH(NOLOCK)
	                         LEFT JOIN Store_ConsumerTagMain c WITH(NOLOCK) ON  c.ConsumerTagMainId = b.ConsumerTagMainId 
                             WHERE 1 = 1  {strWhere}
	                        )");

                        // FOR XML PATH('') concatenates ",name" for each link of the consumer, and
                        // STUFF(...,1,1,'') drops the leading comma; for example, tags X and Y
                        // give ",X,Y", which becomes "X,Y". The INNER JOIN to Client_ConsumerMain
                        // keeps only consumers with at least one link left in tmpA.
                        orderSql = $@" SELECT b1.ConsumerMainId,b1.CustomerAPPExpandId,b1.UniteId,b1.OpenId,b1.NickName,b1.Sex,b1.Language,b1.City,b1.Province,b1.Country,b1.HeadImgUrl,b1.Remark,b1.EnabledMark,b1.SortCode,CONVERT(varchar(30), b1.CreateDate, 20) CreateDate,b1.Mobile,b1.RealName
                            ,a1.CustomerId,a1.TagMainName FROM (
		                    SELECT ConsumerMainId,CustomerId, STUFF((SELECT ',' + TagMainName FROM tmpA c WHERE  c.ConsumerMainId = a.ConsumerMainId  FOR XML PATH('')),1 ,1, '') TagMainName
		                    FROM tmpA a GROUP BY ConsumerMainId,a.CustomerId ) a1
		                    INNER JOIN dbo.Client_ConsumerMain b1 WITH(NOLOCK) ON a1.ConsumerMainId=b1.ConsumerMainId
						    INNER JOIN dbo.WX_APPMain c1 WITH(NOLOCK) ON c1.APPMainId=b1.CustomerAPPExpandId 
	                    WHERE 1=1  {strWhere1} ";

                        if (pagination != null)
                        {
                            string unionSql = "";
                            // The count runs over the unpaged orderSql, so records holds the total
                            // number of matches while the returned list holds one page.
                            unionSql = SqlHelper.SqlPageSql(orderSql, SortField(pagination.sidx), pagination.sord.ToLower() == "asc", pagination.rows, pagination.page);
                            var count = Convert.ToInt32(new RepositoryFactory().BaseRepository("WSDataLink").FindObject(strSql.ToString() + "Select Count(1) From (" + orderSql + ") As t"));
                            pagination.records = count;
                            // The page query built by SqlHelper.SqlPageSql wraps orderSql.
                            // Appending it mutates strSql, so this must come after the count query
                            // above has used strSql.
                            return this.BaseRepository("WSDataLink").FindList<ResConsumerMainModel>(strSql.Append(unionSql).ToString());
                        }
                    }
                }
                // The tag-link branch ends here when unpaged. The system-tag branch has already
                // returned before this point.
                return this.BaseRepository("WSDataLink").FindList<ResConsumerMainModel>(strSql.Append(orderSql).ToString());
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }

        /// <summary>
        /// 客户端获取有标签未加入某个标签用户列表 
        /// </summary>
        /// <param name="queryJson"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        public IEnumerable<ResConsumerMainModel> GetConsumerNoTagPageList(string queryJson, Pagination pagination = null)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                StringBuilder strWhere = new StringBuilder();
                StringBuilder strWhere1 = new StringBuilder();
                string orderSql = "";
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        // As in GetConsumerMainPageList, strWhere filters tmpA and strWhere1
                        // filters the outer consumer query.
                        strWhere.Append(" and c.CustomerId='" + EscapeSql(queryParam["CustomerId"].ToString()) + "' ");
                        strWhere1.Append(" and c1.CustomerId='" + EscapeSql(queryParam["CustomerId"].ToString()) + "' ");
                        // With no NoMobile key, only consumers with a non-empty Mobile are kept.
                        // Any non-empty NoMobile value, whatever it is, drops that requirement.
                        if (!queryParam["NoMobile"].IsNotEmpty())
                        {
                            strWhere1.Append($@" AND ISNULL(b1.Mobile,'')!='' ");
                        }
                    }
                    if (queryParam["CustomerClerkId"].IsNotEmpty())
                    {
                        strWhere1.Append(@" AND  EXISTS(SELECT 1 FROM dbo.Client_CustomerClerkConsumerLink d WITH(NOLOCK) WHERE d.CustomerClerkId='" + EscapeSql(queryParam["CustomerClerkId"].ToString()) + @"'  AND b1.ConsumerMainId = d.ConsumerId ) ");
                    }
                    if (queryParam["ConsumerTagMainId"].IsNotEmpty())
                    {
                        var ConsumerTagMainId = queryParam["ConsumerTagMainId"].ToString();
                        // A non-system tag filters the links in tmpA. A system tag adds nothing to
                        // tmpA; for UnmarkedTag it instead adds a NOT EXISTS on the outer query,
                        // and any other system tag id adds no condition at all.
                        if (!(queryParam["SystemMark"]?.ToString().ToInt() == 1))
                        {
                            strWhere.Append(" and c.ConsumerTagMainId='" + EscapeSql(queryParam["ConsumerTagMainId"].ToString()) + "' ");
                        }
                        else
                        {
                            if (ConsumerTagMainId == TALBEREN.Application.ToolEntity.EnumSysConsumerTag.UnmarkedTag)
                            {
                                strWhere1.Append(@" AND NOT EXISTS (SELECT 1 FROM Store_ConsumerTagDetail b2 WITH(NOLOCK) WHERE b2.ConsumerMainId=b1.ConsumerMainId)");
                            }
                        }
                    }
                    if (queryParam["ConsumerTagMainIds"].IsNotEmpty())
                    {
                        var TagMainIds = queryParam["ConsumerTagMainIds"].ToString().Split(',').Select(t => EscapeSql(t)).ToList();
                        strWhere.Append(" AND c.ConsumerTagMainId in (" + Str.GetWhereIds(TagMainIds) + ") ");
                    }
                    if (queryParam["OutConsumerTagMainId"].IsNotEmpty())
                    {
                        // Removes from tmpA every link belonging to a consumer who already holds
                        // the given tag, so that consumer's tag names are not aggregated.
                        strWhere.Append($@"   AND NOT EXISTS (SELECT * FROM  Store_ConsumerTagDetail b2 WITH(NOLOCK) WHERE  b2.ConsumerTagMainId='{EscapeSql(queryParam["OutConsumerTagMainId"].ToString())}' AND b.ConsumerMainId=b2.ConsumerMainId) " );
                    }
                    if (queryParam["TagMainName"].IsNotEmpty())
                    {
                        strWhere.Append(" and c.TagMainName like '%" + EscapeSql(queryParam["TagMainName"].ToString()) + "%' ");
                    }
                    if (queryParam["ConsumerMainId"].IsNotEmpty())
                    {
                        strWhere.Append(" and b.ConsumerMainId ='" + EscapeSql(queryParam["ConsumerMainId"].ToString()) + "' ");
                        strWhere1.Append(" and b1.ConsumerMainId ='" + EscapeSql(queryParam["ConsumerMainId"].ToString()) + "'  ");
                    }
                    if (queryParam["ConsumerMainIds"].IsNotEmpty())
                    {
                        // The same escaped id list restricts both tmpA and the outer query, so the
                        // link rows and the consumer rows are narrowed together.
                        var ConsumerMainIds = queryParam["ConsumerMainIds"].ToString().Split(',').Select(t => EscapeSql(t)).ToList();
                        strWhere.Append(" AND b.ConsumerMainId in (" + Str.GetWhereIds(ConsumerMainIds) + ") ");
                        strWhere1.Append(" AND b1.ConsumerMainId in (" + Str.GetWhereIds(ConsumerMainIds) + ") ");
                    }

                    if (queryParam["SearchString"].IsNotEmpty())
                    {
                        var searchString = EscapeSql(queryParam["SearchString"].ToString());
                        strWhere1.Append($" AND ( b1.NickName  LIKE '%{searchString}%' OR b1.Mobile  LIKE '%{searchString}%' OR a1.TagMainName LIKE '%{searchString}%') ");
                    }
                }
                strSql.Append($@" WITH tmpA AS(
                    SELECT b.ConsumerMainId, c.CustomerId, c.TagMainName
	                 FROM dbo.Store_ConsumerTagDetail b WITH(NOLOCK)
	                 LEFT JOIN Store_ConsumerTagMain c WITH(NOLOCK) ON  c.ConsumerTagMainId = b.ConsumerTagMainId
                     WHERE 1 = 1  {strWhere}
	                )");

                // The RIGHT JOIN keeps every consumer that passes strWhere1. The a1 columns
                // (CustomerId, TagMainName) are NULL when none of that consumer's links survive
                // strWhere. This query also returns ConsumerCode.
                orderSql = $@" SELECT b1.ConsumerMainId,b1.CustomerAPPExpandId,b1.UniteId,b1.OpenId,b1.NickName,b1.Sex,b1.Language,b1.City,b1.Province,b1.Country,b1.HeadImgUrl,b1.Remark,b1.EnabledMark,b1.SortCode,CONVERT(varchar(30), b1.CreateDate, 20) CreateDate,b1.Mobile,b1.RealName,b1.ConsumerCode
                        ,a1.CustomerId,a1.TagMainName FROM (
		                SELECT ConsumerMainId,CustomerId, STUFF((SELECT ',' + TagMainName FROM tmpA c WHERE  c.ConsumerMainId = a.ConsumerMainId  FOR XML PATH('')),1 ,1, '') TagMainName
		                FROM tmpA a GROUP BY ConsumerMainId,a.CustomerId ) a1
		                RIGHT JOIN dbo.Client_ConsumerMain b1 WITH(NOLOCK) ON a1.ConsumerMainId=b1.ConsumerMainId
						INNER JOIN dbo.WX_APPMain c1 WITH(NOLOCK) ON c1.APPMainId=b1.CustomerAPPExpandId 
	                WHERE 1=1  {strWhere1} ";
                // Same paging path as GetConsumerMainPageList. The count runs over the unpaged
                // SELECT, so pagination.records holds the total number of matches while the list
                // holds one page.
                if (pagination != null)
                {
                    StringBuilder sb = new StringBuilder();
                    var unionSql = SqlHelper.SqlPageSql(orderSql, SortField(pagination.sidx), pagination.sord.ToLower() == "asc", pagination.rows, pagination.page);
                    sb.Append(unionSql);
                    var count = Convert.ToInt32(new RepositoryFactory().BaseRepository("WSDataLink").FindObject(strSql.ToString() + "Select Count(1) From (" + orderSql + ") As t"));
                    pagination.records = count;
                    return this.BaseRepository("WSDataLink").FindList<ResConsumerMainModel>(strSql.Append(sb).ToString());
                }

                return this.BaseRepository("WSDataLink").FindList<ResConsumerMainModel>(strSql.Append(orderSql).ToString());
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }
        /// <summary>
        /// 客户端获取有标签未加入某个标签用户列表 
        /// </summary>
        /// <param name="queryJson"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        public IEnumerable<ResConsumerMainModel> GetConsumerNoTagSortList(string queryJson, Pagination pagination = null)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                StringBuilder strWhere = new StringBuilder();
                StringBuilder strWhere1 = new StringBuilder();
                StringBuilder strWhere2 = new StringBuilder();
                string orderSql = "";
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        strWhere.Append(" and c.CustomerId='" + EscapeSql(queryParam["CustomerId"].ToString()) + "' ");
                        strWhere1.Append(" and c1.CustomerId='" + EscapeSql(queryParam["CustomerId"].ToString()) + "' ");
                        // strWhere2 limits the Store_CustomerApiLog rows that feed VisitNum and
                        // VisitTime to this customer. Without CustomerId the visit figures cover
                        // log rows of all customers.
                        strWhere2.Append(" and e1.CustomerId='" + EscapeSql(queryParam["CustomerId"].ToString()) + "' ");
                        if (!queryParam["NoMobile"].IsNotEmpty())
                        {
                            strWhere1.Append($@" AND ISNULL(b1.Mobile,'')!='' ");
                        }
                    }
                    if (queryParam["ConsumerTagMainId"].IsNotEmpty())
                    {
                        var ConsumerTagMainId = queryParam["ConsumerTagMainId"].ToString();
                        if (!(queryParam["SystemMark"]?.ToString().ToInt() == 1))
                        {
                            strWhere.Append(" and c.ConsumerTagMainId='" + EscapeSql(queryParam["ConsumerTagMainId"].ToString()) + "' ");
                            // Because the outer query uses a RIGHT JOIN, this extra outer
                            // condition keeps only consumers who still have a link to the
                            // requested tag. Without it, consumers lacking the tag would also
                            // appear.
                            strWhere1.Append(" and isnull(a1.TagMainName,'')!='' ");
                        }
                        else
                        {
                            if (ConsumerTagMainId == TALBEREN.Application.ToolEntity.EnumSysConsumerTag.UnmarkedTag)
                            {
                                strWhere1.Append(@" AND NOT EXISTS (SELECT 1 FROM Store_ConsumerTagDetail b2 WITH(NOLOCK) WHERE b2.ConsumerMainId=b1.ConsumerMainId)");
                            }
                        }
                    }
                    if (queryParam["CustomerClerkId"].IsNotEmpty())
                    {
                        strWhere1.Append(@" AND  EXISTS(SELECT 1 FROM dbo.Client_CustomerClerkConsumerLink d WITH(NOLOCK) WHERE d.CustomerClerkId='" + EscapeSql(queryParam["CustomerClerkId"].ToString()) + @"'  AND b1.ConsumerMainId = d.ConsumerId ) ");
                    }
                    if (queryParam["ConsumerTagMainIds"].IsNotEmpty())
                    {
                        var TagMainIds = queryParam["ConsumerTagMainIds"].ToString().Split(',').Select(t => EscapeSql(t)).ToList();
                        strWhere.Append(" AND c.ConsumerTagMainId in (" + Str.GetWhereIds(TagMainIds) + ") ");
                    }
                    if (queryParam["OutConsumerTagMainId"].IsNotEmpty())
                    {
                        strWhere.Append($@"   AND NOT EXISTS (SELECT * FROM  Store_ConsumerTagDetail b2 WITH(NOLOCK) WHERE  b2.ConsumerTagMainId='{EscapeSql(queryParam["OutConsumerTagMainId"].ToString())}' AND b.ConsumerMainId=b2.ConsumerMainId) ");
                    }
                    if (queryParam["TagMainName"].IsNotEmpty())
                    {
                        strWhere.Append(" and c.TagMainName like '%" + EscapeSql(queryParam["TagMainName"].ToString()) + "%' ");
                    }
                    if (queryParam["ConsumerMainId"].IsNotEmpty())
                    {
                        strWhere.Append(" and b.ConsumerMainId ='" + EscapeSql(queryParam["ConsumerMainId"].ToString()) + "' ");
                        strWhere1.Append(" and b1.ConsumerMainId ='" + EscapeSql(queryParam["ConsumerMainId"].ToString()) + "'  ");
                    }
                    if (queryParam["ConsumerMainIds"].IsNotEmpty())
                    {
                        var ConsumerMainIds = queryParam["ConsumerMainIds"].ToString().Split(',').Select(t => EscapeSql(t)).ToList();
                        strWhere.Append(" AND b.ConsumerMainId in (" + Str.GetWhereIds(ConsumerMainIds) + ") ");
                        strWhere1.Append(" AND b1.ConsumerMainId in (" + Str.GetWhereIds(ConsumerMainIds) + ") ");
                    }
                    if (queryParam["SearchString"].IsNotEmpty())
                    {
                        var searchString = EscapeSql(queryParam["SearchString"].ToString());
                        // Unlike the sibling methods, this search also matches RealName.
                        strWhere1.Append($" AND ( b1.NickName  LIKE '%{searchString}%' OR b1.RealName  LIKE '%{searchString}%' OR b1.Mobile  LIKE '%{searchString}%' OR a1.TagMainName LIKE '%{searchString}%') ");
                    }
                }
                strSql.Append($@" WITH tmpA AS(
                    SELECT b.ConsumerMainId, c.CustomerId, c.TagMainName
	                 FROM dbo.Store_ConsumerTagDetail b WITH(NOLOCK)
	                 LEFT JOIN Store_ConsumerTagMain c WITH(NOLOCK) ON  c.ConsumerTagMainId = b.ConsumerTagMainId
                     WHERE 1 = 1  {strWhere}
	                )");

                // CustomerId comes from c1, not a1, so it is filled in even for consumers without
                // tags. VisitNum counts log rows and VisitTime is the latest log CreateDate,
                // matched on WechatId = openid. Consumers with no log rows get NULL for both.
                orderSql = $@" SELECT b1.ConsumerMainId,b1.CustomerAPPExpandId,b1.UniteId,b1.OpenId,b1.NickName,b1.Sex,b1.Language,b1.City,b1.Province,b1.Country,b1.HeadImgUrl,b1.Remark,b1.EnabledMark,b1.SortCode,CONVERT(varchar(30), b1.CreateDate, 20) CreateDate,b1.Mobile,b1.RealName
                        ,c1.CustomerId
						,a1.TagMainName
						,e.VisitNum,e.VisitTime FROM (
		                SELECT ConsumerMainId,CustomerId, STUFF((SELECT ',' + TagMainName FROM tmpA c WHERE  c.ConsumerMainId = a.ConsumerMainId  FOR XML PATH('')),1 ,1, '') TagMainName
		                FROM tmpA a GROUP BY ConsumerMainId,a.CustomerId ) a1
		                RIGHT JOIN dbo.Client_ConsumerMain b1 WITH(NOLOCK) ON a1.ConsumerMainId=b1.ConsumerMainId
						INNER JOIN dbo.WX_APPMain c1 WITH(NOLOCK) ON c1.APPMainId=b1.CustomerAPPExpandId 
						LEFT JOIN (SELECT WechatId,COUNT(1) VisitNum, MAX(e1.CreateDate) VisitTime FROM dbo.Store_CustomerApiLog e1 WITH(NOLOCK) WHERE 1=1 {strWhere2} GROUP BY WechatId ) e ON e.WechatId=b1.openid
	                WHERE 1=1  {strWhere1} ";


                // Paging works as in GetConsumerNoTagPageList: a count over the full SELECT is
                // stored in pagination.records, then one page is returned.
                if (pagination != null)
                {
                    StringBuilder sb = new StringBuilder();
                    var unionSql = SqlHelper.SqlPageSql(orderSql, SortField(pagination.sidx), pagination.sord.ToLower() == "asc", pagination.rows, pagination.page);
                    sb.Append(unionSql);
                    var count = Convert.ToInt32(new RepositoryFactory().BaseRepository("WSDataLink").FindObject(strSql.ToString() + "Select Count(1) From (" + orderSql + ") As t"));
                    pagination.records = count;
                    return this.BaseRepository("WSDataLink").FindList<ResConsumerMainModel>(strSql.Append(sb).ToString());
                }
                return this.BaseRepository("WSDataLink").FindList<ResConsumerMainModel>(strSql.Append(orderSql).ToString());
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }

        /// <summary>
        /// 客户端获取有标签未加入某个标签用户列表
        /// </summary>
        /// <param name="queryJson"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        public IEnumerable<ResConsumerMainModel> GetClerkConsumerLinkPageList(string queryJson, Pagination pagination = null)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                StringBuilder strWhere = new StringBuilder();
                StringBuilder strWhere1 = new StringBuilder();
                string orderSql = "";
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        strWhere.Append(" and c.CustomerId='" + EscapeSql(queryParam["CustomerId"].ToString()) + "' ");
                        strWhere1.Append(" and c1.CustomerId='" + EscapeSql(queryParam["CustomerId"].ToString()) + "' ");
                        if (!queryParam["NoMobile"].IsNotEmpty())
                        {
                            strWhere1.Append($@" AND ISNULL(b1.Mobile,'')!='' ");
                        }
                    }
                    if (queryParam["ConsumerTagMainId"].IsNotEmpty())
                    {
                        // Here ConsumerTagMainId always filters tmpA, whatever SystemMark is. This
                        // method has no OutConsumerTagMainId or ConsumerMainIds keys.
                        strWhere.Append(" and c.ConsumerTagMainId='" + EscapeSql(queryParam["ConsumerTagMainId"].ToString()) + "' ");
                    }
                    if (queryParam["CustomerClerkId"].IsNotEmpty())
                    {
                        strWhere1.Append(@" AND  EXISTS(SELECT 1 FROM dbo.Client_CustomerClerkConsumerLink d WITH(NOLOCK) WHERE d.CustomerClerkId='" + EscapeSql(queryParam["CustomerClerkId"].ToString()) + @"'  AND b1.ConsumerMainId = d.ConsumerId ) ");
                    }
                    if (queryParam["ConsumerTagMainIds"].IsNotEmpty())
                    {
                        var TagMainIds = queryParam["ConsumerTagMainIds"].ToString().Split(',').Select(t => EscapeSql(t)).ToList();
                        strWhere.Append(" AND c.ConsumerTagMainId in (" + Str.GetWhereIds(TagMainIds) + ") ");
                    }
                    if (queryParam["TagMainName"].IsNotEmpty())
                    {
                        strWhere.Append(" and c.TagMainName like '%" + EscapeSql(queryParam["TagMainName"].ToString()) + "%' ");
                    }
                    if (queryParam["ConsumerMainId"].IsNotEmpty())
                    {
                        strWhere.Append(" and b.ConsumerMainId ='" + EscapeSql(queryParam["ConsumerMainId"].ToString()) + "' ");
                        strWhere1.Append(" and b1.ConsumerMainId ='" + EscapeSql(queryParam["ConsumerMainId"].ToString()) + "'  ");
                    }
                    if (queryParam["SearchString"].IsNotEmpty())
                    {
                        var searchString = EscapeSql(queryParam["SearchString"].ToString());
                        strWhere1.Append($" AND ( b1.NickName  LIKE '%{searchString}%' OR b1.Mobile  LIKE '%{searchString}%' OR a1.TagMainName LIKE '%{searchString}%') ");
                    }
                }
                strSql.Append($@" WITH tmpA AS(
                    SELECT b.ConsumerMainId, c.CustomerId, c.TagMainName
	                 FROM dbo.Store_ConsumerTagDetail b WITH(NOLOCK)
	                 LEFT JOIN Store_ConsumerTagMain c WITH(NOLOCK) ON  c.ConsumerTagMainId = b.ConsumerTagMainId
                     WHERE 1 = 1  {strWhere}
	                )");

                // Same RIGHT JOIN shape as GetConsumerNoTagPageList, so consumers whose links are
                // all filtered out still appear with NULL tag columns unless strWhere1 excludes
                // them.
                orderSql = $@" SELECT b1.ConsumerMainId,b1.CustomerAPPExpandId,b1.UniteId,b1.OpenId,b1.NickName,b1.Sex,b1.Language,b1.City,b1.Province,b1.Country,b1.HeadImgUrl,b1.Remark,b1.EnabledMark,b1.SortCode,CONVERT(varchar(30), b1.CreateDate, 20) CreateDate,b1.Mobile,b1.RealName,b1.ConsumerCode
                        ,a1.CustomerId,a1.TagMainName FROM (
		                SELECT ConsumerMainId,CustomerId, STUFF((SELECT ',' + TagMainName FROM tmpA c WHERE  c.ConsumerMainId = a.ConsumerMainId  FOR XML PATH('')),1 ,1, '') TagMainName
		                FROM tmpA a GROUP BY ConsumerMainId,a.CustomerId ) a1
		                RIGHT JOIN dbo.Client_ConsumerMain b1 WITH(NOLOCK) ON a1.ConsumerMainId=b1.ConsumerMainId
						INNER JOIN dbo.WX_APPMain c1 WITH(NOLOCK) ON c1.APPMainId=b1.CustomerAPPExpandId 
	                WHERE 1=1  {strWhere1} ";
                // Paged path: the total is counted over the unpaged SELECT before the page query
                // is appended to strSql.
                if (pagination != null)
                {
                    StringBuilder sb = new StringBuilder();
                    var unionSql = SqlHelper.SqlPageSql(orderSql, SortField(pagination.sidx), pagination.sord.ToLower() == "asc", pagination.rows, pagination.page);
                    sb.Append(unionSql);
                    var count = Convert.ToInt32(new RepositoryFactory().BaseRepository("WSDataLink").FindObject(strSql.ToString() + "Select Count(1) From (" + orderSql + ") As t"));
                    pagination.records = count;
                    return this.BaseRepository("WSDataLink").FindList<ResConsumerMainModel>(strSql.Append(sb).ToString());
                }
                return this.BaseRepository("WSDataLink").FindList<ResConsumerMainModel>(strSql.Append(orderSql).ToString());
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }

        /// <summary>
        /// 批量保存
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="ConsumerMainIds"></param>
        public void SaveBatch(ConsumerTagMainEntity entity, List<string> ConsumerMainIds)
        {
            // Stays empty when no ids are supplied, in which case only the tag row itself is
            // inserted or updated.
            var consumerMainIds = new List<string>();
            if (ConsumerMainIds.IsNotEmptyList())
            {
                if (entity.ConsumerTagMainId.IsNotEmpty())
                {
                    // For an existing tag, this loads its current links for the supplied ids. LINQ
                    // Except then removes those ids and also removes duplicates in the input:
                    // [A,B,B,C] with B already linked gives [A,C]. This read runs before the
                    // transaction begins, so a failure here rolls nothing back.
                    var consumerMainIds1 = new ConsumerTagDetailService().GetTagDetailPageList((new { ConsumerTagMainId = entity.ConsumerTagMainId, ConsumerMainIds = ConsumerMainIds }).ToJson(), null).Select(t => t.ConsumerMainId).Distinct().ToList();
                    consumerMainIds = ConsumerMainIds.Except(consumerMainIds1).ToList();

                }
                else
                {
                    // For a new tag, the input list is used as given, duplicates included.
                    consumerMainIds = ConsumerMainIds;
                }
            }
            // The tag write and all detail inserts share this one transaction, and Commit at the
            // end makes them visible together.
            var db = this.BaseRepository("WSDataLink").BeginTrans();
            try
            {
                // A new tag is created and inserted, and SaveChanges writes it before the detail
                // rows below copy entity.ConsumerTagMainId as it stands after Create.
                if (entity.ConsumerTagMainId.IsEmpty())
                {
                    entity.Create();
                    db.Insert(entity);
                    db.SaveChanges();
                }
                else
                {
                    // An existing tag is updated in the same transaction; it is written when
                    // Commit runs.
                    db.Update(entity);
                }
                if (consumerMainIds.IsNotEmptyList())
                {
                    var tagDetailEntitys = new List<ConsumerTagDetailEntity>();
                    foreach (var item in consumerMainIds)
                    {
                        // Each link pairs one consumer id with this tag, and Create is called on
                        // every link before the bulk insert.
                        var tagDetailEntity = new ConsumerTagDetailEntity()
                        {
                            ConsumerMainId = item,
                            ConsumerTagMainId = entity.ConsumerTagMainId
                        };
                        tagDetailEntity.Create();
                        tagDetailEntitys.Add(tagDetailEntity);
                    }
                    if (tagDetailEntitys.IsNotEmptyList())
                    {
                        db.Insert(tagDetailEntitys);
                    }
                }
                db.Commit();
            }
            catch (Exception ex)
            {
                // Any failure rolls back the whole batch before rethrowing. Unlike the read
                // methods, the exception is not wrapped in ExceptionEx here.
                db.Rollback();
                throw ex;
            }

        }
        /// <summary>
        /// 批量移除标签
        /// </summary>
        /// <param name="data"></param>
        public void RemoveBatch(ReqConsumerTagMainModel data)
        {
            var consumerTagMainId = data.ConsumerTagMainId;
            // An empty key gives an empty entity rather than null. An unknown or disabled key
            // gives null, and then only the listed consumers are removed.
            var entity = GetEntity(data.ConsumerTagMainId);
            // DeleteMark 1 asks for the tag row itself to be deleted along with its links; any
            // other value removes links only.
            int DeleteMark = data.DeleteMark.ToInt();//是否删除
            string queryJson = "";
            // When deleting a found tag, ConsumerMainIds is left out of the query, so every link
            // of that tag for the customer is loaded. In all other cases only the links of the
            // listed consumers are loaded.
            if (entity != null && entity.ConsumerTagMainId.IsNotEmpty() && DeleteMark == 1)
            {
                queryJson = (new { ConsumerTagMainId = consumerTagMainId, CustomerId = data.CustomerId }).ToJson();
            }
            else
            {
                queryJson = (new { ConsumerTagMainId = consumerTagMainId, CustomerId = data.CustomerId, ConsumerMainIds = data.ConsumerMainIds }).ToJson();
            }

            // The links are read before the transaction starts; the deletes below remove exactly
            // the rows loaded here.
            var tagDetailEntity = new ConsumerTagDetailService().GetTagDetailPageList(queryJson, null).ToList();
            var db = this.BaseRepository("WSDataLink").BeginTrans();
            try
            {
                if (tagDetailEntity.IsNotEmptyList())
                {
                    db.Delete(tagDetailEntity);
                }
                // The link deletes are written first, so they are applied before the tag row is
                // removed in the same transaction.
                db.SaveChanges();
                // The tag row is deleted only when DeleteMark is 1 and GetEntity returned a
                // non-null entity.
                if (DeleteMark == 1 && entity != null)
                {
                    db.Delete(entity);
                }
                db.Commit();
            }
            catch (Exception ex)
            {
                // A failure undoes both the link deletes and the tag delete, then the exception is
                // rethrown.
                db.Rollback();
                throw ex;
            }

        }

        #endregion
    }
}
