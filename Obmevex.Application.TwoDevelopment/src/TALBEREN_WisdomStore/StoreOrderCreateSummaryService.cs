/*
 * Queries and maintains Store_Order_Create_Summary through the "WSCDB" repository. GetList and
 * GetPageList select the same raw columns from fieldSql with the same filters on CustomerId,
 * AcceptType and a date range. They differ only in whether pagination is handed to FindList.
 * GetCustomerPageList reads the table by a name qualified with another database and joins customer
 * profiles. It sums the order figures per customer and day and can limit rows to a promoter's
 * customers, using a relation the caller supplies. Single-row read, delete and save use repository
 * helpers. Any failure not already an ExceptionEx is wrapped with ThrowServiceException.
 */
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Linq;
using Dapper;
using Obmevex.Util;
using Obmevex.DataBase.Repository;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 创建日期：2020-03-06 12:57
    /// 描  述：订单录入统计
    /// </summary>
    public class StoreOrderCreateSummaryService : RepositoryFactory
    {

#region 获取数据
        /// <summary>
        /// Raw column list shared by GetList and GetPageList, set once in the constructor and not
        /// changed afterwards.
        /// </summary>
        private string fieldSql;
        public StoreOrderCreateSummaryService()
        {
           fieldSql = @"
                t.Id,
                t.StatisticsDate,
                t.CustomerId,
                t.AcceptType,
                t.OrderQty,
                t.OrderNum,
                t.OrderAmount,
                t.TotalGoldWeight,
                t.CreateDate
            ";
        }
        public IEnumerable<OrderEntity> GetList( string queryJson )
        {
            try
            {
                var dp = new DynamicParameters(new { });
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
        strSql.Append(this.fieldSql);
        // where 1=1 lets every filter be appended as " and ...". with(nolock) reads without taking
        // shared locks.
        strSql.Append(" FROM Store_Order_Create_Summary t with(nolock) where 1=1 ");
        // A null or empty queryJson means no filters, so the whole table is returned unpaged.
        if (queryJson.IsNotEmpty())
                {
        var queryParam = queryJson.ToJObject();
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString(), DbType.String);
                        strSql.Append(" and t.CustomerId = @CustomerId ");
                    }
                    if (queryParam["AcceptType"].IsNotEmpty())
                    {
                        // Bound as a string and converted by the database for the AcceptType
                        // comparison.
                        dp.Add("AcceptType", queryParam["AcceptType"].ToString(), DbType.String);
                        strSql.Append(" and t.AcceptType = @AcceptType ");
                    }
                    // Applied only when both ends are present. Style 23 parses each as yyyy-mm-dd
                    // and BETWEEN keeps both boundary days, so equal start and end select a single
                    // day.
                    if (queryParam["CraeteDateStart"].IsNotEmpty() && queryParam["CraeteDateEnd"].IsNotEmpty())
                    {
                        var start = queryParam["CraeteDateStart"].ToString();
                        var end = queryParam["CraeteDateEnd"].ToString();
                        dp.Add("startTime", start, DbType.String);
                        dp.Add("endTime", end, DbType.String);
                        strSql.Append(" and t.StatisticsDate BETWEEN CONVERT(DATE,@startTime,23) "+
                                                "AND CONVERT(DATE,@endTime,23) ");
                    }
                }
                return this.BaseRepository("WSCDB").FindList<OrderEntity>( strSql.ToString(), dp );
            }
            catch (System.Exception ex)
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
        /// 获取页面显示列表数据
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<OrderEntity> GetPageList( Pagination pagination, string queryJson )
        {
            try
            {
                var dp = new DynamicParameters(new { });
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
        strSql.Append(this.fieldSql);
        strSql.Append(" FROM Store_Order_Create_Summary t with(nolock) where 1=1 ");
        // The filters match GetList's one for one; only the pagination argument to FindList
        // differs.
        if (queryJson.IsNotEmpty())
                {
        var queryParam = queryJson.ToJObject();
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString(), DbType.String);
                        strSql.Append(" and t.CustomerId = @CustomerId ");
                    }
                    if (queryParam["AcceptType"].IsNotEmpty())
                    {
                        dp.Add("AcceptType", queryParam["AcceptType"].ToString(), DbType.String);
                        strSql.Append(" and t.AcceptType = @AcceptType ");
                    }
                    if (queryParam["CraeteDateStart"].IsNotEmpty() && queryParam["CraeteDateEnd"].IsNotEmpty())
                    {
                        var start = queryParam["CraeteDateStart"].ToString();
                        var end = queryParam["CraeteDateEnd"].ToString();
                        dp.Add("startTime", start, DbType.String);
                        dp.Add("endTime", end, DbType.String);
                        strSql.Append(" and t.StatisticsDate BETWEEN CONVERT(DATE,@startTime,23) "+
                                                "AND CONVERT(DATE,@endTime,23) ");
                    }
                }
                // Passing pagination selects the repository's paged FindList overload.
                return this.BaseRepository("WSCDB").FindList<OrderEntity>( strSql.ToString(), dp, pagination);
            }
            catch (System.Exception ex)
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
        /// 顾客统计分页
        /// </summary>
        /// <param name="pagination"></param>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<ConsumerEntity> GetCustomerPageList(Pagination pagination, string queryJson,PromoterRelationEntity promoterRelation)
        {
            try
            {
                var dp = new DynamicParameters(new { });
                StringBuilder strSql = new StringBuilder();
                // Sums OrderQty, OrderNum, OrderAmount and TotalGoldWeight over rows that share
                // date, customer, CreateDate and profile fields. For example, two such rows with
                // OrderAmount 100 and 50 become one row of 150. Because CreateDate is grouped too,
                // rows with different creation times stay separate. UserName falls back to
                // Nickname, and the LEFT JOIN keeps rows that have no profile.
                strSql.Append(@" SELECT  t.StatisticsDate, t.CustomerId, SUM(t.OrderQty) OrderQty,  SUM(t.OrderNum) OrderNum, SUM(t.OrderAmount) OrderAmount, SUM(t.TotalGoldWeight) TotalGoldWeight,t.CreateDate
                    ,a.LoginName,(ISNULL(a.UserName,a.Nickname)) UserName,a.EnCode 
                        FROM [DALVIRO_Collection].dbo.Store_Order_Create_Summary t with(nolock) 
                        LEFT JOIN [DALVIRO_WisdomSore].dbo.Client_CustomerMain a WITH(NOLOCK) ON a.CustomerId = t.CustomerId
                    WHERE 1=1 ");
                // Narrowing happens only when promoterRelation passes IsNotEmpty with OperatorType
                // and CustomerId set, and only for OperatorType 0. In that case only rows whose
                // joined customer is the promoter's customer, or has it as ParentId, remain. Any
                // other case leaves all rows visible.
                if (promoterRelation.IsNotEmpty() && !promoterRelation.OperatorType.IsEmpty() && promoterRelation.CustomerId.IsNotEmpty())
                {
                    if (promoterRelation.OperatorType == 0)
                    {
                        dp.Add("PromoterCustomerId", promoterRelation.CustomerId, DbType.String);
                        strSql.Append(" AND EXISTS (SELECT 1 FROM DALVIRO_WisdomSore.dbo.Client_CustomerMain a1 with(nolock) WHERE  1=1 " +
                        "AND (a.ParentId=a1.CustomerId OR a.CustomerId=a1.CustomerId ) AND a1.CustomerId=@PromoterCustomerId  )  ");
                    }
                }
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["keyword"].IsNotEmpty())
                    {
                        // % on both sides makes LIKE a substring match across user name, nickname
                        // and login name.
                        dp.Add("keyword", "%" + queryParam["keyword"].ToString() + "%", DbType.String);
                        strSql.Append(" and ( a.UserName like @keyword or " +
                        " a.Nickname like @keyword or a.LoginName like @keyword ) ");
                    }

                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString(), DbType.String);
                        strSql.Append(" and t.CustomerId = @CustomerId ");
                    }
                    if (queryParam["CustomerClerkId"].IsNotEmpty())
                    {
                        dp.Add("CustomerClerkId", queryParam["CustomerClerkId"].ToString(), DbType.String);
                        // Narrows on the summary table's own CustomerClerkId column.
                        strSql.Append(" and t.CustomerClerkId = @CustomerClerkId ");
                    }
                    // Same date rule as GetList: both keys must be present, or no date limit
                    // applies.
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
                // Every non-aggregated SELECT column must appear here. UserName is grouped by its
                // two source columns, which fixes its ISNULL value within each group.
                strSql.Append(@" GROUP BY t.StatisticsDate ,t.CustomerId,t.CreateDate,a.LoginName,a.UserName, a.Nickname , a.EnCode ");
                // Paging is applied by FindList to the grouped rows, not to raw records.
                return this.BaseRepository("WSCDB").FindList<ConsumerEntity>(strSql.ToString(), dp, pagination);
            }
            catch (System.Exception ex)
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
        public OrderEntity GetEntity(string keyValue)
        {
            try
            {
                // Single-row read by key through the repository helper.
                return this.BaseRepository("WSCDB").FindEntity<OrderEntity>(keyValue);
            }
            catch (System.Exception ex)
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
                // Removes rows whose Id equals keyValue.
                this.BaseRepository("WSCDB").Delete<OrderEntity>(t => t.Id == keyValue);
            }
            catch (System.Exception ex)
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
        public void SaveEntity(string keyValue, OrderEntity entity)
        {
            try
            {
                // A non-empty key calls entity.Modify(keyValue) and then Update. A null or empty
                // key calls entity.Create() and then Insert. What those two calls set is decided
                // by OrderEntity.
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
            catch (System.Exception ex)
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
