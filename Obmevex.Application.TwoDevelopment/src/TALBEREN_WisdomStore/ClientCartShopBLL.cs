/*
 * Business-layer front for cart rows in Client_Cart_Shop. Each method passes its arguments
 * unchanged to one ClientCartShopService instance and returns whatever that service returns. Every
 * method except SaveFormBatch also normalises failures: an exception that is already an
 * ExceptionEx is rethrown as it is, and any other exception is wrapped through
 * ExceptionEx.ThrowBusinessException. That way callers deal with a single exception family.
 */
using System;
using System.Collections.Generic;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 日 期：2024-11-06 11:36
    /// 描 述：购物车
    /// </summary>
    public class ClientCartShopBLL : ClientCartShopIBLL
    {
        /// <summary>
        /// One service instance is created per BLL object and shared by all its calls. Everything
        /// the BLL does goes through it.
        /// </summary>
        private ClientCartShopService clientCartShopService = new ClientCartShopService();

        #region 获取数据

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<CartShopEntity> GetList(string queryJson)
        {
            try
            {
                return clientCartShopService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // The service already wraps its own errors into ExceptionEx, so those pass through
                // untouched. Only other exceptions get the business-level wrapper, which keeps an
                // error from being wrapped twice.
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
        public IEnumerable<CartShopEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                return clientCartShopService.GetPageList(pagination, queryJson);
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
        /// 获取购物车
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public CartShopEntity GetEntity(string keyValue)
        {
            try
            {
                return clientCartShopService.GetEntity(keyValue);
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
                clientCartShopService.DeleteEntity(keyValue);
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
        public void SaveEntity(string keyValue, CartShopEntity entity)
        {
            try
            {
                clientCartShopService.SaveEntity(keyValue, entity);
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







        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="CustomerId">查询条件</param>
        /// <returns></returns>
        public IEnumerable<CartShopEntity> GetCartList(string CustomerId, string CustomerEmployeeId, List<string> CartIds, string UniqueId = "")
        {
            try
            {
                // An empty UniqueId means no UniqueId filter. The service also skips its CartIds
                // and employee filters when those arguments are empty, but it always filters on
                // CustomerId.
                return clientCartShopService.GetCartList(CustomerId, CustomerEmployeeId, CartIds, UniqueId);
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
        /// 删除购物车
        /// </summary>
        /// <param name="CustomerEmployeeId">业务员ID</param>
        /// <returns></returns>
        public string EditWinCart(string CustomerEmployeeId, List<string> CartIds, string UniqueId = "")
        {
            try
            {
                // The service catches its own exceptions and returns their message text instead of
                // throwing. Callers must therefore read the returned string to tell success from
                // failure; this catch block only sees errors raised outside that inner handler.
                return clientCartShopService.EditWinCart(CustomerEmployeeId, CartIds, UniqueId);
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
        /// 批量保存实体数据
        /// </summary>
        /// <param name="entities">实体列表</param>
        public List<String> SaveFormBatch(List<CartShopEntity> entities)
        {
            try
            {
                // No wrapping is done here. Whatever the batch save throws, after its transaction
                // has been rolled back, reaches the caller unchanged.
                return clientCartShopService.SaveFormBatch(entities);
            }
            catch (Exception)
            {
                // A bare throw keeps the original stack trace.
                throw;
            }
        }
    }
}
