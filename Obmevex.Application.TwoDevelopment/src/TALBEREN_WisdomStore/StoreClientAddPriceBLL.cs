/*
 * Exposes the store client price-markup operations as a business layer over
 * StoreClientAddPriceService. Each method forwards its arguments to the service method of the same
 * name and returns its result unchanged. Every method follows one error rule: an ExceptionEx
 * passes through as is, and any other exception is wrapped with
 * ExceptionEx.ThrowBusinessException. No state is kept apart from the one service instance, so the
 * calls need no particular order.
 */
using Obmevex.Util;
using System;
using System.Collections.Generic;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描 述：门店加价比例
    /// </summary>
    public class StoreClientAddPriceBLL : StoreClientAddPriceIBLL
    {
        /// <summary>
        /// Created with each BLL instance and reused by all its methods; the service keeps only a
        /// fixed column list, so one instance serves any number of calls.
        /// </summary>
        private StoreClientAddPriceService storeClientAddPriceService = new StoreClientAddPriceService();

        #region 获取数据

        /// <summary>
        /// 获取门店加价比例列表
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ClientAddPriceEntity> GetList(string queryJson)
        {
            try
            {
                // queryJson is passed on as raw JSON text and the service decides which keys
                // filter the rows; an empty string returns every row.
                return storeClientAddPriceService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    // A bare throw keeps the original stack trace, so an exception already in the
                    // ExceptionEx family reaches the caller without being wrapped again.
                    throw;
                }
                else
                {
                    // Anything outside the ExceptionEx family is wrapped with an empty message,
                    // and the object returned by ThrowBusinessException is what gets thrown; every
                    // method below repeats this pattern.
                    throw ExceptionEx.ThrowBusinessException(ex,"");
                }
            }
        }
        /// <summary>
        /// 获取门店加价比例分页列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        public IEnumerable<ClientAddPriceEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // The pagination object goes straight to the service's paged query; only keyword
                // and ClientId in queryJson narrow the result.
                return storeClientAddPriceService.GetPageList(pagination, queryJson);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex, "");
                }
            }
        }
        /// <summary>
        /// 获取门店加价比例实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public ClientAddPriceEntity GetEntity(string keyValue)
        {
            try
            {
                return storeClientAddPriceService.GetEntity(keyValue);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex, "");
                }
            }
        }
        /// <summary>
        /// 获取门店加价比例实体
        /// </summary>
        /// <param name="expression">查询条件</param>
        /// <returns></returns>
        public IEnumerable<ClientAddPriceEntity> GetEntitysByField(System.Linq.Expressions.Expression<Func<ClientAddPriceEntity, bool>> expression)
        {
            try
            {
                // The predicate is forwarded untouched to the repository's IQueryable query, so
                // any condition over ClientAddPriceEntity properties can be used.
                return storeClientAddPriceService.GetEntitysByField(expression);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex, "");
                }
            }
        }

        /// <summary>
        /// Filters like GetList, except that CustomerIds is not read, and maps rows to
        /// ResClientAddPriceEntity; a null pagination returns the whole filtered set, otherwise one
        /// page.
        /// </summary>
        public IEnumerable<ResClientAddPriceEntity> GetResAddPriceList(string queryJson, Pagination pagination=null)
        {
            try
            {
                return storeClientAddPriceService.GetResAddPriceList(queryJson, pagination);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex, "");
                }
            }
        }
        #endregion
        #region 提交数据

        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="keyValue">主键</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                storeClientAddPriceService.DeleteEntity(keyValue);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex, "");
                }
            }
        }
        /// <summary>
        /// 保存门店加价比例
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="entity">门店加价比例实体</param>
        /// <returns></returns>
        public void SaveEntity(string keyValue, ClientAddPriceEntity entity)
        {
            try
            {
                // A non-empty keyValue makes the service update the row under that key; a null or
                // empty keyValue inserts a new row.
                storeClientAddPriceService.SaveEntity(keyValue, entity);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex, "");
                }
            }
        }
        #endregion

        /// <summary>
        /// 批量保存加价设置
        /// </summary>
        /// <param name="data"></param>
        public void SaveAddPriceBatch(List<EditAddPriceModel> data)
        {
            try
            {
                // The service writes all items in data in one transaction, so a failure in any
                // item leaves none of them saved.
                storeClientAddPriceService.SaveAddPriceBatch(data);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex, "");
                }
            }
        }

        /// <summary>
        /// 批量保存加价设置
        /// </summary>
        /// <param name="data"></param>
        public void SaveAddPriceBatchModel(List<EditAddPriceModel> data)
        {
            try
            {
                // Unlike SaveAddPriceBatch, the service here also inserts new batch rows for
                // existing markups, updates those that have an id and deletes the ones listed for
                // removal, all in one transaction.
                storeClientAddPriceService.SaveAddPriceBatchModel(data);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex, "");
                }
            }
        }
    }
}
