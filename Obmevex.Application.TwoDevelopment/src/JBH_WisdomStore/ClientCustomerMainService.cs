/*
 * Reads, writes and summarizes customer records in Client_CustomerMain and the order, clerk,
 * machine and Plus-membership tables around them. It gets each repository by connection name from
 * the inherited RepositoryFactory. Most query methods build SQL text in a StringBuilder that
 * starts at 'where 1=1', append one ' and …' clause for each non-empty key in the queryJson
 * object, and pass the matching values in a Dapper DynamicParameters bag. Three statistics methods
 * also narrow results by the current user's promoter relation, and three methods splice a clause
 * list into an @placeholder inside the SQL by text replacement before running it. Writes go
 * straight through the repository or run in a transaction from BeginTrans ended by Commit or
 * Rollback, and the Archive methods insert the previous day's summary rows into collection tables.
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
using System.Linq.Expressions;
using System.Text;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// The only instance state is the column list set in the constructor, so each call builds its
    /// own SQL text and its own parameter bag.
    /// </summary>
    public class ClientCustomerMainService : RepositoryFactory
    {
        #region 获取数据

        #region  获取数据-sql
        /// <summary>
        /// 字段参数
        /// </summary>
        private string fieldSql;
        /// <summary>
        /// 构造函数
        /// </summary>
        public ClientCustomerMainService()
        {
            // Column list shared by GetList, GetPageList and GetEntity. Every column is prefixed
            // with t., so any query using it must alias Client_CustomerMain as t. GetPageList
            // appends more columns after a comma, which relies on this list ending without a
            // trailing comma.
            fieldSql = @"
                t.CustomerId,
                t.CustomerIntId,
                t.EnCode,
                t.LoginName,
                t.LoginPassword,
                t.PassKey,
                t.UserName,
                t.Nickname,
                t.BrandManageId,
                t.BrandName,
                t.Avatar,
                t.Sex,
                t.Birthday,
                t.CustTypeId,
                t.CustLevelId,
                t.Province,
                t.City,
                t.County,
                t.Street,
                t.Address,
                t.Contact,
                t.Mobile,
                t.SMSMobile,
                t.Tel,
                t.Fax,
                t.QQ,
                t.Email,
                t.WechatId,
                t.SortCode,
                t.DeleteMark,
                t.EnabledMark,
                t.CheckMark,
                t.VirtualMark,
                t.PlusMark,
                t.SystemMark,
                t.SMSMark,
                t.RealUserMark,
                t.InformationMark,
                t.Description,
                t.Notes,
                t.Tags,
                t.GrandParentId,
                t.ParentId,
                t.ClassList,
                t.NewAccountMark,
                t.Attributes,
                t.ThirdPromotionId,
                t.CreateDate,
                t.CreateUserId,
                t.CreateUserName,
                t.ModifyDate,
                t.ModifyUserId,
                t.ModifyUserName,

                t.ClientCategory,
                t.SalesmanUserId,
                t.PaymentType,
                t.PaymentAmount,
                t.StartDate,
                t.ExpirationDate,
                t.ContractMark,
                t.ContractDate
            ";
        }
        #endregion

        #region  获取一般数据

        /// <summary>
        /// 本地获取列表
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<ClientCustomerMainEntity> GetList(string queryJson)
        {
            // Every try/catch in this class that ends in a rethrow follows the same rule: an
            // ExceptionEx is rethrown unchanged with a bare throw, which keeps its stack trace,
            // and any other exception is passed to ExceptionEx.ThrowServiceException and its
            // result is thrown instead.
            try
            {
                StringBuilder strSql = new StringBuilder();
                // The bag starts empty; each dp.Add below must use the same name as the @name
                // written into the SQL text, or the query fails for the missing parameter.
                var dp = new DynamicParameters(new { });
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // 'where 1=1' lets every later filter begin with ' and' whether or not an earlier
                // filter was added.
                strSql.Append(" FROM Client_CustomerMain t(nolock) where 1=1 ");

                // With an empty queryJson no filter is added and every customer row is returned.
                if (!queryJson.IsEmpty())
                {
                    //queryParam 解析
                    var queryParam = queryJson.ToJObject();

                    #region MyRegion
                    if (queryParam["LoginNames"].IsNotEmpty())
                    {
                        // LoginNames is a comma-separated string. For example "a,b" splits into
                        // two values, which Str.GetWhereIds turns into the IN list text; these
                        // values go into the SQL text itself, not into dp.
                        var listStr = queryParam["LoginNames"].ToString().Split(',').ToList();
                        strSql.Append(" and t.LoginName in (" + Str.GetWhereIds(listStr) + ") ");
                    }

                    if (queryParam["LoginName"].IsNotEmpty())
                    {
                        // Exact match on the login name, passed as a parameter.
                        dp.Add("LoginName", queryParam["LoginName"].ToString(), DbType.String);
                        strSql.Append(" and t.LoginName=@LoginName ");
                    }
                    if (!queryParam["EnabledMark"].IsEmpty())
                    {
                        dp.Add("EnabledMark", queryParam["EnabledMark"].ToString(), DbType.String);
                        strSql.Append(" and t.EnabledMark=@EnabledMark ");
                    }

                    if (!queryParam["EnCode"].IsEmpty())
                    {
                        // The unqualified EnCode and CustomerId resolve to t, because
                        // Client_CustomerMain is the only table in this query.
                        dp.Add("EnCode", queryParam["EnCode"].ToString(), DbType.String);
                        strSql.Append(" and EnCode=@EnCode");
                    }
                    if (!queryParam["CustomerId"].IsEmpty())
                    {
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString(), DbType.String);
                        strSql.Append(" and CustomerId=@CustomerId");
                    }

                    if (queryParam["CustomerIds"].IsNotEmpty())
                    {
                        // Same IN-list handling as LoginNames, but on the raw array from Split
                        // without converting it to a list.
                        var CustomerIds = queryParam["CustomerIds"].ToString().Split(',');
                        strSql.Append(" and CustomerId in (" + Str.GetWhereIds(CustomerIds) + ") ");
                    }

                    if (!queryParam["keyword"].IsEmpty())
                    {
                        string text = queryParam["keyword"].ToString();
                        // The keyword is wrapped on both sides, so "138" becomes "%138%" and
                        // matches anywhere in any of the five columns; a single parameter serves
                        // all five OR terms.
                        dp.Add("keyword", "%" + text + "%", DbType.String);
                        strSql.Append(" and (t.EnCode like @keyword or t.LoginName like @keyword or t.UserName like @keyword or t.Mobile like @keyword or t.SmsMobile like @keyword ) ");
                    }
                    // The key must be present and true. The clause then keeps only customers with
                    // a non-blank Province: ISNULL maps NULL to an empty string, so rows with
                    // either NULL or empty Province are dropped.
                    if (queryParam["IsNullArea"].IsNotEmpty() && (bool)queryParam["IsNullArea"])
                    {
                        strSql.Append(" and ISNULL(Province,'')!='' ");
                    }
                    #endregion
                }
                // Runs on the "WSDataLink" connection with the parameters collected in dp.
                return this.BaseRepository("WSDataLink").FindList<ClientCustomerMainEntity>(strSql.ToString(), dp);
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
        /// 获取基础统计数据
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<BIChartModel> GetMachineRunningStatus(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                // The filters are collected separately because they are spliced into the WITH part
                // of the query, not appended after it.
                StringBuilder strWhere = new StringBuilder();
                var dp = new DynamicParameters(new { });
                #region 开机台数
                // The CTE counts enabled machines against midnight at the start of today. With
                // today D, a machine last checked at D 08:15 counts as open, one at D-1 17:00
                // counts as closed, and one at exactly D 00:00 is in neither count because both
                // comparisons are strict. The outer query always returns two rows, each with the
                // count and a label built from it.
                strSql.Append(@" WITH tmpMachineMain AS (SELECT SUM(CASE WHEN  AutoCheckLastDate>CAST(CONVERT(DATE,getdate(),23) AS datetime) THEN 1 ELSE 0 END) OpenQty,SUM(CASE WHEN AutoCheckLastDate<CAST(CONVERT(DATE,getdate(),23) AS datetime) THEN 1 ELSE 0 END ) CloseQty FROM [ZJWS_WisdomSore].dbo.Store_MachineMain t WITH(NOLOCK) WHERE 1=1 AND t.EnabledMark=1 @strWhere)
                    SELECT Qty,QtyName FROM  
                    (SELECT ISNULL(OpenQty,0) Qty,'已开机'+CAST(OpenQty AS  NVARCHAR(10))+'台' QtyName FROM tmpMachineMain WHERE 1=1
                    UNION ALL
                    SELECT ISNULL(CloseQty,0) Qty,'未开机'+CAST(CloseQty AS  NVARCHAR(10))+'台' QtyName  FROM tmpMachineMain WHERE 1=1
                    ) t ");
                #region 增加门店管理权限
                var userInfo = LoginUserInfo.Get();
                ClientPromoterRelationBLL promoterRelationBLL = new ClientPromoterRelationBLL();
                // Looks up the first promoter relation row for the logged-in user; the rest of the
                // relation list is ignored.
                var relationInfo = promoterRelationBLL.GetList((new { UserId = userInfo.userId }.ToJson())).FirstOrDefault();
                // The store restriction needs all three: a relation row, a set OperatorType and a
                // set CustomerId. Without any one of them, all enabled machines are counted.
                if (relationInfo.IsNotEmpty() && !relationInfo.OperatorType.IsEmpty() && relationInfo.CustomerId.IsNotEmpty())
                {
                    var CustomerId = relationInfo.CustomerId;
                    // Only OperatorType 0 adds a restriction. It keeps a machine only when
                    // Store_CustomerMachineLink ties it to a store whose customer is enabled and
                    // either is the relation customer or has it as ParentId. Any other
                    // OperatorType counts every machine.
                    if (relationInfo.OperatorType == 0)
                    {
                        strWhere.Append($@" AND EXISTS ( SELECT 1 FROM Store_CustomerMachineLink a WITH(nolock)  
								  LEFT JOIN  Store_CustomerMain b WITH(nolock) on b.StoreCustomerId=a.StoreCustomerId
								  LEFT JOIN  dbo.Client_CustomerMain c WITH(NOLOCK) ON c.CustomerId=b.CustomerId
								  WHERE 1=1 AND c.EnabledMark=1 AND EXISTS (SELECT 1 FROM ZJWS_WisdomSore.dbo.Client_CustomerMain a1 with(nolock) WHERE  1=1 AND (c.ParentId=a1.CustomerId OR c.CustomerId=a1.CustomerId ) AND a1.CustomerId='{CustomerId}'  )
			                    AND a.MachineId=t.MachineId )  ");
                    }
                }
                #endregion
                if (!queryJson.IsEmpty())
                {
                    //queryParam 解析
                    var queryParam = queryJson.ToJObject();
                    // The parameters below go into the same dp and are referenced from strWhere,
                    // so they take effect only once strWhere is spliced into the CTE.
                    if (!queryParam["LoginName"].IsEmpty())
                    {
                        dp.Add("LoginName", queryParam["LoginName"].ToString(), DbType.String);
                        strWhere.Append(" and t.LoginName=@LoginName ");
                    }
                    if (!queryParam["EnabledMark"].IsEmpty())
                    {
                        dp.Add("EnabledMark", queryParam["EnabledMark"].ToString(), DbType.String);
                        strWhere.Append(" and t.EnabledMark=@EnabledMark ");
                    }

                    if (!queryParam["EnCode"].IsEmpty())
                    {
                        dp.Add("EnCode", queryParam["EnCode"].ToString(), DbType.String);
                        strWhere.Append(" and EnCode=@EnCode");
                    }
                    if (!queryParam["CustomerId"].IsEmpty())
                    {
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString(), DbType.String);
                        strWhere.Append(" and CustomerId=@CustomerId");
                    }
                }
                // The conditions filter the machines in the WITH part, not the counted rows.
                strSql.Replace("@strWhere", strWhere.ToString());
                // Unlike the other queries, this one runs on the "WSCDB" connection, and it must
                // run after the Replace above so that no @strWhere text is left in the SQL.
                return this.BaseRepository("WSCDB").FindList<BIChartModel>(strSql.ToString(), dp);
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


        /// <summary>
        /// 获取销售统计
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public object GetSalesSituationModel(string queryJson)
        {
            StringBuilder strSql = new StringBuilder();
            var dp = new DynamicParameters(new { });
            // An aggregate without GROUP BY always returns exactly one row, so the FirstOrDefault
            // at the end gets a row even when no order matches. ISNULL turns the empty sums into
            // 0, COUNT gives 0, and EffectiveQty counts the distinct customers with at least one
            // enabled order.
            strSql.Append($@" SELECT Count(t.OrderId) OrderQty,isnull(SUM(t.TotalQuantity),0) OrderNum, ISNULL(SUM(t.TotalSellPrice),0) OrderAmount,isnull(SUM(t.TotalGoldWeight),0) TotalGoldWeight
                    ,COUNT(DISTINCT t.CustomerId) EffectiveQty
                    FROM [ZJWS_WisdomSore].dbo.Store_ClientOrder t WITH(NOLOCK)  
					LEFT JOIN ZJWS_WisdomSore.dbo.Client_CustomerMain a WITH(NOLOCK) ON a.CustomerId=t.CustomerId
                    WHERE 1=1 AND t.EnabledMark=1  ");
            #region 增加门店管理权限
            var userInfo = LoginUserInfo.Get();
            ClientPromoterRelationBLL promoterRelationBLL = new ClientPromoterRelationBLL();
            // The same promoter-relation lookup and gating as in GetMachineRunningStatus.
            var relationInfo = promoterRelationBLL.GetList((new { UserId = userInfo.userId }.ToJson())).FirstOrDefault();
            if (relationInfo.IsNotEmpty() && !relationInfo.OperatorType.IsEmpty() && relationInfo.CustomerId.IsNotEmpty())
            {
                var CustomerId = relationInfo.CustomerId;
                if (relationInfo.OperatorType == 0)
                {
                    // Here the relation customer is passed as a parameter. Orders are kept when
                    // their customer, joined as alias a, is the relation customer itself or one of
                    // its direct children by ParentId.
                    dp.Add("RelationCustomerId", CustomerId, DbType.String);
                    strSql.Append(" AND EXISTS (SELECT 1 FROM ZJWS_WisdomSore.dbo.Client_CustomerMain a1 with(nolock) WHERE  1=1 AND (a.ParentId=a1.CustomerId OR a.CustomerId=a1.CustomerId ) AND a1.CustomerId=@RelationCustomerId  )  ");
                }
            }
            #endregion
            if (!queryJson.IsEmpty())
            {
                //queryParam 解析
                var queryParam = queryJson.ToJObject();
                // The date filter needs both ends; a StartTime without an EndTime adds no date
                // condition at all. BETWEEN includes both bounds, and the values are sent as
                // strings for SQL Server to convert.
                if (!queryParam["StartTime"].IsEmpty() && !queryParam["EndTime"].IsEmpty())
                {
                    dp.Add("StartTime", queryParam["StartTime"].ToString(), DbType.String);
                    dp.Add("EndTime", queryParam["EndTime"].ToString(), DbType.String);
                    _ = strSql.Append(@"  and (t.CreateDate between @StartTime and @EndTime) ");
                }
            }
            // The method returns its single aggregate row typed as object.
            return new RepositoryFactory().BaseRepository("WSDataLink").FindList<SalesSituationModel>(strSql.ToString(), dp).FirstOrDefault();
        }

        /// <summary>
        /// 获取营业员绑定率
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public object GetCustomerClerksModel(string queryJson)
        {
            StringBuilder strSql = new StringBuilder();
            var dp = new DynamicParameters(new { });
            // AllQty counts the distinct enabled customers, and SetQty counts the distinct
            // customers having at least one clerk row. With no clerk, the LEFT JOIN gives a NULL
            // a.CustomerId, which COUNT DISTINCT ignores. For example, 10 customers of whom 4 have
            // clerks, one of them with 3 clerks, give AllQty 10 and SetQty 4.
            strSql.Append($@" SELECT  COUNT(DISTINCT t.CustomerId) AllQty,COUNT(DISTINCT a.CustomerId) SetQty FROM ZJWS_WisdomSore.dbo.Client_CustomerMain t WITH(NOLOCK)
                LEFT JOIN ZJWS_WisdomSore.dbo.Client_CustomerClerk a WITH(NOLOCK) ON a.CustomerId = t.CustomerId
                WHERE 1=1 AND t.EnabledMark=1 ");
            #region 增加门店管理权限
            var userInfo = LoginUserInfo.Get();
            ClientPromoterRelationBLL promoterRelationBLL = new ClientPromoterRelationBLL();
            var relationInfo = promoterRelationBLL.GetList((new { UserId = userInfo.userId }.ToJson())).FirstOrDefault();
            // Same gating as in the other statistics methods: only a relation with OperatorType 0
            // narrows the counts.
            if (relationInfo.IsNotEmpty() && !relationInfo.OperatorType.IsEmpty() && relationInfo.CustomerId.IsNotEmpty())
            {
                var CustomerId = relationInfo.CustomerId;
                if (relationInfo.OperatorType == 0)
                {
                    dp.Add("RelationCustomerId", CustomerId, DbType.String);
                    strSql.Append(" AND EXISTS (SELECT 1 FROM ZJWS_WisdomSore.dbo.Client_CustomerMain a1 with(nolock) WHERE  1=1 AND (a.ParentId=a1.CustomerId OR a.CustomerId=a1.CustomerId ) AND a1.CustomerId=@RelationCustomerId  )  ");
                }
            }
            #endregion
            if (!queryJson.IsEmpty())
            {
                //queryParam 解析
                var queryParam = queryJson.ToJObject();
                // This date range filters on the customer's CreateDate, so both counts consider
                // only customers created within the range.
                if (!queryParam["StartTime"].IsEmpty() && !queryParam["EndTime"].IsEmpty())
                {
                    dp.Add("StartTime", queryParam["StartTime"].ToString(), DbType.String);
                    dp.Add("EndTime", queryParam["EndTime"].ToString(), DbType.String);
                    _ = strSql.Append(@"  and t.CreateDate between @StartTime and @EndTime ");
                }
            }
            // Returns the single aggregate row as object.
            return new RepositoryFactory().BaseRepository("WSDataLink").FindList<CustoemrClerksModel>(strSql.ToString(), dp).FirstOrDefault();
        }
        /// <summary>
        /// 获取消费记录
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<CustomerBehaviorModel> GetCustomerBehaviors(Pagination pagination, string queryJson)
        {
            StringBuilder strSql = new StringBuilder();
            StringBuilder strExSQL = new StringBuilder();
            var dp = new DynamicParameters(new { });
            // Every customer row (a) is listed, with its order totals joined from a per-customer
            // aggregate b; customers without orders stay in the list with NULL b columns. The
            // @strExSQL placeholder sits before the SQL "--" on its line. The replacement text has
            // no line break, so the inserted conditions stay active while the rest of that line
            // remains commented out.
            strSql.Append(@" SELECT a.EnCode,a.LoginName,a.LoginPassword,a.PassKey,a.UserName,a.Nickname,a.Contact,a.Mobile,a.SMSMobile,a.Tel,a.Fax,a.QQ,a.Email,a.WechatId,a.SortCode,a.DeleteMark,a.EnabledMark,a.CheckMark,a.PlusMark
            ,b.*,a.CustLevelId,a.Province,a.City,a.County,a.Street,a.Address,a.Description,a.ClassList,a.Attributes,a.CreateDate,a.CustomerIntId,a.Notes
             FROM dbo.Client_CustomerMain a
            LEFT JOIN (SELECT b1.CustomerId,COUNT(1) TotalTimes,SUM(b1.TotalGoldWeight) TotalGoldWeight,SUM(b1.TotalQuantity) TotalQuantity,MAX(b1.CreateDate) LastCreateDate  FROM dbo.Store_ClientOrder b1 with(NOLOCK) WHERE 1=1 @strExSQL--AND b1.EnabledMark=1 AND b1.DeleteMark!=1
             GROUP BY b1.CustomerId) b ON b.CustomerId=a.CustomerId
             WHERE 1=1 ");
            if (!queryJson.IsEmpty())
            {
                //queryParam 解析
                var queryParam = queryJson.ToJObject();
                // Two parameters serve different matches: LoginName and Nickname match as
                // substrings through KeywordLike, while EnCode and UserName must equal the keyword
                // exactly.
                if (!queryParam["Keyword"].IsEmpty())
                {
                    string keyword = queryParam["Keyword"].ToString();
                    dp.Add("Keyword", keyword, DbType.String);
                    dp.Add("KeywordLike", "%" + keyword + "%", DbType.String);
                    _ = strSql.Append(@" and ( a.LoginName like @KeywordLike or a.EnCode=@Keyword or a.UserName=@Keyword  or a.Nickname like @KeywordLike) ");
                }

                if (!queryParam["EnabledMark"].IsEmpty())
                {
                    string EnabledMark = queryParam["EnabledMark"].ToString();
                    dp.Add("EnabledMark", EnabledMark, DbType.String);
                    // These conditions go into the subquery, so they change which orders are
                    // totalled, not which customers are listed. The value "1" also excludes orders
                    // with DeleteMark 1 and keeps only orderState 1, 2 or 3; any other value
                    // compares EnabledMark alone.
                    if (EnabledMark == "1")
                    {
                        _ = strExSQL.Append(@" and  b1.EnabledMark=@EnabledMark AND b1.DeleteMark!=1  and b1.orderState in (1,2,3) ");
                    }
                    else
                    {
                        _ = strExSQL.Append(@" and  b1.EnabledMark=@EnabledMark ");
                    }

                }
                if (!queryParam["StartTime"].IsEmpty() && !queryParam["EndTime"].IsEmpty())
                {
                    // This range also goes inside the subquery, so it limits the orders that count
                    // toward TotalTimes, TotalGoldWeight and LastCreateDate.
                    dp.Add("StartTime", queryParam["StartTime"].ToString(), DbType.String);
                    dp.Add("EndTime", queryParam["EndTime"].ToString(), DbType.String);
                    _ = strExSQL.Append(@"  and (b1.CreateDate between @StartTime and @EndTime) ");
                }

                if (!queryParam["LastStartTime"].IsEmpty() && !queryParam["LastEndTime"].IsEmpty())
                {
                    // This filter applies in the outer WHERE on the aggregated LastCreateDate.
                    // Customers with no counted orders have NULL there and drop out of the result.
                    dp.Add("LastStartTime", queryParam["LastStartTime"].ToString(), DbType.String);
                    dp.Add("LastEndTime", queryParam["LastEndTime"].ToString(), DbType.String);
                    _ = strSql.Append(@"  and (b.LastCreateDate between @LastStartTime and @LastEndTime) ");
                }
                if (!queryParam["PlusMark"].IsEmpty())
                {
                    // PlusMark is parsed as an int and written into the SQL as a number; a value
                    // that is not numeric makes int.Parse throw FormatException before any query
                    // runs.
                    _ = strSql.Append($"  and a.PlusMark={int.Parse(queryParam["PlusMark"].ToString())}");
                }
                if (!queryParam["City"].IsEmpty())
                {
                    dp.Add("City", queryParam["City"].ToString(), DbType.String);
                    _ = strSql.Append(@"  and a.City=@City");
                }
                if (!queryParam["Province"].IsEmpty())
                {
                    dp.Add("Province", queryParam["Province"].ToString(), DbType.String);
                    _ = strSql.Append(@"  and a.Province=@Province");
                }

                // IsStandarded picks which thresholds apply to the aggregated totals: 0 requires
                // both times and weight, 1 requires weight only, 2 requires times only, and any
                // other value adds no threshold.
                if (!queryParam["IsStandarded"].IsEmpty())
                {
                    int IsStandarded = queryParam["IsStandarded"].ToInt();
                    // For example, with StandardTimes 3 and StandardWeight 10, a customer with 4
                    // orders totalling 8 gold weight fails mode 0 and mode 1 but passes mode 2.
                    if (IsStandarded == 0)
                    {
                        string StandardWeight = queryParam["StandardWeight"].ToString();
                        string StandardTimes = queryParam["StandardTimes"].ToString();
                        dp.Add("StandardTimes", StandardTimes, DbType.String);
                        dp.Add("StandardWeight", StandardWeight, DbType.String);
                        _ = strSql.Append(@"  and TotalTimes>=@StandardTimes");
                        _ = strSql.Append(@"  and TotalGoldWeight>=@StandardWeight");
                    }
                    if (IsStandarded == 1)
                    {
                        string StandardWeight = queryParam["StandardWeight"].ToString();
                        dp.Add("StandardWeight", StandardWeight, DbType.String);
                        _ = strSql.Append(@"  and TotalGoldWeight>=@StandardWeight");
                    }
                    if (IsStandarded == 2)
                    {
                        string StandardTimes = queryParam["StandardTimes"].ToString();
                        dp.Add("StandardTimes", StandardTimes, DbType.String);
                        _ = strSql.Append(@"  and TotalTimes>=@StandardTimes");
                    }
                }
            }
            // This must come after every strExSQL append and before the query runs. An empty
            // builder simply removes the placeholder, leaving the subquery's WHERE 1=1 alone.
            strSql.Replace("@strExSQL", strExSQL.ToString());
            // A null pagination returns the whole filtered list instead of one page.
            if (pagination == null)
            {
                return new RepositoryFactory().BaseRepository("WSDataLink").FindList<CustomerBehaviorModel>(strSql.ToString(), dp);
            }
            return new RepositoryFactory().BaseRepository("WSDataLink").FindList<CustomerBehaviorModel>(strSql.ToString(), dp, pagination);
        }

        /// <summary>
        /// 获取消费总体记录
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public CustomerBehaviorModel GetCustomerBehaviorModel(string queryJson)
        {
            StringBuilder strSql = new StringBuilder();
            StringBuilder strExSQL = new StringBuilder();
            var dp = new DynamicParameters(new { });
            // The inner query totals each customer's enabled orders with orderState 1 to 3; the
            // outer query adds those totals together. TotalTimes is COUNT(CustomerId) over the
            // customer groups, so it counts customers, not orders. For example, customer A with
            // orders of 3 and 5 gold weight and customer B with one order of 4 give
            // TotalGoldWeight 12 and TotalTimes 2.
            strSql.Append(@" SELECT ISNULL(SUM(t.TotalGoldWeight),0) TotalGoldWeight,ISNULL(SUM(t.TotalQuantity),0) TotalQuantity,COUNT(CustomerId) TotalTimes  FROM (
                         SELECT DISTINCT a.CustomerId, ISNULL(SUM(b1.TotalGoldWeight),0) TotalGoldWeight,ISNULL(SUM(b1.TotalQuantity),0) TotalQuantity FROM dbo.Store_ClientOrder b1 WITH(NOLOCK)
                           left join dbo.Client_CustomerMain a WITH(NOLOCK) ON a.CustomerId = b1.CustomerId
                        WHERE 1=1 and b1.EnabledMark=1 and b1.orderState in (1,2,3) 
                        @strExSQL
                            ");

            if (!queryJson.IsEmpty())
            {
                //queryParam 解析
                var queryParam = queryJson.ToJObject();
                if (!queryParam["StartTime"].IsEmpty() && !queryParam["EndTime"].IsEmpty())
                {
                    dp.Add("StartTime", queryParam["StartTime"].ToString(), DbType.String);
                    dp.Add("EndTime", queryParam["EndTime"].ToString(), DbType.String);
                    // The range is placed before the GROUP BY appended below, so it filters the
                    // orders themselves before they are totalled per customer.
                    _ = strExSQL.Append(@"  and (b1.CreateDate between @StartTime and @EndTime) ");
                }

                if (!queryParam["LastStartTime"].IsEmpty() && !queryParam["LastEndTime"].IsEmpty())
                {
                    dp.Add("LastStartTime", queryParam["LastStartTime"].ToString(), DbType.String);
                    dp.Add("LastEndTime", queryParam["LastEndTime"].ToString(), DbType.String);
                    _ = strExSQL.Append(@"  and (b1.LastCreateDate between @LastStartTime and @LastEndTime) ");
                }
            }
            strSql.Replace("@strExSQL", strExSQL.ToString());
            // The GROUP BY closes the derived table t and must stay the last text added, after the
            // WHERE conditions brought in by the placeholder.
            _ = strSql.Append(@"  GROUP BY a.CustomerId ) t  ");
            // The outer aggregate has no GROUP BY, so it yields one row and FirstOrDefault returns
            // it.
            return new RepositoryFactory().BaseRepository("WSDataLink").FindList<CustomerBehaviorModel>(strSql.ToString(), dp).FirstOrDefault();
        }

        /// <summary>
        /// 获取ClentCustomersInfo列表-分页
        /// </summary>
        /// <param name="pagination"></param>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<ClientCustomerMainEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });
                strSql.Append("SELECT ");
                // Adds the parent's UserName and EnCode through the self-join s, plus the Plus
                // flags. The Plus ExpirationDate is aliased PlusExpirationDate so it does not
                // collide with t.ExpirationDate, which fieldSql already selects.
                strSql.Append(fieldSql + ",s.UserName as ParentEnCodeName,s.EnCode as parentEnCode,p.PlusTestMark,p.ExpirationDate as PlusExpirationDate ");
                // Both joins are LEFT joins, so customers without a parent or without a Plus row
                // are still listed. A customer with more than one Client_CustomerPlus row appears
                // once for each of those rows.
                strSql.Append(" FROM Client_CustomerMain t(nolock) left join Client_CustomerMain s(nolock) on(t.ParentId=s.CustomerId) left join Client_CustomerPlus p(nolock) on(t.CustomerId=p.CustomerId)  where 1=1 ");

                if (!queryJson.IsEmpty())
                {
                    //queryParam 解析
                    var queryParam = queryJson.ToJObject();
                    

                    if (!queryParam["PriceAddId"].IsEmpty())
                    {
                        string PriceAddId = queryParam["PriceAddId"].ToString();
                        dp.Add("PriceAddId", PriceAddId, DbType.String);
                        strSql.Append(" and PriceAddId =@PriceAddId ");
                    }
                    // A comma-separated list goes through Str.GetWhereIds into the SQL text, the
                    // same way as LoginNames in GetList.
                    if (!queryParam["PriceAddIds"].IsEmpty())
                    {
                        var listStr = queryParam["PriceAddIds"].ToString().Split(',').ToList();
                        strSql.Append(" and PriceAddId in (" + Str.GetWhereIds(listStr) + ") ");
                    }
                    if (!queryParam["keyword"].IsEmpty())
                    {
                        string text = queryParam["keyword"].ToString();
                        dp.Add("keyword", "%" + text + "%", DbType.String);
                        // Unlike GetList, the keyword also matches the parent's EnCode through s.
                        strSql.Append(" and (t.EnCode like @keyword or s.EnCode like @keyword or t.LoginName like @keyword or t.UserName like @keyword or t.Mobile like @keyword or t.SmsMobile like @keyword ) ");
                    }
                }
                // The pagination object is passed straight to the paged FindList; this method has
                // no separate branch for a null pagination.
                return this.BaseRepository("WSDataLink").FindList<ClientCustomerMainEntity>(strSql.ToString(), dp, pagination);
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
        /// 获取ClentCustomersInfo列表-分页
        /// </summary>
        /// <param name="pagination"></param>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<ClientCustomerMainEntity> GetZJPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });
                // Selects every column rather than fieldSql, from the "ZJBaseDbRead" connection
                // instead of "WSDataLink".
                strSql.Append(" SELECT * FROM Client_CustomerMain t WITH(NOLOCK)  where 1=1 ");
                if (!queryJson.IsEmpty())
                {
                    //queryParam 解析
                    var queryParam = queryJson.ToJObject();
                   
                    if (!queryParam["CustomerId"].IsEmpty())
                    {
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString(), DbType.String);
                        strSql.Append(" and CustomerId=@CustomerId ");
                    }
                    if (!queryParam["LoginName"].IsEmpty())
                    {
                        dp.Add("LoginName", queryParam["LoginName"].ToString(), DbType.String);
                        strSql.Append(" and LoginName=@LoginName ");
                    }
                    if (!queryParam["StoreMark"].IsEmpty())
                    {
                        string StoreMark = queryParam["StoreMark"].ToString();
                        dp.Add("StoreMark", StoreMark, DbType.String);
                        strSql.Append(" and t.StoreMark =@StoreMark ");
                    }
                    // UserId is matched against the CustomerId column. When CustomerId is also
                    // given, both conditions are ANDed, so both values must match the same row.
                    if (queryParam["UserId"].IsNotEmpty())
                    {
                        string StoreMark = queryParam["UserId"].ToString();
                        dp.Add("UserId", StoreMark, DbType.String);
                        strSql.Append(" and t.CustomerId =@UserId ");
                    }
                    if (queryParam["EnCode"].IsNotEmpty() )
                    {
                        string EnCode = queryParam["EnCode"].ToString();
                        dp.Add("EnCode", EnCode, DbType.String);
                        strSql.Append(" and t.EnCode =@EnCode ");
                    }       
                    // Both dates must be given. A row qualifies when it was modified after
                    // ModifyDate or created after CreateDate; both comparisons are strict.
                    if (queryParam["ModifyDate"].IsNotEmpty() && queryParam["CreateDate"].IsNotEmpty())
                    {
                        string ModifyDate = queryParam["ModifyDate"].ToString();
                        string CreateDate = queryParam["CreateDate"].ToString();
                        dp.Add("ModifyDate", ModifyDate, DbType.String);
                        dp.Add("CreateDate", CreateDate, DbType.String);
                        strSql.Append(" and ( t.ModifyDate >@ModifyDate or t.CreateDate> @CreateDate) ");
                    }              
                }

                // A null pagination returns all matching rows; otherwise only the requested page
                // is returned.
                if (pagination == null)
                {
                    return this.BaseRepository("ZJBaseDbRead").FindList<ClientCustomerMainEntity>(strSql.ToString(), dp);
                }
                else
                {
                    return this.BaseRepository("ZJBaseDbRead").FindList<ClientCustomerMainEntity>(strSql.ToString(), dp, pagination);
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
        /// 获取实体
        /// </summary>
        /// <param name="keyValue"></param>
        public ClientCustomerMainEntity GetEntity(string keyValue)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Client_CustomerMain t(nolock) where 1=1 and CustomerId=@CustomerId ");
                // The key is passed as an anonymous-object parameter; the result is null when no
                // customer has that CustomerId.
                return this.BaseRepository("WSDataLink").FindList<ClientCustomerMainEntity>(strSql.ToString(), new { CustomerId = keyValue }).FirstOrDefault();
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
        /// 获取Plus数据
        /// </summary>
        /// <param name="keyValue"></param>
        public TData<CustomerPlusModel> GetPlusFormData(string keyValue)
        {
            // Results come back wrapped in TData rather than thrown: Tag 1 with the model on
            // success, Tag 0 with the message on failure.
            var data = new TData<CustomerPlusModel>();
            try
            {
                CustomerPlusModel customerPlusModel = new CustomerPlusModel();
                // When no customer is found, CustomerId and CustLevelId keep their defaults, but
                // the Plus fields are still read below.
                var customerEntity = this.BaseRepository("WSDataLink").FindEntity<ClientCustomerMainEntity>(keyValue);
                if (customerEntity != null)
                {
                    customerPlusModel.CustomerId = customerEntity.CustomerId;
                    customerPlusModel.CustLevelId = customerEntity.CustLevelId;
                }
                // Only the first Plus row found for the customer fills the model; any further rows
                // are ignored.
                var customerPlusList = this.BaseRepository("WSDataLink").FindList<CustomerPlusEntity>("select * from  Client_CustomerPlus where CustomerId=@CustomerId", new { CustomerId = keyValue }).ToList();
                if (customerPlusList.Any())
                {
                    customerPlusModel.CustomerPlusId = customerPlusList[0].CustomerPlusId;
                    customerPlusModel.PlusTestMark = customerPlusList[0].PlusTestMark;
                    customerPlusModel.ExpirationDate = customerPlusList[0].ExpirationDate;
                }
                data.Tag = 1;
                data.Message = "获取成功。";
                data.Data = customerPlusModel;

            }
            catch (Exception ex)
            {
                // No exception raised inside the try leaves this method; the caller has to check
                // Tag, and Data is null on failure.
                data.Tag = 0;
                data.Message = "获取失败," + ex.Message.ToString();
                data.Data = null;
            }
            return data;
        }
        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        public ClientCustomerMainEntity GetEntityByField(Expression<Func<ClientCustomerMainEntity, bool>> expression)
        {
            try
            {
                // Returns the first entity matching the predicate, or null if none matches.
                return this.BaseRepository("WSDataLink").IQueryable(expression).FirstOrDefault();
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

        #region 获取树形数据
        #endregion

        #endregion

        #region 提交数据

        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Removes every row whose CustomerId equals keyValue, through the repository's
                // Delete with that predicate.
                this.BaseRepository("WSDataLink").Delete<ClientCustomerMainEntity>(t => t.CustomerId == keyValue);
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
        /// <param name="keyValue"></param>
        /// <param name="entity"></param>
        /// <returns></returns>
        public void SaveEntity(string keyValue, ClientCustomerMainEntity entity)
        {
            try
            {
                // A non-empty keyValue means update; a null or empty keyValue means insert.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    //替换头像
                    if (Config.GetValue("CDNUrlFlag").ToUpper() == "Y" && !string.IsNullOrEmpty(entity.Avatar))
                    {
                        entity.Avatar = entity.Avatar.Replace(Config.GetValue("reqCDNUrl"), Config.GetValue("CDNUrl"));
                    }

                    // Both password fields are cleared, so the entity handed to Update carries no
                    // password values from the caller; passwords are set only on insert.
                    entity.PassKey = null;
                    entity.LoginPassword = null;
                    entity.Modify(keyValue);


                    //父id为0
                    if (entity.ParentId == "0")
                    {
                        // For ParentId "0", ClassList becomes the customer's own id; for any other
                        // parent the update leaves ClassList as the caller passed it.
                        entity.ClassList = entity.CustomerId;
                    }
                    this.BaseRepository("WSDataLink").Update(entity);
                }
                else
                {
                    //替换头像
                    if (Config.GetValue("CDNUrlFlag").ToUpper() == "Y" && !string.IsNullOrEmpty(entity.Avatar))
                    {
                        entity.Avatar = entity.Avatar.Replace(Config.GetValue("reqCDNUrl"), Config.GetValue("CDNUrl"));
                    }
                    // A CustomerId supplied by the caller is kept; only a missing one gets a new
                    // GUID.
                    if (string.IsNullOrEmpty(entity.CustomerId))
                    {
                        entity.CustomerId = Guid.NewGuid().ToString();
                    }
                    entity.CreateDate = DateTime.Now;
                    var userInfo = LoginUserInfo.Get();
                    // The creator fields come from the logged-in user, not from the caller's
                    // entity.
                    entity.CreateUserId = userInfo.userId;
                    entity.CreateUserName = userInfo.realName;
                    entity.EnabledMark = 1;
                    entity.DeleteMark = 0;

                    // A null SortCode defaults to 99.
                    entity.SortCode = entity.SortCode ?? 99;

                    //客户编号
                    var maxCustomer = GetCustomerIntId();
                    // The new number is one above the current maximum: with a stored maximum of
                    // 1041 the new customer gets CustomerIntId 1042, and EnCode is derived from
                    // 1042 by Str.getEncode32.
                    int customerIntId = maxCustomer + 1;
                    entity.EnCode = Str.getEncode32(customerIntId);
                    entity.CustomerIntId = customerIntId;
                    //密码
                    entity.PassKey = Md5Helper.Encrypt(CommonHelper.CreateNo(), 16).ToLower();
                    // The stored password is the lower-cased Md5Helper result, at length argument
                    // 32, of the lower-cased DES encryption of the plaintext LoginPassword the
                    // caller supplied.
                    entity.LoginPassword = Md5Helper.Encrypt(DESEncrypt.Encrypt(entity.LoginPassword, "JBH_" + entity.PassKey).ToLower(), 32).ToLower();

                    entity.GrandParentId = "";
                    // A null ParentId becomes an empty string, so the "0" check below only matches
                    // an explicit "0".
                    entity.ParentId = entity.ParentId == null ? "" : entity.ParentId;
                    entity.ClassList = "";
                    #region 添加时，基础字段

                    entity.DeleteMark = 0;
                    entity.EnabledMark = 1;
                    // New customers are always saved enabled, not deleted and with CheckMark 1,
                    // whatever the caller set.
                    entity.CheckMark = 1;

                    //父id为0
                    if (entity.ParentId == "0")
                    {
                        // This runs after ClassList was cleared above, so ParentId "0" ends with
                        // ClassList equal to CustomerId and any other parent leaves it empty.
                        entity.ClassList = entity.CustomerId;
                    }
                    #endregion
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
        /// 保存Plus会员信息
        /// </summary>
        /// <param name="entity"></param>
        public TData SavePlusForm(CustomerPlusModel entity)
        {
            var data = new TData();
            // The transaction is opened before validation, so every exit path below either rolls
            // it back or commits it.
            var db = this.BaseRepository("WSDataLink").BeginTrans();
            try
            {
                // An empty CustomerId ends with Tag 0 before any table is read or written.
                if (string.IsNullOrEmpty(entity.CustomerId))
                {
                    db.Rollback();
                    data.Tag = 0;
                    data.Message = "客户id为空。";
                    return data;
                }
                var userInfo = LoginUserInfo.Get();
                ClientCustomerMainEntity cus = new ClientCustomerMainEntity();
                CustomerPlusEntity cp = new CustomerPlusEntity();
                // Both reads go through BaseRepository rather than the transaction object db.
                var customerPlusList = this.BaseRepository("WSDataLink").FindList<CustomerPlusEntity>("select * from  Client_CustomerPlus(nolock) where CustomerId=@CustomerId", new { CustomerId = entity.CustomerId }).ToList();
                var customerList = this.BaseRepository("WSDataLink").FindList<ClientCustomerMainEntity>("select * from  Client_CustomerMain(nolock) where CustomerId=@CustomerId", new { CustomerId = entity.CustomerId }).ToList();
                if (customerPlusList.Any())
                {
                    // The previous PlusMark and ExpirationDate are captured for the log before cp,
                    // which is the same object as customerPlusList[0], is changed below.
                    int preState = customerPlusList[0].PlusMark.ToInt();
                    DateTime preExpirationDate = customerPlusList[0].ExpirationDate.ToDate();
                    //Plus修改
                    cp = customerPlusList[0];
                    // The existing CustomerPlusId is kept unless the caller supplies one.
                    if (!string.IsNullOrEmpty(entity.CustomerPlusId))
                    {
                        cp.CustomerPlusId = entity.CustomerPlusId;
                    }
                    cp.CustomerId = entity.CustomerId;
                    // PlusMark is always set to 2 on save, matching NowState 2 in the log entry
                    // below.
                    cp.PlusMark = 2;
                    // An incoming PlusTestMark of 2 is stored as 4; any other value is copied as
                    // given. For example, input 2 saves 4, and input 1 saves 1.
                    if (entity.PlusTestMark == 2)
                    {
                        cp.PlusTestMark = 4;
                    }
                    else
                    {
                        cp.PlusTestMark = entity.PlusTestMark;
                    }
                    cp.ExpirationDate = entity.ExpirationDate;
                    // The customer's level is changed only when the customer row was found.
                    if (!string.IsNullOrEmpty(entity.CustomerId) && customerList.Any())
                    {
                        //会员等级修改
                        cus = customerList[0];
                        cus.CustLevelId = entity.CustLevelId;
                    }
                    db.Update(cus);
                    db.Update(cp);
                    #region 会员开通日志
                    // The log records the transition from the captured previous state and
                    // expiration to PlusMark 2 and the new expiration date, under CategoryId 1.
                    var cusVipLog = new CustomerPlusLogEntity()
                    {
                        CategoryId = 1,
                        CreateDate = DateTime.Now,
                        CreateUserId = userInfo.userId,
                        CreateUserName = userInfo.realName,
                        CustomerId = cus.CustomerId,
                        NowState = 2,
                        PlusNote = "开通会员",
                        PreState = preState,
                        PreExpirationDate = preExpirationDate,
                        ExpirationDate = entity.ExpirationDate.ToDate(),
                    };
                    // Create() runs before the insert, so whatever it sets on the log entity is
                    // saved with it.
                    cusVipLog.Create();
                    db.Insert(cusVipLog);
                    #endregion
                    // The commit happens only after both updates and the log insert succeed, so
                    // they are saved together or not at all.
                    db.Commit();
                    data.Tag = 1;
                    data.Message = "保存Plus会员数据成功。";
                }
                else
                {

                    // Without an existing Plus row nothing is written; this method only edits Plus
                    // data and never creates it.
                    db.Rollback();
                    data.Tag = 0;
                    data.Message = "未找到Plus会员数据。";
                }
            }
            catch (Exception ex)
            {
                // Any failure rolls back the customer, Plus and log writes and is reported as Tag
                // 0 with the exception message.
                db.Rollback();
                data.Tag = 0;
                data.Message = "保存Plus会员数据失败，" + ex.Message;
            }
            return data;
        }

        /// <summary>
        /// 创建门店
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public void TranceToStomStore(string keyValue)
        {
            try
            {
                //查询客户信息
                string strSql = " SELECT * FROM dbo.Client_CustomerMain t(NOLOCK) WHERE 1=1 AND t.CustomerId=@CustomerId";
                // An empty keyValue does nothing and writes no log.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    // The customer and its first Plus row are read from "ZJBaseDbRead"; the
                    // customer entity is then inserted unchanged into "WSDataLink".
                    var entity = new RepositoryFactory().BaseRepository("ZJBaseDbRead").FindList<ClientCustomerMainEntity>(strSql.ToString(), new { CustomerId = keyValue }).FirstOrDefault();
                    var PlusModel = new RepositoryFactory().BaseRepository("ZJBaseDbRead").FindList<CustomerPlusEntity>(" SELECT TOP 1 * FROM dbo.Client_CustomerPlus WHERE CustomerId=@CustomerId  ", new { CustomerId = keyValue }).FirstOrDefault();
                    if (entity != null)
                    {
                        #region 同步一份到门店平台
                        //客户信息
                        if (Config.GetValue("IsLog").ToBool())
                        {
                            Utils.WriteLog("INFO", "TranceToStomStore", entity.CustomerId);
                        }
                        // This insert runs before and outside the transaction opened next, so a
                        // rollback in the inner catch does not undo it.
                        this.BaseRepository("WSDataLink").Insert(entity);
                        var db = new RepositoryFactory().BaseRepository("WSDataLink").BeginTrans();
                        try
                        {
                            //试算设置
                            strSql = @" INSERT INTO Store_ClientShopSearch(CustomerShopSearchId
                                    , CustomerId
                                    ,CategoryId
                                    ,PriceAddId
                                    ,PriceMechanismId
                                    ,GoldTypeId
                                    ,MaxGoldWeight
                                    ,MinGoldWeight
                                    ,EnabledMark
                                    ,DeleteMark
                                    ,PriceAddMark
                                    ,GoldWeightMark
                                    ,GoldWeightShopMark,GoldPriceMark,FeePriceMark)
                                    SELECT NEWID() CustomerShopSearchId
                                    ,@CustomerId CustomerId
                                    ,CategoryId
                                    ,PriceAddId
                                    ,PriceMechanismId
                                    ,GoldTypeId
                                    ,MaxGoldWeight
                                    ,MinGoldWeight
                                    ,EnabledMark
                                    ,DeleteMark
                                    ,PriceAddMark
                                    ,GoldWeightMark
                                    ,GoldWeightShopMark,GoldPriceMark,FeePriceMark FROM dbo.Store_ClientShopSearch t(nolock) where 1=1    AND t.EnabledMark=1 AND ISNULL(t.DeleteMark,0)=0 and CustomerId='' ";
                            // The INSERT…SELECT copies each enabled, non-deleted
                            // Store_ClientShopSearch row chosen by the SELECT's CustomerId filter.
                            // Each copy gets a fresh NEWID() key and the new customer's id.
                            db.ExecuteBySql(strSql, new { CustomerId = entity.CustomerId });
                            //在会员开通表中添加对应关系
                            if (PlusModel.IsNotEmpty())
                            {
                                // The Plus row and its log are copied only when PlusMark is 0 and
                                // PlusTestMark is 2; otherwise no Plus data is written for the
                                // customer.
                                if (PlusModel.PlusMark == 0 && PlusModel.PlusTestMark == 2)
                                {
                                    db.Insert(PlusModel);
                                    // The log grants 7 days from now, moving the state from 0 to
                                    // 1, under CategoryId 4.
                                    var cusLog = new CustomerPlusLogEntity()
                                    {
                                        CustomerId = keyValue,
                                        CategoryId = 4,
                                        ExpirationDate = System.DateTime.Now.AddDays(7),
                                        PreState = 0,
                                        NowState = 1,
                                        PlusNote = "注册赠送体验会员",
                                    };
                                    cusLog.Create();
                                    //添加系统标识当创建人
                                    cusLog.CreateUserId = "System";
                                    cusLog.CreateUserName = "System";
                                    db.Insert(cusLog);
                                }
                            }
                            // The search settings and the Plus data commit together.
                            db.Commit();
                        }
                        catch (Exception ex)
                        {
                            Utils.WriteLog("WARN", "TranceToStomStore", ex.Message);
                            db.Rollback();
                            // The exception is rethrown to the outer catch, which logs it a second
                            // time and then applies the usual ExceptionEx rule.
                            throw ex;
                        }
                        #endregion
                    }
                    if (Config.GetValue("IsLog").ToBool())
                    {
                        // This end log also runs when no customer was found; entity?.CustomerId
                        // then writes null.
                        Utils.WriteLog("INFO", "TranceToStomStore End", entity?.CustomerId);
                    }


                }
            }
            catch (Exception ex)
            {
                Utils.WriteLog("WARN", "TranceToStomStore", ex.Message);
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
        /// 获取客户最大编号
        /// </summary>
        /// <returns></returns>
        public int GetCustomerIntId()
        {
            // Returns the highest CustomerIntId; SaveEntity adds 1 to it for every new customer.
            return this.BaseRepository("WSDataLink").FindObject("select Max(CustomerIntId) as CustomerIntId from Client_CustomerMain").ToInt();
        }

        /// <summary>
        /// 获取账号信息
        /// </summary>
        /// <param name="UserId"></param>
        /// <param name="EnCode"></param>
        /// <returns></returns>
        public ClientCustomerMainEntity GetAccountInfo(string UserId, string EnCode)
        {
            // With neither argument given, the method returns null without querying.
            if (UserId.IsEmpty() && EnCode.IsEmpty())
            {
                return null;
            }
            StringBuilder strSql = new StringBuilder();
            var dp = new DynamicParameters(new { });
            strSql.Append(" SELECT top 1  * FROM dbo.Client_CustomerMain t WITH(NOLOCK) where 1=1 ");
            // A UserId of "0" is treated like an empty one. For example, UserId "0" with EnCode
            // "A1" filters only on EnCode, and UserId "0" with an empty EnCode adds no filter, so
            // the first row of the table is returned.
            if (!UserId.IsEmpty() && UserId != "0")
            {
                dp.Add("UserId", UserId, DbType.String);
                strSql.Append(" and t.CustomerId =@UserId ");
            }
            if (!EnCode.IsEmpty())
            {
                dp.Add("EnCode", EnCode, DbType.String);
                strSql.Append(" and t.EnCode =@EnCode ");
            }
            // When both filters apply they are ANDed; top 1 means at most one row comes back.
            return this.BaseRepository("WSDataLink").FindList<ClientCustomerMainEntity>(strSql.ToString(), dp).FirstOrDefault();
        }
        /// <summary>
        /// 获取账户列表
        /// </summary>
        /// <param name="pagination"></param>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<ResCustomerModel> GetAccountList(Pagination pagination, string queryJson)
        {
            StringBuilder strSql = new StringBuilder();
            var dp = new DynamicParameters(new { });
            // The INNER JOIN lists only customers with an admin link row, and a customer with two
            // link rows appears twice, once with each link's ids.
            strSql.Append(@" SELECT a.CustomerAdminLinkId,a.CustomerAdminMainId,t.* FROM Client_CustomerMain t WITH(NOLOCK)
                        INNER JOIN dbo.Client_CustomerAdminLink a WITH(NOLOCK)  ON a.CustomerId=t.CustomerId
                        WHERE 1=1 ");

            try
            {
                if (!queryJson.IsEmpty())
                {
                    //queryParam 解析
                    var queryParam = queryJson.ToJObject();

                    // Filters on the link's CustomerId, which the join keeps equal to
                    // t.CustomerId.
                    if (!queryParam["CustomerId"].IsEmpty())
                    {
                        string CustomerId = queryParam["CustomerId"].ToString();
                        dp.Add("CustomerId", CustomerId, DbType.String);
                        strSql.Append(" and a.CustomerId =@CustomerId ");
                    }
                    if (queryParam["CustomerAdminMainId"].IsNotEmpty())
                    {
                        string CustomerAdminMainId = queryParam["CustomerAdminMainId"].ToString();
                        dp.Add("CustomerAdminMainId", CustomerAdminMainId, DbType.String);
                        strSql.Append(" and " +
                            " a.CustomerAdminMainId =@CustomerAdminMainId " +
                            " ");
                    }
                    if (!queryParam["EnCode"].IsEmpty())
                    {
                        string EnCode = queryParam["EnCode"].ToString();
                        dp.Add("EnCode", EnCode, DbType.String);
                        strSql.Append(" and " +
                            " a.EnCode =@EnCode " +
                            " ");
                    }
                    if (!queryParam["keyword"].IsEmpty())
                    {
                        string text = queryParam["keyword"].ToString();
                        dp.Add("keyword", "%" + text + "%", DbType.String);
                        strSql.Append(" and (" +
                            " a.LoginName like @keyword " +
                            " or a.UserName like @keyword " +
                            " or a.Mobile like @keyword " +
                            " or a.SMSMobile like @keyword " +
                            " ) ");
                    }
                }
                // A null pagination returns every matching row.
                if (pagination == null)
                {
                    return this.BaseRepository("WSDataLink").FindList<ResCustomerModel>(strSql.ToString(), dp);
                }
                return new RepositoryFactory().BaseRepository("WSDataLink").FindList<ResCustomerModel>(strSql.ToString(), dp, pagination);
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
        /// 批量插入客户
        /// </summary>
        /// <param name="updateList">更新集合</param>
        /// <param name="insertList">插入集合</param>
        /// <returns></returns>
        public void SaveBatchClientCustomer(IEnumerable<ClientCustomerMainEntity> updateList, IEnumerable<ClientCustomerMainEntity> insertList)
        {
            // Updates and inserts share one transaction, so they are saved together or not at all.
            var db = this.BaseRepository("WSDataLink").BeginTrans();
            try
            {
                // Each list is skipped when IsNotEmptyList is false for it, so either list may be
                // left out.
                if (updateList.IsNotEmptyList())
                {
                    db.Update(updateList.ToList());
                }
                if (insertList.IsNotEmptyList())
                {
                    db.Insert(insertList.ToList());
                }
                db.Commit();

            }
            catch (Exception ex)
            {
                // The rollback happens before logging, and the exception is then rethrown under
                // the usual ExceptionEx rule.
                db.Rollback();
                Utils.Info("SaveBatchClientCustomer", ex.Message);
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
        /// 归档统计账户信息
        /// </summary>
        /// <returns></returns>
        public void ArchiveAccountStatistics()
        {
            // Inserts one summary row dated yesterday. RegQty and ApprovedQty count rows created
            // after midnight starting yesterday and up to and including midnight starting today.
            // EffectiveQty, ClerksNum and ConsumersNum are totals at run time, not counts for that
            // day. Each call inserts a new row, even if that date already has one.
            new RepositoryFactory().BaseRepository("WSDataLink").ExecuteBySql(@"
             WITH tmpData AS(SELECT * FROM [ZJWS_WisdomSore].dbo.Client_CustomerMain t WITH(NOLOCK))
            INSERT INTO [ZJWS_Collection].dbo.Store_Account_Summary( StatisticsDate,RegQty,ApprovedQty,EffectiveQty,ClerksNum,ConsumersNum)
	            SELECT CONVERT(DATE,getdate()-1,23) StatisticsDate
                ,(SELECT COUNT(1) RegQty FROM [ZJWS_WisdomSore].dbo.Client_AccountReg t WITH(NOLOCK)  WHERE 1=1 AND t.CreateDate>  CAST(CONVERT(DATE,getdate()-1,23) AS datetime) AND t.CreateDate<= CAST(CONVERT(DATE,getdate(),23) AS datetime) ) RegQty
	            ,(SELECT COUNT(1) ApprovedQty FROM  tmpData t WHERE 1=1 AND t.CreateDate>  CAST(CONVERT(DATE,getdate()-1,23) AS datetime) AND t.CreateDate<= CAST(CONVERT(DATE,getdate(),23) AS datetime) ) ApprovedQty
                ,(SELECT COUNT(1) EffectiveQty  FROM tmpData t WITH(NOLOCK) WHERE 1=1  AND t.EnabledMark=1  ) EffectiveQty
	            ,(SELECT COUNT(1) FROM dbo.Client_CustomerClerk t WITH(NOLOCK) WHERE 1=1) ClerksNum
	            ,(SELECT COUNT(1) FROM dbo.Client_ConsumerMain t WITH(NOLOCK) WHERE 1=1) ConsumersNum
            ");
        }

        /// <summary>
        /// 归档统计客户订单信息
        /// </summary>
        /// <returns></returns>
        public void ArchiveCustomerOrderStatistics()
        {
            // Inserts one row per CustomerId and AcceptType with the count and totals of
            // yesterday's enabled orders. Run on day D, the window is after D-1 00:00 up to and
            // including D 00:00.
            new RepositoryFactory().BaseRepository("WSDataLink").ExecuteBySql(@"
             INSERT INTO [ZJWS_Collection].dbo.Store_Order_Create_Summary(		StatisticsDate,CustomerId,AcceptType,OrderQty,OrderNum,OrderAmount,TotalGoldWeight )
                SELECT CONVERT(DATE,GETDATE()-1,23) StatisticsDate,t.CustomerId,t.AcceptType,COUNT(1) OrderQty,SUM(t.TotalQuantity) OrderNum, SUM(t.TotalSellPrice) OrderAmount,SUM(t.TotalGoldWeight) TotalGoldWeight  FROM [ZJWS_WisdomSore].dbo.Store_ClientOrder  t WITH(NOLOCK)
                 WHERE 1=1
                AND t.EnabledMark=1 
                AND t.CreateDate>  CAST(CONVERT(DATE,getdate()-1,23) AS datetime) AND t.CreateDate<= CAST(CONVERT(DATE,getdate(),23) AS datetime)
                GROUP BY t.CustomerId ,t.AcceptType ORDER BY StatisticsDate
            ");
        }

        /// <summary>
        /// 归档统计消费者订单信息
        /// </summary>
        /// <returns></returns>
        public void ArchiveConsumerOrderStatistics()
        {
            // The INNER JOIN on the clerk link leaves out orders whose consumer has no clerk link.
            // A consumer linked to two clerks has its orders counted under each clerk, giving one
            // row per customer, clerk and consumer.
            new RepositoryFactory().BaseRepository("WSDataLink").ExecuteBySql(@"
             INSERT INTO [ZJWS_Collection].dbo.Store_Consumer_Summary (CustomerId,CustomerClerkId,ConsumerMainId, StatisticsDate, OrderQty,OrderNum,OrderAmount)
                SELECT   t.CustomerId,b.CustomerClerkId,t.ConsumerMainId,
                CONVERT(DATE,GETDATE()-1,23) StatisticsDate,COUNT(1) OrderQty,SUM(t.TotalQuantity) OrderNum, SUM(t.TotalSellPrice) OrderAmount  FROM [ZJWS_WisdomSore].dbo.Store_ClientOrder  t WITH(NOLOCK)
                LEFT JOIN [ZJWS_WisdomSore].dbo.Client_ConsumerMain a WITH(NOLOCK) ON a.ConsumerMainId=t.ConsumerMainId
                INNER JOIN [ZJWS_WisdomSore].dbo.Client_CustomerClerkConsumerLink b WITH(NOLOCK) ON b.ConsumerId=a.ConsumerMainId
                 WHERE 1=1
                AND t.EnabledMark=1 
                AND t.CreateDate>  CAST(CONVERT(DATE,getdate()-1,23) AS datetime) AND t.CreateDate<= CAST(CONVERT(DATE,getdate(),23) AS datetime)
                GROUP BY  t.CustomerId ,b.CustomerClerkId ,t.ConsumerMainId
                ORDER BY StatisticsDate
            ");
        }

        /// <summary>
        /// 归档统计访问数据
        /// </summary>
        /// <returns></returns>
        public void ArchiveVisitStatistics()
        {
            // Unlike the other Archive methods, StatisticsDate comes from each row's own
            // CreateDate. A log written at exactly D 00:00 falls inside the window but gets
            // StatisticsDate D. The visitor id is StoreCustomerId, or WechatId when that is NULL,
            // and ClerkMark is always 0.
            new RepositoryFactory().BaseRepository("WSDataLink").ExecuteBySql(@" 
            INSERT INTO [ZJWS_Collection].dbo.Store_ConsumerRecord_Summary (StatisticsDate,CustomerId,VisitorId,ClerkMark,Category,ViewsNum)
                SELECT CONVERT(DATE,t.CreateDate,23) StatisticsDate,t.CustomerId, ISNULL(StoreCustomerId,WechatId) VisitId,0 ClerkMark,t.Category,COUNT(1) ViewsNum  FROM [ZJWS_WisdomSore].dbo.Store_CustomerApiLog t WITH(NOLOCK)
                 WHERE 1=1
                 AND t.CreateDate>  CAST(CONVERT(DATE,getdate()-1,23) AS datetime) AND t.CreateDate<= CAST(CONVERT(DATE,getdate(),23) AS datetime) 
                 GROUP BY CONVERT(DATE,t.CreateDate,23),t.CustomerId,t.Category,ISNULL(StoreCustomerId,WechatId)
            ");
        }

        /// <summary>
        /// 归档机器数据统计
        /// </summary>
        /// <returns></returns>
        public void ArchiveMachineStatistics()
        {
            // Sums TakeMinute per MachineId and the log's own StatisticsDate, over the log rows
            // created in yesterday's window.
            new RepositoryFactory().BaseRepository("WSDataLink").ExecuteBySql(@" 
            INSERT INTO [ZJWS_Collection].dbo.Store_MachineRunning_Summary (MachineId , StatisticsDate , TakeMinute)
                SELECT DISTINCT t.MachineId,t.StatisticsDate,SUM(t.TakeMinute) TakeMinute FROM [ZJWS_Collection].dbo.Store_MachineRunningLog t WITH(NOLOCK)
                 WHERE 1=1 
                AND t.CreateDate>  CAST(CONVERT(DATE,getdate()-1,23) AS datetime) AND t.CreateDate<=CAST(CONVERT(DATE,getdate(),23) AS datetime)
            GROUP BY t.MachineId , t.StatisticsDate
            ");
        }

        #endregion
    }
}
