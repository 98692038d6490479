/*
 * Business-layer front for order-detail rows of ClientOrderEntryTocEntity, adding exception
 * normalisation around each call. Every method forwards its arguments to one
 * StoreClientOrderEntryTocService instance and returns its result unchanged. ExceptionEx errors
 * are rethrown as they are, and any other exception is wrapped through
 * ExceptionEx.ThrowBusinessException. Besides the standard list, page, get, delete and save calls,
 * it exposes a sales-statistics query, an order-number search, and detail lookups by order ids or
 * by a query.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Application.Organization;
using Obmevex.Util;
using System;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 日 期：2024-11-04 09:12
    /// 描 述：订单明细表（唯一编码）业务类
    /// </summary>
    public class StoreClientOrderEntryTocBLL : StoreClientOrderEntryTocIBLL
    {
        /// <summary>
        /// One service instance per BLL object, shared by all methods.
        /// </summary>
        private StoreClientOrderEntryTocService storeClientOrderEntryTocService = new StoreClientOrderEntryTocService();

        #region 获取数据

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ClientOrderEntryTocEntity> GetList(string queryJson)
        {
            try
            {
                return storeClientOrderEntryTocService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // Errors the service has already converted to ExceptionEx pass through untouched;
                // only other exceptions get the business wrapper.
                if (ex is ExceptionEx)
                    throw;
                else
                    throw ExceptionEx.ThrowBusinessException(ex);
            }
        }
        /// <summary>
        /// 获取GetPageList
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ClientOrderEntryTocEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                return storeClientOrderEntryTocService.GetPageList(pagination, queryJson);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                    throw;
                else
                    throw ExceptionEx.ThrowBusinessException(ex);
            }
        }
        /// <summary>
        /// 获取订单明细表（唯一编码）
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public ClientOrderEntryTocEntity GetEntity(string keyValue)
        {
            try
            {
                return storeClientOrderEntryTocService.GetEntity(keyValue);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                    throw;
                else
                    throw ExceptionEx.ThrowBusinessException(ex);
            }
        }
        #endregion

        #region 提交数据

        /// <summary>
        /// 删除实体数据
        /// </summary>
        /// <param name="keyValue">主键</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Deletion by key is done entirely by the service; this layer adds no checks of
                // its own.
                storeClientOrderEntryTocService.DeleteEntity(keyValue);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                    throw;
                else
                    throw ExceptionEx.ThrowBusinessException(ex);
            }
        }
        /// <summary>
        /// 保存实体数据
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="entity">实体</param>
        public void SaveEntity(string keyValue, ClientOrderEntryTocEntity entity)
        {
            try
            {
                // The service decides between insert and update. This layer passes keyValue and
                // entity through unchanged.
                storeClientOrderEntryTocService.SaveEntity(keyValue, entity);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                    throw;
                else
                    throw ExceptionEx.ThrowBusinessException(ex);
            }
        }

        /// <summary>
        /// 查找销售统计
        /// </summary>
        /// <param name="queryJson"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        public ResOrderStatisticalModel GetOrderStatisticalModel(string queryJson, Pagination pagination = null)
        {
            try
            {
                // pagination defaults to null, and that null is handed to the service as is. How
                // an unpaged statistics request is handled is left to the service.
                return storeClientOrderEntryTocService.GetOrderStatisticalModel(queryJson, pagination);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                    throw;
                else
                    throw ExceptionEx.ThrowBusinessException(ex);
            }
        }
        /// <summary>
        /// 查找订单编号
        /// </summary>
        /// <param name="searchString"></param>
        /// <returns></returns>
        public IEnumerable<string> GetOrderIds(string searchString)
        {
            try
            {
                // searchString is passed through without trimming or validation.
                return storeClientOrderEntryTocService.GetOrderIds(searchString);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                    throw;
                else
                    throw ExceptionEx.ThrowBusinessException(ex);
            }
        }
        /// <summary>
        /// Fetches detail rows for a set of order ids. The list is passed to the service as given,
        /// including when it is null or empty.
        /// </summary>
        public IEnumerable<ClientOrderEntryTocEntity> GetOrderEntryForOrderId(List<string> OrderIds)
        {
            try
            {
                return storeClientOrderEntryTocService.GetOrderEntryForOrderId(OrderIds);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                    throw;
                else
                    throw ExceptionEx.ThrowBusinessException(ex);
            }
        }

        /// <summary>
        /// Returns detail entities chosen by the filters in queryJson. Failures are wrapped like
        /// every other method here.
        /// </summary>
        public IEnumerable<ClientOrderEntryTocEntity> GetOrderEntitiesByQuery(string queryJson)
        {
            try
            {
                return storeClientOrderEntryTocService.GetOrderEntitiesByQuery(queryJson);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                    throw;
                else
                    throw ExceptionEx.ThrowBusinessException(ex);
            }
        }

        #endregion
    }
}
