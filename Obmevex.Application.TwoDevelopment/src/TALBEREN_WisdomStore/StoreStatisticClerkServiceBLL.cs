using Obmevex.Util;
using System;
using System.Collections.Generic;
using DTO = Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描 述：导 购 客 户 服 务 统 计  业务类
    /// </summary>
    public class StoreStatisticClerkServiceBLL : StoreStatisticClerkServiceIBLL
    {
        #region  属  性 
        /// <summary>
        /// A private service instance per BLL object, and every call is delegated to it.
        /// </summary>
        private StoreStatisticClerkServiceService storeStatisticClerkServiceService=new StoreStatisticClerkServiceService();
        #endregion

        #region  获 取 数 据 
        /// <summary>
        /// 获 取 导 购 客 户 服 务 统 计 列表 
        /// </summary>
        /// <param name="queryJson">查 询 参数 </param>
        /// <returns>返 回 列表 </returns>
        public IEnumerable<DTO.StatisticClerkServiceEntity> GetList(string queryJson)
        {
            // Rethrows an ExceptionEx unchanged and wraps anything else as a business exception.
            try
            {
                // queryJson is forwarded but does not filter the result.
                return storeStatisticClerkServiceService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // Keeps a service exception from being wrapped a second time.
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
        /// 获 取 导 购 客 户 服 务 统 计 分 页 列表 
        /// </summary>
        /// <param name="pagination">分 页 参数 </param>
        /// <param name="queryJson">查 询 参数 </param>
        /// <returns>返 回 列表 </returns>
        public IEnumerable<DTO.StatisticClerkServiceEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // Paging happens in the service layer. Only exceptions are translated here.
                return storeStatisticClerkServiceService.GetPageList(pagination, queryJson);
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
        /// 获 取 导 购 客 户 服 务 统 计 实 体 
        /// </summary>
        /// <param name="keyValue">主 键 </param>
        /// <returns>返 回 实 体 </returns>
        public DTO.StatisticClerkServiceEntity GetEntity(string keyValue)
        {
            try
            {
                return storeStatisticClerkServiceService.GetEntity(keyValue);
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
        /// 删 除 导 购 客 户 服 务 统 计 
        /// </summary>
        /// <param name="keyValue">主 键 </param>
        /// <returns></returns>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // The service hard-deletes the row whose StatisticClerkServiceId equals keyValue.
                storeStatisticClerkServiceService.DeleteEntity(keyValue);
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
        /// 保 存 导 购 客 户 服 务 统 计 表 单（新 增 、修 改 ）
        /// </summary>
        /// <param name="keyValue">主 键 </param>
        /// <param name="entity">实 体 </param>
        /// <returns></returns>
        public void SaveEntity(string keyValue, DTO.StatisticClerkServiceEntity entity)
        {
            try
            {
                // An empty or null key inserts with a generated id. Any other key updates that
                // record.
                storeStatisticClerkServiceService.SaveEntity(keyValue, entity);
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
