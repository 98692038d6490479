/*
 * Business-layer front for coupon data. Each method forwards its arguments unchanged to one
 * StoreCouponService held in a field and returns what that call returns. All six methods share one
 * error rule: an ExceptionEx is rethrown as is with its original stack, while any other exception
 * goes to ExceptionEx.ThrowBusinessException and the result is thrown. The service's other methods
 * wrap their own errors with ExceptionEx.ThrowServiceException. SaveBatch and UseCoupons instead
 * rethrow the original exception, so for those two the wrapping here is the first one applied.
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
    public class StoreCouponBLL : StoreCouponIBLL
    {
        /// <summary>
        /// Created once per BLL instance and reused by every call on it.
        /// </summary>
        private StoreCouponService storeCouponService = new StoreCouponService();

        #region 获取数据
        /// <summary>
        /// 获取优惠券列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<CouponEntity> GetList(string queryJson)
        {
            try
            {
                return storeCouponService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // The ExceptionEx check lets errors already classified lower down pass through
                // untouched instead of being wrapped a second time.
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
        /// 获取优惠券列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<CouponEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // A null pagination makes the service return all matching rows unpaged.
                return storeCouponService.GetPageList(pagination, queryJson);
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
        /// 获取优惠券实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public CouponEntity GetEntity(string keyValue)
        {
            try
            {
                return storeCouponService.GetEntity(keyValue);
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
        /// 删除优惠券
        /// </summary>
        /// <param name="keyValue">主键</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                storeCouponService.DeleteEntity(keyValue);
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
        /// 保存优惠券
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="entity">实体</param>
        public void SaveEntity(string keyValue, CouponEntity entity)
        {
            try
            {
                // An empty or null keyValue makes the service insert a new coupon. Any other value
                // updates the row with that key.
                storeCouponService.SaveEntity(keyValue, entity);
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
        /// 批量添加优惠券
        /// </summary>
        public void SaveBatch(List<CouponLogEntity> couponLogEntities, List<CouponEntity> couponEntities)
        {
            try
            {
                // The service writes coupon logs and coupons in one transaction. On failure it
                // calls Rollback and rethrows the raw exception, which is then wrapped here.
                storeCouponService.SaveBatch(couponLogEntities, couponEntities);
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
        /// 批量使用优惠券
        /// </summary>
        public void UseCoupons(List<CouponEntity> couponEntities, List<OrderCouponEntity> orderCouponEntities)
        {
            try
            {
                // The service updates the coupons and inserts their order links in one
                // transaction. On failure it calls Rollback before rethrowing.
                storeCouponService.UseCoupons(couponEntities, orderCouponEntities);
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
