/*
 * Business layer for client orders. Every method forwards its arguments unchanged to the
 * StoreClientOrderTocService held in a field and returns its result. The methods cover CRUD on
 * ClientOrderTocEntity, order creation and confirmation, single and multi-order lookup, several
 * list and export queries, batch saving and order counts. Every method rethrows ExceptionEx
 * unchanged and wraps any other exception with ThrowBusinessException, so callers only ever see
 * ExceptionEx from this layer.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// Implements StoreClientOrderTocIBLL, so callers can depend on the interface and get this
    /// forwarding implementation.
    /// </summary>
    public class StoreClientOrderTocBLL : StoreClientOrderTocIBLL
    {
        /// <summary>
        /// Created together with the BLL and used by every method, so all calls on one BLL instance
        /// share this single service object.
        /// </summary>
        private StoreClientOrderTocService storeClientOrderTocService = new StoreClientOrderTocService();

        #region 默认方法
        public IEnumerable<ClientOrderTocEntity> GetList(string queryJson)
        {
            try
            {
                return storeClientOrderTocService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // A bare throw keeps the original stack and avoids wrapping an exception the
                // service already converted; raw exceptions are wrapped here as business
                // exceptions instead of service exceptions.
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
        public IEnumerable<ClientOrderTocEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // Pagination is passed through as received; any paging and total counts are
                // applied by the service and repository, not here.
                return storeClientOrderTocService.GetPageList(pagination, queryJson);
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
        public ClientOrderTocEntity GetEntity(string keyValue)
        {
            try
            {
                return storeClientOrderTocService.GetEntity(keyValue);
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
        /// Deletes by key through the service; this layer does no existence check, so the result
        /// for a missing key depends on the service.
        /// </summary>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                storeClientOrderTocService.DeleteEntity(keyValue);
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
        /// Whether this is an insert or an update is decided by the service from keyValue; this
        /// method adds no validation before the save.
        /// </summary>
        public void SaveEntity(string keyValue, ClientOrderTocEntity entity)
        {
            try
            {
                storeClientOrderTocService.SaveEntity(keyValue, entity);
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
        #region 扩展方法

        /// <summary>
        /// 新增订单
        /// </summary>
        /// <param name="clientOrderTocEntity"></param>
        /// <param name="list"></param>
        /// <param name="barcodes"></param>
        /// <param name="cartIds"></param>
        public void AddOrder(ClientOrderTocEntity clientOrderTocEntity, List<ClientOrderEntryTocEntity> list = null, List<string> barcodes = null, List<string> cartIds = null)
        {
            try
            {
                storeClientOrderTocService.AddOrder(clientOrderTocEntity, list, barcodes, cartIds);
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
        /// 确认订单
        /// </summary>
        /// <param name="orderEntity"></param>
        /// <param name="customer"></param>
        /// <param name="barcodes"></param>
        /// <param name="clientOrderEntryTocEntities"></param>
        public void EnabledOrder(ClientOrderTocEntity orderEntity, CustomerMainEntity customer = null, List<string> barcodes = null, List<ClientOrderEntryTocEntity> clientOrderEntryTocEntities = null)
        {
            try
            {
                storeClientOrderTocService.EnabledOrder(orderEntity, customer, barcodes, clientOrderEntryTocEntities);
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
        /// 单个获取订单
        /// </summary>
        /// <param name="OrderId"></param>
        /// <param name="UserId"></param>
        /// <param name="UniqueId"></param>
        /// <returns></returns>
        public ClientOrderTocEntity GetOrder(string OrderId, string UserId, string UniqueId = null)
        {
            try
            {
                return storeClientOrderTocService.GetOrder(OrderId, UserId, UniqueId);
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
        /// 查询多个订单
        /// </summary>
        /// <param name="orderIds"></param>
        /// <param name="UserId"></param>
        /// <param name="UniqueId"></param>
        /// <returns></returns>
        public IEnumerable<ClientOrderTocEntity> GetOrders(List<string> orderIds, string UserId, string UniqueId = null)
        {
            try
            {
                return storeClientOrderTocService.GetOrders(orderIds, UserId, UniqueId);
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

        #region Toc订单转单列表查询
        /// <summary>
        /// Toc订单转单列表查询
        /// <param name="queryJosn">条件</param> 
        /// <param name="pagination">分页参数</param>
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ClientOrderTocEntity> GetStoreOrderTocTransfList(string queryJson, Pagination pagination = null)
        {
            try
            {
                return storeClientOrderTocService.GetStoreOrderTocTransfList(queryJson, pagination);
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

        #region toc订单查询
        /// <summary>
        /// toc订单查询
        /// <param name="queryJosn">条件</param> 
        /// <param name="pagination">分页参数</param>
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ClientOrderTocEntity> GetClientOrderTocEntityList(string queryJson, Pagination pagination = null)
        {
            try
            {
                return storeClientOrderTocService.GetClientOrderTocEntityList(queryJson, pagination);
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

        #region toc订单明细表查询
        /// <summary>
        /// toc订单查询
        /// <param name="queryJosn">条件</param> 
        /// <param name="pagination">分页参数</param>
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ClientOrderEntryTocEntity> GetClientOrderEntryTocEntityList(string queryJson, Pagination pagination)
        {
            try
            {
                return storeClientOrderTocService.GetClientOrderEntryTocEntityList(queryJson, pagination);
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

        #region Toc订单表导出
        /// <summary>
        /// Toc订单导出查询
        /// <param name="queryJosn">条件</param> 
        /// <param name="pagination">分页参数</param>
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ClientOrderTocEntity> GetStoreOrderTocEntityList(string queryJson, Pagination pagination)
        {
            try
            {
                return storeClientOrderTocService.GetStoreOrderTocEntityList(queryJson, pagination);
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

        #region 批量保存数据
        /// <summary>
        /// 批量保存数据
        /// </summary>
        public void SaveBatchStoreOrderToc(List<ClientOrderTocEntity> clientOrders, List<ClientOrderEntryTocEntity> clientOrderEntries = null, bool isInsert = false)
        {
            try
            {
                storeClientOrderTocService.SaveBatchStoreOrderToc(clientOrders, clientOrderEntries, isInsert);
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

        /// <summary>
        /// 订单列表查询
        /// </summary>
        /// <param name="data">查询条件</param>
        /// <param name="pagination">分页条件</param>
        /// <param name="OrderIds">订单编号集合</param>
        /// <returns></returns>
        public IEnumerable<ClientOrderTocEntity> GetOrderList(ReqPlusOrderList data, Pagination pagination, List<string> OrderIds)
        {
            try
            {
                return storeClientOrderTocService.GetOrderList(data, pagination, OrderIds);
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
        /// 查询客户某条件的订单数量
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public int GetOrderConditionNum(ReqOrderListCondition data)
        {
            try
            {
                return  storeClientOrderTocService.GetOrderConditionNum(data);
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
        /// 获取订单详情
        /// </summary>
        public IEnumerable<ResGetValidOrderDetails> GetValidOrderDetails(string queryJson, Pagination pagination)
        {
            try
            {
                return storeClientOrderTocService.GetValidOrderDetails(queryJson, pagination);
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
