/*
 * Reads and writes order rows in Store_ClientOrderToc and its entry table. Each query is built as
 * SQL text in a StringBuilder, with named values collected in Dapper DynamicParameters and handed
 * to the repository returned by BaseRepository. Most queries start from "where 1=1" so that each
 * optional filter, taken from a JSON string or a request object, can be appended as another AND
 * clause. Every query and write uses the "WSDataLink" repository except the two methods that pull
 * shop-side order and entry rows for transfer, which read from "ZJBaseDbRead". Multi-row writes
 * open a transaction on a new RepositoryFactory, commit once at the end and roll back on any
 * exception. Most methods rethrow ExceptionEx unchanged and pass other exceptions through
 * ExceptionEx.ThrowServiceException.
 */
using Dapper;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.DataBase.Repository;
using Obmevex.DataBase.Sqlsugar;
using Obmevex.Util;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;


namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 服务类：库存系统订单
    /// </summary>
    public class StoreClientOrderTocService : RepositoryFactory
    {
        /// <summary>
        /// Column list shared by the SELECTs in GetList, GetPageList, GetOrder, GetOrders and
        /// GetStoreOrderTocEntityList. Every column carries the alias t, so any query that appends
        /// this text must name its table t. Adding a column here changes all five result sets at
        /// once. GetEntity and GetOrderList use SELECT * and are not affected.
        /// </summary>
        private string fieldSql;
        public StoreClientOrderTocService()
        {
            // Assigned once in the constructor and never reassigned, so every call on the same
            // service instance builds its SELECT from identical column text.
            fieldSql = @"
                t.OrderId,
                t.OrderNo,
                t.PdradeViorderNo,
                t.CustomerId,
                t.ParentCustomerId,
                t.CustomerEmployeeId,
                t.ParentCustomerEmployeeId,
                t.UniqueId,
                t.OrderCategory,
                t.OrderFrom,
                t.BusinessId,
                t.AcceptType,
                t.AcceptName,
                t.AcceptProvince,
                t.AcceptCity,
                t.AcceptCounty,
                t.AcceptStreet,
                t.AcceptAddress,
                t.AcceptMobile,
                t.Description,
                t.OrderMessage,
                t.Lettering,
                t.Certificate,
                t.GoldTag,
                t.HotMark,
                t.OrderState,
                t.DeleteMark,
                t.EnabledMark,
                t.CommentState,
                t.CommentStar,
                t.CommentDate,
                t.PaymentState,
                t.PaymentMode,
                t.PaymentNo,
                t.PaymentDate,
                t.DistributionState,
                t.DistributionDate,
                t.ExpressState,
                t.ExpressName,
                t.ExpressNo,
                t.ExpressDate,
                t.GoldPrice,
                t.PLUSGoldPrice,
                t.ShopGoldPrice,
                t.ShopAddFee,
                t.TotalGoldWeight,
                t.TotalQuantity,
                t.TotalGoodsPrice,
                t.TotalDiscountedPrice,
                t.TotalCouponPrice,
                t.TotalCostPrice,
                t.TotalSellPrice,
                t.EnabledDate,
                t.DeleteDate,
                t.ConfirmDate,
                t.CompleteDate,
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
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        public IEnumerable<ClientOrderTocEntity> GetList(string queryJson)
        {
            // Returns every matching row with no paging. When queryJson is empty no filter is
            // added, and the whole table is read.
            try
            {
                var strSql = new StringBuilder();
                // Each parameter is added in the same branch that appends the clause naming it, so
                // a filter that is skipped leaves no unused parameter behind.
                var dynamicParam = new DynamicParameters();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // The 1=1 predicate lets every optional filter below begin with AND, whether or
                // not an earlier one was added. The (nolock) hint reads without shared locks, so
                // rows from uncommitted transactions can appear in the result.
                strSql.Append(" FROM Store_ClientOrderToc t(nolock)  where 1=1 ");
                if (queryJson.IsNotEmpty())
                {
                    // Each filter below applies only when its key reads as non-empty through
                    // IsNotEmpty. The filters combine with AND, so giving both OrderId and
                    // OrderIds returns only an order that satisfies both.
                    var queryParam = queryJson.ToJObject();
                    // 虚拟字段过滤
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        strSql.Append(" AND t.CustomerId=@CustomerId ");
                        // The JSON token is bound as a parameter after ToString, so a numeric
                        // CustomerId in the JSON is compared in its text form.
                        dynamicParam.Add("@CustomerId", queryParam["CustomerId"].ToString());
                    }
                    if (queryParam["UniqueId"].IsNotEmpty())
                    {
                        string UniqueId = queryParam["UniqueId"].ToString();
                        strSql.Append(" and t.UniqueId =@UniqueId ");
                        dynamicParam.Add("@UniqueId", UniqueId);
                    }
                    if (queryParam["OrderId"].IsNotEmpty())
                    {
                        string OrderId = queryParam["OrderId"].ToString();
                        strSql.Append(" and t.OrderId =@OrderId ");
                        dynamicParam.Add("@OrderId", OrderId);
                    }
                    if (queryParam["OrderIds"].IsNotEmpty())
                    {
                        // OrderIds arrives as one comma-separated string: "a,b,c" becomes the list
                        // [a, b, c], and Dapper expands @OrderIds into one parameter per item
                        // inside the IN list. Items are not trimmed, so "a, b" yields " b" with a
                        // leading space, which matches only an id stored with that space.
                        List<string> OrderIds = queryParam["OrderIds"].ToString().Split(',').ToList<string>();
                        strSql.Append(" and t.OrderId in @OrderIds ");
                        dynamicParam.Add("@OrderIds", OrderIds);
                    }
                }

                // FindList executes the text together with the parameters gathered above. The two
                // must stay in step, because a clause naming a parameter that was never added
                // fails when the statement runs.
                return this.BaseRepository("WSDataLink").FindList<ClientOrderTocEntity>(strSql.ToString(), dynamicParam);
            }
            catch (Exception ex)
            {
                // An exception that is already ExceptionEx is rethrown with a bare throw, which
                // keeps its stack trace. Any other exception is converted through
                // ExceptionEx.ThrowServiceException, so an exception coming from a nested call to
                // one of these methods is not converted a second time.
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
        /// 获取列表(带页数和条数)
        /// </summary>
        /// <param name="pagination">分页</param>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        public IEnumerable<ClientOrderTocEntity> GetPageList(Pagination pagination, string queryJson)
        {
            // Builds exactly the same filters as GetList. Only the final repository call differs,
            // so a filter changed in one method must be changed in the other to keep the two
            // results consistent.
            try
            {
                var strSql = new StringBuilder();
                var dynamicParam = new DynamicParameters();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_ClientOrderToc t WITH(NOLOCK)  where 1=1 ");
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // 虚拟字段过滤
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        strSql.Append(" AND t.CustomerId=@CustomerId ");
                        dynamicParam.Add("@CustomerId", queryParam["CustomerId"].ToString());
                    }
                    if (queryParam["UniqueId"].IsNotEmpty())
                    {
                        string UniqueId = queryParam["UniqueId"].ToString();
                        strSql.Append(" and t.UniqueId =@UniqueId ");
                        dynamicParam.Add("@UniqueId", UniqueId);
                    }
                    if (queryParam["OrderId"].IsNotEmpty())
                    {
                        string OrderId = queryParam["OrderId"].ToString();
                        strSql.Append(" and t.OrderId =@OrderId ");
                        dynamicParam.Add("@OrderId", OrderId);
                    }
                    if (queryParam["OrderIds"].IsNotEmpty())
                    {
                        List<string> OrderIds = queryParam["OrderIds"].ToString().Split(',').ToList<string>();
                        strSql.Append(" and t.OrderId in @OrderIds ");
                        dynamicParam.Add("@OrderIds", OrderIds);
                    }
                }
                // When IsEmpty reports no pagination object, every match is returned, as in
                // GetList. Otherwise the pagination object goes to the repository's paged
                // overload, and no separate count query is supplied here.
                if (pagination.IsEmpty())
                {
                    return this.BaseRepository("WSDataLink").FindList<ClientOrderTocEntity>(strSql.ToString(), dynamicParam);
                }
                else
                {
                    return this.BaseRepository("WSDataLink").FindList<ClientOrderTocEntity>(strSql.ToString(), dynamicParam, pagination);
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
        /// 读取实体
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns>返回实体</returns>
        public ClientOrderTocEntity GetEntity(string keyValue)
        {
            try
            {
                // An empty key returns null before any database call, which is the same result as
                // a key that matches no row.
                if (keyValue.IsEmpty())
                {
                    return null;
                }

                var strSql = new StringBuilder();
                // Unlike the list queries, this selects every column with *, so columns outside
                // fieldSql are also loaded into the entity.
                strSql.Append("SELECT * FROM Store_ClientOrderToc t WITH(NOLOCK)  where 1=1 and OrderId=@OrderId ");

                // FirstOrDefault yields null when no row has this OrderId. If several rows
                // matched, only the first one the server returns is kept, and no ORDER BY fixes
                // which one that is.
                return this.BaseRepository("WSDataLink").FindList<ClientOrderTocEntity>(strSql.ToString(), new { OrderId = keyValue }).FirstOrDefault();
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
        /// <param name="keyValue">主键值</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Deletes through the repository by a predicate on OrderId, and a key that matches
                // no row deletes nothing. Unlike GetEntity, no emptiness check is made on keyValue
                // first.
                this.BaseRepository("WSDataLink").Delete<ClientOrderTocEntity>(t => t.OrderId == keyValue);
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
        /// 获取订单列表
        /// </summary>
        /// <param name="data"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        public IEnumerable<ClientOrderTocEntity> GetOrderList(ReqPlusOrderList data, Pagination pagination, List<string> OrderIds)
        {
            // The WHERE part is built in its own StringBuilder, strSqlWhere, so that the same text
            // can be appended to both the row query and the count query passed to FindList. Every
            // filter must therefore go into strSqlWhere, not into strSql.
            try
            {
                var strSql = new StringBuilder();
                var strSqlWhere = new StringBuilder();
                var dynamicParam = new DynamicParameters();
                strSql.Append($@" select * from dbo.Store_ClientOrderToc t WITH(NOLOCK)  where 1=1  ");
                // Always applied: orders of category 4 are left out, and DeleteMark counts as not
                // deleted when it is 0 or NULL.
                strSqlWhere.Append($@" AND OrderCategory!=4  AND (isnull(DeleteMark,0)=0 ) ");
                //客户管理员查询条件
                if (data.CustomerAdminMainId.IsNotEmpty())
                {
                    // Limits results to customers linked to this admin main record through
                    // Client_CustomerAdminLink. An admin with no link rows matches no orders at
                    // all.
                    strSqlWhere.Append(@" and CustomerId in (  select l. [CustomerId] from [dbo].[Client_CustomerAdminMain] m inner join [dbo].[Client_CustomerAdminLink] l on m.[CustomerAdminMainId]=l.[CustomerAdminMainId]  where m.CustomerAdminMainId = @CustomerAdminMainId) ");
                    dynamicParam.Add("@CustomerAdminMainId", data.CustomerAdminMainId);
                }
                //导购查询条件
                if (data.CustomerId.IsNotEmpty())
                {
                    strSqlWhere.Append(@" and CustomerId = @CustomerId ");
                    dynamicParam.Add("@CustomerId", data.CustomerId);
                }
                if (data.OrderSearch.AcceptType.IsNotEmpty())
                {
                    // From here on, AcceptType, the search fields, the express, payment and order
                    // states, and the date range are all read from data.OrderSearch.
                    strSqlWhere.Append(@" and AcceptType = @AcceptType ");
                    dynamicParam.Add("@AcceptType", data.OrderSearch.AcceptType);
                }
                if (data.UniqueId.IsNotEmpty())
                {
                    strSqlWhere.Append(@" and UniqueId = @UniqueId ");
                    // UniqueId narrows the list to orders carrying that exact UniqueId, on top of
                    // any customer filter above.
                    dynamicParam.Add("@UniqueId", data.UniqueId);
                }

                // 会员下单生成有一定的时延
                if (data.ConversionOrderTime.IsNotEmpty())
                {
                    // 0-@ConversionOrderTime turns the hour count into a negative offset. With 24,
                    // only orders created after the current time minus 24 hours pass. The bound is
                    // strict, and GETDATE() reads the database server's clock.
                    strSqlWhere.Append(@" and  t.CreateDate>DATEADD(hh,0-@ConversionOrderTime,GETDATE())  ");
                    dynamicParam.Add("@ConversionOrderTime", data.ConversionOrderTime);
                }
                #region 快速查询条件设置
                //设置快速查询条件
                if (!string.IsNullOrWhiteSpace(data.OrderSearch.SearchValue))
                {
                    // SearchKey chooses the column for the quick search. Key 1 matches OrderNo by
                    // substring, key 2 matches TotalSellPrice exactly, key 3 matches AcceptMobile
                    // by substring, and any other value adds nothing. Key 0 adds no clause itself;
                    // instead it routes the value into the wider search below.
                    switch (data.OrderSearch.SearchKey)
                    {
                        case 0:
                            // This write changes the caller's OrderSearch object and makes the
                            // SearchString check below true. For key 0 the value is therefore
                            // matched against name, mobile, order number and the passed OrderIds.
                            data.OrderSearch.SearchString = data.OrderSearch.SearchValue;
                            break;
                        case 1:
                            strSqlWhere.Append(@" AND (OrderNo like @SearchValue) ");
                            // The % wildcards are added in C#: "8812" is bound as "%8812%", which
                            // matches any order number containing those digits.
                            dynamicParam.Add("@SearchValue", "%" + data.OrderSearch.SearchValue + "%");
                            break;
                        case 2:
                            strSqlWhere.Append(@" AND (TotalSellPrice = @SearchValue) ");
                            // Here the value is bound as-is, with no wildcards, and compared with
                            // TotalSellPrice. The text must therefore convert on the server to
                            // that column's type.
                            dynamicParam.Add("@SearchValue", data.OrderSearch.SearchValue);
                            break;
                        case 3:
                            strSqlWhere.Append(@" AND (AcceptMobile like @SearchValue) ");
                            dynamicParam.Add("@SearchValue", "%" + data.OrderSearch.SearchValue + "%");
                            break;
                        default:
                            break;
                    }
                }
                //设置高级查询条件
                if (data.OrderSearch.SearchString.IsNotEmpty())
                {
                    // The opening parenthesis is closed only after the optional OrderIds branch.
                    // Every alternative, including the id list, thus forms one OR group that is
                    // ANDed with the other filters.
                    strSqlWhere.Append($@" AND ( AcceptName like @SearchString or AcceptMobile like @searchString  or OrderNo  like @searchString ");
                    if (OrderIds != null && OrderIds.Count > 0)
                    {
                        // Ids supplied by the caller become one more OR alternative. A null or
                        // empty list adds nothing to the group.
                        strSqlWhere.Append(@" or orderId in @OrderIds ");
                        dynamicParam.Add("@OrderIds", OrderIds);
                    }
                    strSqlWhere.Append($@" ) ");
                    // Bound once and shared by the three LIKE tests: "138" becomes "%138%".
                    dynamicParam.Add("@searchString", "%" + data.OrderSearch.SearchString + "%");
                }
                #endregion

                // OrderLinkMark decides which employee's orders are visible, keyed on
                // OrderSearch.CustomerEmployeeId. Mark 1 gives the orders of the clerk in
                // CustomerClerkId or, without one, orders of other employees that carry a
                // UniqueId. Mark 2 gives the employee's own orders, and mark 3 gives own orders
                // plus any order with a UniqueId. Any other mark adds no clause.
                if (data.OrderSearch != null && data.OrderSearch.CustomerEmployeeId.IsNotEmpty())
                {
                    if (data.OrderLinkMark == 1)
                    {
                        if (data.CustomerClerkId.IsNotEmpty())
                        {
                            strSqlWhere.Append(@" and t.CustomerEmployeeId = @CustomerClerkId ");
                            dynamicParam.Add("@CustomerClerkId", data.CustomerClerkId);
                        }
                        else
                        {
                            // In SQL the != test is not true when CustomerEmployeeId is NULL, so
                            // orders with no employee set are left out of this branch.
                            strSqlWhere.Append(@" and (CustomerEmployeeId != @CustomerEmployeeId and UniqueId is not null ) ");
                        }
                    }
                    else if (data.OrderLinkMark == 2)
                    {
                        //查询本员工订单
                        strSqlWhere.Append(@" and CustomerEmployeeId = @CustomerEmployeeId ");
                    }
                    else if (data.OrderLinkMark == 3)
                    {
                        // 查询全店客户订单(包括已下单未关联)
                        strSqlWhere.Append(@" and (CustomerEmployeeId = @CustomerEmployeeId or UniqueId is not null ) ");
                    }
                    // Added after the branches so that each branch may reference
                    // @CustomerEmployeeId. It is added even when the chosen branch does not use
                    // it.
                    dynamicParam.Add("@CustomerEmployeeId", data.OrderSearch.CustomerEmployeeId);
                }
                else if (data.CustomerClerkId.IsNotEmpty())
                {
                    // The clerk filter stands alone only when no CustomerEmployeeId was given.
                    // Otherwise it is applied only inside mark 1 above.
                    strSqlWhere.Append(@" and t.CustomerEmployeeId = @CustomerClerkId ");
                    dynamicParam.Add("@CustomerClerkId", data.CustomerClerkId);
                }

                if (data.CustomerClerkIds.IsNotEmptyList())
                {
                    // Applied on top of the filters above, so when both a single clerk and a clerk
                    // list are given, an order must match both.
                    strSqlWhere.Append(@" and t.CustomerEmployeeId in @CustomerClerkIds ");
                    dynamicParam.Add("@CustomerClerkIds", data.CustomerClerkIds);
                }

                // Zero or a negative value means no filter, so state 0 itself cannot be searched
                // for.
                if (data.OrderSearch.ExpressState > 0)
                {
                    strSqlWhere.Append(@" and ExpressState=@ExpressState ");
                    dynamicParam.Add("@ExpressState", data.OrderSearch.ExpressState);
                }

                if (data.OrderSearch.PaymentState > 0)
                {
                    strSqlWhere.Append(@" and PaymentState=@PaymentState ");
                    dynamicParam.Add("@PaymentState", data.OrderSearch.PaymentState);
                }
                if (data.OrderSearch.OrderState.IsNotEmpty())
                {
                    // OrderState 4 selects disabled orders in state 4. Value 5 selects every
                    // disabled order whatever its state, and binds no @OrderState. Any other value
                    // selects orders in that state whose EnabledMark is 1 or NULL.
                    if (data.OrderSearch.OrderState == 4)
                    {
                        strSqlWhere.Append(@" and OrderState=@OrderState and EnabledMark=0 ");
                        dynamicParam.Add("@OrderState", data.OrderSearch.OrderState);
                    }
                    else if (data.OrderSearch.OrderState == 5)
                    {
                        strSqlWhere.Append(@" and (EnabledMark=0 )");
                    }
                    else
                    {
                        strSqlWhere.Append(@" and OrderState=@OrderState and ISNULL(EnabledMark,1)=1 ");
                        dynamicParam.Add("@OrderState", data.OrderSearch.OrderState);
                    }
                }
                
                if (data.OrderSearch.CreateDateStart.IsNotEmpty() && data.OrderSearch.CreateDateEnd.IsNotEmpty())
                {
                    // Both ends are exclusive, and the range applies only when both are given. A
                    // start without an end adds no date filter at all.
                    strSqlWhere.Append(@" and CreateDate>@CreateDateStart AND CreateDate<@CreateDateEnd ");
                    dynamicParam.Add("@CreateDateStart", data.OrderSearch.CreateDateStart);
                    dynamicParam.Add("@CreateDateEnd", data.OrderSearch.CreateDateEnd);
                }
                // The row query receives the WHERE text here, while strSqlWhere stays unchanged
                // for the count query below.
                strSql.Append(strSqlWhere.ToString());
                // The count query declares the alias t, since some filters use t.CreateDate and
                // t.CustomerEmployeeId, and it must reuse exactly the same WHERE text.
                string strCountSql = @" select count(1) from dbo.Store_ClientOrderToc t with(nolock) where 1=1 " + strSqlWhere.ToString();
                // The paged FindList overload receives the row query, the parameters and
                // strCountSql together. ToList materialises the result before returning, so the
                // query runs inside this try block and not when the caller enumerates.
                var list = this.BaseRepository("WSDataLink").FindList<ClientOrderTocEntity>(strSql.ToString(), dynamicParam, pagination, strCountSql).ToList();
                return list;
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
        /// 获取订单条件(自己，自己和别人交接的,被人交接给我的)个数
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public int GetOrderConditionNum(ReqOrderListCondition data)
        {
            try
            {
                // Returns only a count, built from the same base filters, employee visibility
                // rules and state, date and express filters as GetOrderList, but without the quick
                // or advanced search. A filter changed in one method but not the other makes the
                // count disagree with the listed rows.
                var strSql = new StringBuilder();
                var dynamicParam = new DynamicParameters();
                strSql.Append($@" select count(1) from dbo.Store_ClientOrderToc t WITH(NOLOCK)  where 1=1 and OrderCategory!=4   ");
                strSql.Append($@" AND (isnull(DeleteMark,0)=0 ) ");
                //客户管理员查询条件
                if (data.CustomerAdminMainId.IsNotEmpty())
                {
                    // Same admin-link subquery as GetOrderList, restricting the count to customers
                    // linked to this admin main record.
                    strSql.Append(@" and CustomerId in (  select l. [CustomerId] from [dbo].[Client_CustomerAdminMain] m inner join [dbo].[Client_CustomerAdminLink] l on m.[CustomerAdminMainId]=l.[CustomerAdminMainId]  where m.CustomerAdminMainId = @CustomerAdminMainId) ");
                    dynamicParam.Add("@CustomerAdminMainId", data.CustomerAdminMainId);
                }
                //导购查询条件

                if (data.CustomerId.IsNotEmpty())
                {
                    strSql.Append(@" and CustomerId = @CustomerId ");
                    dynamicParam.Add("@CustomerId", data.CustomerId);
                }

                if (data.OrderSearch.AcceptType.IsNotEmpty())
                {
                    strSql.Append(@" and AcceptType = @AcceptType ");
                    dynamicParam.Add("@AcceptType", data.OrderSearch.AcceptType);
                }
                if (data.UniqueId.IsNotEmpty())
                {
                    strSql.Append(@" and UniqueId = @UniqueId ");
                    dynamicParam.Add("@UniqueId", data.UniqueId);
                }

                // 会员下单生成有一定的时延
                if (data.ConversionOrderTime.IsNotEmpty())
                {
                    // As in GetOrderList, 0-@ConversionOrderTime counts only orders created within
                    // that many hours before the server's current time.
                    strSql.Append(@" and  t.CreateDate>DATEADD(hh,0-@ConversionOrderTime,GETDATE())  ");
                    dynamicParam.Add("@ConversionOrderTime", data.ConversionOrderTime);
                }
                if (data.OrderSearch != null && data.OrderSearch.CustomerEmployeeId.IsNotEmpty())
                {
                    if (data.OrderLinkMark == 1)
                    {
                        if (data.CustomerClerkId.IsNotEmpty())
                        {
                            strSql.Append(@" and t.CustomerEmployeeId = @CustomerClerkId ");
                            dynamicParam.Add("@CustomerClerkId", data.CustomerClerkId);
                        }
                        else
                        {
                            // NULL employees fail the != test here too, so unassigned orders are
                            // not counted under mark 1.
                            strSql.Append(@" and (CustomerEmployeeId != @CustomerEmployeeId and UniqueId is not null ) ");
                        }
                    }
                    else if (data.OrderLinkMark == 2)
                    {
                        //查询本员工订单
                        strSql.Append(@" and CustomerEmployeeId = @CustomerEmployeeId ");
                    }
                    else if (data.OrderLinkMark == 3)
                    {
                        // 查询全店客户订单(包括已下单未关联)
                        strSql.Append(@" and (CustomerEmployeeId = @CustomerEmployeeId or UniqueId is not null ) ");
                    }
                    // Bound after all branches so each can use it, and bound even when no branch
                    // references it.
                    dynamicParam.Add("@CustomerEmployeeId", data.OrderSearch.CustomerEmployeeId);
                }
                else if (data.CustomerClerkId.IsNotEmpty())
                {
                    strSql.Append(@" and t.CustomerEmployeeId = @CustomerClerkId ");
                    dynamicParam.Add("@CustomerClerkId", data.CustomerClerkId);
                }

                if (data.CustomerClerkIds.IsNotEmptyList())
                {
                    strSql.Append(@" and t.CustomerEmployeeId in @CustomerClerkIds ");
                    dynamicParam.Add("@CustomerClerkIds", data.CustomerClerkIds);
                }

                if (data.OrderSearch.ExpressState > 0)
                {
                    strSql.Append(@" and ExpressState=@ExpressState ");
                    dynamicParam.Add("@ExpressState", data.OrderSearch.ExpressState);
                }

                if (data.OrderSearch.PaymentState > 0)
                {
                    strSql.Append(@" and PaymentState=@PaymentState ");
                    dynamicParam.Add("@PaymentState", data.OrderSearch.PaymentState);
                }
                if (data.OrderSearch.OrderState.IsNotEmpty())
                {
                    if (data.OrderSearch.OrderState == 4)
                    {
                        // Value 4 counts disabled state-4 orders. Every other value, 5 included,
                        // counts that state with EnabledMark 1 or NULL. GetOrderList treats 5 as
                        // all disabled orders, so for that value the two methods select different
                        // rows.
                        strSql.Append(@" and OrderState=@OrderState and (EnabledMark=0 )");
                        dynamicParam.Add("@OrderState", data.OrderSearch.OrderState);
                    }
                    else
                    {
                        strSql.Append(@" and OrderState=@OrderState and (EnabledMark=1 or EnabledMark is null )");
                        dynamicParam.Add("@OrderState", data.OrderSearch.OrderState);
                    }
                }

                if (data.OrderSearch.CreateDateStart.IsNotEmpty() && data.OrderSearch.CreateDateEnd.IsNotEmpty())
                {
                    strSql.Append(@" and CreateDate>@CreateDateStart AND CreateDate<@CreateDateEnd ");
                    dynamicParam.Add("@CreateDateStart", data.OrderSearch.CreateDateStart);
                    dynamicParam.Add("@CreateDateEnd", data.OrderSearch.CreateDateEnd);
                }

                // FindObject returns the single value produced by count(1), and ToInt converts it
                // to the method's int result.
                return this.BaseRepository("WSDataLink").FindObject(strSql.ToString(), dynamicParam).ToInt();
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
        /// 小程序获取订单详情
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="userId"></param>
        /// <param name="uniqueId"></param>
        /// <returns></returns>
        public ClientOrderTocEntity GetOrder(string orderId, string userId, string uniqueId)
        {
            // Validation comes before any SQL is built and throws a plain Exception. This method
            // has no try/catch, so database errors also reach the caller without conversion.
            if (orderId.IsEmpty())
            {
                throw new Exception("订单Id不能为空");
            }
            var strSql = new StringBuilder();
            var dynamicParam = new DynamicParameters();
            strSql.Append("SELECT ");
            strSql.Append(fieldSql);
            // The single @OrderId value is compared with both OrderId and OrderNo, so the caller
            // may pass either form of key.
            strSql.Append(" FROM Store_ClientOrderToc t(nolock) where 1=1 and (OrderId=@OrderId or OrderNo=@OrderId ) ");
            dynamicParam.Add("@OrderId", orderId);
            if (userId.IsNotEmpty())
            {
                // userId and uniqueId narrow the match to that customer or member. An order
                // outside them yields null rather than a row.
                strSql.Append("  and t.CustomerId=@CustomerId ");
                dynamicParam.Add("@CustomerId", userId);
            }
            if (uniqueId.IsNotEmpty())
            {
                strSql.Append("  and t.UniqueId=@UniqueId ");
                dynamicParam.Add("@UniqueId", uniqueId);
            }
            // FirstOrDefault returns null when nothing matches. If the value matched one order by
            // id and another by number, which one comes first is not fixed.
            return this.BaseRepository("WSDataLink").FindList<ClientOrderTocEntity>(strSql.ToString(), dynamicParam).FirstOrDefault();
        }
        /// <summary>
        /// 小程序获取订单详情
        /// </summary>
        /// <param name="orderIds"></param>
        /// <param name="userId"></param>
        /// <param name="uniqueId"></param>
        /// <returns></returns>
        public IEnumerable<ClientOrderTocEntity> GetOrders(List<string> orderIds, string userId, string uniqueId)
        {
            // A null or empty list throws before any query runs. That also makes the
            // IsNotEmptyList check below always true, so the IN filter is always present.
            if (orderIds.IsNotEmptyList() == false)
            {
                throw new Exception("订单Id不能为空");
            }

            var strSql = new StringBuilder();
            var dynamicParam = new DynamicParameters();
            strSql.Append("SELECT ");
            strSql.Append(fieldSql);
            strSql.Append(" FROM Store_ClientOrderToc t(nolock) where 1=1  ");
            if (orderIds.IsNotEmptyList())
            {
                strSql.Append("  and OrderId in @OrderIds ");
                // Dapper expands the list into one parameter per id. A duplicate id in the list
                // still returns the row once, because IN only tests membership.
                dynamicParam.Add("@OrderIds", orderIds);
            }
            if (userId.IsNotEmpty())
            {
                strSql.Append("  and t.CustomerId=@CustomerId ");
                dynamicParam.Add("@CustomerId", userId);
            }
            if (uniqueId.IsNotEmpty())
            {
                strSql.Append("  and t.UniqueId=@UniqueId ");
                dynamicParam.Add("@UniqueId", uniqueId);
            }
            // Rows come back in whatever order the server returns, since no ORDER BY is added.
            return this.BaseRepository("WSDataLink").FindList<ClientOrderTocEntity>(strSql.ToString(), dynamicParam);
        }


        /// <summary>
        /// 保存实体数据（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="entity">实体</param>
        public void SaveEntity(string keyValue, ClientOrderTocEntity entity)
        {
            try
            {
                // A non-empty keyValue means update: entity.Modify(keyValue) runs first, so its
                // changes to the entity are in place before Update writes it. An empty key means
                // insert, after entity.Create() has prepared the entity.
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
        /// 新增订单
        /// </summary>
        /// <param name="clientOrderTocEntity"></param>
        /// <param name="list"></param>
        /// <param name="barcodes">入手失败条码</param>
        /// <param name="cartIds">添加购物车失败Id</param>
        public void AddOrder(ClientOrderTocEntity clientOrderTocEntity
            , List<ClientOrderEntryTocEntity> list = null
            , List<string> barcodes = null
            , List<string> cartIds = null)
        {
            // The transaction comes from a new RepositoryFactory rather than this instance. The
            // same db object is passed to the entry service, so the order row and its entries
            // commit or roll back together.
            IRepository db = new RepositoryFactory().BaseRepository("WSDataLink").BeginTrans();
            try
            {
                // The order row is inserted before its entries, and nothing becomes permanent
                // until Commit. A failure while saving entries therefore leaves no order behind.
                db.Insert(clientOrderTocEntity);
                if (list.IsNotEmptyList())
                {
                    StoreClientOrderEntryTocService entityService = new StoreClientOrderEntryTocService();
                    entityService.SaveEntityList(list, db);
                }
                db.Commit();
            }
            catch (Exception ex)
            {
                // Rollback undoes the insert, and the exception then propagates without passing
                // through ExceptionEx.ThrowServiceException.
                db.Rollback();
                throw ex;
            }
        }

        /// <summary>
        /// 开启订单
        /// </summary>
        /// <param name="orderEntity"></param>
        /// <param name="customer"></param>
        /// <param name="barcodes">入手失败条码</param>
        /// <param name="clientOrderEntryTocEntities">开启订单对应的客户单明细</param>
        public void EnabledOrder(ClientOrderTocEntity orderEntity, CustomerMainEntity customer = null
            , List<string> barcodes = null
            , List<ClientOrderEntryTocEntity> clientOrderEntryTocEntities = null)
        {
            // Writes only when the entity and its OrderId are non-empty. Otherwise the call
            // returns without any database work.
            try
            {
                //开启订单
                #region
                if (orderEntity.IsNotEmpty() && orderEntity.OrderId.IsNotEmpty())
                {
                    // The entity is handed to Update exactly as passed in; it is not reloaded or
                    // merged with the stored row first.
                    this.BaseRepository("WSDataLink").Update<ClientOrderTocEntity>(orderEntity); ;
                }
                #endregion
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

        #region 库存明细反查订单转存定时任务
        /// <summary>
        /// 获取store端订单主表数据
        /// </summary>
        /// <param name="queryJson"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        public IEnumerable<ClientOrderTocEntity> GetStoreOrderTocTransfList(string queryJson, Pagination pagination)
        {
            try
            {
                // Selects only OrderId, so each returned entity carries its id and leaves every
                // other property at its default value.
                var strSql = new StringBuilder();
                var dynamicParam = new DynamicParameters();
                // Always keeps orders whose state is neither 3 nor 4 and whose EnabledMark is
                // exactly 1, so a NULL EnabledMark is excluded here.
                strSql.Append(@"SELECT  OrderId FROM Store_ClientOrderToc t with(NOLOCK) 
                    where 1=1  and (t.OrderState!=3 and t.OrderState!=4) and t.EnabledMark=1 ");
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // OperatingEnvironment sets the time window. An absent key gives orders
                    // created in the last three days, "ShortTerm" gives the last hour, and any
                    // other value gives no time limit. When queryJson itself is empty, none of
                    // this runs and no window applies.
                    if (queryParam["OperatingEnvironment"].IsEmpty())
                    {
                        strSql.Append(@" AND CreateDate>DATEADD(DAY,-3,GETDATE()) ");
                    }
                    else if (queryParam["OperatingEnvironment"].ToString() == "ShortTerm")
                    {
                        strSql.Append(@" AND CreateDate>DATEADD(hh,-1,GETDATE()) ");
                    }
                    // 虚拟字段过滤
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        strSql.Append(@" AND t.CustomerId=@CustomerId ");
                        dynamicParam.Add("@CustomerId", queryParam["CustomerId"].ToString());
                    }

                    if (queryParam["OrderId"].IsNotEmpty())
                    {
                        string OrderId = queryParam["OrderId"].ToString();
                        strSql.Append(@" and t.OrderId =@OrderId ");
                        dynamicParam.Add("@OrderId", OrderId);
                    }
                    if (queryParam["OrderIds"].IsNotEmpty())
                    {
                        List<string> OrderIds = queryParam["OrderIds"].ToString().Split(',').ToList<string>();
                        // Same comma-split rule as the other OrderIds filters: the parts are not
                        // trimmed, and Dapper expands them into an IN list.
                        strSql.Append(@" and t.OrderId in @OrderIds ");
                        dynamicParam.Add("@OrderIds", OrderIds);
                    }

                    if (queryParam["CustomerClerkId"].IsNotEmpty())
                    {
                        string CustomerClerkId = queryParam["CustomerClerkId"].ToString();
                        strSql.Append(@" and t.CustomerClerkId =@CustomerClerkId ");
                        dynamicParam.Add("@CustomerClerkId", CustomerClerkId);
                    }

                }
                // Paging follows the same rule as GetPageList: no pagination object means every
                // matching id is returned.
                if (pagination.IsEmpty())
                {
                    return this.BaseRepository("WSDataLink").FindList<ClientOrderTocEntity>(strSql.ToString(), dynamicParam);
                }
                else
                {
                    return this.BaseRepository("WSDataLink").FindList<ClientOrderTocEntity>(strSql.ToString(), dynamicParam, pagination);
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
        /// 提取服务端订单转存需要的客户单主表
        /// </summary>
        /// <param name="queryJson"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        public IEnumerable<ClientOrderTocEntity> GetClientOrderTocEntityList(string queryJson, Pagination pagination)
        {
            try
            {
                // Reads shop-side rows from Client_Order_Shop through "ZJBaseDbRead" and maps them
                // onto ClientOrderTocEntity, the entity the other queries fill from
                // Store_ClientOrderToc. The column list is spelled out, so PdradeViorderNo is
                // filled only by the ShortTerm and PdradeViorderNoTerm queries, which alias
                // c.OrderNo to it.
                var strSql = new StringBuilder();
                var dynamicParam = new DynamicParameters();
                strSql.Append(@" SELECT t.OrderId ,t.OrderNo ,t.CustomerId ,t.ParentCustomerId ,t.UniqueId ,t.OrderFrom ,t.BusinessId ,t.AcceptName ,t.AcceptProvince ,t.AcceptCity ,t.AcceptCounty ,t.AcceptStreet ,t.AcceptAddress ,t.AcceptMobile ,t.Description ,t.Lettering ,t.Certificate ,t.GoldTag ,t.HotMark ,t.OrderState ,t.DeleteMark ,t.EnabledMark ,t.CommentState ,t.CommentStar ,t.CommentDate ,t.PaymentState ,t.PaymentMode ,t.DistributionState ,t.DistributionDate ,t.PaymentDate ,t.ExpressState ,t.ExpressName ,t.ExpressNo ,t.ExpressDate ,t.GoldPrice ,t.PLUSGoldPrice ,t.ShopGoldPrice ,t.TotalGoldWeight ,t.TotalQuantity ,t.TotalGoodsPrice ,t.TotalDiscountedPrice ,t.TotalCouponPrice ,t.TotalCostPrice ,t.TotalSellPrice ,t.EnabledDate ,t.DeleteDate ,t.ConfirmDate ,t.CompleteDate ,t.CreateDate ,t.CreateUserId ,t.CreateUserName ,t.ModifyDate ,t.ModifyUserId ,t.ModifyUserName ,t.ShopAddFee ,t.OrderMessage ,t.CustomerEmployeeId ,t.PaymentNo ,t.ParentCustomerEmployeeId ,t.OrderCategory
                FROM  Client_Order_Shop t WITH(NOLOCK)  where 1=1 ");
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // 虚拟字段过滤
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        strSql.Append(@" AND t.CustomerId=@CustomerId ");
                        // The parameter is bound for every OperatingEnvironment, including the two
                        // that replace strSql. It therefore still exists when the CustomerId
                        // clause is appended again near the end.
                        dynamicParam.Add("@CustomerId", queryParam["CustomerId"].ToString());
                    }
                    // OperatingEnvironment picks the window. With the key absent, only customers
                    // with StoreMark 1 and EnabledMark 1 in Client_CustomerMain are kept, and
                    // orders must be completed in state 3, enabled, or still open and enabled with
                    // ModifyDate (else CreateDate) inside the last 3 hours. "ConfirmTerm" keeps
                    // state-1 enabled orders touched in the last hour, and "LongTerm" applies the
                    // default's three cases over one day. "ShortTerm" and "PdradeViorderNoTerm"
                    // rebuild the query, and any other value adds no window and no customer check.
                    if (queryParam["OperatingEnvironment"].IsEmpty())
                    {
                        // 全部订单（关联customerMain主表，优化查询字段）
                        strSql.Append(@" AND EXISTS (select 1 from [dbo].[Client_CustomerMain] a WITH(NOLOCK) where 1=1 and StoreMark=1 and a.EnabledMark=1 and a.CustomerId=t.CustomerId)
                                            AND ((t.CompleteDate>DATEADD(hh,-3,GETDATE()) and t.OrderState=3  )
                                             OR ( t.EnabledDate> DATEADD(hh,-3,GETDATE()) ) 
                                             OR (t.OrderState!=3  and t.EnabledMark=1 and  ISNULL(ModifyDate,CreateDate)>DATEADD(hh,-3,GETDATE()) )) ");

                    }
                    else if (queryParam["OperatingEnvironment"].ToString() == "ConfirmTerm")
                    {
                        // 1小时内已付款且开启的订单
                        strSql.Append(@" AND EXISTS (select 1 from [dbo].[Client_CustomerMain] a WITH(NOLOCK) where 1=1 and StoreMark=1 and a.EnabledMark=1 and a.CustomerId=t.CustomerId)
                                            AND ( (t.OrderState=1  and t.EnabledMark=1 and  ISNULL(t.ModifyDate,t.CreateDate)>DATEADD(hh,-1,GETDATE()) ) ) ");

                    }
                    else if (queryParam["OperatingEnvironment"].ToString() == "ShortTerm")
                    {
                        // 短期内：1完成时间在半小时内的已完成单，2.开启时间在半小时内的订单，3.半小时内新下单未完成的单子
                        strSql = new StringBuilder();
                        // ShortTerm replaces the base query rather than appending to it, so the
                        // CustomerId filter added above is dropped here and appended again below,
                        // together with the OrderId and OrderIds filters.
                        strSql.Append(@"   SELECT t.OrderId ,t.OrderNo ,t.CustomerId ,t.ParentCustomerId ,t.UniqueId ,t.OrderFrom ,t.BusinessId ,t.AcceptName ,t.AcceptProvince ,t.AcceptCity ,t.AcceptCounty ,t.AcceptStreet ,t.AcceptAddress ,t.AcceptMobile ,t.Description ,t.Lettering ,t.Certificate ,t.GoldTag ,t.HotMark ,t.OrderState ,t.DeleteMark ,t.EnabledMark ,t.CommentState ,t.CommentStar ,t.CommentDate ,t.PaymentState ,t.PaymentMode ,t.DistributionState ,t.DistributionDate ,t.PaymentDate ,t.ExpressState ,t.ExpressName ,t.ExpressNo ,t.ExpressDate ,t.GoldPrice ,t.PLUSGoldPrice ,t.ShopGoldPrice ,t.TotalGoldWeight ,t.TotalQuantity ,t.TotalGoodsPrice ,t.TotalDiscountedPrice ,t.TotalCouponPrice ,t.TotalCostPrice ,t.TotalSellPrice ,t.EnabledDate ,t.DeleteDate ,t.ConfirmDate ,t.CompleteDate ,t.CreateDate ,t.CreateUserId ,t.CreateUserName ,t.ModifyDate ,t.ModifyUserId ,t.ModifyUserName ,t.ShopAddFee ,t.OrderMessage ,t.CustomerEmployeeId ,t.PaymentNo ,t.ParentCustomerEmployeeId ,t.OrderCategory,c.OrderNo PdradeViorderNo
                            FROM  Client_Order_Shop t WITH(NOLOCK) 
				            LEFT JOIN Client_Order_Turn b WITH(NOLOCK) ON b.OrderShopId= t.OrderId AND  b.CreateDate >DATEADD(hh,-1,GETDATE())
				            LEFT JOIN dbo.Client_Order c WITH(NOLOCK) ON c.OrderId=b.OrderId AND  c.CreateDate >DATEADD(hh,-1,GETDATE()) AND c.CustomerId=t.CustomerId
				            WHERE 1=1 AND EXISTS (select 1 from [dbo].[Client_CustomerMain] a WITH(NOLOCK) where 1=1 and a.StoreMark=1 and a.EnabledMark=1 and a.CustomerId=t.CustomerId )
					            AND ((t.CompleteDate>DATEADD(MINUTE,-30,GETDATE()) and t.OrderState=3  )
						            OR ( t.EnabledDate> DATEADD(MINUTE,-30,GETDATE()) ) 
						            OR ( t.OrderState!=3  and t.EnabledMark=1 and  ISNULL(c.CreateDate,t.CreateDate)>DATEADD(MINUTE,-30,GETDATE()) )
					            ) ");
                    }
                    else if (queryParam["OperatingEnvironment"].ToString() == "LongTerm")
                    {
                        // 长时间：一天内完成、开启或有变动的订单
                        strSql.Append(@"  AND EXISTS (select 1 from [dbo].[Client_CustomerMain] a WITH(NOLOCK) where 1=1 and a.StoreMark=1 and a.EnabledMark=1 and a.CustomerId=t.CustomerId)
                                            AND ((t.CompleteDate>DATEADD(DAY,-1,GETDATE()) and t.OrderState=3  )
                                             OR ( t.EnabledDate> DATEADD(DAY,-1,GETDATE()) ) 
                                             OR (t.OrderState!=3  and t.EnabledMark=1 and  ISNULL(ModifyDate,CreateDate)>DATEADD(DAY,-1,GETDATE()) )) ");

                    }
                    else if (queryParam["OperatingEnvironment"].ToString() == "PdradeViorderNoTerm")
                    {
                        // 垫托订单号 查询天数
                        int PdradeViorderDay = queryParam["PdradeViorderDay"].IsEmpty() ? 3 : queryParam["PdradeViorderDay"].ToInt();
                        // 查询天数内：1完成的单，2.开启的订单，3.新下单未完成的单子
                        strSql = new StringBuilder();
                        // PdradeViorderDay defaults to 3 and is put straight into the SQL text as a
                        // number after ToInt, so it is not a parameter. Example: a value of 5
                        // gives DATEADD(DAY,-5,GETDATE()) in every window.
                        strSql.Append($@"    SELECT t.OrderId ,t.OrderNo ,t.CustomerId ,t.ParentCustomerId ,t.UniqueId ,t.OrderFrom ,t.BusinessId ,t.AcceptName ,t.AcceptProvince ,t.AcceptCity ,t.AcceptCounty ,t.AcceptStreet ,t.AcceptAddress ,t.AcceptMobile ,t.Description ,t.Lettering ,t.Certificate ,t.GoldTag ,t.HotMark ,t.OrderState ,t.DeleteMark ,t.EnabledMark ,t.CommentState ,t.CommentStar ,t.CommentDate ,t.PaymentState ,t.PaymentMode ,t.DistributionState ,t.DistributionDate ,t.PaymentDate ,t.ExpressState ,t.ExpressName ,t.ExpressNo ,t.ExpressDate ,t.GoldPrice ,t.PLUSGoldPrice ,t.ShopGoldPrice ,t.TotalGoldWeight ,t.TotalQuantity ,t.TotalGoodsPrice ,t.TotalDiscountedPrice ,t.TotalCouponPrice ,t.TotalCostPrice ,t.TotalSellPrice ,t.EnabledDate ,t.DeleteDate ,t.ConfirmDate ,t.CompleteDate ,t.CreateDate ,t.CreateUserId ,t.CreateUserName ,t.ModifyDate ,t.ModifyUserId ,t.ModifyUserName ,t.ShopAddFee ,t.OrderMessage ,t.CustomerEmployeeId ,t.PaymentNo ,t.ParentCustomerEmployeeId ,t.OrderCategory,c.OrderNo PdradeViorderNo
                             FROM  Client_Order_Shop t WITH(NOLOCK) 
				             LEFT JOIN Client_Order_Turn b WITH(NOLOCK) ON b.OrderShopId= t.OrderId AND  b.CreateDate >DATEADD(DAY,-{PdradeViorderDay},GETDATE())
				             LEFT JOIN dbo.Client_Order c WITH(NOLOCK) ON c.OrderId=b.OrderId AND  c.CreateDate >DATEADD(DAY,-{PdradeViorderDay},GETDATE())
				             WHERE 1=1 AND EXISTS (select 1 from [dbo].[Client_CustomerMain] a WITH(NOLOCK) where 1=1 and a.StoreMark=1 and a.EnabledMark=1 and a.CustomerId=t.CustomerId AND c.CustomerId=a.CustomerId)
					                        AND ((t.CompleteDate>DATEADD(DAY,-{PdradeViorderDay},GETDATE()) and t.OrderState=3  )
						                        OR ( t.EnabledDate> DATEADD(DAY,-{PdradeViorderDay},GETDATE()) ) 
						                        OR (t.OrderState!=3  and t.EnabledMark=1 and  ISNULL(t.ModifyDate,t.CreateDate)>DATEADD(DAY,-{PdradeViorderDay},GETDATE()) )
					                        )  ");
                    }
                    // These filters append to whichever query the branch above left in strSql. In
                    // the ShortTerm query, the LEFT JOINs keep shop orders that have no turn or
                    // Client_Order match, with PdradeViorderNo NULL. In the PdradeViorderNoTerm
                    // query, the EXISTS clause compares c.CustomerId, so shop orders without a
                    // matching Client_Order row inside the day window are dropped.
                    if (queryParam["OrderId"].IsNotEmpty())
                    {
                        string OrderId = queryParam["OrderId"].ToString();
                        strSql.Append(@" and t.OrderId =@OrderId ");
                        dynamicParam.Add("@OrderId", OrderId);
                    }
                    if (queryParam["OrderIds"].IsNotEmpty())
                    {
                        List<string> OrderIds = queryParam["OrderIds"].ToString().Split(',').ToList<string>();
                        // Comma-split as elsewhere; the list is ANDed with the time window, so an
                        // id outside the window is not returned.
                        strSql.Append(@" and t.OrderId in @OrderIds ");
                        dynamicParam.Add("@OrderIds", OrderIds);
                    }
                    // Reuses the @CustomerId value bound at the start. The condition names the two
                    // rebuilding branches exactly, so a new branch that replaces strSql must be
                    // added here as well.
                    if (queryParam["CustomerId"].IsNotEmpty() && queryParam["OperatingEnvironment"].IsNotEmpty()
                        && (queryParam["OperatingEnvironment"].ToString() == "ShortTerm" || queryParam["OperatingEnvironment"].ToString() == "PdradeViorderNoTerm"))
                    {
                        strSql.Append(@" AND t.CustomerId=@CustomerId ");
                    }
                }
                // Both paths read from "ZJBaseDbRead", not from the "WSDataLink" store that this
                // class writes to.
                if (pagination.IsEmpty())
                {
                    return this.BaseRepository("ZJBaseDbRead").FindList<ClientOrderTocEntity>(strSql.ToString(), dynamicParam);
                }
                else
                {
                    return this.BaseRepository("ZJBaseDbRead").FindList<ClientOrderTocEntity>(strSql.ToString(), dynamicParam, pagination);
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
        /// 提取服务端订单转存需要的客户单明细表
        /// </summary>
        /// <param name="queryJson"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        public IEnumerable<ClientOrderEntryTocEntity> GetClientOrderEntryTocEntityList(string queryJson, Pagination pagination)
        {
            try
            {
                // Entry rows for the transfer come from Client_OrderEntry_Shop with every column,
                // so an empty queryJson reads the whole table.
                var strSql = new StringBuilder();
                var dynamicParam = new DynamicParameters();
                strSql.Append(@" SELECT  * FROM Client_OrderEntry_Shop t WITH(NOLOCK)  where 1=1   ");

                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // 虚拟字段过滤
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        strSql.Append(@" AND t.CustomerId=@CustomerId ");
                        dynamicParam.Add("@CustomerId", queryParam["CustomerId"].ToString());
                    }
                    if (queryParam["OrderId"].IsNotEmpty())
                    {
                        string OrderId = queryParam["OrderId"].ToString();
                        strSql.Append(@" and t.OrderId =@OrderId ");
                        dynamicParam.Add("@OrderId", OrderId);
                    }
                    if (queryParam["OrderIds"].IsNotEmpty())
                    {
                        List<string> OrderIds = queryParam["OrderIds"].ToString().Split(',').ToList<string>();
                        strSql.Append(@" and t.OrderId in @OrderIds ");
                        dynamicParam.Add("@OrderIds", OrderIds);
                    }
                }
                if (pagination.IsEmpty())
                {
                    return this.BaseRepository("ZJBaseDbRead").FindList<ClientOrderEntryTocEntity>(strSql.ToString(), dynamicParam);
                }
                else
                {
                    return this.BaseRepository("ZJBaseDbRead").FindList<ClientOrderEntryTocEntity>(strSql.ToString(), dynamicParam, pagination);
                }
            }
            catch (Exception ex)
            {
                //日志
                Utils.Info("GetClientOrderEntryTocEntityList", ex.Message);
                // The message is logged through Utils.Info before the usual rethrow or conversion,
                // so a failure here leaves a log entry even when the caller handles the exception.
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
        /// 获取库存系统订单集合（查询条件：非完成状态订单，创建时间最近3天）
        /// </summary>
        /// <param name="queryJson"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        public IEnumerable<ClientOrderTocEntity> GetStoreOrderTocEntityList(string queryJson, Pagination pagination)
        {
            // Has no try/catch, so errors reach the caller unconverted. The fixed part of the
            // query keeps orders that are neither in state 3 nor in state 4 and that have
            // EnabledMark 1.
            var strSql = new StringBuilder();
            var dynamicParam = new DynamicParameters();
            strSql.Append("SELECT ");
            strSql.Append(fieldSql);
            strSql.Append(@" FROM Store_ClientOrderToc t(nolock) where 1=1  and(t.OrderState != 3 and t.OrderState != 4) and t.EnabledMark = 1  ");
            if (queryJson.IsNotEmpty())
            {
                var queryParam = queryJson.ToJObject();
                // Same window rule as GetStoreOrderTocTransfList: an absent key gives three days,
                // "ShortTerm" gives one hour, and other values give no limit. An empty queryJson
                // skips the window entirely.
                if (queryParam["OperatingEnvironment"].IsEmpty())
                {
                    strSql.Append(@" AND CreateDate>DATEADD(DAY,-3,GETDATE()) ");
                }
                else if (queryParam["OperatingEnvironment"].ToString() == "ShortTerm")
                {
                    strSql.Append(@" AND CreateDate>DATEADD(hh,-1,GETDATE()) ");
                }
                // 虚拟字段过滤
                if (queryParam["CustomerId"].IsNotEmpty())
                {
                    strSql.Append(@" AND t.CustomerId=@CustomerId ");
                    dynamicParam.Add("@CustomerId", queryParam["CustomerId"].ToString());
                }

                if (queryParam["OrderId"].IsNotEmpty())
                {
                    string OrderId = queryParam["OrderId"].ToString();
                    strSql.Append(@" and t.OrderId =@OrderId ");
                    dynamicParam.Add("@OrderId", OrderId);
                }
                if (queryParam["OrderIds"].IsNotEmpty())
                {
                    List<string> OrderIds = queryParam["OrderIds"].ToString().Split(',').ToList<string>();
                    strSql.Append(@" and t.OrderId in @OrderIds ");
                    dynamicParam.Add("@OrderIds", OrderIds);
                }
                if (queryParam["OrderNos"].IsNotEmpty())
                {
                    List<string> OrderNos = queryParam["OrderNos"].ToString().Split(',').ToList<string>();
                    // OrderNos and PdradeViorderNos follow the OrderIds pattern: comma-separated,
                    // split without trimming and expanded by Dapper into an IN list. All given
                    // lists are ANDed, so an order must appear in each of them.
                    strSql.Append(@" and t.OrderNo in @OrderNos ");
                    dynamicParam.Add("@OrderNos", OrderNos);
                }

                // 垫托订单号
                if (queryParam["PdradeViorderNos"].IsNotEmpty())
                {
                    List<string> PdradeViorderNos = queryParam["PdradeViorderNos"].ToString().Split(',').ToList<string>();
                    strSql.Append(@" and t.PdradeViorderNo in @PdradeViorderNos ");
                    dynamicParam.Add("@PdradeViorderNos", PdradeViorderNos);
                }

                if (queryParam["CustomerClerkId"].IsNotEmpty())
                {
                    string CustomerClerkId = queryParam["CustomerClerkId"].ToString();
                    strSql.Append(@" and t.CustomerClerkId =@CustomerClerkId ");
                    dynamicParam.Add("@CustomerClerkId", CustomerClerkId);
                }

            }
            if (pagination.IsEmpty())
            {
                return this.BaseRepository("WSDataLink").FindList<ClientOrderTocEntity>(strSql.ToString(), dynamicParam);
            }
            else
            {
                return this.BaseRepository("WSDataLink").FindList<ClientOrderTocEntity>(strSql.ToString(), dynamicParam, pagination);
            }
        }


        /// <summary>
        /// 批量更新或者新增库存订单
        /// </summary>
        /// <param name="clientOrders"></param>
        /// <param name="clientOrderEntries"></param>
        /// <param name="isInsert">新增</param>
        public void SaveBatchStoreOrderToc(List<ClientOrderTocEntity> clientOrders, List<ClientOrderEntryTocEntity> clientOrderEntries, bool isInsert = false)
        {
            try
            {
                // With both orders and entries, each list is split into rows to insert and rows to
                // update by checking which ids already exist, and everything is then written in
                // one transaction. With orders only, every order is inserted or every order is
                // updated, as isInsert says. With no orders, nothing is written, even when entries
                // were passed.
                if (clientOrderEntries.IsNotEmptyList() && clientOrders.IsNotEmptyList())
                {
                    //---新增和更新区分---
                    #region
                    List<string> orderTocIds = clientOrders.Select(t => (t.OrderId)).ToList(); ;
                    //订单主表
                    var dbClientOrderTocDatas = this.BaseRepository("WSDataLink")
                      .FindList<ClientOrderTocEntity>(@" SELECT * FROM dbo.Store_ClientOrderToc t(NOLOCK) WHERE 1=1 AND t.OrderId IN (" + Str.GetWhereIds(orderTocIds) + ") ");
                    // Stored orders are found by placing the text from Str.GetWhereIds into the IN
                    // clause, not through a parameter. Example: incoming A and B with only B
                    // stored gives addOrderTocEntryIds {A} and updateOrderTocEntryIds {B}.
                    var dbOrderTocIds = dbClientOrderTocDatas.Select(t => t.OrderId);
                    //订单主表新增，更新对象
                    var addOrderTocEntryIds = orderTocIds.Except(dbOrderTocIds);
                    var updateOrderTocEntryIds = dbOrderTocIds.Intersect(orderTocIds);
                    var addClientOrders = clientOrders.Where(t => addOrderTocEntryIds.Contains(t.OrderId)).ToList();
                    var updateClientOrders = clientOrders.Where(t => updateOrderTocEntryIds.Contains(t.OrderId)).ToList();
                    #endregion

                    //库存端状态为2或3的订单保留库存端的物流信息
                    if (!isInsert)
                    {
                        // For an update, a stored order in state 2 or 3 keeps its stored delivery
                        // data. If its ExpressState differs from the incoming one, the incoming
                        // ExpressDate, ExpressName, ExpressNo and ExpressState are overwritten
                        // from the database row before the update runs. Orders in other states, or
                        // with an equal ExpressState, are written as received.
                        foreach (var item in updateClientOrders)
                        {
                            // dbOrder cannot be null here, because updateClientOrders holds only
                            // ids that were found in dbClientOrderTocDatas.
                            var dbOrder = dbClientOrderTocDatas.FirstOrDefault(t => t.OrderId == item.OrderId);
                            if (dbOrder.OrderState != 2 && dbOrder.OrderState != 3)
                            {
                                continue;
                            }
                            if (dbOrder.ExpressState != item.ExpressState)
                            {
                                item.ExpressDate = dbOrder.ExpressDate;
                                item.ExpressName = dbOrder.ExpressName;
                                item.ExpressNo = dbOrder.ExpressNo;
                                item.ExpressState = dbOrder.ExpressState;
                            }
                        }
                    }

                    #region
                    //订单明细ID集合
                    List<string> entryTocIds = clientOrderEntries.Select(t => (t.OrderEntryId)).ToList(); ;
                    //订单明细
                    var dbEntryTocIds = this.BaseRepository("WSDataLink")
                      .FindList<ClientOrderEntryEntity>(@" SELECT * FROM dbo.Store_ClientOrderEntryToc t(NOLOCK) WHERE 1=1 AND t.OrderEntryId IN (" + Str.GetWhereIds(entryTocIds) + ") ").Select(t => (t.OrderEntryId)).ToList();
                    //取消的订单明细
                    List<string> deleteOrderEntryTocIds = dbEntryTocIds.Except(entryTocIds).ToList();
                    //订单明细表新增，更新对象
                    var addOrderEntryIds = entryTocIds.Except(dbEntryTocIds);
                    // Entries are split the same way: incoming ids missing from the store are
                    // inserted, and ids present on both sides are updated. The lookup is limited
                    // to the incoming ids, again built as text through Str.GetWhereIds.
                    var updateOrderEntryIds = dbEntryTocIds.Intersect(entryTocIds);
                    var addClientOrderEntries = clientOrderEntries.Where(t => addOrderEntryIds.Contains(t.OrderEntryId)).ToList();
                    var updateClientOrderEntries = clientOrderEntries.Where(t => updateOrderEntryIds.Contains(t.OrderEntryId)).ToList();
                    #endregion

                    // Both lookups above run on this instance's repository before the transaction
                    // begins. Every write below goes through db and becomes permanent only at
                    // Commit.
                    IRepository db = new RepositoryFactory().BaseRepository("WSDataLink").BeginTrans();
                    try
                    {

                        // 批量更新订单
                        if (isInsert)
                        {
                            // With isInsert true, every incoming order is inserted regardless of
                            // the add/update split, and the delivery-data step above was skipped.
                            db.Insert(clientOrders);
                            // SaveChanges is called right after the order inserts, before any
                            // entry is written. The update calls below are not followed by it.
                            db.SaveChanges();
                        }
                        else
                        {
                            if (addClientOrders.IsNotEmptyList())
                            {
                                db.Insert(addClientOrders);
                                db.SaveChanges();
                            }
                            if (updateClientOrders.IsNotEmptyList())
                            {
                                db.Update(updateClientOrders);
                            }
                        }

                        if (deleteOrderEntryTocIds.IsNotEmptyList())
                        {
                            // Entries are not removed here. They are marked DeleteMark=1 and
                            // EnabledMark=0 in a statement whose IN list is built as text by
                            // Str.GetWhereIds, inside the same transaction.
                            db.ExecuteBySql(@"  update t set DeleteMark=1,EnabledMark=0  FROM dbo.Store_ClientOrderEntryToc t  WHERE 1=1  and OrderEntryId in (" + Str.GetWhereIds(deleteOrderEntryTocIds) + ") ");
                        }
                        if (addClientOrderEntries.IsNotEmptyList())
                        {
                            // Entries are written after the orders in the same transaction, so new
                            // entries for a newly inserted order follow its order row.
                            db.Insert(addClientOrderEntries);
                        }
                        if (updateClientOrderEntries.IsNotEmptyList())
                        {
                            db.Update(updateClientOrderEntries);
                        }
                        // One Commit covers the order inserts and updates and the entry soft
                        // deletes, inserts and updates. Any failure before it rolls all of them
                        // back.
                        db.Commit();
                    }
                    catch (Exception ex)
                    {
                        // After the rollback, the message is logged under one tag and the
                        // exception is rethrown. The outer catch then logs it again under another
                        // tag and converts it unless it is already ExceptionEx.
                        db.Rollback();
                        //日志
                        Utils.Info("SaveBatchStoreOrderToc1", ex.Message);
                        throw ex;
                    }
                }
                else if (clientOrders.IsNotEmptyList())
                {
                    IRepository db = new RepositoryFactory().BaseRepository("WSDataLink").BeginTrans();
                    try
                    {
                        // Without entries there is no lookup, so isInsert alone decides. All
                        // orders are inserted or all are updated, and no delivery data is carried
                        // over from the store.
                        if (isInsert)
                        {
                            db.Insert(clientOrders);
                        }
                        else
                        {
                            db.Update(clientOrders);
                        }
                        db.Commit();
                    }
                    catch (Exception ex)
                    {
                        // Rolls back the single insert or update batch, so either every order in
                        // the list is written or none is.
                        db.Rollback();
                        //日志
                        Utils.Info("SaveBatchStoreOrderToc2", ex.Message);
                        throw ex;
                    }
                }
            }
            catch (Exception ex)
            {
                //日志
                Utils.Info("SaveBatchStoreOrderToc", ex.Message);
                // Exceptions from either branch, and from the lookups before the transactions, are
                // logged here first. They are then rethrown or converted like in the other
                // methods.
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



        #region 配货有效订单两个页面详情
        /// <summary>
        /// 配货有效订单(按订单)主页面
        /// </summary>
        /// <param name="queryJson"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        public IEnumerable<ResGetValidOrderDetails> GetValidOrderDetails(string queryJson, Pagination pagination)
        {
            // TotalAddFee is computed per row as AddFee times GoldWeight: an AddFee of 10 with a
            // GoldWeight of 5 gives 50. TotalPrice is sum(a.TotalSellPrice) over each group of the
            // GROUP BY list.
            var strSql = new StringBuilder();
            var dynamicParam = new DynamicParameters();
            // Starts from Store_ClientOrder t and finds the Store_ClientOrderToc row a whose
            // PdradeViorderNo equals t.OrderNo. Entries b come from t, and store entries b1 come
            // from a, matched on Barcode and GoodsId only when t.ShopMark is 1 and b1 is enabled.
            // Because every join is LEFT, orders with no Toc row, consumer, clerk or product still
            // appear, with NULLs in those columns.
            strSql.Append(@" select DISTINCT t.OrderNo,a.OrderState,sum(a.TotalSellPrice) 'TotalPrice',a.OrderNo 'OrderNoToc',a.OrderId,e.NickName 'ClerkNickName',c.ConsumerMainId,(c.NickName+'/'+c.Mobile) 'NickNameMobile',b.Title,b.Barcode,f.CategoryName ,b.GoldWeight,b.Quantity,b.GoldPrice,b.Fee,b.AddFee,(b.AddFee*b.GoldWeight) 'TotalAddFee',b.CertificatePrice,b.AccessoryFeePrice,b.SellPrice,b1.ShopGoldPrice,b1.AddFee 'ShopAddFee',b1.AccessoryFeePrice 'ShopAccessoryFeePrice',b.CostPrice,f.ImgUrl 'CoverPicture', a.Description
                from dbo.Store_ClientOrder t WITH (NOLOCK)
                LEFT JOIN dbo.Store_ClientOrderToc a WITH (NOLOCK) on a.PdradeViorderNo = t.OrderNo
				LEFT JOIN Store_ClientOrderEntry b WITH (NOLOCK) ON  b.OrderId = t.OrderId
				LEFT JOIN dbo.Store_ClientOrderEntryToc b1 WITH(NOLOCK) ON b1.OrderId = a.OrderId AND t.ShopMark=1 AND b1.EnabledMark=1 AND  b1.Barcode=b.Barcode   AND b1.GoodsId=b.GoodsId   
                LEFT JOIN dbo.Client_ConsumerMain  c WITH (NOLOCK) on c.OpenId = a.UniqueId
				LEFT join dbo.Client_CustomerClerk e WITH (NOLOCK) on e.CustomerClerkId=a.CustomerEmployeeId
                LEFT JOIN dbo.Store_ProductMain f WITH (NOLOCK) on f.ProductId=b.GoodsId 
                where 1=1 ");
            if (queryJson.IsNotEmpty())
            {
                var queryParam = queryJson.ToJObject();
                // 虚拟字段过滤
                if (queryParam["CustomerId"].IsNotEmpty())
                {
                    strSql.Append(@" AND t.CustomerId=@CustomerId ");
                    dynamicParam.Add("@CustomerId", queryParam["CustomerId"].ToString());
                }
                if (queryParam["StartDate"].IsNotEmpty())
                {
                    // StartDate and EndDate are inclusive bounds on t.CreateDate. They are bound
                    // as the JSON text for the server to convert, and each can be given alone.
                    strSql.Append(@" AND t.CreateDate >=@StartDate ");
                    dynamicParam.Add("@StartDate", queryParam["StartDate"].ToString());
                }
                if (queryParam["EndDate"].IsNotEmpty())
                {
                    strSql.Append(@" and t.CreateDate <=@EndDate ");
                    dynamicParam.Add("@EndDate", queryParam["EndDate"].ToString());
                }
            }
            // The state filter (2 or 3) is appended after the optional filters because GROUP BY
            // and ORDER BY must follow the whole WHERE clause. Any new filter has to be added
            // before this point.
            strSql.Append(" and  t.OrderState in(2,3)  ");
            // Every non-aggregated selected column must appear in this GROUP BY, so a column added
            // to the SELECT list has to be added here too or SQL Server rejects the query. Rows
            // are ordered by t.OrderNo descending.
            strSql.Append(" group by t.OrderNo,a.PdradeViorderNo,a.OrderNo,a.OrderState,a.OrderId,e.NickName,c.ConsumerMainId,c.NickName,c.Mobile,b.Title,b.Barcode ,f.CategoryName,b.GoldWeight,b.Quantity,b.GoldPrice,b.Fee,b.AddFee,b.CertificatePrice,b.AccessoryFeePrice,b.SellPrice,b.CostPrice,f.ImgUrl, a.Description,b1.ShopGoldPrice,b1.AddFee,b1.AccessoryFeePrice  order by t.OrderNo desc ");
            // No try/catch surrounds this query, so database errors from either repository call
            // reach the caller unconverted.
            if (pagination.IsEmpty())
            {
                return this.BaseRepository("WSDataLink").FindList<ResGetValidOrderDetails>(strSql.ToString(), dynamicParam);
            }
            else
            {
                return this.BaseRepository("WSDataLink").FindList<ResGetValidOrderDetails>(strSql.ToString(), dynamicParam, pagination);
            }
        }


        #endregion








    }
}
