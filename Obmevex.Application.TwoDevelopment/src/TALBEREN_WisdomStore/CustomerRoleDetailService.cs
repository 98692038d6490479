/*
 * Builds the SQL for Store_CustomerRoleDetail and runs it through the repository base class. Reads
 * go through the "WSDBRead" repository as parameterised SQL over the shared fieldSql column list;
 * GetEntitysByField and all writes use "WSDataLink". GetList and GetEntitiesByQuery apply one
 * filter set: role, category, channel through an EXISTS on Store_CustomerRole, and role name.
 * GetPageList filters only by role, hides rows flagged as deleted and joins role and customer
 * data. Saving inserts or updates depending on whether a key is given; deleting removes rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using Dapper;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using Newtonsoft.Json.Linq;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描 述：角色详情
    /// </summary>
    public class CustomerRoleDetailService : RepositoryFactory
    {
		#region 构造函数和属性

		/// <summary>
		/// Column list reused by every SELECT here, with t the alias each FROM gives
		/// Store_CustomerRoleDetail. GetPageList appends joined columns after it, so it has to stay
		/// a comma-separated list without a trailing comma.
		/// </summary>
		private string fieldSql;
		public CustomerRoleDetailService()
		{
			fieldSql=@"
                t.CustomerRoleDetailId,
                t.StoreCustomerId,
                t.CustomerRoleId,
                t.StatusMark,
                t.ExamineStatus,
                t.ExamineMsg,
                t.EnabledMark,
                t.DeleteMark,
                t.CreateDate,
                t.CreateUserId,
                t.CreateUserName,
                t.ModifyDate,
                t.ModifyUserId,
                t.ModifyUserName,
                t.ExamineDate,
                t.ExamineUserId,
                t.ExamineUserName
            ";
		}

		#endregion

		#region 获取数据
		/// <summary>
		/// 根据查询条件获取列表
		/// </summary>
		/// <param name="queryJson"></param>
		/// <returns></returns>
		public IEnumerable<CustomerRoleDetailEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // "where 1=1" lets each optional filter be appended the same way, as " and ...".
                // This query has no DeleteMark condition, so flagged rows are returned too.
                strSql.Append(" FROM Store_CustomerRoleDetail t where 1=1 ");
                // An empty queryJson applies no filter and returns every row of the table.
                if (queryJson.IsNotEmpty())
                {
                    JObject queryParam = queryJson.ToJObject();
                    // 角色编号
                    if (!queryParam["CustomerRoleId"].IsEmpty()) {
                        strSql.Append(" and  t.CustomerRoleId =@CustomerRoleId ");
                        dp.Add("CustomerRoleId", queryParam["CustomerRoleId"].ToString(), DbType.String);
                    }
                    // 模块编号
                    if (!queryParam["CategoryId"].IsEmpty()) {
                        // CategoryId and RoleName are filtered as columns of the role detail table
                        // itself, ChannelId on the parent role; the field list above selects none of them.
                        strSql.Append(" and  t.CategoryId =@CategoryId ");
                        dp.Add("CategoryId", queryParam["CategoryId"].ToString(), DbType.String);
                    }
                    // 渠道编号
                    if (!queryParam["ChannelId"].IsEmpty()) {
                        // The channel filter is an EXISTS and not a join, so a detail row is kept
                        // when its parent role in Store_CustomerRole has the given ChannelId and
                        // appears at most once. WITH(NOLOCK) reads that table without taking
                        // shared locks.
                        strSql.Append(" AND EXISTS (SELECT 1 FROM dbo.Store_CustomerRole a WITH(NOLOCK) WHERE 1=1 AND a.CustomerRoleId=t.CustomerRoleId AND a.ChannelId=@ChannelId )   ");
                        dp.Add("ChannelId", queryParam["ChannelId"].ToString(), DbType.String);
                    }
                    // 角色名
                    if (!queryParam["RoleName"].IsEmpty())
                    {
                        strSql.Append(" and  t.RoleName =@RoleName ");
                        dp.Add("RoleName", queryParam["RoleName"].ToString(), DbType.String);
                    }
                }
                // No pagination is passed and no ORDER BY is written, so the full filtered set is
                // returned.
                return this.BaseRepository("WSDBRead").FindList<CustomerRoleDetailEntity>(strSql.ToString(), dp);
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
        /// 获取页面显示列表数据
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<dynamic> GetPageList(Pagination pagination, string queryJson)
        {
            try {
                // Of the parsed JSON, only CustomerRoleId is read by this method.
                var queryParam = queryJson.ToJObject();
                var dp = new DynamicParameters(new { });
                // 查询条件
                string sqlWhere = " 1=1 and isnull(t.DeleteMark,'')<>1 ";
                if (!queryParam["CustomerRoleId"].IsEmpty())
                {
                    string CustomerRoleId = queryParam["CustomerRoleId"].ToString();
                    sqlWhere += " and t.CustomerRoleId =@CustomerRoleId";
                    dp.Add("CustomerRoleId", CustomerRoleId, DbType.String);
                }
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // The role name is renamed CustomerRoleName, and LoginName and CustomerId come
                // from client_CustomerMain. Because these are left joins, a missing role or
                // customer leaves those columns null but still returns the detail row.
                strSql.Append(",c.RoleName CustomerRoleName,m.LoginName,m.CustomerId");
                strSql.Append(" FROM Store_CustomerRoleDetail t left join Store_CustomerRole c on(t.CustomerRoleId=c.CustomerRoleId) left join client_CustomerMain m on(t.StoreCustomerId=m.CustomerId) where " + sqlWhere);
                // The rows are read as dynamic because they mix detail columns with the joined
                // ones; paging is left to the repository's paged FindList.
                return this.BaseRepository("WSDBRead").FindList<dynamic>(strSql.ToString(), dp, pagination);
            }
            catch (Exception ex) {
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

        public IEnumerable<CustomerRoleDetailEntity> GetEntitiesByQuery(string queryJson,Pagination pagination)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // The filters are the same as in GetList, but the detail table is read
                // with(nolock), without shared locks, so rows being changed by other transactions
                // can be seen before they commit.
                strSql.Append(" FROM Store_CustomerRoleDetail t with(nolock)  where 1=1 ");
                if (queryJson.IsNotEmpty())
                {
                    JObject queryParam = queryJson.ToJObject();
                    // 角色编号
                    if (!queryParam["CustomerRoleId"].IsEmpty()) {
                        strSql.Append(" and  t.CustomerRoleId =@CustomerRoleId ");
                        dp.Add("CustomerRoleId", queryParam["CustomerRoleId"].ToString(), DbType.String);
                    }
                    // 模块编号
                    if (!queryParam["CategoryId"].IsEmpty()) {
                        strSql.Append(" and  t.CategoryId =@CategoryId ");
                        dp.Add("CategoryId", queryParam["CategoryId"].ToString(), DbType.String);
                    }
                    // 渠道编号
                    if (!queryParam["ChannelId"].IsEmpty()) {
                        strSql.Append(" AND EXISTS (SELECT 1 FROM dbo.Store_CustomerRole a WITH(NOLOCK) WHERE 1=1 AND a.CustomerRoleId=t.CustomerRoleId AND a.ChannelId=@ChannelId )   ");
                        dp.Add("ChannelId", queryParam["ChannelId"].ToString(), DbType.String);
                    }
                    // 角色名
                    if (!queryParam["RoleName"].IsEmpty())
                    {
                        strSql.Append(" and  t.RoleName =@RoleName ");
                        dp.Add("RoleName", queryParam["RoleName"].ToString(), DbType.String);
                    }
                }
                // Without a Pagination the whole filtered list is returned; with one, the
                // repository's paged overload is used.
                if(pagination == null)
                {
                    return this.BaseRepository("WSDBRead").FindList<CustomerRoleDetailEntity>(strSql.ToString(), dp);
                }
                else
                {
                    return this.BaseRepository("WSDBRead").FindList<CustomerRoleDetailEntity>(strSql.ToString(), dp, pagination);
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
		/// 实体
		/// </summary>
		/// <param name="keyValue">主键值</param>
		/// <returns></returns>
		public CustomerRoleDetailEntity GetEntity(string keyValue)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });
                // top 1 together with FirstOrDefault below yields at most one entity, or null when
                // no row has the key.
                strSql.Append("SELECT top 1 ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_CustomerRoleDetail t  where CustomerRoleDetailId=@keyValue ");
                dp.Add("keyValue", keyValue, DbType.String);
                var entity = this.BaseRepository("WSDBRead").FindList<CustomerRoleDetailEntity>(strSql.ToString(), dp).FirstOrDefault();
                return entity;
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
        public IEnumerable<CustomerRoleDetailEntity> GetEntitysByField(Expression<Func<CustomerRoleDetailEntity, bool>> expression)
        {
            try
            {
                // The expression is passed to the "WSDataLink" repository's IQueryable, and its
                // result is returned as IEnumerable.
                return this.BaseRepository("WSDataLink").IQueryable<CustomerRoleDetailEntity>(expression);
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
        /// <param name="keyValue">实体主键值</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // This is a hard delete: the row is removed by key, with no flags set.
                this.BaseRepository("WSDataLink").Delete<CustomerRoleDetailEntity>(t=>t.CustomerRoleDetailId==keyValue);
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
        /// <param name="keyValue">实体主键值</param>
        /// <param name="entity">实体数据</param>
        public void SaveEntity(string keyValue, CustomerRoleDetailEntity entity)
        {
            try {
                // A non-empty key means update and an empty or null key means insert; the entity's
                // Modify or Create runs first in each branch.
                if (!string.IsNullOrEmpty(keyValue)) {
                    entity.Modify(keyValue);
                    this.BaseRepository("WSDataLink").Update<CustomerRoleDetailEntity>(entity);
                }
                else{
                    entity.Create();
                    this.BaseRepository("WSDataLink").Insert<CustomerRoleDetailEntity>(entity);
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
