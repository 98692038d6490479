using Obmevex.Util;
using System;
using System.Collections.Generic;
using DTO = Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描 述：访 客 跟 进 产 品 统 计  业务类
    /// </summary>
    public class StoreStatisticVisitCategoryBLL : StoreStatisticVisitCategoryIBLL
    {
        #region  属  性 
        /// <summary>
        /// Each BLL object creates and owns its own service instance.
        /// </summary>
        private StoreStatisticVisitCategoryService storeStatisticVisitCategoryService=new StoreStatisticVisitCategoryService();
        #endregion

        #region  获 取 数 据 
        /// <summary>
        /// 获 取 访 客 跟 进 产 品 统 计 列表 
        /// </summary>
        /// <param name="queryJson">查 询 参数 </param>
        /// <returns>返 回 列表 </returns>
        public IEnumerable<DTO.StatisticVisitCategoryEntity> GetList(string queryJson)
        {
            // An ExceptionEx is rethrown as is. Anything else is wrapped as a business exception,
            // so callers only see ExceptionEx.
            try
            {
                // queryJson is forwarded, but the service returns all rows regardless.
                return storeStatisticVisitCategoryService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // Stops a service exception from being wrapped again.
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
        /// 获 取 访 客 跟 进 产 品 统 计 分 页 列表 
        /// </summary>
        /// <param name="pagination">分 页 参数 </param>
        /// <param name="queryJson">查 询 参数 </param>
        /// <returns>返 回 列表 </returns>
        public IEnumerable<DTO.StatisticVisitCategoryEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // Paging is done below. This layer only translates exceptions.
                return storeStatisticVisitCategoryService.GetPageList(pagination, queryJson);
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
        /// 获 取 访 客 跟 进 产 品 统 计 实 体 
        /// </summary>
        /// <param name="keyValue">主 键 </param>
        /// <returns>返 回 实 体 </returns>
        public DTO.StatisticVisitCategoryEntity GetEntity(string keyValue)
        {
            try
            {
                return storeStatisticVisitCategoryService.GetEntity(keyValue);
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

        #region  提 交 数 据 
        /// <summary>
        /// 删 除 访 客 跟 进 产 品 统 计 
        /// </summary>
        /// <param name="keyValue">主 键 </param>
        /// <returns></returns>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // The service hard-deletes by StatisticVisitCategoryId.
                storeStatisticVisitCategoryService.DeleteEntity(keyValue);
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
        /// 保 存 访 客 跟 进 产 品 统 计 表 单（新 增 、修 改 ）
        /// </summary>
        /// <param name="keyValue">主 键 </param>
        /// <param name="entity">实 体 </param>
        /// <returns></returns>
        public void SaveEntity(string keyValue, DTO.StatisticVisitCategoryEntity entity)
        {
            try
            {
                // An empty or null key inserts a new record with a GUID. Any other key updates
                // that record.
                storeStatisticVisitCategoryService.SaveEntity(keyValue, entity);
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
