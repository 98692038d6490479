/*
 * Passes task-log reads and writes straight to a StoreActivityTaskLogService held by each
 * instance, without extra checks or caching. Each method calls the service method of the same name
 * and rethrows an ExceptionEx as it is, so the original stack is kept. Any other exception is
 * replaced by the result of ExceptionEx.ThrowBusinessException, so every failure leaving this
 * layer is an ExceptionEx.
 */
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_StoreActivity
{
    public class StoreActivityTaskLogBLL : StoreActivityTaskLogIBLL
    {
        /// <summary>
        /// Created along with the BLL, so each BLL instance has its own service and its own
        /// prepared column list.
        /// </summary>
        private StoreActivityTaskLogService storeActivityTaskLogService = new StoreActivityTaskLogService();

        #region 获取数据
        /// <summary>
        /// 获取
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ActivityTaskLogEntity> GetList(string queryJson)
        {
            try
            {
                return storeActivityTaskLogService.GetList(queryJson);
            }
            catch (ExceptionEx)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                throw ExceptionEx.ThrowBusinessException(ex);
            }
        }
        /// <summary>
        /// 获取
        /// </summary>
        /// <param name="pagination">分页排序</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ActivityTaskLogEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // The service and repository handle paging and ordering, and pagination is passed
                // to them unchanged.
                return storeActivityTaskLogService.GetPageList(pagination, queryJson);
            }
            catch (ExceptionEx)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                throw ExceptionEx.ThrowBusinessException(ex);
            }
        }
        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public ActivityTaskLogEntity GetEntity(string keyValue)
        {
            try
            {
                return storeActivityTaskLogService.GetEntity(keyValue);
            }
            catch (ExceptionEx)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                throw ExceptionEx.ThrowBusinessException(ex);
            }
        }
        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ActivityTaskLogEntity> GetEntitiesByQuery(string queryJson)
        {
            try
            {
                // The service decides which keys in queryJson become filters. Keys it does not
                // check are ignored there.
                return storeActivityTaskLogService.GetEntitiesByQuery(queryJson);
            }
            catch (ExceptionEx)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                throw ExceptionEx.ThrowBusinessException(ex);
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
                // The service removes every row whose ActivityTaskLogId equals keyValue.
                storeActivityTaskLogService.DeleteEntity(keyValue);
            }
            catch (ExceptionEx)
            {
                // The exception is already an ExceptionEx, so it is not wrapped again.
                throw;
            }
            catch (System.Exception ex)
            {
                throw ExceptionEx.ThrowBusinessException(ex);
            }

        }

        /// <summary>
        /// 保存实体数据（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="entity">实体对象</param>
        /// <returns></returns>
        public void SaveEntity(string keyValue, ActivityTaskLogEntity entity)
        {
            try
            {
                // A null or empty keyValue leads the service to insert. Any other value makes it
                // update the row with that key.
                storeActivityTaskLogService.SaveEntity(keyValue, entity);
            }
            catch (ExceptionEx)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                throw ExceptionEx.ThrowBusinessException(ex);
            }
        }
        #endregion
    }
}
