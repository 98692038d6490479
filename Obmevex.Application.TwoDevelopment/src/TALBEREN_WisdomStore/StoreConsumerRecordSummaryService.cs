/*
 * Reads and writes Store_ConsumerRecord_Summary through the "WSCDB" repository. It builds SQL by
 * hand for the two list queries and uses repository helpers for single-row read, delete and save.
 * Each list query starts from a base SELECT ending in where 1=1. It then appends one parameterised
 * and-condition per filter key found in queryJson, adding the value to a Dapper DynamicParameters
 * under the same name. The paged query also joins customer profiles, limits rows for a logged-in
 * promoter and sums view counts. Failures that are not already ExceptionEx are wrapped with
 * ThrowServiceException.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System;
using System.Data;
using Dapper;
using Obmevex.Util;
using Obmevex.DataBase.Repository;
using Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描  述：用户访问统计日志表
    /// </summary>
    public class StoreConsumerRecordSummaryService : RepositoryFactory
    {
        #region 获取数据
        /// <summary>
        /// Column list used only by GetList and set once in the constructor. It names table columns
        /// only, so the NotMapped name fields stay empty in GetList results.
        /// </summary>
        private string fieldSql;
        public StoreConsumerRecordSummaryService()
        {
            fieldSql = @"
                t.Id,
                t.StatisticsDate,
                t.CustomerId,
                t.VisitorId,
                t.ClerkMark,
                t.Category,
                t.ViewsNum,
                t.CreateDate
            ";
        }

        /// <summary>
        /// 获取列表数据
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ConsumerRecordEntity> GetList(string queryJson)
        {
            try
            {
                var dp = new DynamicParameters(new { });
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(this.fieldSql);
                // where 1=1 lets each filter below be appended as " and ..." whether or not an
                // earlier one was added. with(nolock) makes the read take no shared locks.
                strSql.Append(" FROM Store_ConsumerRecord_Summary t with(nolock) where 1=1 ");
                // With a null or empty queryJson, no filter is added and the whole table comes
                // back.
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // Each key is checked on its own, so any mix of CustomerId, VisitorId and
                    // Category narrows the result by AND. Keys absent from the JSON add nothing.
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString(), DbType.String);
                        strSql.Append(" and t.CustomerId = @CustomerId ");
                    }
                    if (queryParam["VisitorId"].IsNotEmpty())
                    {
                        dp.Add("VisitorId", queryParam["VisitorId"].ToString(), DbType.String);
                        strSql.Append(" and t.VisitorId = @VisitorId ");
                    }
                    if (queryParam["Category"].IsNotEmpty())
                    {
                        // Bound as a string, so the database converts it for the comparison with
                        // the Category column.
                        dp.Add("Category", queryParam["Category"].ToString(), DbType.String);
                        strSql.Append(" and t.Category = @Category ");
                    }
                    // Needs both keys; with only one of them, no date limit is applied. Style 23
                    // makes CONVERT read each text as yyyy-mm-dd, and BETWEEN keeps both end days,
                    // so giving the same text for start and end selects that one day.
                    if (queryParam["CraeteDateStart"].IsNotEmpty() && queryParam["CraeteDateEnd"].IsNotEmpty())
                    {
                        var start = queryParam["CraeteDateStart"].ToString();
                        var end = queryParam["CraeteDateEnd"].ToString();
                        dp.Add("startTime", start, DbType.String);
                        dp.Add("endTime", end, DbType.String);
                        strSql.Append(" and t.StatisticsDate BETWEEN CONVERT(DATE,@startTime,23) " +
                                                "AND CONVERT(DATE,@endTime,23) ");
                    }
                }
                // Filter values reach the database only through dp and are never spliced into the
                // SQL text.
                return this.BaseRepository("WSCDB").FindList<ConsumerRecordEntity>(strSql.ToString(), dp);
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
        /// 获取客户行为日志表数据——》【———享投数据服务自定义函数———】
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ConsumerRecordEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                var dp = new DynamicParameters(new { });
                StringBuilder strSql = new StringBuilder();
                // ViewsNum is summed over all rows that share the GROUP BY values below, so
                // visitors are merged. For example, two rows with the same date, customer, clerk
                // mark and category and 3 and 5 views come back as one row of 8. UserName falls
                // back to Nickname when UserName is NULL. The LEFT JOIN keeps summary rows with no
                // customer profile, with NULL name fields, unless the promoter filter applies.
                strSql.Append(@" SELECT t.StatisticsDate,t.CustomerId,t.ClerkMark,t.Category,SUM(t.ViewsNum) ViewsNum
	                ,a.LoginName,(ISNULL(a.UserName,a.Nickname)) UserName,a.EnCode 
                        FROM Store_ConsumerRecord_Summary t WITH(NOLOCK) 
						LEFT JOIN DALVIRO_WisdomSore.dbo.Client_CustomerMain a WITH(NOLOCK) ON a.CustomerId = t.CustomerId
                    WHERE 1=1 ");
                //---↓【推广员查询推广规则 start】↓----------------(1)****↓↓↓---
                var Clerk_User = new ClientPromoterRelationBLL().GetList(new { OperatorId = Obmevex.Util.LoginUserInfo.Get().userId }.ToJson());   // ①查询出是否为推广员
                // Promoter relations are looked up by the current login user's id as OperatorId.
                // Only the first one returned is used.
                var Clerk_User_Rule = Clerk_User.FirstOrDefault();   //②推广员对应的推广规则的实体
                // With no relation, or one lacking OperatorType or CustomerId, no restriction is
                // added and all customers stay visible.
                if (Clerk_User_Rule.IsNotEmpty() && !Clerk_User_Rule.OperatorType.IsEmpty()
                    && Clerk_User_Rule.CustomerId.IsNotEmpty())
                {
                    // Only OperatorType 0 narrows the rows; any other type leaves them
                    // unrestricted. The EXISTS reduces to this test: the joined customer's
                    // ParentId, or its own CustomerId, equals the promoter's customer id. For
                    // promoter customer P, rows of P and of customers whose ParentId is P are
                    // kept. A customer with another parent, or a row with no joined profile, is
                    // dropped.
                    if (Clerk_User_Rule.OperatorType == 0)  //如果推广规则为【推广员为客户的上级推荐人】
                    {
                        string UserId = Clerk_User_Rule.CustomerId;   //客户对应的ID
                        dp.Add("PromoterCustomerId", UserId, DbType.String);
                        strSql.Append(@" AND EXISTS (SELECT 1 FROM DALVIRO_WisdomSore.dbo.Client_CustomerMain a1 with(nolock) WHERE  1=1 "+
                        "AND (a.ParentId=a1.CustomerId OR a.CustomerId=a1.CustomerId ) AND a1.CustomerId=@PromoterCustomerId  )  ");
                    }
                }
                //---↑【截至到此处：推广员查询推广规则 end】↑*(1)****↑↑↑------

                if (queryJson.IsNotEmpty())
                {
                    // Same filters as GetList, plus keyword. None of their parameter names clash
                    // with PromoterCustomerId.
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString(), DbType.String);
                        strSql.Append(" and t.CustomerId = @CustomerId ");
                    }
                    if (queryParam["VisitorId"].IsNotEmpty())
                    {
                        dp.Add("VisitorId", queryParam["VisitorId"].ToString(), DbType.String);
                        strSql.Append(" and t.VisitorId = @VisitorId ");
                    }
                    if (queryParam["Category"].IsNotEmpty())
                    {
                        dp.Add("Category", queryParam["Category"].ToString(), DbType.String);
                        strSql.Append(" and t.Category = @Category ");
                    }
                    if (queryParam["CraeteDateStart"].IsNotEmpty() && queryParam["CraeteDateEnd"].IsNotEmpty())
                    {
                        var start = queryParam["CraeteDateStart"].ToString();
                        var end = queryParam["CraeteDateEnd"].ToString();
                        dp.Add("startTime", start, DbType.String);
                        dp.Add("endTime", end, DbType.String);
                        strSql.Append(" and t.StatisticsDate BETWEEN CONVERT(DATE,@startTime,23) " +
                                                "AND CONVERT(DATE,@endTime,23) ");
                    }
                    if (queryParam["keyword"].IsNotEmpty())
                    {
                        // The keyword is wrapped in % so LIKE matches it anywhere in user name,
                        // nickname or login name. For example, keyword ab matches xaby.
                        dp.Add("keyword", "%" + queryParam["keyword"].ToString() + "%", DbType.String);
                        strSql.Append(" and ( a.UserName like @keyword or " +
                        " a.Nickname like @keyword or a.LoginName like @keyword ) ");
                    }
                }

                // Must list every non-aggregated SELECT column, using the same ISNULL expression
                // as the UserName output. A column added to the SELECT has to be added here too.
                strSql.Append(@" GROUP BY ( ISNULL(a.UserName, a.Nickname) ) ,t.StatisticsDate,t.CustomerId,t.ClerkMark,t.Category,a.LoginName,a.EnCode  ");
                // Passing pagination selects the repository's paged FindList overload, which pages
                // the grouped rows.
                return this.BaseRepository("WSCDB").FindList<ConsumerRecordEntity>(strSql.ToString(), dp, pagination);      //分页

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
        /// 获取实体信息数据
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public ConsumerRecordEntity GetEntity(string keyValue)
        {
            try
            {
                // Single-row read by key through the repository helper rather than hand-written
                // SQL.
                return this.BaseRepository("WSCDB").FindEntity<ConsumerRecordEntity>(keyValue);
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
        /// 删除实体数据
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Removes rows whose Id equals keyValue, using a predicate expression handed to
                // the repository.
                this.BaseRepository("WSCDB").Delete<ConsumerRecordEntity>(t => t.Id == keyValue);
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
        /// <param name="keyValue">主键值</param>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        public void SaveEntity(string keyValue, ConsumerRecordEntity entity)
        {
            try
            {
                // A non-empty key means update. Modify only sets Id, so Update runs with whatever
                // other values the caller supplied. A null or empty key means insert, with a fresh
                // GUID and CreateDate from Create.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    entity.Modify(keyValue);
                    this.BaseRepository("WSCDB").Update(entity);
                }
                else
                {
                    entity.Create();
                    this.BaseRepository("WSCDB").Insert(entity);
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
