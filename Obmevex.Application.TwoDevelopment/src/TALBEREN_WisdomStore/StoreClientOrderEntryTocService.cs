/*
 * Reads and writes Store_ClientOrderEntryToc rows, each tied to an order by OrderId, through
 * repositories opened on the "WSDataLink" connection. The constructor fills fieldSql once, and
 * GetList and GetPageList reuse it as their select list. The filtered queries select * and build
 * their WHERE clauses by appending SQL fragments together with Dapper DynamicParameters.
 * GetOrderStatisticalModel aggregates order tables joined to clerk rows to get today's and
 * cumulative order totals. SaveEntity relies on the entity's Create or Modify to set the key and
 * audit fields before the repository call; most methods rethrow ExceptionEx unchanged and wrap any
 * other exception with ThrowServiceException.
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

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// Inheriting RepositoryFactory makes this.BaseRepository available; several methods instead
    /// call new RepositoryFactory().BaseRepository with the same "WSDataLink" name.
    /// </summary>
    public class StoreClientOrderEntryTocService : RepositoryFactory
    {
        /// <summary>
        /// Explicit select list shared by GetList and GetPageList. Dapper maps columns to
        /// properties by name, so a column added to the entity and table must also be added here,
        /// or those two methods leave the property at its default.
        /// </summary>
        private string fieldSql;

        #region 获取数据

        public StoreClientOrderEntryTocService()
        {
            fieldSql = @"
                t.OrderEntryId,
                t.OrderId,
                t.Barcode,
                t.Title,
                t.Parameters,
                t.GoodsImg,
                t.GoodsNo,
                t.GoodsId,
                t.CustomizeMark,
                t.GoodsJson,
                t.StockJson,
                t.CustomizeJson,
                t.GoldTypeId,
                t.GoldWeight,
                t.ShopGoldPrice,
                t.AddFeeName,
                t.Fee,
                t.AddFee,
                t.Quantity,
                t.AccessoryFeePrice,
                t.OtherFeePrice,
                t.WorkFee,
                t.GoodsPrice,
                t.CertificatePrice,
                t.DiscountedPrice,
                t.CostPrice,
                t.SellPrice,
                t.DistributionMark,
                t.ReturnMark,
                t.EnabledMark,
                t.DeleteMark,
                t.SortCode,
                t.ModifyDate,
                t.ModifyUserId,
                t.ModifyUserName
            ";
        }
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ClientOrderEntryTocEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // No WHERE clause is appended, so rows are returned whatever their DeleteMark or
                // EnabledMark values are.
                strSql.Append(" FROM Store_ClientOrderEntryToc t ");
                return this.BaseRepository("WSDataLink").FindList<ClientOrderEntryTocEntity>(strSql.ToString());
            }
            catch (Exception ex)
            {
                // An ExceptionEx has already been converted, so a bare throw passes it on with its
                // stack intact and it is not wrapped twice; any other exception is wrapped as a
                // service exception.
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
        /// <param name="pagination">分页数据</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ClientOrderEntryTocEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_ClientOrderEntryToc t ");
                // Same statement as GetList; the pagination object goes to the repository's
                // FindList overload, which applies the paging, and the statement itself adds no
                // filter or ORDER BY.
                return this.BaseRepository("WSDataLink").FindList<ClientOrderEntryTocEntity>(strSql.ToString(), pagination);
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
        /// 获取实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public ClientOrderEntryTocEntity GetEntity(string keyValue)
        {
            try
            {
                // Single-row lookup by keyValue through the repository; no DeleteMark or
                // EnabledMark check is added here, so a flagged row can still be returned.
                return this.BaseRepository("WSDataLink").FindEntity<ClientOrderEntryTocEntity>(keyValue);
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
        /// Returns the OrderId of each enabled, non-deleted entry, optionally only entries whose
        /// Parameters text contains SearchString. This method has no try/catch, so database errors
        /// reach the caller unwrapped.
        /// </summary>
        public IEnumerable<string> GetOrderIds(string SearchString)
        {
            DynamicParameters parameter = new DynamicParameters();
            StringBuilder strSql = new StringBuilder();
            // isnull(DeleteMark,0)=0 counts a NULL mark as not deleted, while EnabledMark=1
            // excludes NULL. with(nolock) reads without shared locks, so uncommitted rows can
            // appear.
            strSql.Append("select OrderId from dbo.Store_ClientOrderEntryToc t with(nolock) where isnull(t.DeleteMark,0)=0 and EnabledMark=1  ");
            if (!SearchString.IsEmpty())
            {
                // The search text is bound as a parameter and wrapped in % for a contains match,
                // e.g. "18K" becomes "%18K%"; any % or _ the caller types also act as LIKE
                // wildcards.
                strSql.Append(" AND Parameters like @SearchString ");
                parameter.Add("@SearchString", "%" + SearchString + "%");
            }
            // There is no DISTINCT, so an order with three matching entries yields its OrderId
            // three times.
            return new RepositoryFactory().BaseRepository("WSDataLink").FindList<ClientOrderEntryTocEntity>(strSql.ToString(), parameter).Select(x => x.OrderId);
        }

        /// <summary>
        /// 获取订单详情通过订单编号
        /// </summary>
        /// <param name="OrderIds"></param>
        /// <returns></returns>
        public IEnumerable<ClientOrderEntryTocEntity> GetOrderEntryForOrderId(List<string> OrderIds)
        {
            try
            {
                DynamicParameters parameter = new DynamicParameters();
                StringBuilder strSql = new StringBuilder();
                // Dapper expands "in @OrderIds" into one parameter per list item. Only DeleteMark
                // is checked, so disabled entries are included.
                strSql.Append(" select * from dbo.Store_ClientOrderEntryToc t with(nolock) where isnull(t.DeleteMark,0)=0 and OrderId in @OrderIds ");
                parameter.Add("@OrderIds", OrderIds);

                return new RepositoryFactory().BaseRepository("WSDataLink").FindList<ClientOrderEntryTocEntity>(strSql.ToString(), parameter);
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
        /// 根据条件获取订单详情
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ClientOrderEntryTocEntity> GetOrderEntitiesByQuery(string queryJson)
        {
            try
            {
                DynamicParameters parameter = new DynamicParameters();
                StringBuilder strSql = new StringBuilder();
                strSql.Append(" select * from dbo.Store_ClientOrderEntryToc t with (nolock) where isnull(t.DeleteMark,0)=0 ");
                if (queryJson.IsNotEmpty())
                {
                    // Optional keys EnabledMark, OrderIds and OrderId each add an AND condition.
                    // For example, {"EnabledMark":"1","OrderIds":"A,B"} adds
                    // "t.EnabledMark=@EnabledMark and t.OrderId in @OrderIds" with Ids ["A","B"];
                    // an empty queryJson leaves only the DeleteMark filter.
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["EnabledMark"].IsNotEmpty())
                    {
                        strSql.Append(" and t.EnabledMark=@EnabledMark ");
                        parameter.Add("@EnabledMark", queryParam["EnabledMark"].ToString());
                    }
                    if (queryParam["OrderIds"].IsNotEmpty())
                    {
                        // The split does not trim, so "A, B" yields " B" with a leading space,
                        // which matches only an OrderId stored with that space.
                        List<string> Ids = queryParam["OrderIds"].ToString().Split(',').ToList();
                        strSql.Append(" and t.OrderId in @OrderIds ");
                        parameter.Add("@OrderIds", Ids);
                    }
                    // If both OrderIds and OrderId are given, both conditions apply, so rows must
                    // satisfy both.
                    if (queryParam["OrderId"].IsNotEmpty() )
                    {
                        strSql.Append(" and t.OrderId =@OrderId ");
                        parameter.Add("@OrderId", queryParam["OrderId"].ToString());
                    }
                }

                return new RepositoryFactory().BaseRepository("WSDataLink").FindList<ClientOrderEntryTocEntity>(strSql.ToString(), parameter);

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
        /// 获取订单统计报表
        /// </summary>
        /// <param name="queryJson"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        public ResOrderStatisticalModel GetOrderStatisticalModel(string queryJson, Pagination pagination)
        {
            try
            {
                // strSqlWhere is read via ToString() when the interpolated query text is built, so
                // every condition must be appended to it before strSql is composed; the CustomerId
                // filter therefore comes first.
                DynamicParameters parameter = new DynamicParameters();
                StringBuilder strSql = new StringBuilder();
                StringBuilder strSqlWhere = new StringBuilder();
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        strSqlWhere.Append(" and a.CustomerId=@CustomerId ");
                        parameter.Add("@CustomerId", queryParam["CustomerId"].ToString());
                    }
                    if (queryParam["CustomerClerkId"].IsNotEmpty())
                    {
                        // The statistics query is only built when CustomerClerkId is given. Only
                        // the presence of OpenId is used, to pick which order table and clerk
                        // column the filter and join use.
                        parameter.Add("@CustomerClerkId", queryParam["CustomerClerkId"].ToString());
                        if (queryParam["OpenId"].IsNotEmpty())
                        {
                            strSqlWhere.Append(" AND a.CustomerEmployeeId=@CustomerClerkId ");
                            // Returns one row. ToDayOrderCnt and ToDayOrderAmount cover orders
                            // created after today's midnight
                            // (DATEADD(DAY,DATEDIFF(DAY,0,getdate()),0)). CumulativeOrderAmount
                            // applies the same filters with no date bound. An order counts if it
                            // has no linked Store_ClientOrder row, OrderState=1 and was created
                            // within the last 2 hours, or if its linked row is enabled with
                            // OrderState<4. For example, an unlinked state-1 order created 3 hours
                            // ago is left out. b.EnabledMark=1 in WHERE also drops orders with no
                            // matching clerk row.
                            strSql.Append($@"
                                SELECT COUNT(1) ToDayOrderCnt,ISNULL(SUM(a.TotalSellPrice),0) ToDayOrderAmount,
                                --当日订单金额  ToDayOrderAmount,
                                --累计订单金额
                                (SELECT ISNULL(SUM(a.TotalSellPrice),0) FROM dbo.Store_ClientOrderToc a(NOLOCK)
                                    LEFT JOIN dbo.Client_CustomerClerk b(NOLOCK) ON b.CustomerClerkId=a.CustomerEmployeeId
								    LEFT JOIN dbo.Store_ClientOrder c ON c.ShopOrderId=a.OrderId
                                    WHERE 1=1  
                                    AND ((ISNULL(c.OrderId,'')='' AND a.OrderState=1 AND a.CreateDate>DATEADD(hh,-2, GETDATE())) OR (c.EnabledMark=1 AND c.OrderState<4))
                                    --AND (c.OrderId='' OR c.EnabledMark=1 AND c.OrderState<4) 
                                    AND b.EnabledMark=1 AND a.EnabledMark=1 AND a.OrderState<4 {strSqlWhere.ToString()}
                                ) CumulativeOrderAmount
                                FROM  dbo.Store_ClientOrderToc a(NOLOCK)
                                LEFT JOIN dbo.Client_CustomerClerk b(NOLOCK) ON b.CustomerClerkId=a.CustomerEmployeeId
								LEFT JOIN dbo.Store_ClientOrder c ON c.ShopOrderId=a.OrderId
                                WHERE 1=1 
                                AND ((ISNULL(c.OrderId,'')='' AND a.OrderState=1 AND a.CreateDate>DATEADD(hh,-2, GETDATE())) OR (c.EnabledMark=1 AND c.OrderState<4))
                                AND b.EnabledMark=1  AND a.OrderState<4 AND a.EnabledMark=1 {strSqlWhere.ToString()}
                                AND a.CreateDate >DATEADD(DAY,DATEDIFF(DAY,0,getdate()),0) ");
                        }
                        else
                        {
                            // Without OpenId, both the outer query and the subquery read
                            // Store_ClientOrder, filter by a.CustomerClerkId and join the clerk
                            // through that same column, otherwise with the same state and time
                            // rules as the other branch.
                            strSqlWhere.Append(" AND a.CustomerClerkId=@CustomerClerkId ");
                            strSql.Append($@"
                                SELECT COUNT(1) ToDayOrderCnt,ISNULL(SUM(a.TotalSellPrice),0) ToDayOrderAmount,
                                --当日订单金额  ToDayOrderAmount,
                                --累计订单金额
                                (SELECT ISNULL(SUM(a.TotalSellPrice),0) FROM dbo.Store_ClientOrder a(NOLOCK)
                                    LEFT JOIN dbo.Client_CustomerClerk b(NOLOCK) ON b.CustomerClerkId=a.CustomerClerkId
								    LEFT JOIN dbo.Store_ClientOrder c ON c.ShopOrderId=a.OrderId
                                    WHERE 1=1 
                                    AND ((ISNULL(c.OrderId,'')='' AND a.OrderState=1 AND a.CreateDate>DATEADD(hh,-2, GETDATE())) OR (c.EnabledMark=1 AND c.OrderState<4))
                                    --AND (c.OrderId='' OR c.EnabledMark=1 AND c.OrderState<4) 
                                    AND b.EnabledMark=1  AND a.EnabledMark=1 AND a.OrderState<4 {strSqlWhere.ToString()}
                                ) CumulativeOrderAmount
                                FROM  dbo.Store_ClientOrder a(NOLOCK)
                                LEFT JOIN dbo.Client_CustomerClerk b(NOLOCK) ON b.CustomerClerkId=a.CustomerClerkId
								LEFT JOIN dbo.Store_ClientOrder c ON c.ShopOrderId=a.OrderId
                                WHERE 1=1 
                                AND ((ISNULL(c.OrderId,'')='' AND a.OrderState=1 AND a.CreateDate>DATEADD(hh,-2, GETDATE())) OR (c.EnabledMark=1 AND c.OrderState<4))
                                --AND (c.OrderId='' OR c.EnabledMark=1 AND c.OrderState<4) 
                                AND b.EnabledMark=1  AND a.OrderState<4  AND a.EnabledMark=1 {strSqlWhere.ToString()}
                                AND a.CreateDate >DATEADD(DAY,DATEDIFF(DAY,0,getdate()),0) ");
                        }
                    }
                }
                // The aggregate SELECT yields exactly one row when the query runs, so
                // FirstOrDefault takes that row; the totals default to 0 through ISNULL.
                return this.BaseRepository("WSDataLink").FindList<ResOrderStatisticalModel>(strSql.ToString(), parameter).FirstOrDefault();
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
                // Deletes through the repository by OrderEntryId; DeleteMark is not set here.
                this.BaseRepository("WSDataLink").Delete<ClientOrderEntryTocEntity>(t => t.OrderEntryId == keyValue);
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
        /// <param name="entity">实体</param>
        public void SaveEntity(string keyValue, ClientOrderEntryTocEntity entity)
        {
            try
            {
                // A non-empty keyValue means update: Modify sets OrderEntryId to keyValue and
                // stamps ModifyDate and the logged-in user's id and name. Otherwise Create assigns
                // a new GUID key, EnabledMark=1, DeleteMark=0 and SortCode=99, overwriting any
                // values the caller set.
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

        /// <summary>
        /// Inserts entities as given without calling Create, so the caller must set OrderEntryId
        /// and the marks.
        /// </summary>
        public void SaveEntityList(List<ClientOrderEntryTocEntity> list, IRepository db = null)
        {
            try
            {
                // With no repository passed in, a new one is opened and the insert is committed
                // here. With a caller's repository, the insert joins that unit of work and the
                // caller is responsible for committing it.
                if (db.IsEmpty())
                {
                    db = new RepositoryFactory().BaseRepository("WSDataLink");
                    db.Insert(list);
                    db.Commit();
                }
                else {
                    db.Insert(list);
                }
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw ex;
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
