/*
 * Reads, writes and aggregates rows of the Store_CustomerApiLog table. Each row links a visitor,
 * by StoreCustomerId or WechatId, to a customer and a KeyData value that the queries treat as a
 * product id. List, history and analysis queries run through the repository named "WSDBRead",
 * while single-entity fetch, update, insert and delete use "WSDataLink". The history and analysis
 * methods each build one SQL string in a StringBuilder from optional request fields, pass quoted
 * string values through SqlEscape, and hand the text to FindList with or without a Pagination.
 * Every public method ends in the same catch, which rethrows ExceptionEx as is and wraps anything
 * else with ExceptionEx.ThrowServiceException.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描 述：CustomerApiLogService
    /// </summary>
    public class CustomerApiLogService : RepositoryFactory
    {
        #region 获取数据

        /// <summary>
        /// Column list shared by GetList and GetPageList, set once in the constructor; every column
        /// carries the alias t, so any query using it must alias Store_CustomerApiLog as t.
        /// </summary>
        private string fieldSql;
        public CustomerApiLogService()
        {
            fieldSql = @"
                t.ApiLogId,
                t.Category,
                t.ApiCode,
                t.CustomerId,
                t.StoreCustomerId,
                t.WechatId,
                t.WechatNickName,
                t.KeyData,
                t.CreateDate
            ";
        }

        /// <summary>
        /// 列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>        
        /// <returns></returns>
        public IEnumerable<CustomerApiLogEntity> GetList(string queryJson)
        {
            try
            {
                // Builds a SELECT of the fieldSql columns with no WHERE clause, so the call
                // returns every row of the table.
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_CustomerApiLog t ");
                // Plain reads go to the repository named "WSDBRead".
                return this.BaseRepository("WSDBRead").FindList<CustomerApiLogEntity>(strSql.ToString());
            }
            catch (Exception ex)
            {
                // An exception that is already an ExceptionEx is rethrown with a bare throw, which
                // keeps its stack trace; any other exception is wrapped by
                // ExceptionEx.ThrowServiceException and the result is thrown. Every public method
                // in the class ends with this same pattern.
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
        /// 自定义检索列表
        /// </summary>
        /// <param name="pagination">翻页</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<CustomerApiLogEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_CustomerApiLog t ");
                // Same SQL text as GetList; paging comes only from passing pagination to FindList,
                // not from anything in the SQL.
                return this.BaseRepository("WSDBRead").FindList<CustomerApiLogEntity>(strSql.ToString(), pagination);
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
        /// 实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public CustomerApiLogEntity GetEntity(string keyValue)
        {
            try
            {
                // This single-row lookup by key goes through "WSDataLink" rather than "WSDBRead",
                // the same repository the write methods use.
                return this.BaseRepository("WSDataLink").FindEntity<CustomerApiLogEntity>(keyValue);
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
        /// 按条件查询单表，用于关联提数接口
        /// </summary>
        /// <param name="expression">条件</param>
        /// <param name="pagination">翻页</param>
        /// <returns></returns>
        public IEnumerable<CustomerApiLogEntity> GetEntitysByField(System.Linq.Expressions.Expression<Func<CustomerApiLogEntity, bool>> expression, Pagination pagination = null)
        {
            try
            {
                // With no Pagination, the expression overload returns every matching row;
                // otherwise the paged overload is used.
                if (pagination != null)
                {
                    return this.BaseRepository("WSDBRead").FindList<CustomerApiLogEntity>(expression, pagination);
                }
                else
                {
                    return this.BaseRepository("WSDBRead").FindList<CustomerApiLogEntity>(expression);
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
        /// 访问历史
        /// </summary>
        /// <param name="data"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        public IEnumerable<ResBrowseHistory> GetBrowseHistory(ReqBrowseProduct data, Pagination pagination = null)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                // Both joins are LEFT, so a log row is kept even when it matches no store customer
                // (a) or consumer (b). For Category 2 rows, VisitorId is the WechatId and Avatar
                // is the consumer's HeadImgUrl; for any other category, VisitorId is
                // StoreCustomerId and Avatar is empty. WechatNickName falls back to the consumer's
                // NickName when the logged value is NULL. CreateDate is returned as text in style
                // 21, i.e. yyyy-mm-dd hh:mi:ss.mmm. The "where 1=1" lets each optional filter
                // begin with "and".
                strSql.Append(@" SELECT  b.ConsumerMainId,t.ApiLogId,t.Category,IIF(ISNULL(t.Category,'')=2,t.WechatId,t.StoreCustomerId) VisitorId,IIF(ISNULL(t.Category,'')=2,b.HeadImgUrl,'') Avatar,ISNULL(t.WechatNickName,b.NickName) WechatNickName,a.NickName
                    ,t.KeyData ProductId ,CONVERT(NVARCHAR(30), t.CreateDate, 21) CreateDate FROM Store_CustomerApiLog t(nolock) 
					LEFT JOIN dbo.Store_CustomerMain a(nolock)  ON a.StoreCustomerId=t.StoreCustomerId
					LEFT JOIN  Client_ConsumerMain b(nolock)  ON b.OpenId=t.WechatId
					 where 1=1  ");
                if (!data.Category.IsEmpty())
                {
                    // Category is written into the SQL without quotes, as a number. When Category
                    // is 2, rows must also have a non-empty WechatId, because VisitorId is taken
                    // from that column for them.
                    strSql.Append($" and t.Category={data.Category} ");
                    if (data.Category == 2)
                    {
                        strSql.Append(" AND (ISNULL(t.WechatId,'')!='')  ");
                    }
                }
                if (!data.CustomerId.IsEmpty())
                {
                    strSql.Append($" and t.CustomerId='{SqlEscape(data.CustomerId)}' ");
                }
                // Rows with a NULL or empty KeyData are always excluded, since KeyData is returned
                // as ProductId.
                strSql.Append($"  AND ISNULL(t.KeyData,'')!='' ");
                // An explicit range needs both dates; if only one is given, DateType is used
                // instead. Example: StartDate on the 1st and EndDate on the 10th give CreateDate >
                // 1st 00:00 and < 11th 00:00. The whole end day is included, but a row stamped
                // exactly at midnight on the start day is not.
                if (data.StartDate.IsNotEmpty() && data.EndDate.IsNotEmpty())
                {
                    strSql.Append($@"
 and  t.CreateDate<'{data.EndDate.ToDate().AddDays(1):yyyy-MM-dd}' and t.CreateDate>'{data.StartDate.ToDate():yyyy-MM-dd}' ");
                }
                else if (!data.DateType.IsEmpty())
                {
                    // The default start is six days back, so a DateType outside 1 to 5 behaves
                    // like case 2.
                    string dateStr = DateTime.Now.AddDays(-6).ToString("yyyy-MM-dd");
                    // Each case picks the calendar day whose midnight the rows must come after;
                    // the "yyyy-MM-dd" format drops the time of day. Case 1 keeps today only, and
                    // case 2 keeps today plus the six days before it, i.e. 7 days. Cases 3 to 5
                    // step back whole months and then add one day. Run on the 15th, case 3 gives
                    // the 16th of the previous month, so the window is one calendar month rather
                    // than exactly 30 days. Cases 4 and 5 work the same way with 6 and 12 months.
                    switch (data.DateType)
                    {
                        //当天"20" 
                        case 1:
                            dateStr = DateTime.Now.ToString("yyyy-MM-dd");
                            break;
                        //最近7天"20" 
                        case 2:
                            dateStr = DateTime.Now.AddDays(-6).ToString("yyyy-MM-dd");
                            break;
                        //最近30天"20" 
                        case 3:
                            // AddMonths clamps to the last valid day of the month. Run on the 31st
                            // of a month that follows a 30-day month, AddMonths(-1) gives the
                            // 30th, and AddDays(1) gives the 1st of the current month, so the
                            // window is 31 days.
                            dateStr = DateTime.Now.AddMonths(-1).AddDays(1).ToString("yyyy-MM-dd");
                            break;
                        //最近180天"20" 
                        case 4:
                            dateStr = DateTime.Now.AddMonths(-6).AddDays(1).ToString("yyyy-MM-dd");
                            break;
                        //最近365天"20" 
                        case 5:
                            dateStr = DateTime.Now.AddMonths(-12).AddDays(1).ToString("yyyy-MM-dd");
                            break;
                    }
                    // The lower bound is a strict > on that day's midnight. The upper bound uses
                    // getdate(), the database server's current time, while dateStr comes from the
                    // application server's clock.
                    strSql.Append($" and t.CreateDate <= getdate() and  t.CreateDate > '{dateStr}' ");
                }
                // VisitorId is matched against WechatId only when Category is 2, and against
                // StoreCustomerId otherwise, mirroring how the SELECT chooses the VisitorId
                // column.
                if (!data.VisitorId.IsEmpty())
                {
                    if (data.Category == 2)
                    {
                        strSql.Append($" and t.WechatId='{SqlEscape(data.VisitorId)}' ");
                    }
                    else
                    {
                        strSql.Append($" and t.StoreCustomerId='{SqlEscape(data.VisitorId)}' ");
                    }
                }
                // With a Pagination, FindList pages the result; without one, every matching row is
                // returned.
                if (pagination != null)
                {
                    return this.BaseRepository("WSDBRead").FindList<ResBrowseHistory>(strSql.ToString(), pagination);
                }
                else
                {
                    return this.BaseRepository("WSDBRead").FindList<ResBrowseHistory>(strSql.ToString());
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
        /// 客户访问历史
        /// </summary>
        /// <param name="data"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        public IEnumerable<ResBrowseHistory> GetVisitHistory(ReqVisitModel data, Pagination pagination)


        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                // Same SELECT and joins as GetBrowseHistory, but rows are filtered by consumer and
                // clerk rather than by visitor, and there is no explicit StartDate/EndDate range.
                strSql.Append(@" SELECT  b.ConsumerMainId,t.ApiLogId,t.Category,IIF(ISNULL(t.Category,'')=2,t.WechatId,t.StoreCustomerId) VisitorId,IIF(ISNULL(t.Category,'')=2,b.HeadImgUrl,'') Avatar,ISNULL(t.WechatNickName,b.NickName) WechatNickName,a.NickName
                    ,t.KeyData ProductId ,CONVERT(NVARCHAR(30), t.CreateDate, 21) CreateDate FROM Store_CustomerApiLog t(nolock) 
					LEFT JOIN dbo.Store_CustomerMain a(nolock)  ON a.StoreCustomerId=t.StoreCustomerId
					LEFT JOIN  Client_ConsumerMain b(nolock)  ON b.OpenId=t.WechatId
					 where 1=1  ");
                if (!data.Category.IsEmpty())
                {
                    strSql.Append($" and t.Category={data.Category} ");
                    if (data.Category == 2)
                    {
                        strSql.Append(" AND (ISNULL(t.WechatId,'')!='')  ");
                    }
                }
                if (data.CustomerId.IsNotEmpty())
                {
                    strSql.Append($" and t.CustomerId='{SqlEscape(data.CustomerId)}' ");
                }
                if (data.ConsumerMainId.IsNotEmpty())
                {
                    // Filtering on b.ConsumerMainId drops log rows whose WechatId matched no
                    // consumer OpenId, because b's columns are NULL for those rows.
                    strSql.Append($" and b.ConsumerMainId='{SqlEscape(data.ConsumerMainId)}' ");
                }
                if (data.CustomerClerkId.IsNotEmpty())
                {
                    // Keeps a row only when a link row ties the given clerk to the row's consumer,
                    // so rows without a matched consumer never pass. The inner alias a1 keeps the
                    // link table apart from the outer alias a.
                    strSql.Append($" AND EXISTS (select * from Client_CustomerClerkConsumerLink a1 with(nolock)  where a1.CustomerClerkId='{SqlEscape(data.CustomerClerkId)}' AND a1.ConsumerId=b.ConsumerMainId ) ");
                }
                strSql.Append($"  AND ISNULL(t.KeyData,'')!='' ");
                // Only DateType sets the date window here, using the same day computations as
                // GetBrowseHistory; when DateType is empty, no date condition is added at all.
                if (!data.DateType.IsEmpty())
                {
                    string dateStr = DateTime.Now.AddDays(-6).ToString("yyyy-MM-dd");
                    switch (data.DateType)
                    {
                        //当天"20" 
                        case 1:
                            dateStr = DateTime.Now.ToString("yyyy-MM-dd");
                            break;
                        //最近7天"20" 
                        case 2:
                            dateStr = DateTime.Now.AddDays(-6).ToString("yyyy-MM-dd");
                            break;
                        //最近30天"20" 
                        case 3:
                            dateStr = DateTime.Now.AddMonths(-1).AddDays(1).ToString("yyyy-MM-dd");
                            break;
                        //最近180天"20" 
                        case 4:
                            dateStr = DateTime.Now.AddMonths(-6).AddDays(1).ToString("yyyy-MM-dd");
                            break;
                        //最近365天"20" 
                        case 5:
                            dateStr = DateTime.Now.AddMonths(-12).AddDays(1).ToString("yyyy-MM-dd");
                            break;
                    }
                    strSql.Append($" and t.CreateDate <= getdate() and  t.CreateDate > '{dateStr}' ");
                }
                // pagination has no default value in this method, but a null is still handled by
                // the unpaged branch.
                if (pagination != null)
                {
                    return this.BaseRepository("WSDBRead").FindList<ResBrowseHistory>(strSql.ToString(), pagination);
                }
                else
                {
                    return this.BaseRepository("WSDBRead").FindList<ResBrowseHistory>(strSql.ToString());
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
        /// 访问历史
        /// </summary>
        /// <param name="data"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        public IEnumerable<ResBrowseHistory> GetConsumerBrowseHistory(ReqBrowseProduct data, Pagination pagination = null)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                // Grouping by KeyData with MAX(CreateDate) gives one row per product, carrying the
                // latest visit time. Unlike GetBrowseHistory, there is no Category, empty-KeyData
                // or date filter, so rows with a NULL KeyData form a group of their own.
                strSql.Append(@" SELECT  DISTINCT t.KeyData ProductId,MAX(t.CreateDate) CreateDate FROM dbo.Store_CustomerApiLog t WITH(NOLOCK) WHERE 1=1 ");
                if (data.CustomerId.IsNotEmpty())
                {
                    strSql.Append($" and t.CustomerId='{SqlEscape(data.CustomerId)}' ");
                }
                if (data.VisitorId.IsNotEmpty())
                {
                    // Category only decides which id column VisitorId is compared with; Category
                    // itself is not filtered on.
                    if (data.Category == 2)
                    {
                        strSql.Append($" AND t.WechatId='{SqlEscape(data.VisitorId)}' ");
                    }
                    else
                    {
                        strSql.Append($" and t.StoreCustomerId='{SqlEscape(data.VisitorId)}' ");
                    }
                }
                if (data.ProductIds.IsNotEmptyList())
                {
                    // The text returned by Str.GetWhereIds for ProductIds is placed inside IN
                    // (...) as is, limiting which products are reported.
                    strSql.Append($" AND t.KeyData in ({Str.GetWhereIds(data.ProductIds)}) ");
                }
                // GROUP BY must come after every WHERE condition, so filters cannot be appended
                // once this line has run.
                strSql.Append(@" GROUP BY t.KeyData ");
                if (pagination != null)
                {
                    return this.BaseRepository("WSDBRead").FindList<ResBrowseHistory>(strSql.ToString(), pagination);
                }
                else
                {
                    return this.BaseRepository("WSDBRead").FindList<ResBrowseHistory>(strSql.ToString());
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

        #region 提交数据
        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Deletes through an expression on ApiLogId, so every row carrying that id is
                // matched.
                this.BaseRepository("WSDataLink").Delete<CustomerApiLogEntity>(t => t.ApiLogId == keyValue);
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
        /// 写入实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="entity">实体</param>
        public void SaveEntity(string keyValue, CustomerApiLogEntity entity)
        {
            try
            {
                // An empty or null keyValue means insert: Create is called on the entity before
                // Insert. Otherwise Modify receives keyValue before Update. Either way the entity
                // is prepared before it reaches the "WSDataLink" repository.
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
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }
        #endregion


        #region 分析

        /// <summary>
        /// 客户分析
        /// </summary>
        /// <param name="data"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        public IEnumerable<ResCustomerAnalysisModel> GetCustomerAnalysis(ReqBrowseProduct data, Pagination pagination = null)
        {
            try
            {
                // Without a CustomerId the method returns null rather than an empty sequence, so
                // callers must check for null.
                if (data.CustomerId.IsEmpty())
                {
                    return null;
                }
                StringBuilder strSql = new StringBuilder();
                StringBuilder strSql2 = new StringBuilder();
                // The outer query joins the per-WechatId totals (a) to the consumer whose OpenId
                // matches, then to the clerk linked to that consumer; both the link and the clerk
                // are limited to the same CustomerId. Requiring a non-empty b.Mobile drops totals
                // that match no consumer, or match a consumer with no mobile number. A consumer
                // linked to two clerks with different nicknames comes back as two rows.
                strSql.Append($@" SELECT b.ConsumerMainId,b.NickName,e.Nickname 'ClerkNickName',b.OpenId,b.HeadImgUrl,b.Mobile,a.Pageviews,MAX(a.CreateDate)  CreateDate 
                    FROM (@ExpCustomerApiLogSql) a
		                LEFT JOIN Client_ConsumerMain b(NOLOCK) ON b.OpenId=a.WechatId
		                --INNER JOIN dbo.Client_CustomerMain c(nolock) ON c.CustomerId=a.CustomerId --20240311 移除
		                LEFT JOIN dbo.Client_CustomerClerkConsumerLink d(nolock) ON d.ConsumerId=b.ConsumerMainId AND d.CustomerId='{SqlEscape(data.CustomerId)}'
		                LEFT JOIN dbo.Client_CustomerClerk e(nolock) ON e.CustomerClerkId=d.CustomerClerkId AND e.CustomerId='{SqlEscape(data.CustomerId)}'
                        WHERE 1=1 AND  ISNULL(b.Mobile,'') !='' ");
                // Inner aggregate: for each WechatId, Pageviews is the count of Category 2 log
                // rows for the customer, and CreateDate is the latest visit. It is kept in its own
                // builder so the date filters can go inside it before its GROUP BY.
                strSql2.Append($@" SELECT WechatId,COUNT(1) Pageviews,MAX(a.CreateDate) CreateDate FROM Store_CustomerApiLog a WITH(NOLOCK) WHERE  1=1 
                    and a.Category=2 and a.CustomerId='{SqlEscape(data.CustomerId)}' ");
                // Same explicit-range and DateType rules as GetBrowseHistory, applied to the inner
                // aggregate, so Pageviews counts only visits inside the window.
                if (data.StartDate.IsNotEmpty() && data.EndDate.IsNotEmpty())
                {
                    strSql2.Append($@"
 and  a.CreateDate<'{data.EndDate.ToDate().AddDays(1):yyyy-MM-dd}' and a.CreateDate>'{data.StartDate.ToDate():yyyy-MM-dd}' ");
                }
                else if (!data.DateType.IsEmpty())
                {
                    string dateStr = DateTime.Now.AddDays(-6).ToString("yyyy-MM-dd");
                    switch (data.DateType)
                    {
                        //当天"20" 
                        case 1:
                            dateStr = DateTime.Now.ToString("yyyy-MM-dd");
                            break;
                        //最近7天"20" 
                        case 2:
                            dateStr = DateTime.Now.AddDays(-6).ToString("yyyy-MM-dd");
                            break;
                        //最近30天"20" 
                        case 3:
                            dateStr = DateTime.Now.AddMonths(-1).AddDays(1).ToString("yyyy-MM-dd");
                            break;
                        //最近180天"20" 
                        case 4:
                            dateStr = DateTime.Now.AddMonths(-6).AddDays(1).ToString("yyyy-MM-dd");
                            break;
                        //最近365天"20" 
                        case 5:
                            dateStr = DateTime.Now.AddMonths(-12).AddDays(1).ToString("yyyy-MM-dd");
                            break;
                    }
                    strSql2.Append($" and a.CreateDate <= getdate() and  a.CreateDate > '{dateStr}' ");
                }
                strSql2.Append($" GROUP BY a.WechatId ");
                // The outer GROUP BY includes Pageviews and all consumer and clerk columns, so
                // MAX(a.CreateDate) only merges rows that agree on every one of them.
                strSql.Append($" GROUP BY b.ConsumerMainId,b.OpenId,b.NickName,b.HeadImgUrl,b.Mobile,e.Nickname,a.Pageviews ");
                // @ExpCustomerApiLogSql is a text placeholder, not a SQL parameter. Replace copies
                // strSql2's text at this moment, so every condition and the GROUP BY must already
                // be in strSql2; anything appended to strSql2 afterwards never reaches the query.
                strSql.Replace("@ExpCustomerApiLogSql", strSql2.ToString());
                if (pagination != null)
                {
                    return this.BaseRepository("WSDBRead").FindList<ResCustomerAnalysisModel>(strSql.ToString(), pagination);
                }
                else
                {
                    // Rows are ordered newest first only in the unpaged case; with a Pagination,
                    // ordering is left to FindList and the Pagination values.
                    strSql.Append($" order by CreateDate desc ");
                    return this.BaseRepository("WSDBRead").FindList<ResCustomerAnalysisModel>(strSql.ToString());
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
        /// 类目分析
        /// </summary>
        /// <param name="data"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        public IEnumerable<ResCategoryAnalysisModel> GetCategoryAnalysis(ReqBrowseProduct data, Pagination pagination = null)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                // The outer query ranks categories by view count, giving SortCode 1 to the highest
                // Pageviews. MaterialCategory joins CraftName and CategoryName with a space;
                // ISNULL turns a NULL CraftName into an empty prefix, giving ' ' plus the name.
                // The inner CASE maps ClassificationId, and for some ids GoldTypeId, to a short
                // label; ids it does not list yield NULL. The INNER JOIN drops log rows whose
                // KeyData matches no product.
                strSql.Append(@"  SELECT a1.CategoryName,a1.CraftName,ISNULL(a1.CraftName,'')+' '+a1.CategoryName MaterialCategory,a1.Pageviews,ROW_NUMBER() OVER(ORDER BY a1.Pageviews DESC) SortCode FROM (
	                    SELECT c.CategoryName
	                    --,c.ClassificationName,c.GoldTypeName
	                    --,c.ClassificationId ,c.GoldTypeId
	                    ,CASE c.ClassificationId 
		                    WHEN '0dc5aaec-a254-4232-adf1-781d640c66e7' THEN '5D'
		                    WHEN 'e93f4fd4-eb4f-4728-8386-b6d687687eed' THEN '3D'
		                    WHEN '2501e142-9b5f-4630-b378-41adc89b57d0' THEN '铂金'
		                    WHEN '2d5e3999-06c2-4f15-8157-e9d41525a65b' THEN '银饰'
		                    WHEN '2e425b65-d262-4b58-a747-f268051189fb' THEN '5G'
		                    WHEN '46515f67-62ed-4a9f-aefb-da0356b9c836' THEN '古法'
		                    WHEN 'e5d621cc-5927-4efd-98a6-d163c416b99a' THEN '金镶玉'
		                    WHEN '99e42314-fc51-40cb-90f6-84bb4d63985b' THEN  
			                    CASE c.GoldTypeId 
				                    WHEN '757a4843-cb4e-4790-ad3e-df9bc762fce9' THEN '999'
				                    WHEN '93ba8aac-5f13-4d3c-8e41-448189de4f12' THEN '999.9'
			                    END
		                    WHEN 'e5d621cc-5927-4efd-98a6-d163c416b99a' THEN '金镶玉'
		                    ELSE 
			                    CASE c.GoldTypeId 
				                    WHEN 'd675aac6-b963-4a71-b7b2-1902d0025f88' THEN 'AU750'
			                    END
	                     END CraftName
		                    ---- AND c.ClassificationId ='8246dee6-6f88-4923-ba9c-b48d62700ed9' goldtypeId='5868d3dc-7eb0-4f02-aa69-74fd439f4cfc'  配件	其他
	                    ,COUNT(1) Pageviews
		                    FROM Store_CustomerApiLog a WITH(NOLOCK) 
		                    INNER JOIN dbo.Store_ProductMain c WITH(NOLOCK) ON c.ProductId=a.KeyData
                    WHERE 1=1 
                     --AND a.CreateDate BETWEEN GETDATE()-6*30 AND GETDATE()
                     --AND a.CustomerId='a0726009-dbba-4189-8186-5e7217bdae7b'  
                    ");
                // CustomerId is optional here; without it, views are counted across all customers.
                if (!data.CustomerId.IsEmpty())
                {
                    strSql.Append($" and a.CustomerId='{SqlEscape(data.CustomerId)}' ");
                }
                // Same explicit-range and DateType rules as GetBrowseHistory, applied to the inner
                // log rows before they are counted.
                if (data.StartDate.IsNotEmpty() && data.EndDate.IsNotEmpty())
                {
                    strSql.Append($@"
 and  a.CreateDate<'{data.EndDate.ToDate().AddDays(1):yyyy-MM-dd}' and a.CreateDate>'{data.StartDate.ToDate():yyyy-MM-dd}' ");
                }
                else if (!data.DateType.IsEmpty())
                {
                    string dateStr = DateTime.Now.AddDays(-6).ToString("yyyy-MM-dd");
                    switch (data.DateType)
                    {
                        //当天"20" 
                        case 1:
                            dateStr = DateTime.Now.ToString("yyyy-MM-dd");
                            break;
                        //最近7天"20" 
                        case 2:
                            dateStr = DateTime.Now.AddDays(-6).ToString("yyyy-MM-dd");
                            break;
                        //最近30天"20" 
                        case 3:
                            dateStr = DateTime.Now.AddMonths(-1).AddDays(1).ToString("yyyy-MM-dd");
                            break;
                        //最近180天"20" 
                        case 4:
                            dateStr = DateTime.Now.AddMonths(-6).AddDays(1).ToString("yyyy-MM-dd");
                            break;
                        //最近365天"20" 
                        case 5:
                            dateStr = DateTime.Now.AddMonths(-12).AddDays(1).ToString("yyyy-MM-dd");
                            break;
                    }
                    strSql.Append($" and a.CreateDate <= getdate() and  a.CreateDate > '{dateStr}' ");
                }
                // The CASE in this GROUP BY must stay equivalent to the CraftName CASE in the
                // SELECT. SQL Server rejects a select expression that is neither grouped nor
                // aggregated, so editing one CASE without the other breaks the query. This
                // statement also closes the derived table a1.
                strSql.Append(@" GROUP BY CategoryName,CASE c.ClassificationId
                             WHEN '0dc5aaec-a254-4232-adf1-781d640c66e7' THEN '5D'
                             WHEN 'e93f4fd4-eb4f-4728-8386-b6d687687eed' THEN '3D'
                             WHEN '2501e142-9b5f-4630-b378-41adc89b57d0' THEN '铂金'
                             WHEN '2d5e3999-06c2-4f15-8157-e9d41525a65b' THEN '银饰'
                             WHEN '2e425b65-d262-4b58-a747-f268051189fb' THEN '5G'
                             WHEN '46515f67-62ed-4a9f-aefb-da0356b9c836' THEN '古法'
                             WHEN 'e5d621cc-5927-4efd-98a6-d163c416b99a' THEN '金镶玉'
                             WHEN '99e42314-fc51-40cb-90f6-84bb4d63985b'
                             THEN CASE c.GoldTypeId
                             WHEN '757a4843-cb4e-4790-ad3e-df9bc762fce9' THEN '999'
                             WHEN '93ba8aac-5f13-4d3c-8e41-448189de4f12' THEN '999.9'
                             END
                             WHEN 'e5d621cc-5927-4efd-98a6-d163c416b99a' THEN '金镶玉'
                             ELSE CASE c.GoldTypeId
                             WHEN 'd675aac6-b963-4a71-b7b2-1902d0025f88' THEN 'AU750'
                             END 
                             END )a1  ");


                if (pagination != null)
                {
                    return this.BaseRepository("WSDBRead").FindList<ResCategoryAnalysisModel>(strSql.ToString(), pagination);
                }
                else
                {
                    return this.BaseRepository("WSDBRead").FindList<ResCategoryAnalysisModel>(strSql.ToString());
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
        /// 单品分析
        /// </summary>
        /// <param name="data"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        public IEnumerable<ResSingleItemAnalysisModel> GetSingleItemAnalysis(ReqBrowseProduct data, Pagination pagination = null)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                // CoverPicture is the configured "aliossUrl" prefix, read on each call, followed
                // by the product's ImgUrl. A NULL ImgUrl makes the whole value NULL under SQL
                // Server's default string concatenation. Products are ranked by Pageviews into
                // SortCode, as in GetCategoryAnalysis.
                strSql.Append($@" SELECT a1.ProductId,a1.Title,'{Config.GetValue("aliossUrl")}'+a1.CoverPicture CoverPicture,a1.Pageviews,ROW_NUMBER() OVER(ORDER BY a1.Pageviews DESC) SortCode FROM (
                        SELECT a.KeyData ProductId,c.Title,c.ImgUrl CoverPicture,COUNT(1) Pageviews
		                        FROM Store_CustomerApiLog a WITH(NOLOCK) 
		                        INNER JOIN dbo.Store_ProductMain c WITH(NOLOCK) ON c.ProductId=a.KeyData
                        WHERE 1=1   ");
                // CustomerId is optional; without it, views of each product are counted across all
                // customers.
                if (!data.CustomerId.IsEmpty())
                {
                    strSql.Append($" and a.CustomerId='{SqlEscape(data.CustomerId)}' ");
                }
                // Same explicit-range and DateType rules as GetBrowseHistory.
                if (data.StartDate.IsNotEmpty() && data.EndDate.IsNotEmpty())
                {
                    strSql.Append($@"
 and  a.CreateDate<'{data.EndDate.ToDate().AddDays(1):yyyy-MM-dd}' and a.CreateDate>'{data.StartDate.ToDate():yyyy-MM-dd}' ");
                }
                else if (!data.DateType.IsEmpty())
                {
                    string dateStr = DateTime.Now.AddDays(-6).ToString("yyyy-MM-dd");
                    switch (data.DateType)
                    {
                        //当天"20" 
                        case 1:
                            dateStr = DateTime.Now.ToString("yyyy-MM-dd");
                            break;
                        //最近7天"20" 
                        case 2:
                            dateStr = DateTime.Now.AddDays(-6).ToString("yyyy-MM-dd");
                            break;
                        //最近30天"20" 
                        case 3:
                            dateStr = DateTime.Now.AddMonths(-1).AddDays(1).ToString("yyyy-MM-dd");
                            break;
                        //最近180天"20" 
                        case 4:
                            dateStr = DateTime.Now.AddMonths(-6).AddDays(1).ToString("yyyy-MM-dd");
                            break;
                        //最近365天"20" 
                        case 5:
                            dateStr = DateTime.Now.AddMonths(-12).AddDays(1).ToString("yyyy-MM-dd");
                            break;
                    }
                    strSql.Append($" and a.CreateDate <= getdate() and  a.CreateDate > '{dateStr}' ");
                }
                // Grouping by KeyData, Title and ImgUrl gives one row per product, and the closing
                // parenthesis ends the derived table a1.
                strSql.Append(@"  GROUP BY a.KeyData,c.Title , c.ImgUrl) a1  ");
                if (pagination != null)
                {
                    return this.BaseRepository("WSDBRead").FindList<ResSingleItemAnalysisModel>(strSql.ToString(), pagination);
                }
                else
                {
                    return this.BaseRepository("WSDBRead").FindList<ResSingleItemAnalysisModel>(strSql.ToString());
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

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlEscape(string value)
        {
            // Doubles each single quote so the value stays inside the '...' literal it is placed
            // in; for example, ab'c becomes ab''c. A null input returns null, which string
            // interpolation writes as nothing, producing ''.
            return value?.Replace("'", "''");
        }

    }
}
