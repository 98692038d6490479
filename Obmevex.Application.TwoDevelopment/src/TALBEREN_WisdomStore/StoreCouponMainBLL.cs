/*
 * Business-layer facade for coupon headers: each public method passes its arguments unchanged to
 * one StoreCouponMainService call and returns that call's result. Every method shares one error
 * rule: an exception that is already an ExceptionEx is rethrown as is, and any other is wrapped
 * through ExceptionEx.ThrowBusinessException and thrown, so callers see only ExceptionEx. Reads
 * cover plain, paged and single-entity lookups plus activity and customer coupon-config queries;
 * writes cover delete, save of a header and save of a whole ActiveMainModel.
 */
using Obmevex.Util;
using System;
using System.Collections.Generic;
using Obmevex.Application.Organization;
using Obmevex.Application.Base.SystemModule;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class StoreCouponMainBLL : StoreCouponMainIBLL
    {
        /// <summary>
        /// Created together with each BLL instance and used by every method on it; nothing is
        /// injected, so replacing the data layer means changing this line.
        /// </summary>
        private StoreCouponMainService StoreCouponMainService = new StoreCouponMainService();

        #region 获取数据
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        public IEnumerable<CouponMainEntity> GetList(string queryJson)
        {
            try
            {
                return StoreCouponMainService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // The type test keeps errors already converted further down from being wrapped a
                // second time, and the bare throw keeps their original stack trace.
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // The helper's return value is what gets thrown; it is given the original
                    // exception and an empty message string.
                    throw ExceptionEx.ThrowBusinessException(ex, "");
                }
            }
        }
        /// <summary>
        /// 获取页面显示列表数据
        /// </summary>
        /// <param name="pagination">分页数据</param>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        public IEnumerable<CouponMainEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                return StoreCouponMainService.GetPageList(pagination, queryJson);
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
        /// 获取实体
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        public CouponMainEntity GetEntity(string keyValue)
        {
            try
            {
                // Whatever the service returns for a missing key, including null, comes back
                // unchanged; no check is made at this level.
                return StoreCouponMainService.GetEntity(keyValue);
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
        /// 删除实体数据
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Runs the delete with keyValue as given; an empty or unknown key is not checked
                // here.
                StoreCouponMainService.DeleteEntity(keyValue);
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
        /// 保存实体数据（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="entity">实体数据</param>
        /// <returns></returns>
        public void SaveEntity(string keyValue, CouponMainEntity entity)
        {
            try
            {
                // Choosing between insert and update is left to the service, which receives
                // keyValue alongside the entity; Create or Modify on the entity are not called
                // here.
                StoreCouponMainService.SaveEntity(keyValue, entity);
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
        /// 保存活动（优惠券相关表）
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public int SaveActiveMainModel(ActiveMainModel data)
        {
            try
            {
                // Returns the service's int result untouched; the whole model, including its
                // CouponConfigs list, goes down as one object, so how the four parts are written
                // together is decided by the service.
                return StoreCouponMainService.SaveActiveMainModel(data);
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

        #region 复杂查询
        public IEnumerable<CouponMainEntity> GetCouponMainPageList(string queryJson, Pagination pagination = null)
        {
            try
            {
                // Pagination defaults to null and is passed on as null when omitted, leaving the
                // service to decide what that means; argument order differs from GetPageList, with
                // queryJson first.
                return StoreCouponMainService.GetCouponMainPageList(queryJson, pagination);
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
        /// 查券活动与优惠券关联表
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<ResActivityCouponConfigModel> GetActiveCouponConfigList(string queryJson, Pagination pagination = null)
        {
            try
            {
                // Returns ResActivityCouponConfigModel rows rather than CouponMainEntity, and
                // pagination may again be null.
                return StoreCouponMainService.GetActiveCouponConfigList(queryJson, pagination);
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
        /// 查询客户优惠券配置表
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<ResActivityCouponConfigModel> GetConsumerCouponConfigList(string queryJson, Pagination pagination = null)
        {
            try
            {
                // Same shape as the activity query above but calls a separate service method, so
                // the two queries can change independently.
                return StoreCouponMainService.GetConsumerCouponConfigList(queryJson, pagination);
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
    }
}
