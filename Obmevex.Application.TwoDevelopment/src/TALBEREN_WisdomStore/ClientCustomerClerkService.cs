/*
 * Reads, writes and summarizes clerk rows of Client_CustomerClerk, and computes order and member
 * statistics for stores, all through the WSDataLink repository. Each query method starts an empty
 * Dapper DynamicParameters, builds SQL text in a StringBuilder and appends optional filter
 * fragments for keys found in a JSON query string. Every value bound through dp gets a matching
 * @name in the text. Writes go through the entity's Create or Modify and then the repository's
 * Insert, Update or Delete. Most methods rethrow ExceptionEx and wrap other exceptions;
 * DeleteEntity and ExamForm instead report the outcome in a TData result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Obmevex.Util;
using Obmevex.DataBase.Repository;
using System.Data;
using Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore;
using Newtonsoft.Json.Linq;
using System.IO;
using Newtonsoft.Json;
using Dapper;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// BaseRepository comes from the RepositoryFactory base class, and every call in this class
    /// asks it for the WSDataLink connection.
    /// </summary>
    public class ClientCustomerClerkService : RepositoryFactory
    {
		/// <summary>
		/// Shared column list, built once per instance in the constructor and pasted after "SELECT
		/// " by GetList, GetPageList, GetEntity, GetEntitiesByQuery and GetWcfEntity. Every column
		/// is prefixed with the alias t, so any query that uses it must alias Client_CustomerClerk
		/// as t.
		/// </summary>
		private string fieldSql;
		public ClientCustomerClerkService()
		{
			// The list has no leading or trailing comma, so callers can append it directly after
			// "SELECT " and follow it with " FROM ...". Changing a column here changes all five
			// queries that use it.
			fieldSql = @"
                t.CustomerClerkId,
                t.CustomerId,
                t.CustomerClerkIntId,
                t.EnCode,
                t.LoginName,
                t.LoginPassword,
                t.PassKey,
                t.WechatId,
                t.QWechatId,
                t.WechatUrl,
                t.UserName,
                t.Nickname,
                t.Avatar,
                t.Sex,
                t.Birthday,
                t.Hobby,
                t.ResumeNote,
                t.ResumeBackground,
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
                t.CAddFee,
                t.SortCode,
                t.DeleteMark,
                t.EnabledMark,
                t.CheckMark,
                t.SystemMark,
                t.SMSMark,
                t.RealUserMark,
                t.InformationMark,
                t.Description,
                t.GrandParentId,
                t.ParentId,
                t.ClassList,
                t.Attributes,
                t.TopDate,
                t.CreateDate,
                t.CreateUserId,
                t.CreateUserName,
                t.ModifyDate,
                t.ModifyUserId,
                t.ModifyUserName
            ";
		}
		/// <summary>
		/// 读取列表
		/// </summary>
		/// <param name="queryJson">查询参数</param>
		/// <returns>返回列表</returns>
		public IEnumerable<CustomerClerkEntity> GetList(string queryJson)
		{
			// Any failure from building or running the query goes to the catch below. The other
			// read and save methods use the same pattern.
			try
			{
				// Each filter below adds its value here and its predicate to strSql together, so
				// every @name in the text has a bound parameter.
				var dp = new DynamicParameters(new { });
				StringBuilder strSql = new StringBuilder();
				strSql.Append("SELECT ");
				strSql.Append(fieldSql);
				// "where 1=1" lets every optional filter begin with AND, whichever of them are
				// present. with(nolock) reads the table without taking shared locks.
				strSql.Append(" FROM Client_CustomerClerk t with(nolock) where 1=1  ");
				// When queryJson is empty, no filter is added and every row of the table is
				// returned.
				if (queryJson.IsNotEmpty())
				{
					var queryParam = queryJson.ToJObject();
					// A filter is added only when IsNotEmpty accepts the token, so a key that is
					// missing from the JSON adds nothing.
					if (queryParam["CustomerClerkId"].IsNotEmpty())
					{
                        dp.Add("CustomerClerkId", queryParam["CustomerClerkId"].ToString(), DbType.String);
                        strSql.Append(" AND t.CustomerClerkId=@CustomerClerkId ");
					}
					if (queryParam["CustomerClerkIds"].IsNotEmpty())
					{
						// CustomerClerkIds is a comma-separated string. For example "a,b" splits
						// into ["a","b"]. The text that Str.GetWhereIds builds from this list goes
						// straight into the IN clause, and nothing is added to dp.
						var idsz =queryParam["CustomerClerkIds"].ToString().Split(',').ToList();
                        strSql.Append(" AND t.CustomerClerkId in ("+Str.GetWhereIds(idsz) +") ");
					}
                    if (queryParam["WechatId"].IsNotEmpty())
                    {
                        dp.Add("WechatId", queryParam["WechatId"].ToString(), DbType.String);
                        strSql.Append(" AND t.WechatId = @WechatId ");
                    }
				}
				// The statement and parameters go together to the WSDataLink repository, and each
				// row maps to CustomerClerkEntity.
				return this.BaseRepository("WSDataLink").FindList<CustomerClerkEntity>(strSql.ToString(), dp);
			}
			catch (Exception ex)
			{
				// An ExceptionEx is rethrown with a bare throw, so it reaches the caller
				// unchanged. Any other exception is wrapped by ThrowServiceException.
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
		///  读取分页列表
		/// </summary>
		/// <param name="pagination">分页参数</param>
		/// <param name="queryJson">查询参数</param>
		/// <returns></returns>
		public IEnumerable<CustomerClerkEntity> GetPageList(Pagination pagination, string queryJson)
		{
			// Same error handling as GetList. Here the filters are collected in strWhere first and
			// appended after the FROM clause.
			try
			{
				var dp = new DynamicParameters(new { });
				#region 查询参数
				string strWhere = "";
				if (!queryJson.IsEmpty())
				{
					var queryParam = queryJson.ToJObject();
					// Only the "keyword" key is read; any other key in queryJson has no effect on
					// this query.
					if (!queryParam["keyword"].IsEmpty())
					{
						string keyword = queryParam["keyword"].ToString();
						dp.Add("keyword", keyword, DbType.String);
						// Opens a parenthesized OR group that the end of the third fragment closes
						// with "))". A clerk matches when the keyword is found in the LoginName,
						// UserName or Mobile of its own store in Client_CustomerMain. Building
						// '%'+@keyword+'%' in SQL keeps the keyword bound as a parameter while
						// still matching anywhere in the text.
						strWhere += " and (CustomerId in(select CustomerId from Client_CustomerMain where LoginName like '%'+@keyword+'%' or UserName like '%'+@keyword+'%' or Mobile like '%'+@keyword+'%')";
                        // Second alternative: the clerk is linked through
                        // Client_CustomerClerkConsumerLink to a store whose LoginName, UserName or
                        // Mobile contains the keyword.
                        strWhere += " or CustomerClerkId in(select link.CustomerClerkId from Client_CustomerClerkConsumerLink link left join Client_CustomerMain cus on(link.CustomerId=cus.CustomerId) where cus.LoginName like '%'+@keyword+'%' or cus.UserName like '%'+@keyword+'%' or cus.Mobile like '%'+@keyword+'%')";
                        // Third alternative: the clerk is linked to a consumer whose Mobile,
                        // NickName or RealName contains the keyword. The final "))" closes both
                        // this IN subquery and the group opened in the first fragment.
                        strWhere += " or CustomerClerkId in(select link.CustomerClerkId from Client_CustomerClerkConsumerLink link left join Client_ConsumerMain Con on(link.ConsumerId=Con.ConsumerMainId) where Con.Mobile like '%'+@keyword+'%' or Con.NickName like '%'+@keyword+'%' or Con.RealName like '%'+@keyword+'%'))";
                    }
				}
				#endregion
				StringBuilder strSql = new StringBuilder();
				strSql.Append("SELECT ");
				strSql.Append(fieldSql);
				// The unqualified CustomerId and CustomerClerkId in strWhere sit outside the
				// subqueries, so they resolve to the outer table t.
				strSql.Append(" FROM Client_CustomerClerk t where 1=1 "+strWhere);
				// No ORDER BY is added here; the whole statement and the pagination object go to
				// the paging overload of FindList.
				return this.BaseRepository("WSDataLink").FindList<CustomerClerkEntity>(strSql.ToString(), dp, pagination);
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
		/// 读取实体
		/// </summary>
		/// <param name="keyValue">无实体主键</param>
		/// <returns>返回实体</returns>
		public CustomerClerkEntity GetEntity(string keyValue)
		{
			try
			{
				var dp = new DynamicParameters(new { });
				// keyValue is bound as a parameter, so it never becomes part of the SQL text.
				dp.Add("CustomerClerkId", keyValue, DbType.String);
				StringBuilder strSql = new StringBuilder();
				strSql.Append("SELECT ");
				strSql.Append(fieldSql);
				strSql.Append(" FROM Client_CustomerClerk t(NOLOCK)  WHERE 1=1 AND CustomerClerkId=@CustomerClerkId ");
				// FirstOrDefault returns null when no row has that CustomerClerkId, so callers
				// must check for null.
				return this.BaseRepository("WSDataLink").FindList<CustomerClerkEntity>(strSql.ToString(), dp).FirstOrDefault();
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
        /// 店员自增ID
        /// </summary>
        /// <returns></returns>
        public int GetCustomerClerkIntId()
        {
            // Returns the current largest CustomerClerkIntId, read with TOP 1 and a descending
            // order, not the next free value; SaveWcfEntity adds 1 to it. There is no try/catch,
            // so any database exception reaches the caller unwrapped.
            return this.BaseRepository("WSDataLink").FindObject("select top 1 CustomerClerkIntId from Client_CustomerClerk order by CustomerClerkIntId desc").ToInt();
        }
        /// <summary>
		/// Wcf微商城店员数量
		/// </summary>
		/// <param name="DataValue">DataValue</param>
		/// <returns>返回实体</returns>
		public int GetWcfCustomerClerkNums(string DataValue)
        {
            // DataValue is a CustomerId. The count includes only clerks of that store whose
            // enabledMark is 1.
            var dp = new DynamicParameters(new { });
            dp.Add("CustomerId", DataValue, DbType.String);
            return this.BaseRepository("WSDataLink").FindObject("select count(1) cnt from Client_CustomerClerk where 1=1 and enabledMark=1 and CustomerId=@CustomerId ", dp).ToInt();
        }
        /// <summary>
		/// 根据OpenId读取门店店员
		/// </summary>
		/// <param name="openIds">openId</param>
		/// <returns>返回实体</returns>
		public IEnumerable<CustomerClerkEntity> GetCustomerClerkByOpenId(List<string> openIds)
        {
            try
            {
                var dp = new DynamicParameters(new { });
                // An empty input list is replaced by a list holding one empty string, so the IN
                // list below always has at least one item; "in ()" is not valid T-SQL. With the
                // replacement, the query only matches rows whose OpenId equals ''.
                List<string> openIdValues = openIds.Count > 0 ? openIds : new List<string> { "" };
                List<string> openIdNames = new List<string>();
                // Gives each id its own parameter. For example ["a","b"] produces the text
                // "@OpenId0,@OpenId1" and binds OpenId0="a" and OpenId1="b".
                for (int i = 0; i < openIdValues.Count; i++)
                {
                    openIdNames.Add("@OpenId" + i);
                    dp.Add("OpenId" + i, openIdValues[i], DbType.String);
                }
                // The WHERE clause on b.OpenId drops clerks that have no link or no consumer,
                // because their OpenId is null. A clerk linked to several matching consumers is
                // returned once per link. This query uses t.* instead of fieldSql.
                string strSql = @"select t.* from Client_CustomerClerk t 
                        left join Client_CustomerClerkLink a on a.CustomerClerkId = t.CustomerClerkId
                        left join Client_ConsumerMain b on b.ConsumerMainId = a.ConsumerId
                        where b.OpenId in (" + string.Join(",", openIdNames) + ")";
                return this.BaseRepository("WSDataLink").FindList<CustomerClerkEntity>(strSql, dp);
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
        /// 删除实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public TData DeleteEntity(string keyValue)
		{
            // Failures are reported through the returned TData instead of being thrown. Tag is 1
            // on success; on failure Tag is 0 and the message ends with the exception text.
            TData obj = new TData();
			try
			{
				// Deletes by a predicate on CustomerClerkId rather than by passing a loaded
				// entity.
				this.BaseRepository("WSDataLink").Delete<CustomerClerkEntity>(t=>t.CustomerClerkId == keyValue);
				obj.Tag = 1;
				obj.Message = "删除成功。";
			}
			catch (Exception ex)
			{
				obj.Tag = 0;
				obj.Message = "删除失败," + ex.Message;
			}
			return obj;
		}
		/// <summary>
		/// 保存实体数据（新增、修改）
		/// </summary>
		/// <param name="keyValue">主键</param>
		/// <param name="entity">实体</param>
		public void SaveEntity(string keyValue, CustomerClerkEntity entity)
		{
			try
			{
				// A non-empty keyValue means update: entity.Modify(keyValue) runs first, then
				// Update. A null or empty keyValue means insert: entity.Create() runs first, then
				// Insert.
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
					throw ExceptionEx.ThrowServiceException(ex, "");
				}
			}
		}
        /// <summary>
        /// 批量审核/撤审
        /// </summary>
        /// <param name="keyValue"></param>
        /// <param name="ExamFlag"></param>
        /// <returns></returns>
        public TData ExamForm(string keyValue,int ExamFlag)
        {
            // Like DeleteEntity, this method reports success or failure in TData: Tag 1 with a
            // success message, or Tag 0 with the exception text.
            TData obj = new TData();
            try
            {
                // The logged-in user supplies ModifyUserId and ModifyUserName for every updated
                // row. Any exception raised while reading the user is caught below and reported as
                // Tag 0.
                UserInfo uInfo = LoginUserInfo.Get();
                
                // keyValue is a comma-separated list of clerk ids. Ids that match no row are
                // ignored, because only the entities actually loaded are changed.
                List<string> CustomerClerkIdSz = keyValue.Split(',').ToList();
                List<CustomerClerkEntity> CustomerClerkEntitys = this.BaseRepository("WSDataLink").FindList<CustomerClerkEntity>(a => CustomerClerkIdSz.Contains(a.CustomerClerkId)).ToList();
                List<CustomerClerkEntity> ExamCustomerClerkEntitys = new List<CustomerClerkEntity>();
                // Each loaded clerk gets CheckMark set to ExamFlag and gets a new modify stamp
                // taken from the current time and the logged-in user.
                for (int i = 0; i < CustomerClerkEntitys.Count(); i++)
                {
                    var e = new CustomerClerkEntity(); e = CustomerClerkEntitys[i];
                    e.CheckMark = ExamFlag.ToInt();
                    e.ModifyDate = DateTime.Now;
                    e.ModifyUserId = uInfo.userId;
                    e.ModifyUserName = uInfo.realName;
                    ExamCustomerClerkEntitys.Add(e);
                }
                // All changed entities are passed to a single Update call. If no id matched, an
                // empty list is passed.
                this.BaseRepository("WSDataLink").Update(ExamCustomerClerkEntitys);
                obj.Tag = 1;
                obj.Message = "审核成功。";
            }
            catch (Exception ex)
            {
                obj.Tag = 0;
                obj.Message = "审核失败," + ex.Message;
            }
            return obj;
        }
        /// <summary>
        /// Wcf微商城店员列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
		/// <param name="queryJson">查询参数</param>
		/// <returns></returns>
		public IEnumerable<ResCustomerClerkModel> GetWcfPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // The select list, joins and base filter are written once. Optional filters
                // follow, and the ORDER BY is added only when no paging is requested.
                var dp = new DynamicParameters(new { });
                #region 查询参数
                StringBuilder whereSql = new StringBuilder();
                // Returns only enabled clerks. TopMark is 0 when TopDate is null or equals
                // CreateDate, and 1 otherwise. The WechatId column is taken from the linked
                // consumer's OpenId, not from the clerk's own WechatId. Because of the left joins,
                // a clerk with no link still appears, with a null WechatId, and a clerk with
                // several links appears once per link.
                whereSql.Append(@" SELECT t.CustomerClerkId,t.CustomerId,t.CustomerClerkIntId,t.EnCode,t.LoginName,t.LoginPassword,t.PassKey,t.WechatUrl
                    ,t.UserName,t.Nickname,t.Avatar,t.ResumeBackground,t.Contact,t.Mobile,t.SortCode,t.EnabledMark,t.Description,t.Attributes,t.TopDate,t.CreateDate,iif(isnull(t.TopDate,'')='' or t.TopDate=t.CreateDate,0,1) TopMark,b.OpenId WechatId  
                    FROM Client_CustomerClerk t(NOLOCK) 
					LEFT JOIN dbo.Client_CustomerClerkLink a(NOLOCK) ON a.CustomerClerkId=t.CustomerClerkId 
					LEFT JOIN dbo.Client_ConsumerMain b(NOLOCK) ON b.ConsumerMainId=a.ConsumerId 
                    WHERE 1=1 AND t.EnabledMark = 1 ");

                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["CustomerClerkId"].IsNotEmpty())
                    {
                        dp.Add("CustomerClerkId", queryParam["CustomerClerkId"].ToString(), DbType.String);
                        whereSql.Append(" AND t.CustomerClerkId=@CustomerClerkId ");
                    }
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString(), DbType.String);
                        whereSql.Append(" AND t.CustomerId=@CustomerId ");
                    }
                    if (queryParam["EnCode"].IsNotEmpty())
                    {
                        dp.Add("EnCode", queryParam["EnCode"].ToString(), DbType.String);
                        whereSql.Append(" AND t.EnCode=@EnCode ");
                    }
                    // The ConsumerId and OpenId filters test the joined consumer b. Setting either
                    // one drops clerks that have no link.
                    if (queryParam["ConsumerId"].IsNotEmpty())
                    {
                        dp.Add("ConsumerId", queryParam["ConsumerId"].ToString(), DbType.String);
                        whereSql.Append(" AND b.ConsumerMainId=@ConsumerId ");
                    }
                    if (queryParam["OpenId"].IsNotEmpty())
                    {
                        dp.Add("OpenId", queryParam["OpenId"].ToString(), DbType.String);
                        whereSql.Append(" AND b.OpenId=@OpenId ");
                    }
                    if (queryParam["LoginName"].IsNotEmpty())
                    {
                        dp.Add("LoginName", queryParam["LoginName"].ToString(), DbType.String);
                        whereSql.Append(" AND t.LoginName=@LoginName ");
                    }
                    // Partial match on Nickname, Contact or Mobile, with the value kept as a bound
                    // parameter.
                    if (queryParam["SearchString"].IsNotEmpty())
                    {
                        string searchstring = queryParam["SearchString"].ToString();
                        dp.Add("SearchString", searchstring, DbType.String);
                        whereSql.Append(" AND (t.Nickname like '%'+@SearchString+'%' or t.Contact like '%'+@SearchString+'%' or t.Mobile like '%'+@SearchString+'%' ) ");
                    }
                }
                #endregion
                // When pagination is empty, the rows are returned sorted with marked clerks first
                // (TopMark 1), then by TopDate falling back to CreateDate, newest first. The ORDER
                // BY can use the TopMark alias because SQL Server resolves select-list aliases in
                // ORDER BY.
                if (pagination.IsEmpty())
                {
                    whereSql.Append(" Order By TopMark DESC,ISNULL(t.TopDate,t.CreateDate) DESC ");
                    return this.BaseRepository("WSDataLink").FindList<ResCustomerClerkModel>(whereSql.ToString(), dp);
                }
                // With paging, the statement is passed without any ORDER BY to the paging overload
                // of FindList.
                return this.BaseRepository("WSDataLink").FindList<ResCustomerClerkModel>(whereSql.ToString(), dp, pagination);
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
        /// 门店数据统计(单表)
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public ResClerkStatisticalModel GetClerkStatisticalModel(string queryJson)
        {
            // Builds one statement that returns a single row with CumulativeOrderAmount and
            // CumulativeConsumersCnt. Which order table and which filters are used depends on
            // which keys are present in queryJson.
            try
            {
                var dp = new DynamicParameters(new { });
                StringBuilder strSql = new StringBuilder();
                // orderSql holds filters for the order subquery (alias a), and consumerSql holds
                // filters for the member subquery (aliases c1 and d1). Both are completed before
                // either is pasted into strSql.
                StringBuilder orderSql = new StringBuilder();
                StringBuilder consumerSql = new StringBuilder();
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // CustomerId adds filters to both fragments and is appended before any clerk
                    // filter, so both subqueries are always limited to the store when it is given.
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString(), DbType.String);
                        orderSql.Append(" and a.CustomerId=@CustomerId ");
                        // The requirement of a non-empty Mobile is added only together with
                        // CustomerId. Without CustomerId, consumers with no Mobile are also
                        // counted.
                        consumerSql.Append(" and c1.CustomerId=@CustomerId AND ISNULL(d1.Mobile,'')!='' ");
                    }
                    if (queryParam["CustomerClerkId"].IsNotEmpty())
                    {
                        dp.Add("CustomerClerkId", queryParam["CustomerClerkId"].ToString(), DbType.String);
                        consumerSql.Append(" AND c1.CustomerClerkId=@CustomerClerkId ");
                        // OpenId is only tested for presence; its value is never bound. When
                        // present, orders come from Store_ClientOrderToc and are matched on
                        // CustomerEmployeeId. When absent, they come from Store_ClientOrder and
                        // are matched on CustomerClerkId.
                        if (queryParam["OpenId"].IsNotEmpty())
                        {
                            orderSql.Append(" AND a.CustomerEmployeeId=@CustomerClerkId ");
                            // The LEFT JOIN combined with b.EnabledMark=1 in the WHERE clause
                            // removes orders whose clerk is missing or disabled. Only orders with
                            // OrderState below 4 and EnabledMark 1 are summed. ISNULL turns an
                            // empty sum into 0.
                            strSql.Append(@" SELECT 
	                            --累计下单金额
	                            (SELECT ISNULL(SUM(a.TotalSellPrice),0) FROM dbo.Store_ClientOrderToc a(NOLOCK)
	                            LEFT JOIN dbo.Client_CustomerClerk b(NOLOCK) ON b.CustomerClerkId=a.CustomerEmployeeId
	                            WHERE 1=1 AND b.EnabledMark=1 AND a.OrderState<4 AND a.EnabledMark=1 " + orderSql.ToString() + @"
	                             ) CumulativeOrderAmount,
                                --累计会员数量
                                (SELECT COUNT(1) FROM dbo.Client_CustomerClerkConsumerLink c1(NOLOCK) 
					             INNER JOIN dbo.Client_ConsumerMain d1(NOLOCK)  ON d1.ConsumerMainId=c1.ConsumerId
                                 WHERE 1=1 " + consumerSql.ToString() + @"
                                ) CumulativeConsumersCnt ");
                        }
                        else
                        {
                            orderSql.Append(" AND a.CustomerClerkId=@CustomerClerkId ");
                            strSql.Append(@" SELECT 
	                            --累计下单金额
	                            (SELECT ISNULL(SUM(a.TotalSellPrice),0) FROM dbo.Store_ClientOrder a(NOLOCK)
	                            LEFT JOIN dbo.Client_CustomerClerk b(NOLOCK) ON b.CustomerClerkId=a.CustomerClerkId
	                            WHERE 1=1 AND b.EnabledMark=1 AND a.OrderState<4 AND a.EnabledMark=1 " + orderSql.ToString() + @"
	                             ) CumulativeOrderAmount,
                                --累计会员数量
                                (SELECT COUNT(1) FROM dbo.Client_CustomerClerkConsumerLink c1(NOLOCK)  
					             INNER JOIN dbo.Client_ConsumerMain d1(NOLOCK)  ON d1.ConsumerMainId=c1.ConsumerId
                                 WHERE 1=1 " + consumerSql.ToString() + @"
                                ) CumulativeConsumersCnt ");
                        }
                    }
                    else
                    {
                        // Store-level totals: no clerk join and no OrderState filter. Every
                        // enabled order in Store_ClientOrder is summed, limited only by the
                        // CustomerId fragment if it was set.
                        strSql.Append(@" SELECT 
	                            --累计下单金额
	                            (SELECT ISNULL(SUM(a.TotalSellPrice),0) FROM dbo.Store_ClientOrder a(NOLOCK)
	                            WHERE 1=1 AND a.EnabledMark=1 " + orderSql.ToString() + @"
	                             ) CumulativeOrderAmount,
                                --累计会员数量
                                (SELECT COUNT(1) FROM dbo.Client_CustomerClerkConsumerLink c1(NOLOCK)  
					             INNER JOIN dbo.Client_ConsumerMain d1(NOLOCK)  ON d1.ConsumerMainId=c1.ConsumerId
                                 WHERE 1=1 " + consumerSql.ToString() + @"
                                ) CumulativeConsumersCnt ");
                    }
                }
                // The statement yields one row, and FirstOrDefault returns it.
                return this.BaseRepository("WSDataLink").FindList<ResClerkStatisticalModel>(strSql.ToString(), dp).FirstOrDefault();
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
        /// 门店列表数据统计(多表)
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public List<ResClerkStatisticalModel> GetCustomerStatisticalList(string queryJson)
        {
            // Works like GetClerkStatisticalModel but returns a list. It also accepts a
            // CustomerIds list and a CustomerAdminMainId key, which switches to a per-store list.
            // The statement is chosen in stages, and later keys can replace what earlier keys
            // built.
            try
            {
                var dp = new DynamicParameters(new { });
                StringBuilder strSql = new StringBuilder();
                StringBuilder orderSql = new StringBuilder();
                StringBuilder consumerSql = new StringBuilder();
                // customerSql holds filters on Client_CustomerMain (alias t). Only the per-store
                // statement built for CustomerAdminMainId uses it.
                StringBuilder customerSql = new StringBuilder();
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString(), DbType.String);
                        orderSql.Append(" and a.CustomerId=@CustomerId ");
                        consumerSql.Append(" and c1.CustomerId=@CustomerId AND ISNULL(d1.Mobile,'')!='' ");
                        customerSql.Append(" and t.CustomerId=@CustomerId ");
                    }
                    // CustomerIds is split on commas, and the same inlined id text goes into all
                    // three fragments. When CustomerId is also given, both conditions are combined
                    // with AND.
                    if (queryParam["CustomerIds"].IsNotEmpty())
                    {
                        var idsz = queryParam["CustomerIds"].ToString().Split(',').ToList();
                        orderSql.Append(" and a.CustomerId in ("+ Str.GetWhereIds(idsz) + ") ");
                        consumerSql.Append(" and c1.CustomerId in ("+Str.GetWhereIds(idsz) + ") ");
                        customerSql.Append(" and t.CustomerId in (" +Str.GetWhereIds(idsz) + ") ");
                    }
                    if (queryParam["CustomerClerkId"].IsNotEmpty())
                    {
                        dp.Add("CustomerClerkId", queryParam["CustomerClerkId"].ToString(), DbType.String);
                        consumerSql.Append(" AND c1.CustomerClerkId=@CustomerClerkId ");
                        // Chooses the order table the same way as GetClerkStatisticalModel. Unlike
                        // that method, neither clerk branch here filters on OrderState.
                        if (queryParam["OpenId"].IsNotEmpty())
                        {
                            orderSql.Append(" AND a.CustomerEmployeeId=@CustomerClerkId ");
                            strSql.Append(@" SELECT 
	                            --累计下单金额
	                            (SELECT ISNULL(SUM(a.TotalSellPrice),0) FROM dbo.Store_ClientOrderToc a(NOLOCK)
	                            LEFT JOIN dbo.Client_CustomerClerk b(NOLOCK) ON b.CustomerClerkId=a.CustomerEmployeeId
	                            WHERE 1=1 AND b.EnabledMark=1 AND a.EnabledMark=1 " + orderSql.ToString() + @"
	                             ) CumulativeOrderAmount,
                                --累计会员数量
                                (SELECT COUNT(1) FROM dbo.Client_CustomerClerkConsumerLink c1(NOLOCK) 
					             INNER JOIN dbo.Client_ConsumerMain d1(NOLOCK)  ON d1.ConsumerMainId=c1.ConsumerId
                                 WHERE 1=1 " + consumerSql.ToString() + @"
                                ) CumulativeConsumersCnt ");
                        }
                        else
                        {
                            orderSql.Append(" AND a.CustomerClerkId=@CustomerClerkId ");
                            strSql.Append(@" SELECT 
	                            --累计下单金额
	                            (SELECT ISNULL(SUM(a.TotalSellPrice),0) FROM dbo.Store_ClientOrder a(NOLOCK)
	                            LEFT JOIN dbo.Client_CustomerClerk b(NOLOCK) ON b.CustomerClerkId=a.CustomerClerkId
	                            WHERE 1=1 AND b.EnabledMark=1 AND a.EnabledMark=1 " + orderSql.ToString() + @"
	                             ) CumulativeOrderAmount,
                                --累计会员数量
                                (SELECT COUNT(1) FROM dbo.Client_CustomerClerkConsumerLink c1(NOLOCK)  
					             INNER JOIN dbo.Client_ConsumerMain d1(NOLOCK)  ON d1.ConsumerMainId=c1.ConsumerId
                                 WHERE 1=1 " + consumerSql.ToString() + @"
                                ) CumulativeConsumersCnt ");
                        }
                    }
                    // CustomerAdminMainId replaces strSql and orderSql, so any clerk statement and
                    // order filters built above are dropped. customerSql, consumerSql and every
                    // value already in dp are kept.
                    if (queryParam["CustomerAdminMainId"].IsNotEmpty())
                    {
                        strSql = new StringBuilder();
                        dp.Add("CustomerAdminMainId", queryParam["CustomerAdminMainId"].ToString(), DbType.String);
                        customerSql.Append(" AND a.CustomerAdminMainId=@CustomerAdminMainId ");
                        orderSql = new StringBuilder();
                        if (queryParam["ConversionOrderTime"].IsNotEmpty())
                        {
                            dp.Add("ConversionOrderTime", queryParam["ConversionOrderTime"].ToString(), DbType.String);
                            // ConversionOrderTime is a number of hours, cast to INT in SQL. For
                            // example 24 keeps only orders created after GETDATE() minus 24 hours.
                            // Text that cannot be cast to INT fails when the query runs.
                            orderSql.Append(" and b.CreateDate>DATEADD(hh,-CAST(@ConversionOrderTime AS INT),GETDATE()) ");
                        }
                        // Returns one row per store linked to the admin. {orderSql} and
                        // {customerSql} are inserted as plain text by the interpolated string.
                        // ConfirmOrderCnt counts the store's enabled Store_ClientOrderToc rows
                        // with OrderCategory 6 and OrderState 1. CumulativeOrdersCnt is the
                        // constant 0. The member count filters only on the store and a non-empty
                        // Mobile; consumerSql is not used. Lines beginning with -- inside the
                        // string are SQL comments.
                        strSql.Append($@"  SELECT  a.CustomerAdminLinkId,a.CustomerAdminMainId,t.CustomerId,t.UserName,t.Nickname,t.Avatar,t.Mobile,t.CreateDate
                             ,(SELECT COUNT(b.Orderid)  FROM dbo.Store_ClientOrderToc b WITH(NOLOCK) WHERE  b.CustomerId= t.CustomerId AND b.EnabledMark=1  AND b.OrderCategory=6 AND b.OrderState=1 {orderSql} ) ConfirmOrderCnt  --待确认订单数
                             --,(SELECT ISNULL(SUM(b.TotalSellPrice),0)  FROM dbo.Store_ClientOrderToc b WITH(NOLOCK) WHERE  b.CustomerId= t.CustomerId AND b.EnabledMark=1 {orderSql} ) CumulativeOrderAmount  --累计订单金额
	                         --,(SELECT COUNT(b2.OrderId) FROM dbo.Store_ClientOrder b2 WITH(NOLOCK) WHERE  b2.CustomerId= t.CustomerId AND  b2.EnabledMark=1 AND b2.OrderState!=4 ) 
                            ,0 CumulativeOrdersCnt --累计下单数量
                            ,(SELECT COUNT(c1.ConsumerId)  FROM Client_CustomerClerkConsumerLink c1 WITH(NOLOCK)
                                INNER JOIN dbo.Client_ConsumerMain d1 WITH(NOLOCK)  ON d1.ConsumerMainId=c1.ConsumerId WHERE c1.CustomerId=t.CustomerId AND ISNULL(d1.Mobile,'')!='' ) CumulativeConsumersCnt  --累计会员数量
                            FROM Client_CustomerMain t WITH(NOLOCK)
                            INNER JOIN dbo.Client_CustomerAdminLink a WITH(NOLOCK)  ON a.CustomerId=t.CustomerId
                            WHERE 1=1 {customerSql}
                        GROUP BY  a.CustomerAdminLinkId,a.CustomerAdminMainId,t.CustomerId,t.UserName,t.Nickname,t.Avatar,t.Mobile,t.CreateDate
                        ORDER BY ConfirmOrderCnt desc,CumulativeOrdersCnt DESC ");
                    }
                }
                // Runs when no statement was built: queryJson is empty, or it held only CustomerId
                // and/or CustomerIds. It returns one row of totals over enabled Store_ClientOrder
                // rows and member links, with whatever fragments were collected.
                if (strSql.Length == 0)
                {
                    strSql.Append(@" SELECT 
	                            --累计下单金额
	                            (SELECT ISNULL(SUM(a.TotalSellPrice),0) FROM dbo.Store_ClientOrder a(NOLOCK)
	                            WHERE 1=1 AND a.EnabledMark=1 " + orderSql.ToString() + @"
	                             ) CumulativeOrderAmount,
                                --累计会员数量
                                (SELECT COUNT(1) FROM dbo.Client_CustomerClerkConsumerLink c1(NOLOCK)  
					             INNER JOIN dbo.Client_ConsumerMain d1(NOLOCK)  ON d1.ConsumerMainId=c1.ConsumerId
                                 WHERE 1=1 " + consumerSql.ToString() + @"
                                ) CumulativeConsumersCnt ");
                }
                // In the totals and clerk modes the list holds a single row. In the admin mode it
                // holds one row per store.
                return this.BaseRepository("WSDataLink").FindList<ResClerkStatisticalModel>(strSql.ToString(), dp).ToList();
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
        ///门店管理员待确认统计
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public List<ResClerkStatisticalModel> GetPendingStatisticalModel(string queryJson)
        {
            try
            {
                var dp = new DynamicParameters(new { });
                StringBuilder strSql = new StringBuilder();
                // Counts enabled orders with OrderState 1 in Store_ClientOrderToc, one result row
                // for each AcceptType. Every optional filter below narrows this base set with AND.
                strSql.Append(" SELECT t.AcceptType,COUNT(1) ConfirmOrderCnt  FROM dbo.Store_ClientOrderToc t WITH(NOLOCK) where 1=1 AND  t.EnabledMark=1 AND t.OrderState=1 ");
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["AcceptType"].IsNotEmpty())
                    {
                        dp.Add("AcceptType", queryParam["AcceptType"].ToString(), DbType.String);
                        strSql.Append(" and t.AcceptType=@AcceptType ");
                    }
                    if (queryParam["OrderCategory"].IsNotEmpty())
                    {
                        dp.Add("OrderCategory", queryParam["OrderCategory"].ToString(), DbType.String);
                        strSql.Append(" and t.OrderCategory=@OrderCategory ");
                    }
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString(), DbType.String);
                        strSql.Append(" and t.CustomerId=@CustomerId ");
                    }
                    if (queryParam["ConversionOrderTime"].IsNotEmpty())
                    {
                        dp.Add("ConversionOrderTime", queryParam["ConversionOrderTime"].ToString(), DbType.String);
                        // Same hour window as in GetCustomerStatisticalList: for example, a value
                        // of 24 keeps orders created in the last 24 hours.
                        strSql.Append(" and t.CreateDate>DATEADD(hh,-CAST(@ConversionOrderTime AS INT),GETDATE()) ");
                    }
                    if (queryParam["CustomerIds"].IsNotEmpty())
                    {
                        var idsz = queryParam["CustomerIds"].ToString().Split(',').ToList();
                        strSql.Append(" and t.CustomerId in ("+Str.GetWhereIds(idsz) +") ");
                    }
                    if (queryParam["CustomerAdminMainId"].IsNotEmpty())
                    {
                        dp.Add("CustomerAdminMainId", queryParam["CustomerAdminMainId"].ToString(), DbType.String);
                        // EXISTS keeps only orders of stores linked to the given admin, without
                        // adding rows the way a join could.
                        strSql.Append(" AND EXISTS(SELECT * FROM Client_CustomerAdminLink a WITH(NOLOCK)  WHERE a.CustomerId=t.CustomerId AND a.CustomerAdminMainId=@CustomerAdminMainId ) ");
                    }
                }
                // GROUP BY is appended only after every WHERE fragment, because no filter may
                // follow it.
                strSql.Append(" GROUP BY t.AcceptType ");
                return this.BaseRepository("WSDataLink").FindList<ResClerkStatisticalModel>(strSql.ToString(), dp).ToList();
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
        /// 根据条件查询
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <param name="pagination">分页</param>
        /// <returns></returns>
        public IEnumerable<CustomerClerkEntity> GetEntitiesByQuery(string queryJson, Pagination pagination = null)
        {
            try
            {
                var dp = new DynamicParameters(new { });
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // Soft-deleted clerks are always excluded through DeleteMark=0, whatever the query
                // keys.
                strSql.Append(" FROM Client_CustomerClerk t WITH(NOLOCK) where 1=1 and DeleteMark=0  ");
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["CustomerClerkId"].IsNotEmpty())
                    {
                        dp.Add("CustomerClerkId", queryParam["CustomerClerkId"].ToString(), DbType.String);
                        strSql.Append(" AND t.CustomerClerkId=@CustomerClerkId ");
                    }
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString(), DbType.String);
                        strSql.Append(" AND t.CustomerId=@CustomerId ");
                    }
                    if (queryParam["EnCode"].IsNotEmpty())
                    {
                        dp.Add("EnCode", queryParam["EnCode"].ToString(), DbType.String);
                        strSql.Append(" AND t.EnCode=@EnCode ");
                    }
                    // Mobile is an exact match. The SearchString filter below is a partial match
                    // on Nickname, Contact or Mobile.
                    if (queryParam["Mobile"].IsNotEmpty())
                    {
                        dp.Add("Mobile", queryParam["Mobile"].ToString(), DbType.String);
                        strSql.Append(" AND t.Mobile=@Mobile ");
                    }
                    if (queryParam["SearchString"].IsNotEmpty())
                    {
                        string searchstring = queryParam["SearchString"].ToString();
                        dp.Add("SearchString", searchstring, DbType.String);
                        strSql.Append(" AND (t.Nickname like '%'+@SearchString+'%' or t.Contact like '%'+@SearchString+'%' or t.Mobile like '%'+@SearchString+'%' ) ");
                    }
                }
                // A null pagination returns all matching rows without an ORDER BY. Otherwise the
                // statement goes to the paging overload.
                if (pagination == null)
                {
                    return this.BaseRepository("WSDataLink").FindList<CustomerClerkEntity>(strSql.ToString(), dp);
                }
                return this.BaseRepository("WSDataLink").FindList<CustomerClerkEntity>(strSql.ToString(), dp, pagination);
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
        /// 读取实体
        /// </summary>
        /// <param name="keyValue">无实体主键</param>
        /// <returns>返回实体</returns>
        public ResCustomerClerkModel GetWcfEntity(string keyValue)
        {
            try
            {
                var dp = new DynamicParameters(new { });
                dp.Add("CustomerClerkId", keyValue, DbType.String);
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Client_CustomerClerk t(nolock) where 1=1 and CustomerClerkId=@CustomerClerkId");
                // Uses the same columns as GetEntity but maps the row to ResCustomerClerkModel.
                // This query has no joins, so columns that GetWcfPageList derives, such as
                // TopMark, are not selected here. Returns null when there is no match.
                return this.BaseRepository("WSDataLink").FindList<ResCustomerClerkModel>(strSql.ToString(), dp).FirstOrDefault();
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
		/// 保存实体数据（新增、修改）
		/// </summary>
		/// <param name="keyValue">主键</param>
		/// <param name="entity">实体</param>
		public void SaveWcfEntity(string keyValue, CustomerClerkEntity entity)
        {
            try
            {
                // The update path writes the entity exactly as passed. Unlike SaveEntity, it does
                // not call Modify before Update.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    this.BaseRepository("WSDataLink").Update(entity);
                }
                else
                {
                    // Create runs first, then the new row gets the next integer id: for example, a
                    // current maximum of 41 gives 42. EnCode is derived from that id, so the id
                    // must be set first. WechatId copies EnCode, and LoginName is "SYS_" followed
                    // by Str.GenUnique6Text().
                    entity.Create();
                    entity.CustomerClerkIntId = (this.GetCustomerClerkIntId() + 1);
                    entity.EnCode = Str.getEncode32(entity.CustomerClerkIntId);
                    entity.WechatId = entity.EnCode;
                    entity.LoginName = "SYS_" + Str.GenUnique6Text();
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
                    throw ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }
    }
}
