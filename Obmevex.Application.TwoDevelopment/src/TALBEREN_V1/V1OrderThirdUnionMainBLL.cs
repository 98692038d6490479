/*
 * Forwards order-header operations to one V1OrderThirdUnionMainService instance and adds no logic
 * of its own. The read, delete and save methods share one error policy: ExceptionEx is rethrown
 * untouched, and anything else is converted by ExceptionEx.ThrowBusinessException.
 * CreateOrderEntity, which in the service writes a header and its detail lines inside one
 * transaction, is passed straight through without that wrapping.
 */
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_V1
{
    /// <summary>
    /// 描 述：订单容器类
    /// </summary>
    public class V1OrderThirdUnionMainBLL : V1OrderThirdUnionMainIBLL
    {
        /// <summary>
        /// One service instance per BLL, used by every method here.
        /// </summary>
        private V1OrderThirdUnionMainService v1OrderThirdUnionMainService = new V1OrderThirdUnionMainService();

        #region 获取数据
        /// <summary>
        /// 获取列表数据
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns>返回列表数据</returns>
        public IEnumerable<OrderThirdUnionMainEntity> GetList(string queryJson)
        {
            try
            {
                // The service's list query selects from the whole Client_OrderThirdUnionMain
                // table.
                return v1OrderThirdUnionMainService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    // A bare throw keeps the original stack trace and avoids wrapping an
                    // ExceptionEx a second time.
                    throw;
                }
                else
                {
                    // Any other failure is replaced by what ThrowBusinessException returns.
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
        /// <summary>
        /// 获取列表数据
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns>返回分页列表</returns>
        public IEnumerable<OrderThirdUnionMainEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // Paging is done entirely by the service and repository.
                return v1OrderThirdUnionMainService.GetPageList(pagination, queryJson);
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
        /// 获取实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns>返回实体</returns>
        public OrderThirdUnionMainEntity GetEntity(string keyValue)
        {
            try
            {
                return v1OrderThirdUnionMainService.GetEntity(keyValue);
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

        #region 提交数据
        /// <summary> 
        /// 删除实体 
        /// </summary>
        /// <param name="keyValue">主键</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // The service deletes only the header row by OrderThirdUnionMainId and issues no
                // delete against the detail table.
                v1OrderThirdUnionMainService.DeleteEntity(keyValue);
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
        /// 保存实体数据（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="entity">实体</param>
        public void SaveEntity(string keyValue, OrderThirdUnionMainEntity entity)
        {
            try
            {
                // The service chooses insert or update by whether keyValue is null or empty.
                v1OrderThirdUnionMainService.SaveEntity(keyValue, entity);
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
        /// 创建订单
        /// </summary>
        /// <param name="mainOrder"></param>
        /// <param name="detailsOrder"></param>
        /// <returns></returns>
        public int CreateOrderEntity(OrderThirdUnionMainEntity mainOrder, List<OrderThirdUnionDetailEntity> detailsOrder)
        {
            // There is no try/catch here, so exceptions from the service, including transaction
            // failures, reach the caller unconverted. The result is the service's return value
            // from the header insert, and 0 or less means the details were not written.
            return v1OrderThirdUnionMainService.CreateOrderEntity(mainOrder,detailsOrder);
        }

        #endregion
    }
}
