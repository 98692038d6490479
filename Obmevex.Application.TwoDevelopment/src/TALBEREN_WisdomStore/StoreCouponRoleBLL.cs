/*
 * Business layer for coupon role records: each method passes its arguments unchanged to
 * StoreCouponRoleService and returns the service's result. Every method rethrows an ExceptionEx as
 * it is. Any other exception goes to ExceptionEx.ThrowBusinessException, and what that returns is
 * thrown.
 */
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections.Generic;
namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 1.1优惠卡活动的定义表
    /// </summary>
    public class StoreCouponRoleBLL : StoreCouponRoleIBLL
    {
        /// <summary>
        /// One service instance is created with the BLL and reused by all its calls; it holds only
        /// a fixed column list.
        /// </summary>
        private StoreCouponRoleService storeCouponRoleService = new StoreCouponRoleService();

        #region 获取数据

        /// <summary>
        /// Returns the Store_CouponRole rows that the service reads through the "WSDataLink"
        /// repository.
        /// </summary>
        public IEnumerable<CouponRoleEntity> GetList(string queryJson)
        {
            try
            {
                return storeCouponRoleService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // The bare throw keeps the original stack trace of an ExceptionEx; the else branch
                // converts other errors with ThrowBusinessException.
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
        /// 获取页面显示列表数据
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<CouponRoleEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // The service filters on these queryJson keys: CouponRoleId, ActivityCenterId,
                // CouponMainId, CouponMainIds, DistributionType and ConditionValue. A null
                // pagination returns all matches instead of one page.
                return storeCouponRoleService.GetPageList(pagination, queryJson);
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
        /// <returns></returns>
        public CouponRoleEntity GetEntity(string keyValue)
        {
            try
            {
                // Returns null when no row has this CouponRoleId.
                return storeCouponRoleService.GetEntity(keyValue);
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
        /// 删除实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Removes every row whose CouponRoleId equals keyValue.
                storeCouponRoleService.DeleteEntity(keyValue);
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
        /// <returns></returns>
        public void SaveEntity(string keyValue, CouponRoleEntity entity)
        {
            try
            {
                // A null or empty keyValue inserts a new row with a GUID key and the creation
                // time; any other value updates the row that has that key.
                storeCouponRoleService.SaveEntity(keyValue, entity);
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
