/*
 * Reads and writes redemption log rows in Store_RedemptionLog through the repository named
 * "WSADB", taken from the inherited BaseRepository. The query methods build SQL in a
 * StringBuilder, starting from a fixed SELECT that ends in WHERE 1=1. For each filter key found in
 * the queryJson object they append an " and ..." condition, and most values are bound as Dapper
 * DynamicParameters. When pagination is non-null, the paging overload of FindList is used. Three
 * queries also work out a PrizeStatus code and message for each row and accept a PrizeStatus
 * filter. SaveEntity picks update or insert from keyValue after stamping the entity through its
 * Modify or Create method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Dapper;
using Obmevex.Util;
using Obmevex.DataBase.Repository;
using System.Linq.Expressions;
using TALBEREN.Application.ToolEntity;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;

///描  述：兑奖记录表
namespace Obmevex.Application.TwoDevelopment.TALBEREN_StoreActivity
{
    /// <summary> 兑奖记录表 </summary>
    public class StoreRedemptionLogService : RepositoryFactory
    {
        /// <summary>
        /// Column list shared by GetList and GetPageList. It is set once in the constructor and
        /// placed between SELECT and FROM. It uses the t alias, and its names match the
        /// RedemptionLogEntity properties so that each column maps onto the entity.
        /// </summary>
        private string fieldSql;
        /// <summary>
        /// 构造函数
        /// </summary>
        public StoreRedemptionLogService()
        {
            // The list has no trailing comma, so whatever is appended right after it must start
            // with FROM.
            fieldSql = @"
                t.RedemptionLogId,
                t.RedemptionNo,
                t.CustomerId,
                t.AccountId,
                t.CustomerClerkId,
                t.ActivityId,
                t.AwardId,
                t.PrizeId,
                t.AwardTitle,
                t.PrizeType,
                t.CoverPicture,
                t.Quantity,
                t.GoldScore,
                t.Integral,
                t.Cash,
                t.Remarks,
                t.Title,
                t.RedemptionEndDate,
                t.ProcessMark,
                t.EnabledMark,
                t.CreateDate,
                t.CreateUserId,
                t.CreateUserName,
                t.ModifyDate,
                t.ModifyUserId,
                t.ModifyUserName
            ";
        }


        #region 获取数据
        /// <summary>
        /// 列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<RedemptionLogEntity> GetList(string queryJson)
        {
            // queryJson is never read in this method. The SQL has no WHERE clause and no
            // parameters, so every row in Store_RedemptionLog is returned, whatever the argument.
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_RedemptionLog t ");
                // Every method in this class uses the connection named WSADB.
                return this.BaseRepository("WSADB").FindList<RedemptionLogEntity>(strSql.ToString());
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
        /// 列表(带分页)
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<RedemptionLogEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // WHERE 1=1 lets each optional filter be appended as " and ..." without tracking
                // whether it is the first condition. The nolock hint reads without taking shared
                // locks.
                strSql.Append(" FROM Store_RedemptionLog t with(nolock) where 1=1  ");

                // Starts as an empty parameter set. Each name added below must match the @name
                // written into the SQL text beside it.
                var dp = new DynamicParameters(new { });
                // A null or empty queryJson skips every filter, so all rows are returned, paged if
                // pagination is given.
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // Each key is independent, and all conditions present are joined with AND. For
                    // example, {"CustomerId":"c1","ActivityId":"a1"} appends two conditions bound
                    // to @CustomerId and @ActivityId.
                    if (queryParam["RedemptionLogId"].IsNotEmpty())
                    {
                        dp.Add("RedemptionLogId", queryParam["RedemptionLogId"].ToString());
                        strSql.Append(" and t.RedemptionLogId = @RedemptionLogId ");
                    }
                    if (queryParam["RedemptionNo"].IsNotEmpty())
                    {
                        dp.Add("RedemptionNo", queryParam["RedemptionNo"].ToString());
                        strSql.Append(" and t.RedemptionNo = @RedemptionNo ");
                    }
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString());
                        strSql.Append(" and t.CustomerId = @CustomerId ");
                    }
                    if (queryParam["AccountId"].IsNotEmpty())
                    {
                        dp.Add("AccountId", queryParam["AccountId"].ToString());
                        strSql.Append(" and t.AccountId = @AccountId ");
                    }
                    if (queryParam["CustomerClerkId"].IsNotEmpty())
                    {
                        dp.Add("CustomerClerkId", queryParam["CustomerClerkId"].ToString());
                        strSql.Append(" and t.CustomerClerkId = @CustomerClerkId ");
                    }
                    if (queryParam["ActivityId"].IsNotEmpty())
                    {
                        dp.Add("ActivityId", queryParam["ActivityId"].ToString());
                        strSql.Append(" and t.ActivityId = @ActivityId ");
                    }
                    // 批量查询活动Id
                    if (queryParam["ActivityIds"].IsNotEmpty())
                    {
                        // ActivityIds is a comma-separated string, and each piece gets its own
                        // numbered parameter. For example, "a1,a2,a3" binds ActivityIds0 to
                        // ActivityIds2 and appends "and t.ActivityId in
                        // (@ActivityIds0,@ActivityIds1,@ActivityIds2)". Pieces are not trimmed, so
                        // "a1, a2" binds " a2" with its leading space. Using ActivityIds together
                        // with ActivityId requires a row to match both.
                        List<string> activityIds = queryParam["ActivityIds"].ToString().Split(',').ToList();
                        List<string> activityIdParams = new List<string>();
                        for (int index = 0; index < activityIds.Count; index++)
                        {
                            dp.Add("ActivityIds" + index, activityIds[index]);
                            activityIdParams.Add("@ActivityIds" + index);
                        }
                        strSql.Append(" and t.ActivityId in (" + string.Join(",", activityIdParams) + ") ");
                    }
                    if (queryParam["PrizeId"].IsNotEmpty())
                    {
                        dp.Add("PrizeId", queryParam["PrizeId"].ToString());
                        strSql.Append(" and t.PrizeId = @PrizeId ");
                    }
                    // This key is tested with !IsEmpty, not IsNotEmpty as the other keys are. The
                    // value is bound as text, so a JSON 0 becomes "0".
                    if (!queryParam["ProcessMark"].IsEmpty())
                    {
                        var ProcessMark = queryParam["ProcessMark"].ToString();
                        dp.Add("ProcessMark", ProcessMark);
                        strSql.Append(" and t.ProcessMark = @ProcessMark ");
                    }
                    if (queryParam["EnabledMark"].IsNotEmpty())
                    {
                        var EnabledMark = queryParam["EnabledMark"].ToString();
                        dp.Add("EnabledMark", EnabledMark);
                        strSql.Append(" and t.EnabledMark = @EnabledMark ");
                    }
                }
                // With pagination, the repository's paging overload is used. Without it, every
                // matching row is returned.
                if (pagination != null)
                {
                    return this.BaseRepository("WSADB").FindList<RedemptionLogEntity>(strSql.ToString(), dp, pagination);
                }
                return this.BaseRepository("WSADB").FindList<RedemptionLogEntity>(strSql.ToString(), dp);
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

        ///<summary>
        /// 用户兑换记录
        /// </summary>
        /// <param name="queryJson"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        public IEnumerable<ResCustomerRedemptionModel> GetResCustomerRedemptionList(string queryJson, Pagination pagination)
        {
            try
            {
                // Every join is a LEFT JOIN, so a log row is kept even when its award, account,
                // consumer or clerk row is missing, and those columns come back NULL. b must match
                // both ActivityId and AwardId. d is reached only through c, by matching VisitId to
                // OpenId. If c or d matches more than one row, the log row appears more than once.
                StringBuilder strSql = new StringBuilder();
                // PrizeStatus is derived per row. ProcessMark 0 with an end date after now gives
                // '1'. ProcessMark 0 with an end date at or before now, or with a NULL end date,
                // gives '4'. Any other ProcessMark, including NULL, gives '3'. PrizeStatusMsg
                // mirrors the same branches. RedemptionTime is ModifyDate under another name. The
                // d and e joins read tables in the DALVIRO_WisdomSore database.
                strSql.Append(@" SELECT t.RedemptionLogId,t.RedemptionNo,t.CustomerId,t.AccountId,t.CustomerClerkId,t.ActivityId,t.PrizeId,t.AwardTitle,t.PrizeType,t.CoverPicture,t.Quantity,t.GoldScore,t.Integral,t.Cash,t.Remarks,t.ProcessMark,t.EnabledMark,t.CreateDate ,t.Title,t.RedemptionEndDate,t.ModifyDate,t.ModifyDate RedemptionTime
                     ,b.PrizeLevel,d.NickName,d.Mobile
                     ,e.Nickname ClerkNickname,e.Mobile ClerkMobile,e.Contact
                     ,IIF(t.ProcessMark=0,IIF(t.RedemptionEndDate>GETDATE(),'1','4'),'3') PrizeStatus
                     ,IIF(t.ProcessMark=0,IIF(t.RedemptionEndDate>GETDATE(),'待兑换','已失效'),'已使用') PrizeStatusMsg
                        FROM Store_RedemptionLog t WITH(NOLOCK)
                        --LEFT JOIN dbo.Store_RaffleActivity a WITH(NOLOCK) ON a.ActivityId = t.ActivityId
                        LEFT JOIN Store_ActivityAwards b WITH(NOLOCK) ON b.ActivityId=t.ActivityId AND b.AwardId = t.AwardId
                        LEFT JOIN dbo.Store_ActiveAccount c WITH(NOLOCK) ON c.AccountId=t.AccountId 
                        LEFT JOIN DALVIRO_WisdomSore.dbo.Client_ConsumerMain d WITH(NOLOCK) ON  d.OpenId=c.VisitId
                        LEFT JOIN DALVIRO_WisdomSore.dbo.Client_CustomerClerk e WITH(NOLOCK) ON e.CustomerClerkId=t.CustomerClerkId
                       WHERE 1=1 ");
                // Filter values go into this set. ProcessMark and PrizeStatus below are written
                // straight into the SQL text instead.
                var dp = new DynamicParameters(new { });
                // With a null or empty queryJson, no filter is added, and every redemption row
                // with its joined columns is returned.
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["RedemptionLogId"].IsNotEmpty())
                    {
                        dp.Add("RedemptionLogId", queryParam["RedemptionLogId"].ToString());
                        strSql.Append(" and t.RedemptionLogId = @RedemptionLogId ");
                    }
                    if (queryParam["RedemptionNo"].IsNotEmpty())
                    {
                        dp.Add("RedemptionNo", queryParam["RedemptionNo"].ToString());
                        strSql.Append(" and t.RedemptionNo = @RedemptionNo ");
                    }
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString());
                        strSql.Append(" and t.CustomerId = @CustomerId ");
                    }
                    if (queryParam["AccountId"].IsNotEmpty())
                    {
                        dp.Add("AccountId", queryParam["AccountId"].ToString());
                        strSql.Append(" and t.AccountId = @AccountId ");
                    }
                    if (queryParam["CustomerClerkId"].IsNotEmpty())
                    {
                        dp.Add("CustomerClerkId", queryParam["CustomerClerkId"].ToString());
                        strSql.Append(" and t.CustomerClerkId = @CustomerClerkId ");
                    }
                    if (queryParam["ActivityId"].IsNotEmpty())
                    {
                        dp.Add("ActivityId", queryParam["ActivityId"].ToString());
                        strSql.Append(" and t.ActivityId = @ActivityId ");
                    }
                    if (queryParam["PrizeId"].IsNotEmpty())
                    {
                        dp.Add("PrizeId", queryParam["PrizeId"].ToString());
                        strSql.Append(" and t.PrizeId = @PrizeId ");
                    }
                    if (!queryParam["ProcessMark"].IsEmpty())
                    {
                        // ProcessMark is converted to int and written into the SQL text, not
                        // bound, so only an integer reaches the query. For example, 0 appends "
                        // and t.ProcessMark =0 " and then a second clause that also requires
                        // EnabledMark =1 and an end date after GETDATE().
                        int ProcessMark = queryParam["ProcessMark"].ToString().ToInt();

                        strSql.Append(string.Format(" and t.ProcessMark ={0} ", ProcessMark));
                        // Only 0 and 1 add more text, and for 1 that text repeats the condition
                        // already appended. Any other number keeps just the first clause.
                        if (ProcessMark == 0)
                        {
                            strSql.Append(" and t.ProcessMark =0  and t.EnabledMark =1 AND t.RedemptionEndDate>GETDATE()  ");
                        }
                        if (ProcessMark == 1)
                        {
                            strSql.Append(" and t.ProcessMark =1 ");
                        }
                    }
                    if (queryParam["EnabledMark"].IsNotEmpty())
                    {
                        var EnabledMark = queryParam["EnabledMark"].ToString();
                        dp.Add("EnabledMark", EnabledMark);
                        strSql.Append(" and t.EnabledMark = @EnabledMark ");
                    }
                    // 奖品状态
                    if (!queryParam["PrizeStatus"].IsEmpty())
                    {
                        // Codes 1, 3 and 4 line up with the derived PrizeStatus column, and code 2
                        // selects open rows ending within three days. Any other number adds no
                        // condition. The filters are narrower than the column. Code 1 also
                        // requires EnabledMark =1. Code 3 requires ProcessMark = 1, while the
                        // column gives '3' for any ProcessMark other than 0. Code 4 uses a strict
                        // <, so a row whose end date equals GETDATE(), or is NULL, is shown as '4'
                        // but never selected by it.
                        int PrizeStatus = queryParam["PrizeStatus"].ToString().ToInt();
                        // 未使用(进行中)
                        if (PrizeStatus == 1)
                        {
                            strSql.Append(" and t.ProcessMark = 0  and t.EnabledMark =1 AND t.RedemptionEndDate>GETDATE() ");
                        }
                        // 即将到期
                        if (PrizeStatus == 2)
                        {
                            // GETDATE()+3 adds three days in SQL Server. For example, at 10:00 on
                            // day D, a row qualifies if its end date falls after that moment and
                            // before 10:00 on day D+3. Combining this with a ProcessMark filter of
                            // 1 yields no rows.
                            strSql.Append(" AND t.ProcessMark = 0 AND t.RedemptionEndDate>GETDATE() AND t.RedemptionEndDate<GETDATE()+3 ");
                        }
                        // 已领取
                        if (PrizeStatus == 3)
                        {
                            strSql.Append(" and t.ProcessMark = 1 ");
                        }
                        // 已失效
                        if (PrizeStatus == 4)
                        {
                            strSql.Append(" AND t.ProcessMark = 0 AND t.RedemptionEndDate<GETDATE() ");
                        }
                    }

                }
                // The same paging choice as GetPageList, but the rows map onto
                // ResCustomerRedemptionModel.
                if (pagination != null)
                {
                    return this.BaseRepository("WSADB").FindList<ResCustomerRedemptionModel>(strSql.ToString(), dp, pagination);
                }
                return this.BaseRepository("WSADB").FindList<ResCustomerRedemptionModel>(strSql.ToString(), dp);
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
        /// 用户兑换记录
        /// </summary>
        /// <param name="queryJson"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        public IEnumerable<ResCustomerRedemptionModel> GetResConsumerRedemptionList(string queryJson, Pagination pagination)
        {
            try
            {
                // This is the same query as GetResCustomerRedemptionList without the clerk join e.
                // No ClerkNickname, ClerkMobile or Contact column is selected for
                // ResCustomerRedemptionModel, and PrizeStatus and PrizeStatusMsg are derived the
                // same way.
                StringBuilder strSql = new StringBuilder();
                strSql.Append(@" SELECT t.RedemptionLogId,t.RedemptionNo,t.CustomerId,t.AccountId,t.CustomerClerkId,t.ActivityId,t.PrizeId,t.AwardTitle,t.PrizeType,t.CoverPicture,t.Quantity,t.GoldScore,t.Integral,t.Cash,t.Remarks,t.ProcessMark,t.EnabledMark,t.CreateDate  ,t.Title,t.RedemptionEndDate,t.ModifyDate ,t.ModifyDate RedemptionTime
                     ,b.PrizeLevel,d.NickName,d.Mobile
                     ,IIF(t.ProcessMark=0,IIF(t.RedemptionEndDate>GETDATE(),'1','4'),'3') PrizeStatus
                     ,IIF(t.ProcessMark=0,IIF(t.RedemptionEndDate>GETDATE(),'待兑换','已失效'),'已使用') PrizeStatusMsg
                        FROM Store_RedemptionLog t WITH(NOLOCK)
                        --LEFT JOIN dbo.Store_RaffleActivity a WITH(NOLOCK) ON a.ActivityId = t.ActivityId
                        LEFT JOIN Store_ActivityAwards b WITH(NOLOCK) ON b.ActivityId=t.ActivityId AND b.AwardId = t.AwardId
                        LEFT JOIN dbo.Store_ActiveAccount c WITH(NOLOCK) ON c.AccountId=t.AccountId 
                        LEFT JOIN DALVIRO_WisdomSore.dbo.Client_ConsumerMain d WITH(NOLOCK) ON  d.OpenId=c.VisitId
                       WHERE 1=1 ");
                var dp = new DynamicParameters(new { });
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["RedemptionLogId"].IsNotEmpty())
                    {
                        dp.Add("RedemptionLogId", queryParam["RedemptionLogId"].ToString());
                        strSql.Append(" and t.RedemptionLogId = @RedemptionLogId ");
                    }
                    if (queryParam["RedemptionNo"].IsNotEmpty())
                    {
                        dp.Add("RedemptionNo", queryParam["RedemptionNo"].ToString());
                        strSql.Append(" and t.RedemptionNo = @RedemptionNo ");
                    }
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString());
                        strSql.Append(" and t.CustomerId = @CustomerId ");
                    }
                    if (queryParam["AccountId"].IsNotEmpty())
                    {
                        dp.Add("AccountId", queryParam["AccountId"].ToString());
                        strSql.Append(" and t.AccountId = @AccountId ");
                    }
                    if (queryParam["CustomerClerkId"].IsNotEmpty())
                    {
                        dp.Add("CustomerClerkId", queryParam["CustomerClerkId"].ToString());
                        strSql.Append(" and t.CustomerClerkId = @CustomerClerkId ");
                    }
                    if (queryParam["ActivityId"].IsNotEmpty())
                    {
                        dp.Add("ActivityId", queryParam["ActivityId"].ToString());
                        strSql.Append(" and t.ActivityId = @ActivityId ");
                    }
                    if (queryParam["PrizeId"].IsNotEmpty())
                    {
                        dp.Add("PrizeId", queryParam["PrizeId"].ToString());
                        strSql.Append(" and t.PrizeId = @PrizeId ");
                    }
                    if (!queryParam["ProcessMark"].IsEmpty())
                    {
                        // Unlike GetResCustomerRedemptionList, ProcessMark here is bound as a text
                        // parameter and adds no EnabledMark or end-date condition. For example,
                        // "0" matches every unused row, including expired ones.
                        var ProcessMark = queryParam["ProcessMark"].ToString();
                        dp.Add("ProcessMark", ProcessMark);
                        strSql.Append(" and t.ProcessMark = @ProcessMark ");
                    }
                    if (queryParam["EnabledMark"].IsNotEmpty())
                    {
                        var EnabledMark = queryParam["EnabledMark"].ToString();
                        dp.Add("EnabledMark", EnabledMark);
                        strSql.Append(" and t.EnabledMark = @EnabledMark ");
                    }
                    // 奖品状态
                    if (!queryParam["PrizeStatus"].IsEmpty())
                    {
                        // The PrizeStatus codes add the same conditions as in
                        // GetResCustomerRedemptionList. Combined with ProcessMark, they can rule
                        // each other out; for example, ProcessMark 1 with PrizeStatus 4 returns
                        // nothing.
                        int PrizeStatus = queryParam["PrizeStatus"].ToString().ToInt();
                        // 未使用(进行中)
                        if (PrizeStatus == 1)
                        {
                            strSql.Append(" and t.ProcessMark = 0  and t.EnabledMark =1 AND t.RedemptionEndDate>GETDATE() ");
                        }
                        // 即将到期
                        if (PrizeStatus == 2)
                        {
                            strSql.Append(" AND t.ProcessMark = 0 AND t.RedemptionEndDate>GETDATE() AND t.RedemptionEndDate<GETDATE()+3 ");
                        }
                        // 已领取
                        if (PrizeStatus == 3)
                        {
                            strSql.Append(" and t.ProcessMark = 1 ");
                        }
                        // 已失效
                        if (PrizeStatus == 4)
                        {
                            strSql.Append(" AND t.ProcessMark = 0 AND t.RedemptionEndDate<GETDATE() ");
                        }
                    }
                }
                // Without pagination, every matching row is loaded at once.
                if (pagination != null)
                {
                    return this.BaseRepository("WSADB").FindList<ResCustomerRedemptionModel>(strSql.ToString(), dp, pagination);
                }
                return this.BaseRepository("WSADB").FindList<ResCustomerRedemptionModel>(strSql.ToString(), dp);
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
        public RedemptionLogEntity GetEntity(string keyValue)
        {
            try
            {
                // Looks up a row by primary key through the repository instead of building SQL
                // text as the list methods do.
                return this.BaseRepository("WSADB").FindEntity<RedemptionLogEntity>(keyValue);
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
        /// 兑奖记录查询列表
        /// </summary>
        /// <param name="queryJson"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        public IEnumerable<ResRedemptionLogModel> GetEntitiesByQuery(string queryJson, Pagination pagination)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                // The award level comes from joining Store_ActivityAwards on AwardId alone, while
                // the other queries also match ActivityId. If one AwardId exists under several
                // activities, the log row is returned once per match. The status columns follow
                // the same IIF rules as the other two queries.
                strSql.Append(@" SELECT t.RedemptionLogId,t.RedemptionNo,t.CustomerId,t.AccountId,t.CustomerClerkId,t.ActivityId,t.PrizeId,t.AwardTitle,t.PrizeType,t.CoverPicture,t.Quantity,t.GoldScore,t.Integral,t.Cash,t.Remarks,t.ProcessMark,t.EnabledMark,t.CreateDate  ,t.Title,t.RedemptionEndDate,t.ModifyDate,t.ModifyDate RedemptionTime,a.PrizeLevel
                     ,IIF(t.ProcessMark=0,IIF(t.RedemptionEndDate>GETDATE(),'1','4'),'3') PrizeStatus
                     ,IIF(t.ProcessMark=0,IIF(t.RedemptionEndDate>GETDATE(),'待兑换','已失效'),'已使用') PrizeStatusMsg
                        FROM Store_RedemptionLog t WITH(NOLOCK)
                        LEFT JOIN dbo.Store_ActivityAwards a WITH(NOLOCK) ON a.AwardId=t.AwardId
                            --LEFT JOIN dbo.Store_RaffleActivity a WITH(NOLOCK) ON a.ActivityId = t.ActivityId
                        WHERE 1=1  ");

                // Collects bound filter values. PrizeStatus below adds only fixed SQL text and no
                // parameters.
                var dp = new DynamicParameters(new { });
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["RedemptionLogId"].IsNotEmpty())
                    {
                        dp.Add("RedemptionLogId", queryParam["RedemptionLogId"].ToString());
                        strSql.Append(" and t.RedemptionLogId = @RedemptionLogId ");
                    }
                    if (queryParam["RedemptionNo"].IsNotEmpty())
                    {
                        dp.Add("RedemptionNo", queryParam["RedemptionNo"].ToString());
                        strSql.Append(" and t.RedemptionNo = @RedemptionNo ");
                    }
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString());
                        strSql.Append(" and t.CustomerId = @CustomerId ");
                    }
                    if (queryParam["AccountId"].IsNotEmpty())
                    {
                        dp.Add("AccountId", queryParam["AccountId"].ToString());
                        strSql.Append(" and t.AccountId = @AccountId ");
                    }
                    if (queryParam["CustomerClerkId"].IsNotEmpty())
                    {
                        dp.Add("CustomerClerkId", queryParam["CustomerClerkId"].ToString());
                        strSql.Append(" and t.CustomerClerkId = @CustomerClerkId ");
                    }
                    if (queryParam["ActivityId"].IsNotEmpty())
                    {
                        dp.Add("ActivityId", queryParam["ActivityId"].ToString());
                        strSql.Append(" and t.ActivityId = @ActivityId ");
                    }
                    if (queryParam["PrizeId"].IsNotEmpty())
                    {
                        dp.Add("PrizeId", queryParam["PrizeId"].ToString());
                        strSql.Append(" and t.PrizeId = @PrizeId ");
                    }
                    // ProcessMark is bound as text here, as in GetPageList. It adds no EnabledMark
                    // or end-date condition.
                    if (!queryParam["ProcessMark"].IsEmpty())
                    {
                        var ProcessMark = queryParam["ProcessMark"].ToString();
                        dp.Add("ProcessMark", ProcessMark);
                        strSql.Append(" and t.ProcessMark = @ProcessMark ");
                    }
                    if (queryParam["EnabledMark"].IsNotEmpty())
                    {
                        var EnabledMark = queryParam["EnabledMark"].ToString();
                        dp.Add("EnabledMark", EnabledMark);
                        strSql.Append(" and t.EnabledMark = @EnabledMark ");
                    }

                    // 奖品状态
                    if (!queryParam["PrizeStatus"].IsEmpty())
                    {
                        // The codes add the same conditions as in the other two status queries.
                        // Each one is appended after the key filters, and an unknown code adds
                        // nothing.
                        int PrizeStatus = queryParam["PrizeStatus"].ToString().ToInt();
                        // 未使用(进行中)
                        if (PrizeStatus == 1)
                        {
                            strSql.Append(" and t.ProcessMark = 0  and t.EnabledMark =1 AND t.RedemptionEndDate>GETDATE() ");
                        }
                        // 即将到期
                        if (PrizeStatus == 2)
                        {
                            strSql.Append(" AND t.ProcessMark = 0 AND t.RedemptionEndDate>GETDATE() AND t.RedemptionEndDate<GETDATE()+3 ");
                        }
                        // 已领取
                        if (PrizeStatus == 3)
                        {
                            strSql.Append(" and t.ProcessMark = 1 ");
                        }
                        // 已失效
                        if (PrizeStatus == 4)
                        {
                            strSql.Append(" AND t.ProcessMark = 0 AND t.RedemptionEndDate<GETDATE() ");
                        }
                    }
                }
                // The rows map onto ResRedemptionLogModel, paged only when pagination is non-null.
                if (pagination != null)
                {
                    return this.BaseRepository("WSADB").FindList<ResRedemptionLogModel>(strSql.ToString(), dp, pagination);
                }
                return this.BaseRepository("WSADB").FindList<ResRedemptionLogModel>(strSql.ToString(), dp);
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
                // Deletes through a predicate on RedemptionLogId. A key that matches no row
                // deletes nothing.
                this.BaseRepository("WSADB").Delete<RedemptionLogEntity>(t => t.RedemptionLogId == keyValue);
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
        /// <param name="entity">实体类</param>
        public void SaveEntity(string keyValue, RedemptionLogEntity entity)
        {
            try
            {
                // A non-empty keyValue means update. Modify overwrites RedemptionLogId with
                // keyValue and sets ModifyDate before Update, so any id already on the entity is
                // replaced. A null or empty keyValue means insert. Create gives the entity a new
                // GUID id, the current CreateDate and EnabledMark 1 before Insert, again replacing
                // any id set by the caller.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    entity.Modify(keyValue);
                    this.BaseRepository("WSADB").Update(entity);
                }
                else
                {
                    entity.Create();
                    this.BaseRepository("WSADB").Insert(entity);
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
    }
}
