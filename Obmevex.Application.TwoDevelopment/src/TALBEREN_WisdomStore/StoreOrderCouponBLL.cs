/*
 * Business-layer front for order-coupon usage records, the rows linking an order to a coupon it
 * used. Each of its five methods forwards to one StoreOrderCouponService kept in a field and
 * returns its result unchanged. Failures follow one rule: an ExceptionEx is rethrown with its
 * stack intact, while anything else goes to ExceptionEx.ThrowBusinessException and the returned
 * exception is thrown.
 */
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 日 期：2023-09-27 16:40
    /// 描 述：业务类
    /// </summary>
    public class StoreOrderCouponBLL : StoreOrderCouponIBLL
    {
        /// <summary>
        /// One service per BLL instance, reused by every call on it.
        /// </summary>
        private StoreOrderCouponService storeOrderCouponService = new StoreOrderCouponService();

        #region 获取数据
        /// <summary>
        /// 获取订单优惠券使用记录列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<OrderCouponEntity> GetList(string queryJson)
        {
            try
            {
                return storeOrderCouponService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // Errors already of type ExceptionEx pass through, so they are not wrapped twice.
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
        /// 获取订单优惠券使用记录列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<OrderCouponEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // The pagination object is handed on unchanged, and the service always uses the
                // paged repository call.
                return storeOrderCouponService.GetPageList(pagination, queryJson);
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
        /// 获取订单优惠券使用记录实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public OrderCouponEntity GetEntity(string keyValue)
        {
            try
            {
                // The service looks the record up by OrderCouponId and yields null when no row
                // matches.
                return storeOrderCouponService.GetEntity(keyValue);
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
        /// 删除订单优惠券使用记录
        /// </summary>
        /// <param name="keyValue">主键</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Removes the record whose OrderCouponId equals keyValue.
                storeOrderCouponService.DeleteEntity(keyValue);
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
        /// 保存订单优惠券使用记录
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="entity">实体</param>
        public void SaveEntity(string keyValue, OrderCouponEntity entity)
        {
            try
            {
                // A null or empty keyValue inserts a new record with a fresh GUID and creation
                // time. Any other value updates the record with that key.
                storeOrderCouponService.SaveEntity(keyValue, entity);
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
