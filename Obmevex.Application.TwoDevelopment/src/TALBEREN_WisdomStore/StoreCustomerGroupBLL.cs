/*
 * Passes each customer-group request straight to StoreCustomerGroupService and normalises failures
 * on the way back. Every method follows one pattern. An ExceptionEx is rethrown as is, so one
 * already raised by the service layer is not wrapped a second time. Any other exception is handed
 * to ExceptionEx.ThrowBusinessException, and the result is thrown.
 */
using Obmevex.Util;
using System;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描 述：智慧门店客户群组业务抽象层
    /// </summary>
    public class StoreCustomerGroupBLL : StoreCustomerGroupIBLL
    {
        /// <summary>
        /// One service instance is created with each BLL object and used by all its methods. The
        /// class holds no other state.
        /// </summary>
        private StoreCustomerGroupService storeCustomerGroupService = new StoreCustomerGroupService();

        #region 获取数据
        /// <summary>
        /// 获取智慧门店客户群组列表
        /// </summary>
        /// <returns></returns>
        public IEnumerable<CustomerGroupEntity> GetList(string queryJson)
        {
            try
            {
                // queryJson is passed through untouched and the service builds the filter. For
                // example, {"EnabledMark":"1"} limits the list to rows with that mark.
                return storeCustomerGroupService.GetList(queryJson);
            }
            catch (ExceptionEx)
            {
                // A bare throw keeps the original stack trace. This clause has to come before the
                // general Exception clause, because C# rejects a catch that an earlier clause
                // already covers.
                throw;
            }
            catch (Exception ex)
            {
                // Only failures that are not ExceptionEx reach this clause and get wrapped.
                throw ExceptionEx.ThrowBusinessException(ex);
            }
        }
        /// <summary>
        /// 获取智慧门店客户群组分页
        /// </summary>
        /// <returns></returns>
        public IEnumerable<CustomerGroupEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                return storeCustomerGroupService.GetPageList(pagination, queryJson);
            }
            catch (ExceptionEx)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw ExceptionEx.ThrowBusinessException(ex);
            }
        }
        /// <summary>
        /// 获取智慧门店客户群组实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public CustomerGroupEntity GetEntity(string keyValue)
        {
            try
            {
                return storeCustomerGroupService.GetEntity(keyValue);
            }
            catch (ExceptionEx)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw ExceptionEx.ThrowBusinessException(ex);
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
                storeCustomerGroupService.DeleteEntity(keyValue);
            }
            catch (ExceptionEx)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw ExceptionEx.ThrowBusinessException(ex);
            }
        }
        /// <summary>
        /// 保存实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="entity">实体</param>
        public void SaveEntity(string keyValue, CustomerGroupEntity entity)
        {
            try
            {
                // A null or empty keyValue makes the service insert a new group. Any other value
                // updates the group with that key.
                storeCustomerGroupService.SaveEntity(keyValue, entity);
            }
            catch (ExceptionEx)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw ExceptionEx.ThrowBusinessException(ex);
            }
        }
        #endregion
    }
}
