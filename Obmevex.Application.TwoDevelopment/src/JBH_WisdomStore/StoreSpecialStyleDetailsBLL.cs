/*
 * Business-layer facade for special style details. Each method forwards to a
 * StoreSpecialStyleDetailsService created with the BLL and returns its result unchanged. Besides
 * the list, page, get, delete and save operations on entities, GetWcfList returns
 * ResSpecialStyleDetailsModel rows with optional paging. Every method applies the same error rule:
 * an ExceptionEx is rethrown untouched, and any other exception is passed to
 * ExceptionEx.ThrowBusinessException and what it returns is thrown.
 */
using TALBEREN.Application.ToolEntity;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class StoreSpecialStyleDetailsBLL : StoreSpecialStyleDetailsIBLL
    {
        #region 获取数据

        /// <summary>
        /// One service instance, reused by every call on this BLL.
        /// </summary>
        private StoreSpecialStyleDetailsService storeSpecialStyleDetailsService = new StoreSpecialStyleDetailsService();

        /// <summary>
        /// 获取列表数据
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<SpecialStyleDetailsEntity> GetList(string queryJson)
        {
            try
            {
                return storeSpecialStyleDetailsService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // A bare throw keeps the original stack trace of an ExceptionEx, which throw ex
                // would reset.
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
        /// 获取分页列表数据
        /// </summary>
        /// <param name="pagination"></param>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<SpecialStyleDetailsEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // Paging is delegated wholesale; this layer neither validates nor adjusts
                // pagination.
                return storeSpecialStyleDetailsService.GetPageList(pagination, queryJson);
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
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public SpecialStyleDetailsEntity GetEntity(string keyValue)
        {
            try
            {
                // No null check is made here, so a key with no row yields whatever the service
                // returns.
                return storeSpecialStyleDetailsService.GetEntity(keyValue);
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
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Deletion is forwarded by key alone; what deleting means is decided in the
                // service.
                storeSpecialStyleDetailsService.DeleteEntity(keyValue);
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
        /// <param name="keyValue">主键值</param>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        public void SaveEntity(string keyValue, SpecialStyleDetailsEntity entity)
        {
            try
            {
                // The choice between insert and update, driven by keyValue, is made in the
                // service, not here.
                storeSpecialStyleDetailsService.SaveEntity(keyValue, entity);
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
        #region 获取wcf数据
        /// <summary>
        /// 获取列表数据
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<ResSpecialStyleDetailsModel> GetWcfList(string queryJson,Pagination pagination =null)
        {
            try
            {
                // The service takes pagination first, so the arguments are passed in the reverse
                // of this method's own order. A null pagination, the default, is forwarded as it
                // is.
                return storeSpecialStyleDetailsService.GetWcfList(pagination,queryJson);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // Failures from this query get the same business wrapping as the entity
                    // methods above.
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }

        #endregion
    }
}
