/*
 * Implements StoreProductExpandMainIBLL by passing each call unchanged to a
 * StoreProductExpandMainService that it creates for itself, so all queries, key handling and save
 * logic live in that service. Every method handles errors the same way. An ExceptionEx coming up
 * from the service is rethrown as is. Any other exception goes to
 * ExceptionEx.ThrowBusinessException and its result is thrown; the service layer uses
 * ThrowServiceException for the same step.
 */
using System;
using System.Collections.Generic;
using Obmevex.Util;
using Newtonsoft.Json.Linq;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class StoreProductExpandMainBLL : StoreProductExpandMainIBLL
    {
        /// <summary>
        /// Created with each BLL instance. The service constructor builds its column list, so this
        /// field is ready before any method runs.
        /// </summary>
        private StoreProductExpandMainService storeProductExpandMainService = new StoreProductExpandMainService();
        #region 获取数据
        /// <summary>
        /// 智慧门店商城_产品大类表列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ProductExpandMainEntity> GetList(string queryJson)
        {
            try
            {
                // Returns the service's sequence as is; this layer does no filtering or copying.
                return storeProductExpandMainService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // `throw;` keeps the stack trace of an exception already raised as ExceptionEx, so
                // only exceptions of other types are converted here.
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
        /// 智慧门店商城_产品大类表分页列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ProductExpandMainEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // A null pagination is passed straight through, and the service then returns every
                // matching row without paging.
                return storeProductExpandMainService.GetPageList(pagination, queryJson);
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
        /// 智慧门店商城_产品大类表实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public ProductExpandMainEntity GetEntity(string keyValue)
        {
            try
            {
                return storeProductExpandMainService.GetEntity(keyValue);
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
        /// Returns the lighter ResProductExpandMainEntity rows that the service fills from a
        /// reduced column list. The filters and the paging rule are those of the service method.
        /// </summary>
        public IEnumerable<TALBEREN.Application.ToolEntity.WisdomStoreWcfService.ResProductExpandMainEntity> GetExpandPageList(Pagination pagination, string queryJson)
        {
            try
            {
                return storeProductExpandMainService.GetExpandPageList(pagination, queryJson);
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
        /// <returns></returns>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // The service removes the rows whose ProductExpandMainId equals keyValue.
                storeProductExpandMainService.DeleteEntity(keyValue);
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
        /// <param name="entity">实体对象</param>
        /// <returns></returns>
        public void SaveEntity(string keyValue, ProductExpandMainEntity entity)
        {
            try
            {
                // A null or empty keyValue makes the service insert the entity under a new Guid
                // key; any other value makes it update the row with that key.
                storeProductExpandMainService.SaveEntity(keyValue, entity);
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
