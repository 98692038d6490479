/*
 * Forwards order-detail reads and writes to one V1OrderThirdUnionDetailService instance and
 * returns its results unchanged. Each method applies the same error policy: an ExceptionEx passes
 * through untouched, and any other exception is handed to ExceptionEx.ThrowBusinessException,
 * whose result is thrown instead. This layer adds no checks or rules, so callers get the service's
 * own behaviour on empty keys or query text.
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
    public class V1OrderThirdUnionDetailBLL : V1OrderThirdUnionDetailIBLL
    {
        /// <summary>
        /// Created once per BLL instance and used by every method in the class.
        /// </summary>
        private V1OrderThirdUnionDetailService v1OrderThirdUnionDetailService = new V1OrderThirdUnionDetailService();

        #region 获取数据
        /// <summary>
        /// 获取列表数据
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns>返回列表数据</returns>
        public IEnumerable<OrderThirdUnionDetailEntity> GetList(string queryJson)
        {
            try
            {
                return v1OrderThirdUnionDetailService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // A bare throw keeps the original stack trace, so an ExceptionEx raised lower down
                // reaches the caller as it was and is not wrapped a second time.
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // Any other exception is passed to ThrowBusinessException, and what that
                    // returns is thrown in its place.
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
        /// <summary>
        /// 获取列表数据
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns>返回分页列表</returns>
        public IEnumerable<OrderThirdUnionDetailEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // Paging is left entirely to the service, and the pagination object is passed on
                // as received.
                return v1OrderThirdUnionDetailService.GetPageList(pagination, queryJson);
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
        public OrderThirdUnionDetailEntity GetEntity(string keyValue)
        {
            try
            {
                return v1OrderThirdUnionDetailService.GetEntity(keyValue);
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
                // Deletes by key only. Nothing at this layer checks whether the row exists.
                v1OrderThirdUnionDetailService.DeleteEntity(keyValue);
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
        public void SaveEntity(string keyValue, OrderThirdUnionDetailEntity entity)
        {
            try
            {
                // The service decides between insert and update by whether keyValue is null or
                // empty.
                v1OrderThirdUnionDetailService.SaveEntity(keyValue, entity);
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
