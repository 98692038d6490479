using Obmevex.Util;
using System;
using System.Collections.Generic;
using DTO = Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描 述：导 购 单 品 统 计  业务类
    /// </summary>
    public class StoreStatisticClerkProductBLL : StoreStatisticClerkProductIBLL
    {
        #region  属  性 
        /// <summary>
        /// Each BLL instance owns a private service object, and every call goes to it.
        /// </summary>
        private StoreStatisticClerkProductService storeStatisticClerkProductService=new StoreStatisticClerkProductService();
        #endregion

        #region  获 取 数 据 
        /// <summary>
        /// 获 取 导 购 单 品 统 计 列表 
        /// </summary>
        /// <param name="queryJson">查 询 参数 </param>
        /// <returns>返 回 列表 </returns>
        public IEnumerable<DTO.StatisticClerkProductEntity> GetList(string queryJson)
        {
            // An ExceptionEx passes through unchanged. Any other exception is wrapped as a
            // business exception, so only ExceptionEx reaches callers.
            try
            {
                // queryJson reaches the service, which does not filter on it.
                return storeStatisticClerkProductService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // Stops a service-level exception from being wrapped again.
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
        /// 获 取 导 购 单 品 统 计 分 页 列表 
        /// </summary>
        /// <param name="pagination">分 页 参数 </param>
        /// <param name="queryJson">查 询 参数 </param>
        /// <returns>返 回 列表 </returns>
        public IEnumerable<DTO.StatisticClerkProductEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // Paging is done in the service layer. This method only translates exceptions.
                return storeStatisticClerkProductService.GetPageList(pagination, queryJson);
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
        /// 获 取 导 购 单 品 统 计 实 体 
        /// </summary>
        /// <param name="keyValue">主 键 </param>
        /// <returns>返 回 实 体 </returns>
        public DTO.StatisticClerkProductEntity GetEntity(string keyValue)
        {
            try
            {
                return storeStatisticClerkProductService.GetEntity(keyValue);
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
        /// 删 除 导 购 单 品 统 计 
        /// </summary>
        /// <param name="keyValue">主 键 </param>
        /// <returns></returns>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // The service deletes the row whose StatisticClerkProductId equals keyValue.
                storeStatisticClerkProductService.DeleteEntity(keyValue);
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
        /// 保 存 导 购 单 品 统 计 表 单（新 增 、修 改 ）
        /// </summary>
        /// <param name="keyValue">主 键 </param>
        /// <param name="entity">实 体 </param>
        /// <returns></returns>
        public void SaveEntity(string keyValue, DTO.StatisticClerkProductEntity entity)
        {
            try
            {
                // An empty or null key inserts with a new GUID. Any other key updates that record.
                storeStatisticClerkProductService.SaveEntity(keyValue, entity);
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
