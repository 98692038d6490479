/*
 * Forwards each activity-task request to one StoreActivityTaskService and hands back its result.
 * Every method uses the same error rule: an ExceptionEx is rethrown untouched, and any other
 * exception is replaced by the one ExceptionEx.ThrowBusinessException returns. The class adds no
 * checks of its own, so null or empty arguments reach the service as given.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_StoreActivity
{
    /// <summary>
    /// 日 期：2018-07-23 18:41
    /// 描 述：门店活动任务表业务类
    /// </summary>
    public class StoreActivityTaskBLL : StoreActivityTaskIBLL
    {
        /// <summary>
        /// The service is created with the BLL and holds only fixed column text, so one instance
        /// serves all calls.
        /// </summary>
        private StoreActivityTaskService storeActivityTaskService = new StoreActivityTaskService();

        #region 获取数据
        /// <summary>
        /// 门店活动任务表列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ActivityTaskEntity> GetList(string queryJson)
        {
            try
            {
                return storeActivityTaskService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // Rethrowing an ExceptionEx as it is keeps its stack trace and keeps it from being
                // wrapped again.
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // Other exceptions go through ThrowBusinessException, and the result is
                    // thrown.
                    throw ExceptionEx.ThrowBusinessException(ex);
                }               
            }
        }
        /// <summary>
        /// 门店活动任务表分页列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ActivityTaskEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // queryJson filters and pagination pages. The service also accepts a null
                // pagination and then returns all matching rows unpaged.
                return storeActivityTaskService.GetPageList(pagination, queryJson);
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
        /// 门店活动任务表实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public ActivityTaskEntity GetEntity(string keyValue)
        {
            try
            {
                // keyValue is looked up through the repository's FindEntity.
                return storeActivityTaskService.GetEntity(keyValue);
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

        public IEnumerable<ResActivityTaskModel> GetEntitiesByQuery(String queryJson)
        {
            try
            {
                // Result rows are ResActivityTaskModel. When queryJson names an ActivityId and
                // EnabledMark is not 1, the service also adds enabled system tasks the activity
                // lacks, each with an empty TaskId.
                return storeActivityTaskService.GetEntitiesByQuery(queryJson);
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
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Deletes the rows whose TaskId equals keyValue.
                storeActivityTaskService.DeleteEntity(keyValue);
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
        /// 保存实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="entity">实体</param>
        public void SaveEntity(string keyValue, ActivityTaskEntity entity)
        {
            try
            {
                // An empty or null keyValue inserts with a new GUID TaskId and a CreateDate.
                // Otherwise keyValue becomes the TaskId, and ModifyDate is set before the update.
                storeActivityTaskService.SaveEntity(keyValue, entity);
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
