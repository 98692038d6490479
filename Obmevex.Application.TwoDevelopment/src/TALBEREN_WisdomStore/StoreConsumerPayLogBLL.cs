/*
 * Passes every payment-log request from callers of StoreConsumerPayLogIBLL straight to one
 * StoreConsumerPayLogService instance and returns its result unchanged, adding no checks or logic
 * of its own. Each method follows the same error rule: an exception that is already an ExceptionEx
 * is rethrown as is, so one wrapped in the service layer is not wrapped a second time. Any other
 * exception is converted through ExceptionEx.ThrowBusinessException before it leaves.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class StoreConsumerPayLogBLL : StoreConsumerPayLogIBLL
    {
        /// <summary>
        /// Created once with the BLL object and reused by every call on it; the service keeps only
        /// its prebuilt column list, so calls share no query state.
        /// </summary>
        private StoreConsumerPayLogService storeConsumerPayLogService = new StoreConsumerPayLogService();

        public IEnumerable<ConsumerPayLogEntity> GetList(string queryJson)
        {
            try
            {
                return storeConsumerPayLogService.GetList(queryJson);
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

        public IEnumerable<object> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // Rows come back as untyped objects because the service's query adds the joined
                // consumer NickName column beyond the entity's fields.
                return storeConsumerPayLogService.GetPageList(pagination, queryJson);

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

        public ConsumerPayLogEntity GetEntity(string keyValue)
        {
            try
            {
                return storeConsumerPayLogService.GetEntity(keyValue);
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

        public void DeleteEntity(string keyValue)
        {
            try
            {
                storeConsumerPayLogService.DeleteEntity(keyValue);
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

        public void SaveEntity(string keyValue, ConsumerPayLogEntity entity)
        {
            try
            {
                // Whether this inserts or updates is decided in the service by keyValue: a null or
                // empty key means a new record with a generated id.
                storeConsumerPayLogService.SaveEntity(keyValue, entity);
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
        /// 获取支付日志分页列表
        /// </summary>
        /// <param name="data">客户ID</param>
        /// <param name="pagination">分页条件</param>
        /// <returns></returns>
        public IEnumerable<ResOrderPayLogModel> GetPayLogPageList(ReqPlusOrderList data, Pagination pagination)
        {
            try
            {
                // Both arguments go through unchanged; with an empty pagination the service
                // returns every matching row sorted by order creation time instead of a single
                // page.
                return storeConsumerPayLogService.GetPayLogPageList(data, pagination);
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
