/*
 * Business-layer front for stock-detail rows in Client_CartStock_Shop. Each method forwards its
 * arguments to one ClientCartStockShopService instance and returns its result. Exceptions already
 * of type ExceptionEx are rethrown as they are, and all others are wrapped through
 * ExceptionEx.ThrowBusinessException, so callers see a single exception family.
 */
using System;
using System.Collections.Generic;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 日 期：2024-11-06 11:36
    /// 描 述：购物车库存明细
    /// </summary>
    public class ClientCartStockShopBLL : ClientCartStockShopIBLL
    {
        /// <summary>
        /// One service instance is created per BLL object and reused by every call.
        /// </summary>
        private ClientCartStockShopService clientCartStockShopService = new ClientCartStockShopService();

        #region 获取数据

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<CartStockEntity> GetList(string queryJson)
        {
            try
            {
                return clientCartStockShopService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // This avoids double-wrapping, because the service has already turned its own
                // errors into ExceptionEx.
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
        public IEnumerable<CartStockEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // The service ignores queryJson for this table, so every row is paged.
                return clientCartStockShopService.GetPageList(pagination, queryJson);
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
        /// 获取购物车库存明细
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public CartStockEntity GetEntity(string keyValue)
        {
            try
            {
                return clientCartStockShopService.GetEntity(keyValue);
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
                // Deletes by CartStockId alone; the parent cart row is not affected.
                clientCartStockShopService.DeleteEntity(keyValue);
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
        public void SaveEntity(string keyValue, CartStockEntity entity)
        {
            try
            {
                // An empty keyValue makes the service insert a new row with a generated
                // CartStockId. A non-empty keyValue updates the row with that id.
                clientCartStockShopService.SaveEntity(keyValue, entity);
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
