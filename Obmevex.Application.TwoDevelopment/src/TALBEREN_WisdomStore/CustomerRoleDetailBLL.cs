/*
 * Forwards queries and saves for customer role details to one CustomerRoleDetailService, adding
 * only exception translation. Each method rethrows an ExceptionEx unchanged and wraps any other
 * exception through an ExceptionEx factory method. The list methods return results of different
 * shapes. GetList and GetEntitiesByQuery return typed entities. GetPageList returns dynamic rows
 * that also carry joined role and customer columns.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using BaseProjectEntity = Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore.CustomerRoleDetailEntity;
using BaseProjectIBLL = Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore.CustomerRoleDetailIBLL;
using BaseProjectService = Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore.CustomerRoleDetailService;
using Obmevex.Util;
namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描 述：角色详情
    /// </summary>
    public class CustomerRoleDetailBLL: CustomerRoleDetailIBLL
    {
        /// <summary>
        /// One service per BLL object; its constructor prepares the column list that every SELECT
        /// in the service reuses.
        /// </summary>
        private BaseProjectService customerRoleDetailService = new BaseProjectService();
        #region 获取数据
        /// <summary>
        /// 根据查询条件获取列表
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<BaseProjectEntity> GetList(string queryJson)
        {
            try {
                return customerRoleDetailService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    // A bare throw keeps the original stack trace, so exceptions the service has
                    // already translated pass through as they are.
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
        /// <summary>
        /// 获取BaseProject表数据
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<dynamic> GetPageList(Pagination pagination, string queryJson) {
            try {
                // Rows are dynamic because the service joins the role name, login name and
                // customer id onto each detail row; callers read those extra columns by name.
                return customerRoleDetailService.GetPageList(pagination, queryJson);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
        /// <summary>
		/// 根据主键取出实体
		/// </summary>
        /// <param name="keyValue">主键值</param>
		/// <returns></returns>
        public BaseProjectEntity GetEntity(string keyValue) {
            try {
                // Returns null when no row has this key, since the service takes the first result
                // of a top 1 query.
                return customerRoleDetailService.GetEntity(keyValue);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
        //根据条件查询列表
        public IEnumerable<BaseProjectEntity> GetEntitysByField(Expression<Func<BaseProjectEntity,bool>> expression)
        {
            try
            {
                // The predicate goes to the service, which queries through the "WSDataLink"
                // repository rather than the read repository the other reads use.
                return customerRoleDetailService.GetEntitysByField(expression);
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
		public void DeleteEntity(string keyValue) {
            try {
                // The row is removed outright; role details have no soft-delete step.
                customerRoleDetailService.DeleteEntity(keyValue);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
		/// <summary>
		/// 保存实体
		/// </summary>
		/// <param name="keyValue">主键值</param>
		/// <param name="entity">实体数据</param>
		public void SaveEntity(string keyValue, BaseProjectEntity entity) {
            try {
                // A null or empty key leads to the entity's Create and an insert; otherwise Modify
                // runs and the row with that key is updated.
                customerRoleDetailService.SaveEntity(keyValue, entity);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
        /// <summary>
        /// pagination defaults to null, and then the service returns every matching row; passing a
        /// Pagination switches to the paged repository query. The filters read from queryJson are
        /// CustomerRoleId, CategoryId, ChannelId and RoleName.
        /// </summary>
        public IEnumerable<BaseProjectEntity> GetEntitiesByQuery(string queryJson, Pagination pagination = null) {
            try {
                return customerRoleDetailService.GetEntitiesByQuery(queryJson, pagination);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
        #endregion
    }
}
