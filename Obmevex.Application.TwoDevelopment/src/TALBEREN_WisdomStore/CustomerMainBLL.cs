/*
 * Business layer for store-customer records that forwards every call to a single static
 * CustomerMainService and returns or passes on its result. Most methods use the same guard: an
 * ExceptionEx is rethrown untouched, and any other exception is wrapped by
 * ExceptionEx.ThrowBusinessException, so callers deal with one exception family. GetEntityByField,
 * GetResCustomer and GetStoreAccountList have no guard and let the service's exceptions through as
 * thrown.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.DataBase.Repository;
using Obmevex.DataBase.Sqlsugar.Model;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class CustomerMainBLL : CustomerMainIBLL
    {
        /// <summary>
        /// Static, so every CustomerMainBLL shares one service object, along with the column list
        /// its constructor builds.
        /// </summary>
        private static CustomerMainService customerMainService = new CustomerMainService();

        #region 获取数据
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<CustomerMainEntity> GetList(string queryJson)
        {
            try
            {
                return customerMainService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // Errors from the service layer already arrive as ExceptionEx, so they pass
                // through here instead of being wrapped a second time.
                if (ex is ExceptionEx)
                {
                    // A bare throw keeps the original stack trace.
                    throw;
                }
                else
                {
                    // Any other exception is turned into a business exception before it leaves
                    // this layer.
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
        /// <summary>
        /// 获取分页列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<CustomerMainEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                return customerMainService.GetPageList(pagination, queryJson);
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
        /// 获取门店客户管理实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public CustomerMainEntity GetEntity(string keyValue)
        {
            try
            {
                return customerMainService.GetEntity(keyValue);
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
        /// 获取客户档案实体
        /// </summary>
        /// <param name="expression">查询条件</param>
        /// <returns></returns>
        public CustomerMainEntity GetEntityByField(Expression<Func<CustomerMainEntity, bool>> expression)
        {
            // No try/catch here, so a service exception reaches the caller as the service threw
            // it. A null result means no row matched.
            return customerMainService.GetEntityByField(expression);
        }

        #endregion

        #region 数据处理
        /// <summary>
        /// 获取客户档案名称
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        public IEnumerable<ResCustomerLogin> GetResCustomer(string queryJson)
        {
            return customerMainService.GetResCustomer(queryJson);
        }
        /// <summary>
        /// 获取会员集合
        /// </summary>
        /// <param name="queryJson"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        public IEnumerable<ResStoreAccountInfo> GetStoreAccountList(string queryJson, Pagination pagination)
        {
            // Pagination may be null, and the service then returns every matching row instead of
            // one page.
            return customerMainService.GetStoreAccountList(queryJson, pagination);
        }
        /// <summary>
        /// 删除实体数据
        /// </summary>
        /// <param name="keyValue">主键</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // The key may hold several ids separated by commas. The service marks those rows
                // as deleted rather than removing them.
                customerMainService.DeleteEntity(keyValue);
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
        /// 审核数据
        /// </summary>
        /// <param name="keyValue">主键</param>
        public void ExamForm(string keyValue)
        {
            try
            {
                // Also takes comma-separated ids; the service sets CheckMark to 1 on each row it
                // finds.
                customerMainService.ExamForm(keyValue);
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
        /// 保存门店客户管理表单（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="entity">门店客户管理实体</param>
        public void SaveEntity(string keyValue, CustomerMainEntity entity)
        {
            try
            {
                // A null or empty keyValue makes the service insert a new record with a generated
                // id; otherwise it updates the row with that key.
                customerMainService.SaveEntity(keyValue, entity);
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
