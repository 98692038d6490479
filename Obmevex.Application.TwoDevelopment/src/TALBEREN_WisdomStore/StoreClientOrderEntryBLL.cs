/*
 * Business-layer access to order entry records: each public method forwards its arguments to one
 * shared StoreClientOrderEntryService and returns its result unchanged. The methods share the same
 * error handling, where an ExceptionEx is rethrown as it is and any other exception is wrapped by
 * ExceptionEx.ThrowBusinessException. No call order is needed, since the BLL holds no state
 * besides the service instance.
 */
namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
    using Obmevex.Util;
    using System;
    using System.Collections.Generic;

    public class StoreClientOrderEntryBLL : StoreClientOrderEntryIBLL
    {
        /// <summary>
        /// Created along with the BLL and used by every method, so one BLL instance always talks to
        /// the same service object.
        /// </summary>
        private StoreClientOrderEntryService storeClientOrderEntryService = new StoreClientOrderEntryService();

        /// <summary>
        /// 获取订单明细列表
        /// </summary>
        public IEnumerable<ClientOrderEntryEntity> GetList(string queryJson)
        {
            try
            {
                // The query JSON goes through untouched; this layer does no parsing or filtering
                // of its own.
                return storeClientOrderEntryService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    // A bare throw keeps the original stack trace, and an ExceptionEx is let
                    // through so it is not wrapped a second time.
                    throw;
                }
                else
                {
                    // Any other exception is handed to ThrowBusinessException, and the exception
                    // it returns is what the caller gets.
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
        /// <summary>
        /// 获取订单明细分页列表
        /// </summary>
        public IEnumerable<ClientOrderEntryEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                return storeClientOrderEntryService.GetPageList(pagination, queryJson);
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
        /// 获取订单明细实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        public ClientOrderEntryEntity GetEntity(string keyValue)
        {
            try
            {
                // No check on keyValue here, so a null or unknown key is handled by the service
                // alone.
                return storeClientOrderEntryService.GetEntity(keyValue);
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
        /// 删除订单明细实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Nothing is returned, so a failed delete shows up only as an exception.
                storeClientOrderEntryService.DeleteEntity(keyValue);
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
        /// 保存订单明细实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="entity">订单明细实体</param>
        public void SaveEntity(string keyValue, ClientOrderEntryEntity entity)
        {
            try
            {
                // keyValue and entity go to the service as given; this layer fills in no fields on
                // the entity.
                storeClientOrderEntryService.SaveEntity(keyValue, entity);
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

		public IEnumerable<ResOrderEntryModel> GetOrderEntryForOrderId(List<string> orderIds)
		{
            try
            {
                // The list is not checked for null or emptiness here, so those cases reach the
                // service as they are.
                return storeClientOrderEntryService.GetOrderEntryForOrderId(orderIds);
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
