/*
 * Business-layer facade over StoreActivityContentService for activity content. Each method
 * forwards its arguments to the service method of the same name and returns the result unchanged.
 * Errors follow one pattern: an ExceptionEx is rethrown with a bare throw, and any other exception
 * is passed to ExceptionEx.ThrowBusinessException and what it returns is thrown.
 */
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class StoreActivityContentBLL : StoreActivityContentIBLL
    {
        #region 获取数据

        /// <summary>
        /// The service is created together with the BLL and reused by every call on this instance.
        /// </summary>
        private StoreActivityContentService storeActivityContentService = new StoreActivityContentService();

        /// <summary>
        /// 获取列表数据
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<ActivityContentEntity> GetList(string queryJson)
        {
            try
            {
                return storeActivityContentService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // An ExceptionEx passes through with a bare throw, which keeps its original stack
                // trace. Only other exception types are wrapped.
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // ThrowBusinessException builds the wrapper and this throw statement raises
                    // it, so the method ends here rather than inside the helper.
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
        public IEnumerable<ActivityContentEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // Paging is delegated to the service unchanged; this layer neither checks nor
                // adjusts pagination.
                return storeActivityContentService.GetPageList(pagination, queryJson);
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
        public ActivityContentEntity GetEntity(string keyValue)
        {
            try
            {
                // Returns whatever the service finds for the key; no null check is made at this
                // layer.
                return storeActivityContentService.GetEntity(keyValue);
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
                // Deletion goes straight to the service by key, with no existence check first.
                storeActivityContentService.DeleteEntity(keyValue);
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
        public void SaveEntity(string keyValue, ActivityContentEntity entity)
        {
            try
            {
                // Whether this inserts or updates is decided inside the service by whether
                // keyValue is empty.
                storeActivityContentService.SaveEntity(keyValue, entity);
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
