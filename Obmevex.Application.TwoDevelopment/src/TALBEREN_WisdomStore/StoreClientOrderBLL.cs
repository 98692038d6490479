/*
 * Exposes the client-order operations of StoreClientOrderIBLL as a thin layer over one
 * StoreClientOrderService instance. Every public method passes its arguments unchanged to the
 * service method of the same name and returns that method's result. Each call runs inside the same
 * try/catch. An exception that is already ExceptionEx passes up with its original stack, and any
 * other exception goes through ExceptionEx.ThrowBusinessException before it leaves. The service
 * instance is the only state kept here, and the methods need no particular call order.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class StoreClientOrderBLL : StoreClientOrderIBLL
    {
        /// <summary>
        /// Created once per BLL instance and shared by every method below. All order data access
        /// sits behind this object, so this class adds no filtering, validation or defaulting of
        /// its own.
        /// </summary>
        private StoreClientOrderService storeClientOrderService = new StoreClientOrderService();
        #region 获取数据

        /// <summary>
        /// Returns whatever the service yields for queryJson. The JSON string is not parsed or
        /// checked here, so which filter keys it may hold is decided by the service.
        /// </summary>
        public IEnumerable<ClientOrderEntity> GetList(string queryJson)
        {
            try
            {
                return storeClientOrderService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // An ExceptionEx has already been shaped by a lower layer. Rethrowing it with a
                // bare throw keeps its original stack trace and avoids wrapping it a second time.
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // Any other exception, such as a database or JSON error, is handed to
                    // ExceptionEx.ThrowBusinessException and the exception it returns is thrown.
                    // Callers therefore get a business-layer error instead of the raw one.
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
        /// <summary>
        /// The same Pagination object the caller passed reaches the service. If the service writes
        /// paging results into it, the caller sees them after the call.
        /// </summary>
        public IEnumerable<ClientOrderEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                return storeClientOrderService.GetPageList(pagination, queryJson);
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
        public ClientOrderEntity GetEntity(string keyValue)
        {
            try
            {
                return storeClientOrderService.GetEntity(keyValue);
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
        /// Has the same pass-through shape as GetPageList but is routed to the service's
        /// GetWcfPageList, which decides where the data comes from.
        /// </summary>
        public IEnumerable<ClientOrderEntity> GetWcfPageList(Pagination pagination, string queryJson)
        {
            try
            {
                return storeClientOrderService.GetWcfPageList(pagination, queryJson);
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
        /// pagination defaults to null and is forwarded as is, leaving the service to choose
        /// between a paged and an unpaged read.
        /// </summary>
        public IEnumerable<ClientOrderEntity> GetStoreOrderList(string queryJson,Pagination pagination=null)
        {
            try
            {
                return storeClientOrderService.GetStoreOrderList(queryJson, pagination);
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
        /// Returns ClientOrderEntity rows. GetClientOrderEntryEntityList below takes the same
        /// arguments but returns ClientOrderEntryEntity rows.
        /// </summary>
        public IEnumerable<ClientOrderEntity> GetClientOrderEntityList(string queryJson, Pagination pagination = null)
        {
            try
            {
                return storeClientOrderService.GetClientOrderEntityList(queryJson, pagination);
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
        /// Returns rows of ClientOrderEntryEntity, the type mapped to table Store_ClientOrderEntry,
        /// with the same optional pagination as the method above.
        /// </summary>
        public IEnumerable<ClientOrderEntryEntity> GetClientOrderEntryEntityList(string queryJson, Pagination pagination = null)
        {
            try
            {
                return storeClientOrderService.GetClientOrderEntryEntityList(queryJson, pagination);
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
        /// Returns the int count the service computes from queryJson. The wrapper does not alter
        /// the value, so a 0 result comes back as 0.
        /// </summary>
        public int GetStoreOrderNum(string queryJson)
        {
            try
            {
                return storeClientOrderService.GetStoreOrderNum(queryJson);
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
        /// 删除实体数据
        /// </summary> 
        /// <param name="keyValue">主键</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // The whole deletion is delegated. Whether a row is removed or only marked is
                // decided by the service.
                storeClientOrderService.DeleteEntity(keyValue);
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
        /// <param name="entity">实体数据</param>
        public void SaveEntity(string keyValue, ClientOrderEntity entity)
        {
            try
            {
                // No key check or field defaulting happens here. Both keyValue and entity reach
                // the service exactly as given.
                storeClientOrderService.SaveEntity(keyValue, entity);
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
        /// 提交订单
        /// </summary>
        /// <param name="orderEntity"></param>
        /// <param name="orderTocEntity"></param>
        public void AddOrder(ClientOrderEntity orderEntity, ClientOrderTocEntity orderTocEntity = null)
        {
            try
            {
                // orderTocEntity is optional. When it is omitted, null is forwarded and the
                // service receives no ClientOrderTocEntity for this order.
                storeClientOrderService.AddOrder(orderEntity, orderTocEntity);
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

        public void AddOrderList(ClientOrderEntity clientOrder, List<ClientOrderTocEntity> orderTocEntities = null)
        {
            try
            {
                // List counterpart of AddOrder. It passes one ClientOrderEntity with any number of
                // ClientOrderTocEntity items, or null when none are passed.
                storeClientOrderService.AddOrderList(clientOrder, orderTocEntities);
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


        public void ApiEditOrderStatus(string OrderId, string Status)
        {
            try
            {
                // OrderId and Status are both strings forwarded without parsing, so any conversion
                // or validation of the status value happens in the service.
                storeClientOrderService.ApiEditOrderStatus(OrderId, Status);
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
        ///  入单存储表
        /// </summary>
        /// <param name="clientOrders">订单实体</param>
        /// <param name="clientOrderEntries">订单明细实体</param>
        /// <param name="clientOrderTocs">营销活动实体</param>
        public void SaveBatchStoreOrder(List<ClientOrderEntity> clientOrders, List<ClientOrderEntryEntity> clientOrderEntries, List<ClientOrderTocEntity> clientOrderTocs=null)
        {
            try
            {
                // The order, detail and activity lists are forwarded in a single call. Whether
                // they are stored together is up to the service, and clientOrderTocs defaults to
                // null.
                storeClientOrderService.SaveBatchStoreOrder(clientOrders,clientOrderEntries,clientOrderTocs);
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

        public IEnumerable<string> GetOrderIds(string searchString)
        {
            try
            {
                // searchString goes to the service unchanged. The ids come back as strings, the
                // same type as the OrderIds parameter of GetOrderList.
                return storeClientOrderService.GetOrderIds(searchString);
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
        public IEnumerable<ClientOrderEntity> GetOrderList(ReqPlusOrderList data, Pagination pagination,List<string> OrderIds)
        {
            try
            {
                // Passes a ReqPlusOrderList request, paging and an explicit id list to the service
                // in one call, all three unchanged.
                return storeClientOrderService.GetOrderList(data, pagination, OrderIds);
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
        public IEnumerable<ClientOrderEntity> GetEntitiesByQuery(string queryJson)
        {
            try
            {
                // Has the same pass-through shape as GetList but uses the service's own
                // GetEntitiesByQuery entry point.
                return storeClientOrderService.GetEntitiesByQuery(queryJson);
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
        /// 生成和门店订单任务
        /// </summary>
        /// <param name="periodDate">指定时间点</param>
        /// <returns>生成订单数量</returns>
        public int TrunStoreOrderTask(string periodDate="",string queryJson="")
        {
            try
            {
                // periodDate and queryJson default to empty strings rather than null, so the
                // service always receives strings. The int result passes through unchanged.
                return storeClientOrderService.TrunStoreOrderTask(periodDate, queryJson);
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

        public int TrunPlatOrderTask(string periodDate="", string queryJson="")
        {
            try
            {
                // Has the same shape as TrunStoreOrderTask but is routed to the service's
                // TrunPlatOrderTask. The empty-string defaults apply here too.
                return storeClientOrderService.TrunPlatOrderTask(periodDate, queryJson);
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
        public int TrunShopOrderTask(string periodDate="", string queryJson="")
        {
            try
            {
                // The third task method, routed to TrunShopOrderTask with the same defaults and
                // error handling.
                return storeClientOrderService.TrunShopOrderTask(periodDate, queryJson);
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
    }
}
