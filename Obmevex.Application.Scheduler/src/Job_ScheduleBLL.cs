/*
 * Business-layer wrapper over Job_ScheduleService: each of its five methods passes its arguments
 * through unchanged and returns the service's result. They all share one error rule. An
 * ExceptionEx is rethrown as is, so an exception the service already wrapped is not wrapped again.
 * Any other exception is wrapped by ExceptionEx.ThrowBusinessException and thrown.
 */
using System;
using System.Collections.Generic;
using Obmevex.Application.Scheduler;
using Obmevex.Util;

namespace Obmevex.Application.Scheduler
{
    /// <summary>
    /// 业务类：Job_Schedule
    /// 日 期：2018-06-14 14:52
    /// </summary>
    public class Job_ScheduleBLL : Job_ScheduleIBLL
    {
        #region 属性服务

        /// <summary>
        /// Each business object owns one service, and the service builds a new repository on every
        /// use.
        /// </summary>
        private Job_ScheduleService job_ScheduleService = new Job_ScheduleService();

        #endregion

        #region 获取数据
        /// <summary>
        /// 获取页面显示列表数据
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<Job_ScheduleEntity> GetPageList(Pagination pagination, string queryJson)
        {
            // Callers such as BaseScheduler.Start get either rows or an ExceptionEx, never a raw
            // database exception.
            try
            {
                return job_ScheduleService.GetPageList(pagination, queryJson);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    // Rethrowing with "throw;" keeps the original stack trace of the service's
                    // ExceptionEx.
                    throw;
                }
                else
                {
                    // The helper returns the wrapped exception, and that value is thrown here.
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
        /// <summary>
        /// 获取列表数据
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public List<Job_ScheduleEntity> GetList(string queryJson)
        {
            try
            {
                // Unlike GetPageList, this reads every matching row without paging.
                return job_ScheduleService.GetList(queryJson);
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
        /// 获取实体数据 
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        public Job_ScheduleEntity GetJob_ScheduleEntity(string keyValue)
        {
            try
            {
                // The service looks the row up by primary key; whatever the repository returns for
                // a missing key comes back unchanged.
                return job_ScheduleService.GetJob_ScheduleEntity(keyValue);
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
        /// 删除实体数据
        /// </summary>
        /// <param name="keyValue">实体主键id</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // The delete is by primary key id, done in the service.
                job_ScheduleService.DeleteEntity(keyValue);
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
        /// <param name="entity">实体数据</param>
        public void SaveEntity(string keyValue, Job_ScheduleEntity entity)
        {
            try
            {
                // A null or empty keyValue makes the service insert with a new GUID id; any other
                // value updates the row with that id.
                job_ScheduleService.SaveEntity(keyValue, entity);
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
