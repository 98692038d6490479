/*
 * Business layer for activity center records: every method passes its arguments unchanged to
 * StoreActivityCenterService and returns the service's result. Each method rethrows an ExceptionEx
 * from below as it is. Any other exception goes to ExceptionEx.ThrowBusinessException, and what
 * that returns is thrown. The class keeps one service instance, created with the object and used
 * by all of its calls.
 */
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 1.1活动中心记录表
    /// </summary>
    public class StoreActivityCenterBLL : StoreActivityCenterIBLL
    {
        /// <summary>
        /// The service holds only its fixed column list, so sharing one instance across calls
        /// carries no per-call state.
        /// </summary>
        private StoreActivityCenterService storeActivityCenterService = new StoreActivityCenterService();

        #region 获取数据

        /// <summary>
        /// The service filters on these queryJson keys: ActivityCenterId, CouponMainId, CustomerId,
        /// EnabledMark and ExpirationMark; an empty queryJson gives no filter.
        /// </summary>
        public IEnumerable<ActivityCenterEntity> GetList(string queryJson)
        {
            try
            {
                return storeActivityCenterService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // Checking the type first stops an ExceptionEx from being wrapped a second time,
                // and the bare throw keeps its original stack trace.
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
        public IEnumerable<ActivityCenterEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // The Pagination object goes straight to the repository's paged FindList call in
                // the service.
                return storeActivityCenterService.GetPageList(pagination, queryJson);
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
        public ActivityCenterEntity GetEntity(string keyValue)
        {
            try
            {
                // Returns null when no row has this key, because the service takes FirstOrDefault
                // of the matches.
                return storeActivityCenterService.GetEntity(keyValue);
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
                // The service deletes through the "WSDataLink" repository, matching on
                // ActivityCenterId.
                storeActivityCenterService.DeleteEntity(keyValue);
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
        public void SaveEntity(string keyValue, ActivityCenterEntity entity)
        {
            try
            {
                // A null or empty keyValue makes the service insert a new row with a generated
                // GUID key; any other value updates the row that has that key.
                storeActivityCenterService.SaveEntity(keyValue, entity);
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

        #endregion 页面显示列表
        #region boss2.0接口

        /// <summary>
        /// boss2.0接口
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<ResActiveCenterModel> GetActiveCenterPageList(string queryJson, Pagination pagination = null)
        {
            try
            {
                // The service formats the date columns as text in the select list, so they arrive
                // in ResActiveCenterModel as strings.
                return storeActivityCenterService.GetActiveCenterPageList(queryJson,pagination);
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


        #endregion boss2.0接口
        /// <summary>
        /// 修改关联作废
        /// </summary>
        /// <param name="activityCenterEntities"></param>
        public void UpdateBatch(List<ActivityCenterEntity> activityCenterEntities)
        {
            try
            {
                // The service updates the whole list inside one transaction and rolls it back on
                // failure, so either all entities are written or none are.
                storeActivityCenterService.UpdateBatch(activityCenterEntities);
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
    }
}
