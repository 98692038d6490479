/*
 * Reads and writes payment-log rows in Store_ConsumerPayLog through the repository named
 * WSDataLink, building SQL text in a StringBuilder and passing user values as Dapper parameters.
 * The constructor fills one shared column list that GetList and GetPageList splice after SELECT,
 * while GetPayLogPageList writes its own column list because it joins the order table and ranks
 * rows. SaveEntity lets the entity set its own key before writing: an existing key goes to Update,
 * a missing one to Insert after Create. Each method rethrows ExceptionEx unchanged and converts
 * any other exception through ExceptionEx.ThrowServiceException.
 */
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Dapper;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class StoreConsumerPayLogService : RepositoryFactory
    {
        /// <summary>
        /// Holds the Store_ConsumerPayLog columns under alias t, so any query splicing it in must
        /// alias the table as t; it is set only in the constructor and only read afterwards.
        /// </summary>
        private string fieldSql;

        public StoreConsumerPayLogService()
        {
            fieldSql = @"
                t.PayLogId,
                t.PayLogNo,
                t.CustomerId,
                t.OrderId,
                t.OrderNo,
                t.Description,
                t.Amount,
                t.Attach,
                t.TradeMode,
                t.TradeDate,
                t.TransactionId,
                t.TradeType,
                t.TradeState,
                t.TradeStateDesc,
                t.BankType,
                t.TimeExpire,
                t.SuccessTime,
                t.PayAmount,
                t.PayeClientIp,
                t.DeviceId,
                t.Remark,
                t.PayMark,
                t.EnabledMark,
                t.CreateDate
            ";
        }


        public IEnumerable<ConsumerPayLogEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                DynamicParameters dynamicParameters = new DynamicParameters();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // The where 1=1 lets every later filter begin with and, whether or not an earlier
                // one was added.
                strSql.Append(" FROM Store_ConsumerPayLog t where 1=1");

                // 添加查询条件
                if (!queryJson.IsEmpty())
                {
                    // 转为 JObject 类方便操作
                    var queryParam = queryJson.ToJObject();
                    // The OrderId and OrderNo filters are independent and combine with AND; with
                    // both missing, or with an empty queryJson, every row of the table comes back,
                    // in no set order.
                    if (!queryParam["OrderId"].IsEmpty())
                    {
                        strSql.Append(" and t.OrderId=@OrderId ");
                        dynamicParameters.Add("@OrderId", queryParam["OrderId"].ToString());
                    }

                    if (!queryParam["OrderNo"].IsEmpty())
                    {
                        strSql.Append(" and t.OrderNo=@OrderNo ");
                        dynamicParameters.Add("@OrderNo", queryParam["OrderNo"].ToString());
                    }
                }
                return this.BaseRepository("WSDataLink").FindList<ConsumerPayLogEntity>(strSql.ToString(), dynamicParameters);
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

        public IEnumerable<object> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                DynamicParameters dynamicParameters = new DynamicParameters();
                strSql.Append("SELECT c.NickName,");
                strSql.Append(fieldSql);
                // The LEFT JOIN keeps payment logs whose CustomerId matches no Client_ConsumerMain
                // row; for them NickName is null.
                strSql.Append(" FROM Store_ConsumerPayLog t LEFT JOIN Client_ConsumerMain c ON t.CustomerId = c.ConsumerMainId where 1=1");
                // 添加查询条件
                if (!queryJson.IsEmpty())
                {
                    // 转为 JObject 类方便操作
                    var queryParam = queryJson.ToJObject();
                    if (!queryParam["keyword"].IsEmpty())
                    {
                        strSql.Append(" and (t.PayLogNo like @keyword ");
                        strSql.Append(" or t.OrderNo like @keyword )");
                        // The keyword is wrapped in % on both sides, so for keyword 123 any
                        // PayLogNo or OrderNo containing 123 anywhere matches.
                        dynamicParameters.Add("@keyword", "%" + queryParam["keyword"].ToString() + "%");
                    }
                    if (!queryParam["isPayStatus"].IsEmpty())
                    {

                        // A value of 2 selects rows with PayMark 2; any other non-empty value
                        // selects the rest, including rows whose PayMark is null, which a plain !=
                        // comparison alone would drop in SQL.
                        if (queryParam["isPayStatus"].ToString() == "2")
                        {
                            // This text is only reached when the value equals 2, so the literal
                            // written into the SQL is always '2'.
                            strSql.Append(" and t.PayMark = '" + queryParam["isPayStatus"].ToString() + "' ");
                            // The SuccessTime range is applied only together with PayMark 2 and
                            // only when both startTime and endTime are given; both ends are
                            // inclusive and the bounds are bound as strings.
                            if (queryParam["isPayStatus"].ToString() == "2" && !queryParam["startTime"].IsEmpty() && !queryParam["endTime"].IsEmpty())
                            {
                                strSql.Append(" and (t.SuccessTime <= @endTime ");
                                strSql.Append(" and t.SuccessTime >= @startTime) ");
                                dynamicParameters.Add("@endTime", queryParam["endTime"].ToString());
                                dynamicParameters.Add("@startTime", queryParam["startTime"].ToString());
                            }
                        }
                        else
                        {
                            strSql.Append(" and (t.PayMark != '2' or t.PayMark is null) ");
                        }
                    }
                }
                // Paging is left to FindList with the pagination object; no order by is added
                // here.
                return this.BaseRepository("WSDataLink").FindList<object>(strSql.ToString(), dynamicParameters, pagination);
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
        /// 获取支付日志分页列表
        /// </summary>
        /// <param name="data">客户ID</param>
        /// <param name="pagination">分页条件</param>
        /// <returns></returns>
        public IEnumerable<ResOrderPayLogModel> GetPayLogPageList(ReqPlusOrderList data, Pagination pagination)
        {
            // Returns each order's latest enabled payment record joined with its enabled order
            // (its disabled order for the cancelled state), optionally paged.
            try
            {
                StringBuilder strSql = new StringBuilder();
                DynamicParameters dynamicParameters = new DynamicParameters();
                strSql.Append(@" SELECT t.PayLogId,t.PayLogNo,t.CustomerId,t.OrderId,t.OrderNo,t.Amount,t.PayAmount,t.PayMark,t.EnabledMark
                    ,a.PaymentState,a.PaymentMode,a.PaymentDate,a.PaymentNo,a.CreateDate
                    ,ROW_NUMBER() OVER(PARTITION BY t.OrderNo ORDER BY t.CreateDate DESC )  rw
                    FROM Store_ConsumerPayLog t WITH(NOLOCK) 
                    INNER JOIN dbo.Store_ClientOrderToc a WITH(NOLOCK) ON a.OrderId=t.OrderId 
                    WHERE 1=1 AND t.EnabledMark=1 ");
                // Added for every OrderState value except 4, even when no state filter follows, so
                // a request without a state still sees only enabled orders.
                if (data.OrderSearch.OrderState != 4)
                {
                    strSql.Append(" AND a.EnabledMark=1 ");
                }
                // The customer filter applies to the payment log's CustomerId, not to the order's.
                if (data.CustomerId.IsNotEmpty())//客户ID
                {
                    strSql.Append(" and t.CustomerId = @CustomerId ");
                    dynamicParameters.Add("@CustomerId", data.CustomerId);
                }
                if (data.OrderSearch.CreateDateStart.IsNotEmpty() && data.OrderSearch.CreateDateEnd.IsNotEmpty())//日期筛选
                {
                    // Both bounds are exclusive, and the range is applied only when start and end
                    // are both given; with only one of them no date filter is added.
                    strSql.Append(@" and t.CreateDate>@CreateDateStart AND t.CreateDate<@CreateDateEnd ");
                    dynamicParameters.Add("@CreateDateStart", data.OrderSearch.CreateDateStart);
                    dynamicParameters.Add("@CreateDateEnd", data.OrderSearch.CreateDateEnd);
                }
                // A PayMark of zero or less means no payment-state filter.
                if (data.OrderSearch.PayMark > 0)
                {
                    strSql.Append(@" and t.PayMark=@PayMark ");
                    dynamicParameters.Add("@PayMark", data.OrderSearch.PayMark);
                }
                if (data.OrderSearch.OrderState.IsNotEmpty())//订单状态
                {
                    if (data.OrderSearch.OrderState == 4)//已取消
                    {
                        // For this state the inner WHERE does not require a.EnabledMark=1,
                        // so cancelled (disabled) orders are selected here.
                        strSql.Append(" and a.OrderState=@OrderState and (a.EnabledMark=0 )");
                        dynamicParameters.Add("@OrderState", data.OrderSearch.OrderState);
                    }
                    else
                    {
                        // Paired with the a.EnabledMark=1 clause added above, so any state other
                        // than 4 matches only enabled orders.
                        strSql.Append(" and a.OrderState=@OrderState  ");
                        dynamicParameters.Add("@OrderState", data.OrderSearch.OrderState);
                    }
                }
                if (data.OrderSearch.SearchString.IsNotEmpty())
                {
                    strSql.Append(@" AND ( t.PayLogNo like @SearchString or t.OrderNo like @searchString )");
                    // The search text is wrapped in % on both sides and matched against both the
                    // payment log number and the order number.
                    dynamicParameters.Add("@searchString", "%" + data.OrderSearch.SearchString + "%");
                }
                StringBuilder strSqlPage = new StringBuilder();
                if (strSql.IsNotEmpty())
                {
                    // The ranking runs inside this wrapper after all filters, so rw=1 is the
                    // newest log among rows that passed them: for an order with logs created at
                    // 10:00 and 11:00 the 11:00 log is kept, but if the date filter excludes 11:00
                    // the 10:00 log becomes rw 1 and is returned.
                    strSqlPage.Append(" SELECT * FROM ( ");
                    strSqlPage.Append(strSql);
                    strSqlPage.Append(" ) t WHERE 1=1 AND t.rw=1  ");
                }
                if (pagination.IsEmpty())
                {
                    // The outer CreateDate is the order's a.CreateDate, the only CreateDate column
                    // the inner select exposes, so the full list is sorted by order creation time,
                    // newest first.
                    strSqlPage.Append(" order by CreateDate desc ");
                    return this.BaseRepository("WSDataLink").FindList<ResOrderPayLogModel>(strSqlPage.ToString(),dynamicParameters); 
                }
                else
                {
                    // With pagination, ordering and page limits are left to FindList.
                    return this.BaseRepository("WSDataLink").FindList<ResOrderPayLogModel>(strSqlPage.ToString(), dynamicParameters,pagination);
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

        public ConsumerPayLogEntity GetEntity(string keyValue)
        {
            try
            {
                // Single-row lookup by key value through the repository rather than built SQL, so
                // none of the list filters apply.
                return this.BaseRepository("WSDataLink").FindEntity<ConsumerPayLogEntity>(keyValue);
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

        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Deletes by PayLogId equality; an id matching no row deletes nothing.
                this.BaseRepository("WSDataLink").Delete<ConsumerPayLogEntity>(t => t.PayLogId == keyValue);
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

        public void SaveEntity(string keyValue, ConsumerPayLogEntity entity)
        {
            try
            {
                // A null or empty keyValue means a new record; any other value is written onto the
                // entity by Modify, overriding whatever PayLogId it carried, before Update.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    entity.Modify(keyValue);
                    this.BaseRepository("WSDataLink").Update<ConsumerPayLogEntity>(entity);
                }
                else
                {
                    // Create assigns a fresh GUID PayLogId, the current local time as CreateDate
                    // and EnabledMark 1, replacing any values the caller set.
                    entity.Create();
                    this.BaseRepository("WSDataLink").Insert<ConsumerPayLogEntity>(entity);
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
    }
}
