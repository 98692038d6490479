using Obmevex.Util;
using System;
using System.Collections.Generic;
using DTO = Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描 述：导 购 产 品 统 计  业务类
    /// </summary>
    public class StoreStatisticClerkCategoryBLL : StoreStatisticClerkCategoryIBLL
    {
        #region  属  性 
        /// <summary>
        /// Each BLL instance builds its own service object, and this class only delegates to it.
        /// </summary>
        private StoreStatisticClerkCategoryService storeStatisticClerkCategoryService=new StoreStatisticClerkCategoryService();
        #endregion

        #region  获 取 数 据 
        /// <summary>
        /// 获 取 导 购 产 品 统 计 列表 
        /// </summary>
        /// <param name="queryJson">查 询 参数 </param>
        /// <returns>返 回 列表 </returns>
        public IEnumerable<DTO.StatisticClerkCategoryEntity> GetList(string queryJson)
        {
            // Mirrors the service layer. An ExceptionEx from below is rethrown as is, and anything
            // else is wrapped as a business exception, so callers only ever see ExceptionEx.
            try
            {
                // queryJson is passed through, but the service ignores it and returns all rows.
                return storeStatisticClerkCategoryService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // This test stops a service exception from being wrapped a second time as a
                // business exception.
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
        /// 获 取 导 购 产 品 统 计 分 页 列表 
        /// </summary>
        /// <param name="pagination">分 页 参数 </param>
        /// <param name="queryJson">查 询 参数 </param>
        /// <returns>返 回 列表 </returns>
        public IEnumerable<DTO.StatisticClerkCategoryEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // Paging is done below. This layer adds nothing but the exception translation.
                return storeStatisticClerkCategoryService.GetPageList(pagination, queryJson);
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
        /// 获 取 导 购 产 品 统 计 实 体 
        /// </summary>
        /// <param name="keyValue">主 键 </param>
        /// <returns>返 回 实 体 </returns>
        public DTO.StatisticClerkCategoryEntity GetEntity(string keyValue)
        {
            try
            {
                return storeStatisticClerkCategoryService.GetEntity(keyValue);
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
        /// 删 除 导 购 产 品 统 计 
        /// </summary>
        /// <param name="keyValue">主 键 </param>
        /// <returns></returns>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Delete by id. The service layer matches StatisticClerkCategoryId to this key.
                storeStatisticClerkCategoryService.DeleteEntity(keyValue);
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
        /// 保 存 导 购 产 品 统 计 表 单（新 增 、修 改 ）
        /// </summary>
        /// <param name="keyValue">主 键 </param>
        /// <param name="entity">实 体 </param>
        /// <returns></returns>
        public void SaveEntity(string keyValue, DTO.StatisticClerkCategoryEntity entity)
        {
            try
            {
                // An empty or null keyValue inserts a new record with a generated id. Any other
                // value updates the record with that id.
                storeStatisticClerkCategoryService.SaveEntity(keyValue, entity);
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
