/*
 * Reads and writes cloud-store client orders, their entries and the linked Toc orders in SQL
 * Server. Repositories are picked by connection name: "WSDataLink" for the Store_* tables, and
 * "ZJBaseDbRead" for Client_Order, Client_OrderEntry and turn data. Most readers grow a "where
 * 1=1" SELECT with one AND clause per non-empty JSON key, bind values in a Dapper
 * DynamicParameters bag, and call FindList with or without a Pagination. Writers use single
 * repository calls or a BeginTrans/Commit/Rollback transaction. TrunStoreOrderTask fills
 * Store_OrderTurn_Log, which TrunPlatOrderTask and TrunShopOrderTask then read to copy order
 * numbers across.
 */
namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Text;
    using Dapper;
    using Obmevex.DataBase.Repository;
    using Obmevex.Util;

    /// <summary>
    /// Inherits RepositoryFactory so BaseRepository(name) can be called on this instance. The class
    /// itself holds only the column list below, and each method asks BaseRepository for its
    /// repository when it runs.
    /// </summary>
    public class StoreClientOrderService : RepositoryFactory
    {
        /// <summary>
        /// Column list shared by GetList, GetPageList and GetEntity. Every column carries the alias
        /// t, so any query that appends it must alias Store_ClientOrder as t. It has no leading or
        /// trailing comma: callers put "SELECT " before it and, as GetPageList does, " ," before
        /// any extra columns.
        /// </summary>
        private string fieldSql;

        /// <summary>
        /// Fills fieldSql once per instance with the same fixed text; nothing in the class changes
        /// it afterwards.
        /// </summary>
        public StoreClientOrderService()
        {
            this.fieldSql = @"
                t.OrderId,
                t.OrderNo,
                t.ShopOrderNo,
                t.CustomerId,
                t.ParentCustomerId,
                t.CustomerClerkId,
                t.CustomerClerkName,
                t.ConsumerMainId,
                t.ConsumerMainName,
                t.OrderType,
                t.OrderFrom,
                t.ShopMark,
                t.ShopOrderId,
                t.BusinessId,
                t.AcceptType,
                t.PickupMainId,
                t.AcceptName,
                t.AcceptProvince,
                t.AcceptCity,
                t.AcceptCounty,
                t.AcceptStreet,
                t.AcceptAddress,
                t.AcceptMobile,
                t.Description,
                t.Lettering,
                t.LetterSupplierCode,
                t.CertificateId,
                t.Certificate,
                t.GoldTag,
                t.JoinMark,
                t.JoinMainOrderId,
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
                t.PaymentCategoryId,
                t.PurchaseState,
                t.PurchaseDate,
                t.ExchangeState,
                t.ExchangeDate,
                t.DistributionState,
                t.DistributionDate,
                t.DistributionExportNums,
                t.DistributionExportLastDate,
                t.MakeNo,
                t.MakeState,
                t.MakeDate,
                t.PrintCode,
                t.PrintDate,
                t.ExpressState,
                t.ExpressPayMode,
                t.ExpressCode,
                t.ExpressName,
                t.ExpressNo,
                t.ExpressDate,
                t.ExpressCompleteMark,
                t.ExpressCompleteDate,
                t.OrderReturnMark,
                t.InsuredMark,
                t.GoldPrice,
                t.PLUSGoldPrice,
                t.ShopGoldPrice,
                t.ShopAddFee,
                t.TaxRate,
                t.TotalGoldAu,
                t.TotalGoldAg,
                t.TotalGoldPt,
                t.TotalGoldPd,
                t.TotalGoldWeight,
                t.TotalQuantity,
                t.TotalGoodsPrice,
                t.TotalWorkFee,
                t.TotalDiscountedPrice,
                t.TotalCouponPrice,
                t.TotalGoldBeanPrice,
                t.TotalCertificatePrice,
                t.TotalCostPrice,
                t.TotalServiceAddPrce,
                t.TotalSubGoodsPrice,
                t.TotalExpressPrice,
                t.TotalInsuredPrice,
                t.TotalSellPrice,
                t.TotalUseGoldPrice,
                t.AmountsOrderPrice,
                t.RealOrderPrice,
                t.TotalTradePrice,
                t.AmountsOrderTradePrice,
                t.PreOrderDeliveryDate,
                t.PreOrderTotalPrice,
                t.PreOrderDeliveryMark,
                t.PreOrderRecalculateMark,
                t.PreOrderBuyGoldNo,
                t.PreOrderBuyGoldWeight,
                t.Tags,
                t.ExtendedParametersA,
                t.ExtendedParametersB,
                t.ExtendedParametersC,
                t.LockMark,
                t.LockMinute,
                t.LockDate,
                t.LockUserName,
                t.LockNote,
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

        private static string AddListParameters(DynamicParameters dynamicParameters, string name, IEnumerable<string> values)
        {
            // Doubles as the counter: its Count before each Add is the suffix of the next name,
            // giving 0, 1, 2 in order.
            List<string> parameterNames = new List<string>();
            foreach (string value in values)
            {
                string parameterName = "@" + name + parameterNames.Count;
                dynamicParameters.Add(parameterName, value);
                parameterNames.Add(parameterName);
            }

            // An empty sequence returns "", so callers need at least one value. The callers here
            // pass the result of string.Split, which always has at least one element. Input like
            // "a,,b" yields an empty-string value that is bound as its own parameter.
            return string.Join(",", parameterNames);
        }

        /// <summary>
        /// Unpaged read of Store_ClientOrder with the shared columns. A null or empty queryJson
        /// applies no filter and returns every row. CustomerId, ConsumerMainId, CustomerClerkId,
        /// ShopOrderId and ShopOrderIds each narrow the result with an AND.
        /// </summary>
        public IEnumerable<ClientOrderEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                DynamicParameters dynamicParameters = new DynamicParameters();
                strSql.Append("SELECT ");
                strSql.Append(this.fieldSql);
                // t(nolock) is the NOLOCK table hint, so the read takes no shared locks and can
                // see uncommitted rows. "where 1=1" lets each optional filter below start with
                // AND, whichever of them are present.
                strSql.Append(" FROM Store_ClientOrder t(nolock)  where 1=1 ");
                // Each key is checked on its own, so several filters combine with AND. A key for
                // which IsNotEmpty is false adds no clause.
                if (queryJson.IsNotEmpty())
                {
                    var jsonData = queryJson.ToJObject();

                    if (jsonData["CustomerId"].IsNotEmpty())
                    {
                        strSql.Append(" AND t.CustomerId=@CustomerId ");
                        // The JSON token is bound as its string form, never spliced into the SQL
                        // text.
                        dynamicParameters.Add("@CustomerId", jsonData["CustomerId"].ToString());
                    }

                    if (jsonData["ConsumerMainId"].IsNotEmpty())
                    {
                        string ConsumerMainId = jsonData["ConsumerMainId"].ToString();
                        strSql.Append(" and t.ConsumerMainId =@ConsumerMainId ");
                        dynamicParameters.Add("@ConsumerMainId", ConsumerMainId);
                    }

                    if (jsonData["CustomerClerkId"].IsNotEmpty())
                    {
                        string CustomerClerkId = jsonData["CustomerClerkId"].ToString();
                        strSql.Append(" and t.CustomerClerkId =@CustomerClerkId ");
                        dynamicParameters.Add("@CustomerClerkId", CustomerClerkId);
                    }

                    if (jsonData["ShopOrderId"].IsNotEmpty())
                    {
                        string ShopOrderId = jsonData["ShopOrderId"].ToString();
                        strSql.Append(" and t.ShopOrderId =@ShopOrderId ");
                        dynamicParameters.Add("@ShopOrderId", ShopOrderId);
                    }

                    // Comma-separated ids such as "S1,S2" become " and t.ShopOrderId in
                    // (@ShopOrderIds0,@ShopOrderIds1) ", with each id bound separately. Split does
                    // not trim, so spaces around ids stay part of the values.
                    if (jsonData["ShopOrderIds"].IsNotEmpty())
                    {
                        List<string> ShopOrderIds = jsonData["ShopOrderIds"].ToString().Split(',').ToList();
                        strSql.Append(" and t.ShopOrderId in (" + AddListParameters(dynamicParameters, "ShopOrderIds", ShopOrderIds) + ") ");
                    }
                }

                // Runs on the WSDataLink repository with the bound parameters. No Pagination is
                // passed, so all matching rows come back.
                return this.BaseRepository("WSDataLink").FindList<ClientOrderEntity>(strSql.ToString(), dynamicParameters);
            }
            catch (Exception ex)
            {
                // Exceptions already of type ExceptionEx are rethrown with "throw;", which keeps
                // their stack. Any other exception is given to ExceptionEx.ThrowServiceException,
                // and whatever that returns is thrown. The same pattern ends most methods in this
                // class.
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
        /// Wcf云店平台订单列表查询
        /// </summary>
        /// <param name="pagination"></param>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<ClientOrderEntity> GetWcfPageList(Pagination pagination, string queryJson)
        {
            // Selects a narrower column set than fieldSql, leaving out lettering, payment,
            // express, lock and pre-order columns among others. Those properties are therefore not
            // read from the table. Besides the GetList filters, it also accepts OrderState,
            // ShopMark, OrderId and OrderIds.
            try
            {
                StringBuilder strSql = new StringBuilder();
                DynamicParameters dynamicParameters = new DynamicParameters();
                strSql.Append("SELECT ");
                // The column text is written inline here rather than taken from fieldSql, so a new
                // column has to be added to this list and to fieldSql separately.
                strSql.Append(@"t.OrderId,
                t.OrderNo,
                t.CustomerId,
                t.ParentCustomerId,
                t.CustomerClerkId,
                t.CustomerClerkName,
                t.ConsumerMainId,
                t.ConsumerMainName,
                t.OrderType,
                t.OrderFrom,
                t.ShopMark,
                t.ShopOrderId,
                t.BusinessId,
                t.AcceptType,
                t.PickupMainId,
                t.AcceptName,
                t.AcceptProvince,
                t.AcceptCity,
                t.AcceptCounty,
                t.AcceptStreet,
                t.AcceptAddress,
                t.AcceptMobile,
                t.Description,
                t.OrderState,
                t.DeleteMark,
                t.EnabledMark,
                t.TotalGoldWeight,
                t.TotalQuantity,
                t.TotalGoodsPrice,
                t.TotalWorkFee,
                t.TotalDiscountedPrice,
                t.TotalCouponPrice,
                t.TotalGoldBeanPrice,
                t.TotalCertificatePrice,
                t.TotalCostPrice,
                t.TotalServiceAddPrce,
                t.TotalSubGoodsPrice,
                t.TotalExpressPrice,
                t.TotalInsuredPrice,
                t.TotalSellPrice,
                t.TotalUseGoldPrice,
                t.AmountsOrderPrice,
                t.RealOrderPrice,
                t.TotalTradePrice,
                t.AmountsOrderTradePrice,
                t.CreateDate,
                t.CreateUserId,
                t.CreateUserName,
                t.ModifyDate,
                t.ModifyUserId,
                t.ModifyUserName");
                // WITH(NOLOCK) is the same hint as t(nolock) in GetList.
                strSql.Append("  FROM Store_ClientOrder t WITH(NOLOCK)  where 1=1 ");
                if (queryJson.IsNotEmpty())
                {
                    var jsonData = queryJson.ToJObject();

                    if (jsonData["CustomerId"].IsNotEmpty())
                    {
                        strSql.Append(" AND t.CustomerId=@CustomerId ");
                        dynamicParameters.Add("@CustomerId", jsonData["CustomerId"].ToString());
                    }

                    if (jsonData["OrderState"].IsNotEmpty())
                    {
                        strSql.Append(" AND t.OrderState=@OrderState ");
                        dynamicParameters.Add("@OrderState", jsonData["OrderState"].ToString());
                    }

                    if (jsonData["ShopMark"].IsNotEmpty())
                    {
                        strSql.Append(" AND t.ShopMark=@ShopMark ");
                        dynamicParameters.Add("@ShopMark", jsonData["ShopMark"].ToString());
                    }

                    if (jsonData["ConsumerMainId"].IsNotEmpty())
                    {
                        string ConsumerMainId = jsonData["ConsumerMainId"].ToString();
                        strSql.Append(" and t.ConsumerMainId =@ConsumerMainId ");
                        dynamicParameters.Add("@ConsumerMainId", ConsumerMainId);
                    }

                    if (jsonData["CustomerClerkId"].IsNotEmpty())
                    {
                        string CustomerClerkId = jsonData["CustomerClerkId"].ToString();
                        strSql.Append(" and t.CustomerClerkId =@CustomerClerkId ");
                        dynamicParameters.Add("@CustomerClerkId", CustomerClerkId);
                    }

                    if (jsonData["ShopOrderId"].IsNotEmpty())
                    {
                        string ShopOrderId = jsonData["ShopOrderId"].ToString();
                        strSql.Append(" and t.ShopOrderId =@ShopOrderId ");
                        dynamicParameters.Add("@ShopOrderId", ShopOrderId);
                    }

                    if (jsonData["ShopOrderIds"].IsNotEmpty())
                    {
                        List<string> ShopOrderIds = jsonData["ShopOrderIds"].ToString().Split(',').ToList();
                        strSql.Append(" and t.ShopOrderId in (" + AddListParameters(dynamicParameters, "ShopOrderIds", ShopOrderIds) + ") ");
                    }

                    if (jsonData["OrderId"].IsNotEmpty())
                    {
                        string OrderId = jsonData["OrderId"].ToString();
                        strSql.Append(" and t.OrderId =@OrderId ");
                        dynamicParameters.Add("@OrderId", OrderId);
                    }

                    // OrderId and OrderIds may both be given. A row then has to equal the single
                    // OrderId and also be in the list.
                    if (jsonData["OrderIds"].IsNotEmpty())
                    {
                        List<string> OrderIds = jsonData["OrderIds"].ToString().Split(',').ToList();
                        strSql.Append(" and t.OrderId in (" + AddListParameters(dynamicParameters, "OrderIds", OrderIds) + ") ");
                    }
                }

                // A missing Pagination returns all matching rows. Otherwise the repository's paged
                // overload applies the Pagination; the paging is not written into this SQL.
                if (pagination.IsEmpty())
                {
                    return this.BaseRepository("WSDataLink").FindList<ClientOrderEntity>(strSql.ToString(), dynamicParameters);
                }

                return this.BaseRepository("WSDataLink").FindList<ClientOrderEntity>(strSql.ToString(), dynamicParameters, pagination);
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
        /// Paged order search driven by a ReqPlusOrderList request instead of JSON. data and
        /// data.OrderSearch are dereferenced without null checks, so both must be set. The OrderIds
        /// argument only widens the text search and is ignored when SearchString is empty.
        /// </summary>
        public IEnumerable<ClientOrderEntity> GetOrderList(TALBEREN.Application.ToolEntity.WisdomStoreWcfService.ReqPlusOrderList data, Pagination pagination, List<string> OrderIds)
        {
            try
            {
                var strSql = new StringBuilder();
                DynamicParameters dynamicParameters = new DynamicParameters();
                // Starts from all columns and keeps only rows with DeleteMark=0. Rows whose
                // DeleteMark is NULL also drop out, because the comparison is not true for NULL.
                strSql.Append(" select * from dbo.Store_ClientOrder t with(nolock) where 1=1 and  DeleteMark=0  ");

                // OrderType 4 or 6 selects exactly that type. Any other value lists every type
                // except 3, and the "!=3" test also leaves out rows whose OrderType is NULL.
                if (data.OrderSearch.OrderType == 4)
                {
                    strSql.Append(" and OrderType=4 ");
                }
                else if (data.OrderSearch.OrderType == 6)
                {
                    strSql.Append(" and OrderType=6 ");
                }
                else
                {
                    strSql.Append(" and (OrderType !=3  ) ");
                }
                // When CustomerAdminMainId is set, the filter covers every customer linked to that
                // admin through Client_CustomerAdminMain and Client_CustomerAdminLink, and
                // CustomerId is ignored. When it is empty, CustomerId filters if present. With
                // neither, the query covers all customers.
                if (data.CustomerAdminMainId.IsEmpty())
                {
                    if (data.CustomerId.IsNotEmpty())
                    {
                        strSql.Append(" and CustomerId = @CustomerId ");
                        dynamicParameters.Add("@CustomerId", data.CustomerId);
                    }
                }
                else
                {
                    strSql.Append(" and CustomerId in (  select l. [CustomerId] from [dbo].[Client_CustomerAdminMain] m inner join [dbo].[Client_CustomerAdminLink] l on m.[CustomerAdminMainId]=l.[CustomerAdminMainId]  where m.CustomerAdminMainId = @CustomerAdminMainId) ");

                    dynamicParameters.Add("@CustomerAdminMainId", data.CustomerAdminMainId);
                }
                // The search text is wrapped in % on both ends and matched with LIKE against
                // AcceptName, AcceptMobile, Description and OrderNo. For example, "138" matches
                // any mobile number containing 138.
                if (data.OrderSearch.SearchString.IsNotEmpty())
                {
                    strSql.Append(" AND ( AcceptName like @SearchString or AcceptMobile like @searchString or Description like @searchString or OrderNo  like @searchString ");

                    // Extra order ids are OR-ed inside the same bracket, so a row matching either
                    // the text or the id list qualifies. The id text comes from Str.GetWhereIds
                    // and is written into the SQL rather than bound as parameters.
                    if (OrderIds.IsNotEmptyList())
                    {
                        strSql.Append(" or orderId in  (" + Str.GetWhereIds(OrderIds) + ")");
                    }

                    strSql.Append(" ) ");

                    // Bound once after the bracket is closed, whether or not the id list was
                    // added.
                    dynamicParameters.Add("@searchString", "%" + data.OrderSearch.SearchString + "%");
                }


                // Both dates must be present for any date filter. The range excludes both ends, so
                // an order created exactly at CreateDateStart or CreateDateEnd is left out.
                if (data.OrderSearch.CreateDateStart.IsNotEmpty() && data.OrderSearch.CreateDateEnd.IsNotEmpty())
                {
                    strSql.Append(" and CreateDate>@CreateDateStart AND CreateDate<@CreateDateEnd ");
                    dynamicParameters.Add("@CreateDateStart", data.OrderSearch.CreateDateStart);
                    dynamicParameters.Add("@CreateDateEnd", data.OrderSearch.CreateDateEnd);
                }

                // Always uses the paged overload, passing pagination as given. ToList enumerates
                // the result inside the try, so errors raised while reading are wrapped here.
                return this.BaseRepository("WSDataLink").FindList<ClientOrderEntity>(strSql.ToString(), dynamicParameters, pagination).ToList();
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
        /// Returns the OrderId of enabled orders whose DeleteMark is 0 or NULL and whose Parameters
        /// column contains the search text. A null or empty SearchString returns all such ids. This
        /// method has no try/catch, so database errors reach the caller unwrapped.
        /// </summary>
        public IEnumerable<string> GetOrderIds(string SearchString)
        {
            DynamicParameters dynamicParameters = new DynamicParameters();

            StringBuilder strSql = new StringBuilder();


            strSql.Append("select OrderId from Store_ClientOrder with (nolock) where  (DeleteMark=0 or DeleteMark is null) and EnabledMark=1  ");
            if (!SearchString.IsEmpty())
            {
                strSql.Append(" AND Parameters like @SearchString ");
                dynamicParameters.Add("@SearchString", "%" + SearchString + "%");
            }
            // Uses a new RepositoryFactory rather than this instance. Select is deferred, so the
            // ids are projected only when the caller enumerates the result.
            return new RepositoryFactory().BaseRepository("WSDataLink").FindList<ClientOrderEntity>(strSql.ToString(), dynamicParameters).Select(x => x.OrderId);
        }

        /// <summary>
        /// Like GetList, but left-joins Client_CustomerMain as a to add the customer's EnCode,
        /// LoginName, a display name, and a text label for OrderState. Returns all rows when
        /// pagination is empty and a page otherwise.
        /// </summary>
        public IEnumerable<ClientOrderEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                DynamicParameters dynamicParameters = new DynamicParameters();
                strSql.Append("SELECT ");
                // UserName falls back from NickName to UserName when NickName is NULL.
                // OrderStateMark gives one fixed label for each of states 1 to 4, and NULL for any
                // other state, including a NULL OrderState.
                strSql.Append(this.fieldSql + " ,a.EnCode,a.LoginName,isnull(a.NickName,a.UserName) UserName, case t.OrderState when 1 then '待确认' when 2 then '待完成' when 3 then '已完成' when 4 then '已取消' end OrderStateMark ");
                // The left join keeps orders whose customer row is missing, with every a column
                // NULL. The ParentCustomerId filter then drops such orders, and Keyword can match
                // them only through t columns.
                strSql.Append(
                    @" FROM Store_ClientOrder t WITH(NOLOCK)
                        left join dbo.Client_CustomerMain a on  a.CustomerId=t.CustomerId where 1=1 ");

                if (queryJson.IsNotEmpty())
                {
                    var jsonData = queryJson.ToJObject();
                    // Applies only when OperatorType is "0" and ParentCustomerId is given. Because
                    // a1.CustomerId is fixed to @ParentCustomerId, the EXISTS keeps orders whose
                    // customer is that parent or has it as ParentId. For parent P with child C,
                    // orders of P and of C qualify, but orders of C's own children do not.
                    if (!jsonData["OperatorType"].IsEmpty() && jsonData["ParentCustomerId"].IsNotEmpty() && jsonData["OperatorType"].ToString() == "0")
                    {
                        strSql.Append(" AND EXISTS (SELECT 1 FROM dbo.Client_CustomerMain a1 WHERE  1=1 AND (a.ParentId=a1.CustomerId OR a.CustomerId=a1.CustomerId ) AND a1.CustomerId=@ParentCustomerId  )  ");
                        dynamicParameters.Add("@ParentCustomerId", jsonData["ParentCustomerId"].ToString());
                    }

                    // Any EnabledMark value present also limits OrderState to 1, 2 or 3, whatever
                    // value is sent.
                    if (!jsonData["EnabledMark"].IsEmpty())
                    {
                        strSql.Append(" AND t.EnabledMark=@EnabledMark  and t.orderState in (1,2,3) ");
                        dynamicParameters.Add("@EnabledMark", jsonData["EnabledMark"].ToString());
                    }

                    if (jsonData["CustomerId"].IsNotEmpty())
                    {
                        strSql.Append(" AND t.CustomerId=@CustomerId ");
                        dynamicParameters.Add("@CustomerId", jsonData["CustomerId"].ToString());
                    }
                    if (jsonData["ShopMark"].IsNotEmpty())
                    {
                        strSql.Append(" AND t.ShopMark=@ShopMark ");
                        dynamicParameters.Add("@ShopMark", jsonData["ShopMark"].ToString());
                    }

                    if (jsonData["ConsumerMainId"].IsNotEmpty())
                    {
                        string ConsumerMainId = jsonData["ConsumerMainId"].ToString();
                        strSql.Append(" and t.ConsumerMainId =@ConsumerMainId ");
                        dynamicParameters.Add("@ConsumerMainId", ConsumerMainId);
                    }

                    if (jsonData["CustomerClerkId"].IsNotEmpty())
                    {
                        string CustomerClerkId = jsonData["CustomerClerkId"].ToString();
                        strSql.Append(" and t.CustomerClerkId =@CustomerClerkId ");
                        dynamicParameters.Add("@CustomerClerkId", CustomerClerkId);
                    }

                    // The date filter needs both CraeteDateStart and CraeteDateEnd. Without
                    // OrderMark the range includes the start and excludes the end. OrderMark 0
                    // keeps orders outside the closed range, and any other OrderMark keeps orders
                    // inside it with both ends included. With start 10:00 and end 11:00, an order
                    // at 11:00 is kept by OrderMark 1, dropped by the default, and dropped by
                    // OrderMark 0.
                    if (jsonData["CraeteDateStart"].IsNotEmpty() && jsonData["CraeteDateEnd"].IsNotEmpty())
                    {
                        string CraeteDateStart = jsonData["CraeteDateStart"].ToString();
                        string CraeteDateEnd = jsonData["CraeteDateEnd"].ToString();
                        // Both parameters are bound before the operator is chosen, because all
                        // three forms use the same two names.
                        dynamicParameters.Add("@CraeteDateStart", CraeteDateStart);
                        dynamicParameters.Add("@CraeteDateEnd", CraeteDateEnd);
                        if (!jsonData["OrderMark"].IsEmpty())
                        {
                            if (jsonData["OrderMark"].ToInt() == 0)
                            {
                                strSql.Append(" and t.CreateDate NOT BETWEEN @CraeteDateStart AND @CraeteDateEnd ");
                            }
                            else
                            {
                                strSql.Append(" and t.CreateDate BETWEEN @CraeteDateStart AND @CraeteDateEnd ");
                            }

                        }
                        else
                        {
                            strSql.Append(" and t.CreateDate >=@CraeteDateStart and  t.CreateDate <@CraeteDateEnd ");
                        }
                    }

                    if (jsonData["ShopOrderId"].IsNotEmpty())
                    {
                        string ShopOrderId = jsonData["ShopOrderId"].ToString();
                        strSql.Append(" and t.ShopOrderId =@ShopOrderId ");
                        dynamicParameters.Add("@ShopOrderId", ShopOrderId);
                    }

                    if (jsonData["ShopOrderIds"].IsNotEmpty())
                    {
                        List<string> ShopOrderIds = jsonData["ShopOrderIds"].ToString().Split(',').ToList();
                        strSql.Append(" and t.ShopOrderId in (" + AddListParameters(dynamicParameters, "ShopOrderIds", ShopOrderIds) + ") ");
                    }

                    if (jsonData["OrderId"].IsNotEmpty())
                    {
                        string OrderId = jsonData["OrderId"].ToString();
                        strSql.Append(" and t.OrderId =@OrderId ");
                        dynamicParameters.Add("@OrderId", OrderId);
                    }

                    if (jsonData["OrderIds"].IsNotEmpty())
                    {
                        List<string> OrderIds = jsonData["OrderIds"].ToString().Split(',').ToList();
                        strSql.Append(" and t.OrderId in (" + AddListParameters(dynamicParameters, "OrderIds", OrderIds) + ") ");
                    }

                    // Keyword is wrapped in % and matched against code, login, nickname and name
                    // from a, and against order number, clerk name and consumer name from t. One
                    // bound @Keyword serves all seven LIKE tests.
                    if (!jsonData["Keyword"].IsEmpty())
                    {
                        string Keyword = jsonData["Keyword"].ToString();
                        strSql.Append(" and ( a.EnCode like @Keyword or  a.LoginName like @Keyword or  a.NickName like @Keyword or  a.UserName like @Keyword or  t.OrderNo like @Keyword or  t.CustomerClerkName like @Keyword or  t.ConsumerMainName like @Keyword    ) ");
                        dynamicParameters.Add("@Keyword", "%" + Keyword + "%");
                    }
                }

                // Same choice as in GetWcfPageList: no Pagination returns every matching row.
                if (pagination.IsEmpty())
                {
                    return this.BaseRepository("WSDataLink").FindList<ClientOrderEntity>(strSql.ToString(), dynamicParameters);
                }
                else
                {
                    return this.BaseRepository("WSDataLink").FindList<ClientOrderEntity>(strSql.ToString(), dynamicParameters, pagination);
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
        /// Looks up one order by OrderId with the shared columns, and FirstOrDefault returns null
        /// when no row matches. Unlike the list readers, this query has no NOLOCK hint.
        /// ApiEditOrderStatus depends on its null result to detect a missing order.
        /// </summary>
        public ClientOrderEntity GetEntity(string keyValue)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                DynamicParameters dynamicParameters = new DynamicParameters();
                strSql.Append("SELECT ");
                strSql.Append(this.fieldSql);
                strSql.Append(" FROM Store_ClientOrder t where 1=1 " + "and OrderId=@OrderId ");
                dynamicParameters.Add("@OrderId", keyValue);

                return this.BaseRepository("WSDataLink").FindList<ClientOrderEntity>(strSql.ToString(), dynamicParameters).FirstOrDefault();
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
        /// Removes Store_ClientOrder rows whose OrderId equals keyValue through the repository's
        /// expression-based Delete. This method issues no deletes for entries or Toc rows.
        /// </summary>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                this.BaseRepository("WSDataLink").Delete<ClientOrderEntity>(t => t.OrderId == keyValue);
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
        /// A non-empty keyValue means update: entity.Modify(keyValue) runs before Update is called.
        /// A null or empty keyValue means insert, after entity.Create(). The entity's own OrderId
        /// plays no part in the choice.
        /// </summary>
        public void SaveEntity(string keyValue, ClientOrderEntity entity)
        {
            try
            {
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
        /// Counts rows using the join and most filters of GetPageList, but without OperatorType and
        /// ShopMark. ConfirmMark, when present with any value, limits OrderState to 2 or 3. With
        /// EnabledMark also present, both IN lists apply and only states 2 and 3 remain. The join
        /// is needed because the Keyword filter tests a columns.
        /// </summary>
        public int GetStoreOrderNum(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                DynamicParameters dynamicParameters = new DynamicParameters();
                strSql.Append("SELECT count(1) FROM Store_ClientOrder t WITH(NOLOCK) left join dbo.Client_CustomerMain a on  a.CustomerId=t.CustomerId where 1=1 ");

                if (queryJson.IsNotEmpty())
                {
                    var jsonData = queryJson.ToJObject();

                    if (!jsonData["EnabledMark"].IsEmpty())
                    {
                        strSql.Append(" AND t.EnabledMark=@EnabledMark  and t.orderState in (1,2,3) ");
                        dynamicParameters.Add("@EnabledMark", jsonData["EnabledMark"].ToString());
                    }

                    if (!jsonData["ConfirmMark"].IsEmpty())
                    {
                        strSql.Append(" AND t.orderState in (2,3) ");
                    }

                    if (jsonData["CustomerId"].IsNotEmpty())
                    {
                        strSql.Append(" AND t.CustomerId=@CustomerId ");
                        dynamicParameters.Add("@CustomerId", jsonData["CustomerId"].ToString());
                    }

                    if (jsonData["ConsumerMainId"].IsNotEmpty())
                    {
                        string ConsumerMainId = jsonData["ConsumerMainId"].ToString();
                        strSql.Append(" and t.ConsumerMainId =@ConsumerMainId ");
                        dynamicParameters.Add("@ConsumerMainId", ConsumerMainId);
                    }

                    if (jsonData["CustomerClerkId"].IsNotEmpty())
                    {
                        string CustomerClerkId = jsonData["CustomerClerkId"].ToString();
                        strSql.Append(" and t.CustomerClerkId =@CustomerClerkId ");
                        dynamicParameters.Add("@CustomerClerkId", CustomerClerkId);
                    }

                    if (jsonData["CraeteDateStart"].IsNotEmpty() && jsonData["CraeteDateEnd"].IsNotEmpty())
                    {
                        string CraeteDateStart = jsonData["CraeteDateStart"].ToString();
                        string CraeteDateEnd = jsonData["CraeteDateEnd"].ToString();
                        dynamicParameters.Add("@CraeteDateStart", CraeteDateStart);
                        dynamicParameters.Add("@CraeteDateEnd", CraeteDateEnd);
                        if (!jsonData["OrderMark"].IsEmpty())
                        {
                            if (jsonData["OrderMark"].ToInt() == 0)
                            {
                                strSql.Append(" and t.CreateDate NOT BETWEEN @CraeteDateStart AND @CraeteDateEnd ");
                            }
                            else
                            {
                                strSql.Append(" and t.CreateDate BETWEEN @CraeteDateStart AND @CraeteDateEnd ");
                            }

                        }
                        else
                        {
                            strSql.Append(" and t.CreateDate >=@CraeteDateStart and  t.CreateDate <@CraeteDateEnd ");
                        }
                    }

                    if (jsonData["ShopOrderId"].IsNotEmpty())
                    {
                        string ShopOrderId = jsonData["ShopOrderId"].ToString();
                        strSql.Append(" and t.ShopOrderId =@ShopOrderId ");
                        dynamicParameters.Add("@ShopOrderId", ShopOrderId);
                    }

                    if (jsonData["ShopOrderIds"].IsNotEmpty())
                    {
                        List<string> ShopOrderIds = jsonData["ShopOrderIds"].ToString().Split(',').ToList();
                        strSql.Append(" and t.ShopOrderId in (" + AddListParameters(dynamicParameters, "ShopOrderIds", ShopOrderIds) + ") ");
                    }

                    if (jsonData["OrderId"].IsNotEmpty())
                    {
                        string OrderId = jsonData["OrderId"].ToString();
                        strSql.Append(" and t.OrderId =@OrderId ");
                        dynamicParameters.Add("@OrderId", OrderId);
                    }

                    if (jsonData["OrderIds"].IsNotEmpty())
                    {
                        List<string> OrderIds = jsonData["OrderIds"].ToString().Split(',').ToList();
                        strSql.Append(" and t.OrderId in (" + AddListParameters(dynamicParameters, "OrderIds", OrderIds) + ") ");
                    }

                    if (!jsonData["Keyword"].IsEmpty())
                    {
                        string Keyword = jsonData["Keyword"].ToString();
                        strSql.Append(" and ( a.EnCode like @Keyword or  a.LoginName like @Keyword or  a.NickName like @Keyword or  a.UserName like @Keyword or  t.OrderNo like @Keyword or  t.CustomerClerkName like @Keyword or  t.ConsumerMainName like @Keyword    ) ");
                        dynamicParameters.Add("@Keyword", "%" + Keyword + "%");
                    }
                }

                // FindObject returns the single count(1) value, which ToInt turns into an int.
                return this.BaseRepository("WSDataLink").FindObject(strSql.ToString(), dynamicParameters).ToInt();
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
        /// 提交订单
        /// </summary>
        /// <param name="orderEntity">订单实体</param>
        /// <param name="orderTocEntity">临时订单实体</param>
        public void AddOrder(ClientOrderEntity orderEntity, ClientOrderTocEntity orderTocEntity = null)
        {
            // The transaction comes from a new RepositoryFactory. The order insert and the
            // optional Toc update either commit together or are rolled back together on any
            // exception.
            IRepository db = new RepositoryFactory().BaseRepository("WSDataLink").BeginTrans();
            try
            {
                db.Insert(orderEntity);

                //修改临时订单
                if (orderTocEntity != null && orderTocEntity.OrderId.IsNotEmpty())
                {
                    db.Update(orderTocEntity);
                }

                db.Commit();
            }
            catch (Exception ex)
            {
                db.Rollback();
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
        /// 批量云店订单
        /// </summary>
        /// <param name="orderEntity">订单实体</param>
        /// <param name="orderTocEntities">临时订单实体列表</param>
        public void AddOrderList(ClientOrderEntity orderEntity, List<ClientOrderTocEntity> orderTocEntities = null)
        {
            // Same transaction shape as AddOrder, but one order is inserted along with a list of
            // Toc orders. A null list acts as empty, and null items or items without an OrderId
            // are skipped.
            IRepository db = new RepositoryFactory().BaseRepository("WSDataLink").BeginTrans();
            try
            {
                db.Insert(orderEntity);

                //修改临时订单
                foreach (ClientOrderTocEntity orderTocEntity in orderTocEntities ?? new List<ClientOrderTocEntity>())
                {
                    if (orderTocEntity != null && orderTocEntity.OrderId.IsNotEmpty())
                    {
                        db.Update(orderTocEntity);
                    }
                }

                db.Commit();
            }
            catch (Exception ex)
            {
                db.Rollback();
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
        /// GetEntity runs before the try, so its already wrapped errors pass straight out. A
        /// missing order raises a plain Exception inside the try, which the catch passes to
        /// ExceptionEx.ThrowServiceException. Status goes through ToInt and is saved by updating
        /// the whole entity after Modify.
        /// </summary>
        public void ApiEditOrderStatus(string OrderId, string Status)
        {
            var orders = this.GetEntity(OrderId);
            try
            {
                if (orders.IsEmpty())
                {
                    throw new Exception("订单不存在！");
                }

                // An order row with an empty OrderId is left unchanged and no error is raised.
                if (orders.OrderId.IsNotEmpty())
                {
                    orders.Modify(orders.OrderId);
                    orders.OrderState = Status.ToInt();
                    this.BaseRepository("WSDataLink").Update(orders);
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
        /// Light read of only OrderId and ShopOrderId, always excluding OrderState 3. Rows with a
        /// NULL OrderState are excluded too, since != is not true for NULL. The filters are
        /// CustomerId, OrderId, OrderIds and CustomerClerkId, and pagination is optional.
        /// </summary>
        public IEnumerable<ClientOrderEntity> GetStoreOrderList(string queryJson, Pagination pagination)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                DynamicParameters dynamicParameters = new DynamicParameters();
                strSql.Append("SELECT  OrderId,ShopOrderId FROM Store_ClientOrder t with(NOLOCK)  where 1=1 ");
                strSql.Append(" and t.OrderState!=3 ");
                if (queryJson.IsNotEmpty())
                {
                    var jsonData = queryJson.ToJObject();

                    if (jsonData["CustomerId"].IsNotEmpty())
                    {
                        strSql.Append(" AND t.CustomerId=@CustomerId ");
                        dynamicParameters.Add("@CustomerId", jsonData["CustomerId"].ToString());
                    }

                    if (jsonData["OrderId"].IsNotEmpty())
                    {
                        strSql.Append(" AND t.OrderId=@OrderId ");
                        dynamicParameters.Add("@OrderId", jsonData["OrderId"].ToString());
                    }

                    if (jsonData["OrderIds"].IsNotEmpty())
                    {
                        List<string> OrderIds = jsonData["OrderIds"].ToString().Split(',').ToList();
                        strSql.Append(" and t.OrderId in (" + AddListParameters(dynamicParameters, "OrderIds", OrderIds) + ") ");
                    }

                    if (jsonData["CustomerClerkId"].IsNotEmpty())
                    {
                        string CustomerClerkId = jsonData["CustomerClerkId"].ToString();
                        strSql.Append(" and t.CustomerClerkId =@CustomerClerkId ");
                        dynamicParameters.Add("@CustomerClerkId", CustomerClerkId);
                    }
                }

                if (pagination.IsEmpty())
                {
                    return this.BaseRepository("WSDataLink").FindList<ClientOrderEntity>(strSql.ToString(), dynamicParameters);
                }
                else
                {
                    return this.BaseRepository("WSDataLink").FindList<ClientOrderEntity>(strSql.ToString(), dynamicParameters, pagination);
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
        /// 获取门店订单列表
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<ClientOrderEntity> GetClientOrderEntityList(string queryJson, Pagination pagination)
        {
            // Reads the Client_Order table on the ZJBaseDbRead connection, not Store_ClientOrder,
            // yet maps the rows to ClientOrderEntity. The column list has no t. prefixes and
            // leaves out Store-only columns such as ShopOrderNo and CustomerClerkId.
            try
            {
                StringBuilder strSql = new StringBuilder();
                DynamicParameters dynamicParameters = new DynamicParameters();
                strSql.Append(
                    @" SELECT OrderId ,OrderNo ,CustomerId ,ParentCustomerId ,OrderFrom ,BusinessId ,AcceptType ,AcceptName ,AcceptProvince ,AcceptCity ,AcceptCounty ,AcceptStreet ,AcceptAddress ,AcceptMobile ,Description ,Lettering ,Certificate ,GoldTag ,HotMark ,OrderState ,DeleteMark ,EnabledMark ,CommentState ,CommentStar ,CommentDate ,PaymentState ,PaymentMode ,PaymentDate ,DistributionState ,DistributionDate ,ExpressState ,ExpressCode ,ExpressName ,ExpressNo ,ExpressDate ,ExpressCompleteMark ,ExpressCompleteDate ,GoldPrice ,PLUSGoldPrice ,ShopGoldPrice ,TotalGoldWeight ,TotalQuantity ,TotalGoodsPrice ,TotalDiscountedPrice ,TotalCouponPrice ,TotalCostPrice ,TotalSellPrice ,EnabledDate ,DeleteDate ,ConfirmDate ,CompleteDate ,CreateDate ,CreateUserId ,CreateUserName ,ModifyDate ,ModifyUserId ,ModifyUserName ,PurchaseState ,PurchaseDate ,ExchangeState ,ExchangeDate ,ShopAddFee ,ShopMark ,CertificateId ,TotalCertificatePrice ,AmountsOrderPrice ,RealOrderPrice ,TotalWorkFee ,TaxRate ,TotalServiceAddPrce ,PaymentNo ,PrintCode ,PrintDate ,TotalExpressPrice ,ExpressPayMode ,InsuredMark ,TotalInsuredPrice ,TotalGoldBeanPrice ,TotalTradePrice ,AmountsOrderTradePrice ,OrderType ,PreOrderDeliveryDate ,PreOrderTotalPrice ,PreOrderDeliveryMark ,PreOrderRecalculateMark ,PickupMainId ,Tags ,DistributionExportNums ,DistributionExportLastDate ,ShopOrderId ,ExtendedParametersA ,ExtendedParametersB ,ExtendedParametersC ,TotalUseGoldPrice ,PaymentCategoryId ,TotalGoldAu ,TotalGoldAg ,TotalGoldPt ,TotalGoldPd ,LockMark ,LockMinute ,TotalSubGoodsPrice ,OrderReturnMark ,LetterSupplierCode   FROM  Client_Order t WITH(NOLOCK)  where 1=1   ");
                if (queryJson.IsNotEmpty())
                {
                    var jsonData = queryJson.ToJObject();
                    if (jsonData["CustomerId"].IsNotEmpty())
                    {
                        strSql.Append(" AND t.CustomerId=@CustomerId ");
                        dynamicParameters.Add("@CustomerId", jsonData["CustomerId"].ToString());
                    }

                    // StoreMark "1" restricts to orders of customers with StoreMark=1 and
                    // EnabledMark=1 in Client_CustomerMain. It also requires recent activity:
                    // state 3 with CompleteDate after the cutoff, EnabledDate after it, or an
                    // enabled order not in state 3 whose ModifyDate, or CreateDate when that is
                    // NULL, is after it. The cutoff counts back from GETDATE() on the database
                    // server.
                    if (jsonData["StoreMark"].IsNotEmpty() && jsonData["StoreMark"].ToString() == "1")
                    {
                        // Without OperatingEnvironment the cutoff is two hours back.
                        if (jsonData["OperatingEnvironment"].IsEmpty())
                        {
                            strSql.Append(@" AND EXISTS (select 1 from [dbo].[Client_CustomerMain] a WITH(NOLOCK) where 1=1 and StoreMark=1 and a.EnabledMark=1 and a.CustomerId=t.CustomerId)
                                                  AND ((t.CompleteDate>DATEADD(hh,-2,GETDATE()) and t.OrderState=3  )
                                                   OR ( t.EnabledDate> DATEADD(hh,-2,GETDATE()) ) 
                                                   OR (t.OrderState!=3  and t.EnabledMark=1 and  ISNULL(ModifyDate,CreateDate)>DATEADD(hh,-2,GETDATE()) )) ");
                        }
                        else
                        {
                            // "LongTerm" moves the cutoff to one day back.
                            if (jsonData["OperatingEnvironment"].ToString() == "LongTerm")
                            {
                                strSql.Append(@"  AND EXISTS (select 1 from [dbo].[Client_CustomerMain] a WITH(NOLOCK) where 1=1 and a.StoreMark=1 and a.EnabledMark=1 and a.CustomerId=t.CustomerId)
                                            AND ((t.CompleteDate>DATEADD(DAY,-1,GETDATE()) and t.OrderState=3  )
                                             OR ( t.EnabledDate> DATEADD(DAY,-1,GETDATE()) ) 
                                             OR (t.OrderState!=3  and t.EnabledMark=1 and  ISNULL(ModifyDate,CreateDate)>DATEADD(DAY,-1,GETDATE()) )) ");
                            }
                            else
                            {
                                // Any other OperatingEnvironment value uses a thirty-minute
                                // cutoff. It adds a fourth branch for ExpressState 2 with an
                                // ExpressDate inside that window.
                                strSql.Append(
                                    @" AND EXISTS (select 1 from [dbo].[Client_CustomerMain] a WITH(NOLOCK) where 1=1 and a.StoreMark=1 and a.EnabledMark=1 and a.CustomerId=t.CustomerId)
                                                   AND ((t.CompleteDate>DATEADD(MINUTE,-30,GETDATE()) and t.OrderState=3  )
	                                                OR ( t.EnabledDate> DATEADD(MINUTE,-30,GETDATE()) ) 
	                                                OR ( t.OrderState!=3  and t.EnabledMark=1 and ISNULL(ModifyDate,CreateDate)>DATEADD(MINUTE,-30,GETDATE()) )
                                                    OR ( t.ExpressState=2 and t.ExpressDate> DATEADD(MINUTE,-30,GETDATE()) ) 
                                                ) ");
                            }
                        }
                    }
                    if (jsonData["OrderId"].IsNotEmpty())
                    {
                        string OrderId = jsonData["OrderId"].ToString();
                        strSql.Append(" and t.OrderId =@OrderId ");
                        dynamicParameters.Add("@OrderId", OrderId);
                    }

                    if (jsonData["OrderIds"].IsNotEmpty())
                    {
                        List<string> OrderIds = jsonData["OrderIds"].ToString().Split(',').ToList();
                        strSql.Append(" and t.OrderId in (" + AddListParameters(dynamicParameters, "OrderIds", OrderIds) + ") ");
                    }

                    // OrderNos matches on order number through parameters @OrderNos0, @OrderNos1
                    // and so on. It can combine with OrderId and OrderIds, each adding its own
                    // AND.
                    if (jsonData["OrderNos"].IsNotEmpty())
                    {
                        List<string> OrderNos = jsonData["OrderNos"].ToString().Split(',').ToList();
                        strSql.Append(" and t.OrderNo in (" + AddListParameters(dynamicParameters, "OrderNos", OrderNos) + ") ");
                    }
                }
                if (pagination.IsEmpty())
                {
                    // Both branches read from ZJBaseDbRead, unlike the Store_ClientOrder readers
                    // above.
                    return this.BaseRepository("ZJBaseDbRead").FindList<ClientOrderEntity>(strSql.ToString(), dynamicParameters);
                }
                else
                {
                    return this.BaseRepository("ZJBaseDbRead").FindList<ClientOrderEntity>(strSql.ToString(), dynamicParameters, pagination);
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
        /// 获取门店订单详情列表
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<ClientOrderEntryEntity> GetClientOrderEntryEntityList(string queryJson, Pagination pagination)
        {
            // Reads all columns of Client_OrderEntry from ZJBaseDbRead, filtered by CustomerId,
            // OrderId and OrderIds in the same way as the order readers. An empty queryJson
            // returns every row, paged if pagination is given.
            try
            {
                StringBuilder strSql = new StringBuilder();
                DynamicParameters dynamicParameters = new DynamicParameters();
                strSql.Append(" SELECT  * FROM Client_OrderEntry t WITH(NOLOCK)  where 1=1   ");
                if (queryJson.IsNotEmpty())
                {
                    var jsonData = queryJson.ToJObject();
                    if (jsonData["CustomerId"].IsNotEmpty())
                    {
                        strSql.Append(" AND t.CustomerId=@CustomerId ");
                        dynamicParameters.Add("@CustomerId", jsonData["CustomerId"].ToString());
                    }

                    if (jsonData["OrderId"].IsNotEmpty())
                    {
                        string OrderId = jsonData["OrderId"].ToString();
                        strSql.Append(" and t.OrderId =@OrderId ");
                        dynamicParameters.Add("@OrderId", OrderId);
                    }

                    if (jsonData["OrderIds"].IsNotEmpty())
                    {
                        List<string> OrderIds = jsonData["OrderIds"].ToString().Split(',').ToList();
                        strSql.Append(" and t.OrderId in (" + AddListParameters(dynamicParameters, "OrderIds", OrderIds) + ") ");
                    }
                }

                if (pagination.IsEmpty())
                {
                    return this.BaseRepository("ZJBaseDbRead").FindList<ClientOrderEntryEntity>(strSql.ToString(), dynamicParameters);
                }
                else
                {
                    return this.BaseRepository("ZJBaseDbRead").FindList<ClientOrderEntryEntity>(strSql.ToString(), dynamicParameters, pagination);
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
        /// Upserts a batch of store orders and entries into Store_ClientOrder and
        /// Store_ClientOrderEntry. Nothing happens, not even the Toc updates, unless both
        /// clientOrders and clientOrderEntries are non-empty. Existing ids are read through db
        /// outside any transaction, and all writes then run in a separate transaction, tranDb.
        /// </summary>
        public void SaveBatchStoreOrder(List<ClientOrderEntity> clientOrders, List<ClientOrderEntryEntity> clientOrderEntries, List<ClientOrderTocEntity> clientOrderTocs = null)
        {
            IRepository db = new RepositoryFactory().BaseRepository("WSDataLink");

            try
            {
                if (clientOrderEntries.IsNotEmptyList() && clientOrders.IsNotEmptyList())
                {
                    var ids = clientOrders.Select(t => t.OrderId).ToList();
                    // Finds which incoming order ids are already stored. The IN list text comes
                    // from Str.GetWhereIds and is written into the SQL, not bound.
                    List<string> queryOrderIds = db.FindList<ClientOrderEntity>(" SELECT * FROM dbo.Store_ClientOrder t(NOLOCK) WHERE 1=1 AND t.OrderId IN (" + Str.GetWhereIds(ids) + ") ").Select(t => t.OrderId).ToList();
                    List<string> recordOrderIds = clientOrders.Select(t => t.OrderId).ToList();

                    // Example: with incoming orders A and B and only B stored, addOrderIds is [A]
                    // and updateOrderIds is [B]. Except and Intersect drop duplicate ids, but the
                    // Where filters below keep every incoming order whose id matches, so an id
                    // sent twice yields two entities.
                    List<string> addOrderIds = recordOrderIds.Except(queryOrderIds).ToList();
                    List<string> updateOrderIds = queryOrderIds.Intersect(recordOrderIds).ToList();

                    List<ClientOrderEntity> addOrders = clientOrders.Where(t => addOrderIds.Contains(t.OrderId)).ToList();
                    List<ClientOrderEntity> updateOrders = clientOrders.Where(t => updateOrderIds.Contains(t.OrderId)).ToList();



                    // Stored entries are looked up only by the incoming orders' ids, so entries of
                    // other orders are never marked deleted.
                    List<string> queryOrderEntryIds = db.FindList<ClientOrderEntryEntity>(" SELECT * FROM dbo.Store_ClientOrderEntry t(NOLOCK) WHERE 1=1 AND t.OrderId IN (" + Str.GetWhereIds(ids) + ") ").Select(t => t.OrderEntryId).ToList();
                    List<string> recordOrderEntryIds = clientOrderEntries.Select(t => t.OrderEntryId).ToList();

                    // Example: if the orders hold stored entries e1 and e2 and the incoming
                    // entries are e2 and e3, then e1 is deleted, e3 added and e2 updated. An
                    // incoming entry counts as new whenever its id is unknown, even if its OrderId
                    // is not among the incoming orders.
                    List<string> deleteOrderEntryIds = queryOrderEntryIds.Except(recordOrderEntryIds).ToList();
                    List<string> addOrderEntryIds = recordOrderEntryIds.Except(queryOrderEntryIds).ToList();
                    List<string> updateOrderEntryIds = queryOrderEntryIds.Intersect(recordOrderEntryIds).ToList();

                    List<ClientOrderEntryEntity> addOrderEntries = clientOrderEntries.Where(t => addOrderEntryIds.Contains(t.OrderEntryId)).ToList();
                    List<ClientOrderEntryEntity> updateOrderEntries = clientOrderEntries.Where(t => updateOrderEntryIds.Contains(t.OrderEntryId)).ToList();


                    // New repository with its own transaction; the reads above did not run inside
                    // it.
                    IRepository tranDb = new RepositoryFactory().BaseRepository("WSDataLink").BeginTrans();
                    try
                    {
                        // Steps run in a fixed order: insert new orders and call SaveChanges,
                        // update existing orders, soft-delete missing entries, insert new entries,
                        // update kept entries, then update every given Toc order. A failure at any
                        // step rolls back all of them.
                        if (addOrders.IsNotEmptyList())
                        {
                            tranDb.Insert(addOrders);

                            tranDb.SaveChanges();
                        }

                        if (updateOrders.IsNotEmptyList())
                        {
                            tranDb.Update(updateOrders);
                        }


                        if (deleteOrderEntryIds.IsNotEmptyList())
                        {
                            // Missing entries are not removed but get DeleteMark=1 and
                            // EnabledMark=0, so readers that test those marks stop seeing them.
                            tranDb.ExecuteBySql(" update t set DeleteMark=1,EnabledMark=0 FROM Store_ClientOrderEntry t  WHERE 1=1  and OrderEntryId in (" + Str.GetWhereIds(deleteOrderEntryIds) + ") ");
                        }

                        if (addOrderEntries.IsNotEmptyList())
                        {
                            tranDb.Insert(addOrderEntries.ToList());
                        }

                        if (updateOrderEntries.IsNotEmptyList())
                        {
                            tranDb.Update(updateOrderEntries);
                        }

                        if (clientOrderTocs.IsNotEmptyList())
                        {
                            // Toc orders are updated as given, with no existence check.
                            tranDb.Update(clientOrderTocs);
                        }

                        tranDb.Commit();
                    }
                    catch (Exception ex)
                    {
                        // The inner catch rolls back, logs under "SaveBatchStoreOrder" and
                        // rethrows. The outer catch then logs the same message again before
                        // wrapping, so one failure writes two log lines.
                        tranDb.Rollback();
                        Utils.Info("SaveBatchStoreOrder", ex.Message);
                        throw ex;
                    }
                }
            }
            catch (Exception ex)
            {
                Utils.Info("SaveBatchStoreOrder", ex.Message);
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
        /// Runs exactly the same steps as SaveBatchStoreOrder, including its "SaveBatchStoreOrder"
        /// log tag, so the logs do not tell the two apart. A change to the upsert rules has to be
        /// made in both methods.
        /// </summary>
        public void BatchStoreOrderSynch(List<ClientOrderEntity> clientOrders, List<ClientOrderEntryEntity> clientOrderEntries, List<ClientOrderTocEntity> clientOrderTocs = null)
        {
            IRepository db = new RepositoryFactory().BaseRepository("WSDataLink");

            try
            {
                if (clientOrderEntries.IsNotEmptyList() && clientOrders.IsNotEmptyList())
                {
                    var ids = clientOrders.Select(t => t.OrderId).ToList();
                    List<string> queryOrderIds = db.FindList<ClientOrderEntity>(" SELECT * FROM dbo.Store_ClientOrder t(NOLOCK) WHERE 1=1 AND t.OrderId IN (" + Str.GetWhereIds(ids) + ") ").Select(t => t.OrderId).ToList();
                    List<string> recordOrderIds = clientOrders.Select(t => t.OrderId).ToList();

                    List<string> addOrderIds = recordOrderIds.Except(queryOrderIds).ToList();
                    List<string> updateOrderIds = queryOrderIds.Intersect(recordOrderIds).ToList();

                    List<ClientOrderEntity> addOrders = clientOrders.Where(t => addOrderIds.Contains(t.OrderId)).ToList();
                    List<ClientOrderEntity> updateOrders = clientOrders.Where(t => updateOrderIds.Contains(t.OrderId)).ToList();



                    List<string> queryOrderEntryIds = db.FindList<ClientOrderEntryEntity>(" SELECT * FROM dbo.Store_ClientOrderEntry t(NOLOCK) WHERE 1=1 AND t.OrderId IN (" + Str.GetWhereIds(ids) + ") ").Select(t => t.OrderEntryId).ToList();
                    List<string> recordOrderEntryIds = clientOrderEntries.Select(t => t.OrderEntryId).ToList();

                    List<string> deleteOrderEntryIds = queryOrderEntryIds.Except(recordOrderEntryIds).ToList();
                    List<string> addOrderEntryIds = recordOrderEntryIds.Except(queryOrderEntryIds).ToList();
                    List<string> updateOrderEntryIds = queryOrderEntryIds.Intersect(recordOrderEntryIds).ToList();

                    List<ClientOrderEntryEntity> addOrderEntries = clientOrderEntries.Where(t => addOrderEntryIds.Contains(t.OrderEntryId)).ToList();
                    List<ClientOrderEntryEntity> updateOrderEntries = clientOrderEntries.Where(t => updateOrderEntryIds.Contains(t.OrderEntryId)).ToList();


                    IRepository tranDb = new RepositoryFactory().BaseRepository("WSDataLink").BeginTrans();
                    try
                    {
                        if (addOrders.IsNotEmptyList())
                        {
                            tranDb.Insert(addOrders);

                            tranDb.SaveChanges();
                        }

                        if (updateOrders.IsNotEmptyList())
                        {
                            tranDb.Update(updateOrders);
                        }


                        if (deleteOrderEntryIds.IsNotEmptyList())
                        {
                            tranDb.ExecuteBySql(" update t set DeleteMark=1,EnabledMark=0 FROM Store_ClientOrderEntry t  WHERE 1=1  and OrderEntryId in (" + Str.GetWhereIds(deleteOrderEntryIds) + ") ");
                        }

                        if (addOrderEntries.IsNotEmptyList())
                        {
                            tranDb.Insert(addOrderEntries.ToList());
                        }

                        if (updateOrderEntries.IsNotEmptyList())
                        {
                            tranDb.Update(updateOrderEntries);
                        }

                        if (clientOrderTocs.IsNotEmptyList())
                        {
                            tranDb.Update(clientOrderTocs);
                        }

                        tranDb.Commit();
                    }
                    catch (Exception ex)
                    {
                        tranDb.Rollback();
                        Utils.Info("SaveBatchStoreOrder", ex.Message);
                        throw ex;
                    }
                }
            }
            catch (Exception ex)
            {
                Utils.Info("SaveBatchStoreOrder", ex.Message);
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
        /// Reads all columns of Store_ClientOrder with optional CustomerId, order-number and
        /// ShopOrderId filters. The JSON key PdradeViorderNo is compared against t.OrderNo. The
        /// ShopOrderId link uses Store_ClientOrderToc.PdradeViorderNo, which TrunShopOrderTask
        /// writes.
        /// </summary>
        public IEnumerable<ClientOrderEntity> GetEntitiesByQuery(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                DynamicParameters dynamicParameters = new DynamicParameters();
                strSql.Append(" SELECT * FROM Store_ClientOrder t WITH(NOLOCK) where 1=1 ");

                if (queryJson.IsNotEmpty())
                {
                    var jsonData = queryJson.ToJObject();

                    if (jsonData["CustomerId"].IsNotEmpty())
                    {
                        strSql.Append(" and t.CustomerId =@CustomerId ");
                        dynamicParameters.Add("@CustomerId", jsonData["CustomerId"].ToString());
                    }

                    if (jsonData["PdradeViorderNo"].IsNotEmpty())
                    {
                        string PdradeViorderNo = jsonData["PdradeViorderNo"].ToString();
                        strSql.Append(" and t.OrderNo =@PdradeViorderNo ");
                        dynamicParameters.Add("@PdradeViorderNo", PdradeViorderNo);
                    }

                    if (jsonData["ShopOrderId"].IsNotEmpty())
                    {
                        string ShopOrderId = jsonData["ShopOrderId"].ToString();
                        // Matches the store order to a temporary order by id. The link is the
                        // temporary order's PdradeViorderNo equalling this order's OrderNo.
                        strSql.Append(" AND EXISTS( SELECT 1 FROM Store_ClientOrderToc a WITH(NOLOCK) WHERE  1=1 AND a.PdradeViorderNo=t.OrderNo AND a.orderid=@ShopOrderId) ");
                        dynamicParameters.Add("@ShopOrderId", ShopOrderId);
                    }

                }

                return this.BaseRepository("WSDataLink").FindList<ClientOrderEntity>(strSql.ToString(), dynamicParameters);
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
        /// 云店订单数据同步任务
        /// </summary>
        /// <param name="periodDate">开始时间</param>
        /// <param name="queryJson">条件</param>
        /// <returns></returns>
        public int TrunStoreOrderTask(string periodDate = "", string queryJson = "")
        {
            try
            {
                // When periodDate is empty, one is computed from the current time by
                // Extensions.ToPeriodDate. The same value bounds the turn rows and the order
                // CreateDate in the query.
                if (periodDate.IsEmpty())
                {
                    periodDate = Obmevex.Util.Extensions.ToPeriodDate(DateTime.Now, 5, -10);
                }
                StringBuilder strSql = new StringBuilder();
                DynamicParameters dynamicParameters = new DynamicParameters();
                // Produces one row per order and shop-order pair. b links a Client_Order to its
                // shop order, b1 counts all turn rows of the order since the period as MergeCnt,
                // and c supplies the shop order number, limited to shop orders created in the last
                // 24 hours. Only orders of enabled store customers count. An order with turn rows
                // to two different shop orders gives two rows, each with MergeCnt 2.
                strSql.Append(
                    @"  SELECT  b.OrderShopId, c.OrderNo ShopOrderNo,t.OrderId,t.OrderNo,b1.MergeCnt,GETDATE() CreateDate  FROM 
			                             dbo.Client_Order t WITH(NOLOCK) 
							 INNER JOIN Client_Order_Turn b WITH(NOLOCK)  ON b.OrderId= t.OrderId AND  b.CreateDate >@PeriodDate
							 INNER JOIN (SELECT OrderId,COUNT(1) mergeCnt FROM	dbo.Client_Order_Turn  a WITH(NOLOCK) WHERE 1=1 AND  a.CreateDate >@PeriodDate   GROUP BY a.OrderId) b1 ON b1.OrderId= t.OrderId
							 INNER JOIN dbo.Client_Order_Shop c WITH(NOLOCK) ON c.OrderId=b.OrderShopId AND  c.CreateDate >DATEADD(hh,-24,GETDATE())
							 WHERE 1=1
							 AND EXISTS (select 1 from [dbo].[Client_CustomerMain] a WITH(NOLOCK) where 1=1 and a.StoreMark=1 and a.EnabledMark=1 and a.CustomerId=t.CustomerId )
								AND t.CreateDate>@PeriodDate 
							 GROUP BY  t.OrderId,
                                       t.OrderNo ,
                                       b.OrderShopId ,
                                       c.OrderId ,
                                       c.OrderNo ,
                                       b1.MergeCnt  ");
                dynamicParameters.Add("@PeriodDate", periodDate);
                // The read uses ZJBaseDbRead while the copy goes to WSDataLink, so source and
                // destination can be different databases.
                DataTable dt = this.BaseRepository("ZJBaseDbRead").FindTable(strSql.ToString(), dynamicParameters);
                // Without ColumnMappings, SqlBulkCopy matches columns by position. The SELECT
                // order OrderShopId, ShopOrderNo, OrderId, OrderNo, MergeCnt, CreateDate must
                // therefore follow Store_OrderTurn_Log's column order. Only the connection string
                // is taken from the repository, and SqlBulkCopy opens its own connection.
                using (SqlBulkCopy bulkCopy = new SqlBulkCopy(this.BaseRepository("WSDataLink").getDbConnection().ConnectionString))
                {
                    bulkCopy.DestinationTableName = "Store_OrderTurn_Log";
                    bulkCopy.WriteToServer(dt);
                }
                // Returns 1 on success, even when no rows were copied; failures throw instead.
                return 1;
            }
            catch (Exception ex)
            {
                // The log line records the period value used, so a failed run can be repeated with
                // the same periodDate.
                Utils.Info("TrunStoreOrderTask", "云店订单数据同步任务 失败，同步时间：" + periodDate + "；" + ex.Message);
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
        /// 云店差异订单平台订单号同步任务
        /// </summary>
        /// <param name="periodDate">检索时间</param>
        /// <param name="queryJson">条件</param>
        /// <returns></returns>
        public int TrunPlatOrderTask(string periodDate = "", string queryJson = "")
        {
            try
            {
                if (periodDate.IsEmpty())
                {
                    periodDate = Obmevex.Util.Extensions.ToPeriodDate(DateTime.Now, 5, -10);
                }
                StringBuilder strSql = new StringBuilder();
                DynamicParameters dynamicParameters = new DynamicParameters();
                // Copies ShopOrderNo from Store_OrderTurn_Log, as written by TrunStoreOrderTask,
                // onto Store_ClientOrder. It uses only log rows after the period with MergeCnt 1,
                // that is, orders tied to exactly one turn row; orders with more turn rows keep
                // their value. ISNULL makes a NULL ShopOrderNo compare as '' so it gets filled,
                // while rows already equal are skipped.
                strSql.Append(
                    @" UPDATE a SET a.ShopOrderNo=b.ShopOrderNo
                        FROM dbo.Store_ClientOrder  a 
                        INNER JOIN (SELECT DISTINCT OrderShopId, ShopOrderNo, OrderNo, OrderId FROM Store_OrderTurn_Log b WITH(NOLOCK) WHERE 1=1  AND b.CreateDate>@PeriodDate AND  MergeCnt=1   ) b ON b.OrderId=a.OrderId
                        WHERE 1=1  AND b.ShopOrderNo!=ISNULL(a.ShopOrderNo,''); ");
                dynamicParameters.Add("@PeriodDate", periodDate);

                // The number of affected rows is not used; the method returns 1 whenever the
                // statement runs without error.
                this.BaseRepository("WSDataLink").ExecuteBySql(strSql.ToString(), dynamicParameters);
                return 1;
            }
            catch (Exception ex)
            {
                Utils.Info("TrunPlatOrderTask", "平台差异订单同步任务 失败，同步时间：" + periodDate + "；" + ex.Message);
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
        /// 云店差异订单平台订单号同步任务
        /// </summary>
        /// <param name="periodDate">检索时间</param>
        /// <param name="queryJson">条件</param>
        /// <returns></returns>
        public int TrunShopOrderTask(string periodDate = "", string queryJson = "")
        {
            try
            {
                if (periodDate.IsEmpty())
                {
                    periodDate = Obmevex.Util.Extensions.ToPeriodDate(DateTime.Now, 5, -10);
                }
                StringBuilder strSql = new StringBuilder();
                DynamicParameters dynamicParameters = new DynamicParameters();
                // Writes the log's OrderNo into Store_ClientOrderToc.PdradeViorderNo, joining the
                // log's OrderShopId to the Toc row's OrderId. Unlike TrunPlatOrderTask there is no
                // MergeCnt filter. If the log holds several OrderNo values for one OrderShopId,
                // SQL Server applies one of them with no defined choice. Rows already equal are
                // skipped, with NULL compared as ''.
                strSql.Append(
                    @" UPDATE a SET a.PdradeViorderNo=b.OrderNo 
                        FROM dbo.Store_ClientOrderToc  a 
                        INNER JOIN (SELECT DISTINCT OrderShopId, ShopOrderNo, OrderNo, OrderId FROM Store_OrderTurn_Log b with(nolock) WHERE 1=1  AND b.CreateDate>@PeriodDate  ) b ON b.OrderShopId=a.OrderId
                        WHERE 1=1  AND b.OrderNo!=ISNULL(a.PdradeViorderNo,'')  ");
                dynamicParameters.Add("@PeriodDate", periodDate);

                // Returns 1 regardless of how many rows changed. Unlike the two tasks above, a
                // failure here is not logged before it is wrapped.
                this.BaseRepository("WSDataLink").ExecuteBySql(strSql.ToString(), dynamicParameters); return 1;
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
