/*
 * Business layer over StoreClientAddPriceBatchService for the segment rows of a client add-price
 * record. Each method passes its arguments straight to the service and returns whatever it
 * returns. A failure the service has already raised as ExceptionEx passes through untouched here,
 * and any other exception is wrapped by ThrowBusinessException.
 */
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Web;
using System.Linq.Expressions;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class StoreClientAddPriceBatchBLL : StoreClientAddPriceBatchIBLL
    {
        /// <summary>
        /// One service instance per BLL object, created at construction; every method here uses it.
        /// </summary>
        private StoreClientAddPriceBatchService storeClientAddPriceBatchService = new StoreClientAddPriceBatchService();

        /// <summary>
        /// The service query behind this applies only the id filters found in queryJson and no flag
        /// test, so disabled rows and rows with DeleteMark set are included.
        /// </summary>
        public IEnumerable<ClientAddPriceBatchEntity> GetList(string queryJson)
        {
            try
            {
                return storeClientAddPriceBatchService.GetList(queryJson);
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
        /// Unlike GetList, the service query behind this keeps only rows with EnableMark 1 and
        /// DeleteMark not 1, and it joins them to the parent price and customer tables.
        /// </summary>
        public IEnumerable<ClientAddPriceBatchEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                return storeClientAddPriceBatchService.GetPageList(pagination, queryJson);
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
        public ClientAddPriceBatchEntity GetEntity(string keyValue)
        {
            try
            {
                return storeClientAddPriceBatchService.GetEntity(keyValue);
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
        /// Takes no pagination, unlike the CustomerApiLogBLL counterpart, so the whole set of
        /// matches is returned.
        /// </summary>
        public IEnumerable<ClientAddPriceBatchEntity> GetEntitysByField(Expression<Func<ClientAddPriceBatchEntity, bool>> expression)
        {
            try
            {
                return storeClientAddPriceBatchService.GetEntitysByField(expression);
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
        /// 获取 客户钉价 钉价项 钉价项分段页面数据
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<ResClientAddPriceBatchEntity> GetResAddPriceBatchList(string queryJson, Pagination pagination = null)
        {
            try
            {
                // pagination defaults to null here, and in that case the service returns every
                // matching row instead of one page.
                return storeClientAddPriceBatchService.GetResAddPriceBatchList(queryJson, pagination);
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
        /// The service deletes through the repository Delete with a predicate on
        /// ClientAddPriceBatchId; DeleteMark, which GetPageList filters on, is not set for this.
        /// </summary>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                storeClientAddPriceBatchService.DeleteEntity(keyValue);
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
        /// A null or empty keyValue makes the service create a new GUID key and insert; any other
        /// value leads to an update with that key.
        /// </summary>
        public void SaveEntity(string keyValue, ClientAddPriceBatchEntity entity)
        {
            try
            {
                storeClientAddPriceBatchService.SaveEntity(keyValue, entity);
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
