/*
 * Builds parameterised SQL Server queries for per-consumer order summaries, merchant lists and
 * clerk lists, and runs them through the WSCDB repository connection. Each list method starts from
 * a fixed SELECT ending in 1=1. For every filter present in the queryJson object it then appends
 * an AND clause plus a Dapper parameter, so absent keys simply widen the result. The merchant and
 * clerk queries join tables in another database by three-part names and can be narrowed to one
 * promoter's accounts. GetEntity, DeleteEntity and SaveEntity work on single
 * Store_Consumer_Summary rows through the repository's entity mapping.
 */
using Obmevex.Util;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using Obmevex.DataBase.Repository;
using Obmevex.Application.Base.SystemModule;
using Dapper;
using System.Data;
using System.Data.Common;
using Obmevex.Application.Organization;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class StoreConsumerSummaryService : RepositoryFactory
    {
        /// <summary>
        /// Column list shared by GetList and GetPageList. It is set once in the constructor, never
        /// changed afterwards, and does not include TotalGoldWeight.
        /// </summary>
        string fieldSql;
        /// <summary>
        /// Only sets the shared column list; t is the alias that both summary list queries give
        /// Store_Consumer_Summary.
        /// </summary>
        public StoreConsumerSummaryService()
        {
            fieldSql = @"
                t.Id,
                t.StatisticsDate,
                t.CustomerId,
                t.CustomerClerkId,
                t.ConsumerMainId,
                t.OrderQty,
                t.OrderNum,
                t.OrderAmount,
                t.CreateDate
            ";
        }

        /// <summary>
        /// 获取消费者列表数据
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<ConsumerEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // with(nolock) reads without taking shared locks, so results may include
                // uncommitted rows. where 1=1 lets every filter below begin with and.
                strSql.Append(" FROM Store_Consumer_Summary t with(nolock) where 1=1 ");
                // Filter values are bound as parameters rather than written into the SQL text, so
                // a value never changes the statement itself.
                var dp = new DynamicParameters(new { });
                // With no queryJson the whole table is returned unfiltered.
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // A key that is missing or empty adds no condition, so each filter is optional
                    // and they combine with AND. CustomerId, CustomerClerkId and ConsumerMainId
                    // are compared as exact strings.
                    if (!queryParam["CustomerId"].IsEmpty())
                    {
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString(), DbType.String);
                        strSql.Append(" and t.CustomerId =@CustomerId ");
                    }
                    if (!queryParam["CustomerClerkId"].IsEmpty())
                    {
                        dp.Add("CustomerClerkId", queryParam["CustomerClerkId"].ToString(), DbType.String);
                        strSql.Append(" and t.CustomerClerkId =@CustomerClerkId ");
                    }
                    if (!queryParam["ConsumerMainId"].IsEmpty())
                    {
                        dp.Add("ConsumerMainId", queryParam["ConsumerMainId"].ToString(), DbType.String);
                        strSql.Append(" and t.ConsumerMainId =@ConsumerMainId ");
                    }
                    // The date range applies only when both ends are given; one end alone is
                    // ignored. Style 23 reads yyyy-mm-dd and BETWEEN includes both bounds, so a
                    // start and end on the same day keep exactly that day's StatisticsDate rows.
                    if (!queryParam["CraeteDateStart"].IsEmpty() && !queryParam["CraeteDateEnd"].IsEmpty())
                    {
                        var createDateStart = queryParam["CraeteDateStart"].ToString();
                        var createDateEnd = queryParam["CraeteDateEnd"].ToString();
                        dp.Add("CreateDateStart", createDateStart, DbType.String);
                        dp.Add("CreateDateEnd", createDateEnd, DbType.String);
                        strSql.Append(" and t.StatisticsDate BETWEEN CONVERT(DATE,@CreateDateStart,23) AND CONVERT(DATE,@CreateDateEnd,23) ");
                    }
                }

                // No pagination is passed, so every matching row comes back at once.
                return this.BaseRepository("WSCDB").FindList<ConsumerEntity>(strSql.ToString(), dp);
            }
            catch (Exception ex)
            {
                // An ExceptionEx passes up unchanged; anything else is wrapped once as a service
                // exception. The same rule repeats in every method below.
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
        /// 获取消费者列表数据
        /// </summary>
        /// <param name="pagination"></param>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<ConsumerEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // Builds exactly the same query and parameters as GetList; the only difference is
                // that the repository applies paging from pagination.
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_Consumer_Summary t with(nolock) where 1=1 ");
                var dp = new DynamicParameters(new { });
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (!queryParam["CustomerId"].IsEmpty())
                    {
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString(), DbType.String);
                        strSql.Append(" and t.CustomerId =@CustomerId ");
                    }
                    if (!queryParam["CustomerClerkId"].IsEmpty())
                    {
                        dp.Add("CustomerClerkId", queryParam["CustomerClerkId"].ToString(), DbType.String);
                        strSql.Append(" and t.CustomerClerkId =@CustomerClerkId ");
                    }
                    if (!queryParam["ConsumerMainId"].IsEmpty())
                    {
                        dp.Add("ConsumerMainId", queryParam["ConsumerMainId"].ToString(), DbType.String);
                        strSql.Append(" and t.ConsumerMainId =@ConsumerMainId ");
                    }
                    if (!queryParam["CraeteDateStart"].IsEmpty() && !queryParam["CraeteDateEnd"].IsEmpty())
                    {
                        var createDateStart = queryParam["CraeteDateStart"].ToString();
                        var createDateEnd = queryParam["CraeteDateEnd"].ToString();
                        dp.Add("CreateDateStart", createDateStart, DbType.String);
                        dp.Add("CreateDateEnd", createDateEnd, DbType.String);
                        strSql.Append(" and t.StatisticsDate BETWEEN CONVERT(DATE,@CreateDateStart,23) AND CONVERT(DATE,@CreateDateEnd,23) ");
                    }
                }

                return this.BaseRepository("WSCDB").FindList<ConsumerEntity>(strSql.ToString(), dp, pagination);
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
        /// 获取品牌列表
        /// </summary>
        /// <param name="pagination"></param>
        /// <param name="queryJson"></param>
        /// <param name="promoterRelation"></param>
        /// <returns></returns>
        public IEnumerable<CustomerMdeol> GetCustomerPageList(Pagination pagination, string queryJson, PromoterRelationEntity promoterRelation)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });
                // Returns one row per enabled merchant (EnabledMark=1) with three counts from
                // grouped subqueries: clerks, clerk-link rows and clerk-consumer link rows per
                // merchant. LEFT JOIN with ISNULL turns a merchant with none into 0 instead of
                // dropping it. For example, a merchant with 3 clerks and no links yields ClerksNum
                // 3, BindNum 0 and ConsumersNum 0.
                strSql.Append(@" SELECT t.UserName,t.CustomerId,t.LoginName,t.Nickname,t.EnCode,t.CreateDate ,ISNULL(a.ClerksNum,0) ClerksNum,ISNULL(b.BindNum,0) BindNum,ISNULL(c.ConsumersNum,0) ConsumersNum FROM [DALVIRO_WisdomSore].dbo.Client_CustomerMain t WITH(NOLOCK)
                 LEFT JOIN (SELECT CustomerId,COUNT(1) ClerksNum FROM [DALVIRO_WisdomSore].dbo.Client_CustomerClerk WITH(NOLOCK) GROUP BY CustomerId)a ON  a.CustomerId = t.CustomerId
                 LEFT JOIN (SELECT CustomerId,COUNT(1) BindNum FROM [DALVIRO_WisdomSore].dbo.Client_CustomerClerkLink WITH(NOLOCK)  GROUP BY CustomerId )b ON b.CustomerId = t.CustomerId
                 LEFT JOIN (SELECT CustomerId,COUNT(1) ConsumersNum FROM  [DALVIRO_WisdomSore].dbo.Client_CustomerClerkConsumerLink WITH(NOLOCK) GROUP BY CustomerId) c ON c.CustomerId = t.CustomerId
                 WHERE 1=1 AND t.EnabledMark=1 ");
                // The promoter filter needs a non-empty relation with both OperatorType and
                // CustomerId set; otherwise no merchant restriction is added here.
                if (promoterRelation.IsNotEmpty() && !promoterRelation.OperatorType.IsEmpty() && promoterRelation.CustomerId.IsNotEmpty())
                {
                    var queryCustomerId = promoterRelation.CustomerId;
                    var queryOperatorType = promoterRelation.OperatorType;
                    //推广商，拥有下级账号不为null的时候
                    if (queryOperatorType == 0)
                    {
                        // For operator type 0, the EXISTS keeps the promoter's own merchant row
                        // and rows whose ParentId is the promoter. For promoter P, rows with
                        // CustomerId P or ParentId P pass. Other operator types add nothing.
                        dp.Add("PromoterCustomerId", queryCustomerId, DbType.String);
                        strSql.Append(" AND EXISTS (SELECT 1 FROM DALVIRO_WisdomSore.dbo.Client_CustomerMain a1 with(nolock) WHERE  1=1 AND (t.ParentId=a1.CustomerId OR t.CustomerId=a1.CustomerId ) AND a1.CustomerId=@PromoterCustomerId  )  ");
                    }
                }
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (!queryParam["keyword"].IsEmpty())
                    {
                        // The keyword is wrapped in % so it matches anywhere inside user name,
                        // nickname or login name; keyword ab becomes %ab%.
                        dp.Add("keyword", "%" + queryParam["keyword"].ToString() + "%", DbType.String);
                        strSql.Append(" and ( t.UserName like @keyword or  t.Nickname like @keyword or t.LoginName like @keyword ) ");
                    }
                    if (!queryParam["CustomerId"].IsEmpty())
                    {
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString(), DbType.String);
                        strSql.Append(" and t.CustomerId =@CustomerId ");
                    }
                    if (!queryParam["CraeteDateStart"].IsEmpty() && !queryParam["CraeteDateEnd"].IsEmpty())
                    {
                        var createDateStart = queryParam["CraeteDateStart"].ToString();
                        var createDateEnd = queryParam["CraeteDateEnd"].ToString();
                        dp.Add("CreateDateStart", createDateStart, DbType.String);
                        dp.Add("CreateDateEnd", createDateEnd, DbType.String);
                        // Here the bounds use DATETIME with style 120, so a value carrying a time
                        // of day is compared to the second, while a date-only value converts to
                        // midnight.
                        strSql.Append(" and t.CreateDate BETWEEN CONVERT(DATETIME,@CreateDateStart,120) AND CONVERT(DATETIME,@CreateDateEnd,120) ");
                    }
                    //绑定状态
                    if (!queryParam["BindMark"].IsEmpty())
                    {
                        // BindMark 1 keeps merchants with at least one clerk and 0 keeps those
                        // with none, both judged on ClerksNum, not BindNum. Any other number adds
                        // no condition.
                        int bindMark = queryParam["BindMark"].ToInt();
                        if (bindMark == 1)
                        {
                            strSql.Append(" AND ISNULL(a.ClerksNum,0)>0 ");
                        }
                        else if (bindMark == 0)
                        {
                            strSql.Append(" AND  ISNULL(a.ClerksNum,0)=0 ");
                        }
                    }
                }
                // A null pagination returns every matching merchant; otherwise the repository
                // pages the result.
                if (pagination == null)
                {
                    return this.BaseRepository("WSCDB").FindList<CustomerMdeol>(strSql.ToString(), dp);
                }
                else
                {
                    return this.BaseRepository("WSCDB").FindList<CustomerMdeol>(strSql.ToString(), dp, pagination);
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
        /// 获取导购列表
        /// </summary>
        /// <param name="pagination"></param>
        /// <param name="queryJson"></param>
        /// <param name="promoterRelation"></param>
        /// <returns></returns>
        public IEnumerable<ClerkModel> GetClerkPageList(Pagination pagination, string queryJson, PromoterRelationEntity promoterRelation)
        {
            try
            {
                // strSql receives the SELECT and the filters. strWhere collects the promoter
                // clause and later the GROUP BY, and is appended last, so the promoter EXISTS sits
                // after the other filters and before the grouping.
                StringBuilder strSql = new StringBuilder();
                StringBuilder strWhere = new StringBuilder();
                var dp = new DynamicParameters(new { });

                // Uses the same entry rule as the merchant list, and again only operator type 0
                // adds a clause. Here the EXISTS tests the joined merchant a's ParentId and the
                // summary row b's CustomerId against the promoter.
                if (promoterRelation.IsNotEmpty() && !promoterRelation.OperatorType.IsEmpty() && promoterRelation.CustomerId.IsNotEmpty())
                {
                    var queryCustomerId = promoterRelation.CustomerId;
                    var queryOperatorType = promoterRelation.OperatorType;
                    //推广商，拥有下级账号不为null的时候
                    if (queryOperatorType == 0)
                    {
                        dp.Add("PromoterCustomerId", queryCustomerId, DbType.String);
                        strWhere.Append(" AND EXISTS (SELECT 1 FROM DALVIRO_WisdomSore.dbo.Client_CustomerMain a1 with(nolock) WHERE  1=1 AND (a.ParentId=a1.CustomerId OR b.CustomerId=a1.CustomerId ) AND a1.CustomerId=@PromoterCustomerId  )  ");
                    }
                }

                // The promoter clause built above only takes effect inside this branch, because an
                // empty queryJson returns before any SQL is run.
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (!queryParam["CustomerId"].IsEmpty())
                    {
                        // With a merchant id, consumer counts are grouped by clerk for that
                        // merchant only, and summary rows come from the DALVIRO_Collection
                        // database.
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString(), DbType.String);
                        // Each clerk row joins every summary row that shares its clerk id, so SUM
                        // adds up all of that clerk's summary rows. A clerk with none gets NULL
                        // sums, but ConsumersNum 0 through ISNULL.
                        strSql.Append(@" SELECT t.CustomerClerkId,t.CustomerId,t.EnCode,t.Nickname,t.Contact,t.Mobile,t.SortCode,t.EnabledMark,t.CreateDate, ISNULL(c.ConsumersNum,0) ConsumersNum
                                ,SUM(b.OrderQty) OrderQty,SUM(b.OrderNum) OrderNum,SUM(b.OrderAmount) OrderAmount
                                 FROM [DALVIRO_WisdomSore].dbo.Client_CustomerClerk t WITH(NOLOCK) 
                                LEFT JOIN [DALVIRO_WisdomSore].dbo.Client_CustomerMain a WITH(NOLOCK) ON a.CustomerId=t.CustomerId
                                LEFT JOIN DALVIRO_Collection.dbo.Store_Consumer_Summary b WITH(NOLOCK) ON b.CustomerClerkId = t.CustomerClerkId
                                LEFT JOIN (SELECT CustomerClerkId,COUNT(1) ConsumersNum FROM  [DALVIRO_WisdomSore].dbo.Client_CustomerClerkConsumerLink WITH(NOLOCK) WHERE 1=1 AND CustomerId       =@CustomerId GROUP BY CustomerClerkId) c ON c.CustomerClerkId = t.CustomerClerkId
                                WHERE t.CustomerId =@CustomerId ");
                    }
                    else
                    {
                        // Without a merchant id, clerks of every merchant are listed, summaries
                        // come from the connection's own database, and ConsumersNum counts link
                        // rows grouped by clerk.
                        strSql.Append(@" SELECT t.CustomerClerkId,t.CustomerId,t.EnCode,t.Nickname,t.Contact,t.Mobile,t.SortCode,t.EnabledMark,t.CreateDate, ISNULL(c.ConsumersNum,0) ConsumersNum
                        ,SUM(b.OrderQty) OrderQty,SUM(b.OrderNum) OrderNum,SUM(b.OrderAmount) OrderAmount
                        FROM [DALVIRO_WisdomSore].dbo.Client_CustomerClerk t WITH(NOLOCK)
	                        LEFT JOIN [DALVIRO_WisdomSore].dbo.Client_CustomerMain a WITH(NOLOCK) ON a.CustomerId=t.CustomerId
                         LEFT JOIN dbo.Store_Consumer_Summary b WITH(NOLOCK) ON b.CustomerClerkId = t.CustomerClerkId
	                        LEFT JOIN (SELECT CustomerClerkId,COUNT(1) ConsumersNum FROM [DALVIRO_WisdomSore].dbo.Client_CustomerClerkConsumerLink WITH(NOLOCK) GROUP BY CustomerClerkId) c ON c.CustomerClerkId = t.CustomerClerkId
                         WHERE 1=1 ");
                    }


                    if (!queryParam["keyword"].IsEmpty())
                    {
                        dp.Add("keyword", "%" + queryParam["keyword"].ToString() + "%", DbType.String);
                        // The keyword matches clerk nickname, clerk mobile or the merchant's login
                        // name, each as a substring.
                        strSql.Append(" and ( t.Nickname like @keyword or  t.Mobile like @keyword or a.LoginName like @keyword ) ");
                    }
                    // Filters clerks by their own CreateDate, not by the summaries'
                    // StatisticsDate, so the order sums still cover all of a clerk's summary rows.
                    // Style 23 turns each bound into a date.
                    if (!queryParam["CraeteDateStart"].IsEmpty() && !queryParam["CraeteDateEnd"].IsEmpty())
                    {
                        var createDateStart = queryParam["CraeteDateStart"].ToString();
                        var createDateEnd = queryParam["CraeteDateEnd"].ToString();
                        dp.Add("CreateDateStart", createDateStart, DbType.String);
                        dp.Add("CreateDateEnd", createDateEnd, DbType.String);
                        strSql.Append(" and t.CreateDate BETWEEN CONVERT(DATE,@CreateDateStart,23) AND CONVERT(DATE,@CreateDateEnd,23) ");
                    }

                    // The GROUP BY is appended last, after all filters, so the sums are per clerk;
                    // it names c.ConsumersNum, a column both queries' grouped joins provide.
                    strWhere.Append(" GROUP BY ISNULL(c.ConsumersNum,0) ,t.CustomerClerkId ,t.CustomerId ,t.EnCode ,t.Nickname ,t.Contact ,t.Mobile ,t.SortCode ,t.EnabledMark ,t.CreateDate ");
                    strSql.Append(strWhere.ToString());
                }
                else
                {
                    return new List<ClerkModel>();
                }
                // pagination is passed straight to the repository, which pages the grouped rows.
                return this.BaseRepository("WSCDB").FindList<ClerkModel>(strSql.ToString(), dp, pagination);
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
        /// 获取消费者实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public ConsumerEntity  GetEntity(string keyValue)
        {
            try
            {
                // Looks the row up by primary key through the entity mapping on ConsumerEntity, so
                // keyValue is matched against the ID column.
                return this.BaseRepository("WSCDB").FindEntity<ConsumerEntity>(keyValue);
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
        /// 删除消费者实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Deletes by Id through an expression that the repository turns into the delete
                // condition.
                this.BaseRepository("WSCDB").Delete<ConsumerEntity>(t => t.Id == keyValue);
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
        /// 保存消费者实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="entity">消费者实体</param>
        public void SaveEntity(string keyValue, ConsumerEntity entity)
        {
            try
            {
                // A non-empty keyValue marks an update: Modify copies it into Id so Update targets
                // that row. On the insert path, Create makes a new GUID key and CreateDate. An
                // empty string takes the insert path exactly like null.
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

    }
}
