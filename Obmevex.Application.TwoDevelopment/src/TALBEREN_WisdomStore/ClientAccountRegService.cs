/*
 * Reads and writes Client_AccountReg rows through the repository returned by
 * BaseRepository("WSDataLink"). Reads build a SELECT from the shared fieldSql column list and a
 * "where 1=1" base, then append one "and" clause for each filter found in the JSON query. Each
 * filter value is bound through Dapper's DynamicParameters instead of being spliced into the SQL
 * text. SaveEntity chooses insert or update by whether a key is given, and DeleteEntity removes
 * rows by key. Every method rethrows an ExceptionEx unchanged and passes any other exception to
 * ExceptionEx.ThrowServiceException, throwing what it returns.
 */
using Newtonsoft.Json.Linq;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using Obmevex.Application.Base.SystemModule;
using System.Text;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
	public class ClientAccountRegService : RepositoryFactory
	{
		#region 获取数据
        /// <summary>
        /// Column list shared by GetList, GetPageList and GetEntity, built by the constructor for
        /// each instance. A property added to AccountRegEntity is not selected by these queries
        /// until its column is listed here as well.
        /// </summary>
        private string fieldSql;
        public ClientAccountRegService()
        {
            fieldSql = @"
                t.AccountRegId,
                t.AppId,
                t.UserLoginName,
                t.UserLoginPassword,
                t.UserName,
                t.UserRealName,
                t.Mobile,
                t.MobileVerifyMark,
                t.FromChannelId,
                t.FromCategory,
                t.ShopName,
                t.ShopBrandName,
                t.CompanyName,
                t.Province,
                t.City,
                t.County,
                t.Address,
                t.ParameterA,
                t.ParameterB,
                t.ParameterC,
                t.ParameterD,
                t.ParameterE,
                t.ParameterF,
                t.ParameterG,
                t.ParameterH,
                t.ParameterI,
                t.ParameterJ,
                t.ParameterK,
                t.ParameterL,
                t.CheckMark,
                t.Remark,
                t.EnableMark,
                t.DeleteMark,
                t.CreateDate,
                t.CreateUserId,
                t.CreateUserName,
                t.ModifyDate,
                t.ModifyUserId,
                t.ModifyUserName
            ";
        }
		/// <summary>
		/// 智慧门店商城_客户账户注册表列表
		/// </summary>
		/// <param name="queryJson">查询参数</param>
		/// <returns></returns>
		public IEnumerable<AccountRegEntity> GetList(string queryJson)
		{
			try
			{
                DynamicParameters dp = new DynamicParameters(new { });
                StringBuilder strSql=new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // The (nolock) table hint makes SQL Server read without taking shared locks, so
                // the results can include rows from transactions that are not yet committed.
                strSql.Append(" FROM Client_AccountReg t(nolock) ");
                // "1=1" is always true, which lets each optional filter below begin with " and "
                // whichever filters are present.
                strSql.Append("  where 1=1 ");
                // An empty query string skips all filters and returns every row. Filters that are
                // present are ANDed: {"Mobile":"m1","EnabledMark":"1"} yields "where 1=1 and
                // t.Mobile=@Mobile and t.EnableMark=@EnableMark".
                if (!queryJson.IsEmpty())
                {
                    JObject queryJo = queryJson.ToJObject();
                    if (!queryJo["Mobile"].IsEmpty())
                    {
                        dp.Add("Mobile", queryJo["Mobile"].ToString(), DbType.String);
                        strSql.Append(" and t.Mobile=@Mobile ");
                    }
                    if (!queryJo["UserLoginName"].IsEmpty())
                    {
                        dp.Add("UserLoginName", queryJo["UserLoginName"].ToString(), DbType.String);
                        strSql.Append(" and t.UserLoginName=@UserLoginName ");
                    }
                    // The JSON key is EnabledMark while the parameter and column are EnableMark.
                    // Callers must send the key spelled as it is here.
                    if (!queryJo["EnabledMark"].IsEmpty())
                    {
                        dp.Add("EnableMark", queryJo["EnabledMark"].ToString(), DbType.String);
                        strSql.Append(" and t.EnableMark=@EnableMark ");
                    }
                }
                return this.BaseRepository("WSDataLink").FindList<AccountRegEntity>(strSql.ToString(), dp);
			}
			catch (Exception ex)
			{
                // `throw;` rethrows an ExceptionEx with its original stack trace instead of
                // converting it a second time.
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
		/// 智慧门店商城_客户账户注册表分页列表
		/// </summary>
		/// <param name="pagination">分页参数</param>
		/// <param name="queryJson">查询参数</param>
		/// <returns></returns>
		public IEnumerable<AccountRegEntity> GetPageList(Pagination pagination, string queryJson)
		{
            try
            {
                string queryWhere = string.Empty;
                var queryParam = queryJson.ToJObject();
                DynamicParameters dp = new DynamicParameters(new { });
                // The keyword is wrapped in % signs for a substring LIKE match on login name, user
                // name or mobile, so "138" becomes "%138%". Any % or _ typed by the user also acts
                // as a LIKE wildcard.
                if (!queryParam["keyword"].IsEmpty())
                {
                    dp.Add("keyword", "%" + queryParam["keyword"].ToString() + "%", DbType.String);
                    queryWhere += " and (t.UserLoginName like @keyword or t.UserName like @keyword or t.Mobile like @keyword)";
                }
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Client_AccountReg t ");
                // queryWhere holds only fixed SQL text; the keyword value itself reaches the
                // database solely as @keyword.
                strSql.Append("  where 1=1 " + queryWhere);
                // Unlike GetList, this query has no (nolock) hint, and the pagination object is
                // handed to FindList along with the SQL and parameters.
                return this.BaseRepository("WSDataLink").FindList<AccountRegEntity>(strSql.ToString(), dp, pagination);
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
		/// 智慧门店商城_客户账户注册表实体
		/// </summary>
		/// <param name="keyValue">主键</param>
		/// <returns></returns>
		public AccountRegEntity GetEntity(string keyValue)
		{
			try
            {
                DynamicParameters dp = new DynamicParameters(new { });
                dp.Add("AccountRegId", keyValue, DbType.String);
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Client_AccountReg t(nolock) ");
                // The key is matched through FindList and the first row is taken with
                // FirstOrDefault, so a key that matches nothing yields null instead of an
                // exception.
                strSql.Append("  where 1=1 and AccountRegId=@AccountRegId ");
                return this.BaseRepository("WSDataLink").FindList<AccountRegEntity>(strSql.ToString(), dp).FirstOrDefault();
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
		/// <returns></returns>
		public void DeleteEntity(string keyValue)
		{
			try
			{
                // Deletes the rows whose AccountRegId equals keyValue, given as a lambda on the
                // entity instead of as SQL text.
                this.BaseRepository("WSDataLink").Delete<AccountRegEntity>(t => t.AccountRegId == keyValue);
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
		/// <param name="entity">实体对象</param>
		/// <returns></returns>
		public void SaveEntity(string keyValue, AccountRegEntity entity)
		{
			try
			{
				// A null or empty keyValue means insert; any other value means update of the row
				// with that key. Modify or Create runs before the repository call, so the stamped
				// fields are part of what gets written. For example, keyValue "abc" sets
				// AccountRegId to "abc" and ModifyDate to now before Update.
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
		#endregion
	}
}
