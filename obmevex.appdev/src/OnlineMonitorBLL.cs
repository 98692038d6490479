/*
 * Business-layer wrapper for the online alarm monitor. Each method forwards its arguments directly
 * to one OnlineMonitorService instance and returns that service's result, adding no logic of its
 * own.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using obmevex.iappdev;
using obmevex.util;

namespace obmevex.appdev
{
     /// <summary>
    /// 创建时间：2019.10.09 11:04
    /// 描 述：在线警告监视器
    /// </summary>
    public class OnlineMonitorBLL : obmevex.application.BLLBase, IOnlineMonitorBLL
    {
        /// <summary>
        /// Created with the BLL object and shared by all of its methods.
        /// </summary>
        private readonly OnlineMonitorService onlineMonitorService = new OnlineMonitorService();

        #region 获取数据
        /// <summary>
        /// Reads are passed on as the service's own tasks, without an await.
        /// </summary>
        public Task<IEnumerable<Dl_online_alarmmonitorEntity>> GetList(string queryJson)
        {
            return onlineMonitorService.GetList(queryJson);
        }

        public Task<IEnumerable<Dl_online_alarmmonitorEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            return onlineMonitorService.GetPageList(pagination, queryJson);
        }

        public Task<Dl_online_alarmmonitorEntity> GetEntity(string keyValue)
        {
            return onlineMonitorService.GetEntity(keyValue);
        }
        #endregion

        #region 提交数据
        /// <summary>
        /// Delete and SaveEntity await the service call, so an exception from it surfaces from this
        /// method.
        /// </summary>
        public async Task Delete(string keyValue)
        {
            await onlineMonitorService.Delete(keyValue);
        }
        public async Task<string> SaveEntity(string keyValue, Dl_online_alarmmonitorEntity dl_online_alarmmonitorEntity)
        {
            return await onlineMonitorService.SaveEntity(keyValue, dl_online_alarmmonitorEntity);
        }
        /// <summary>
        /// 插入警告
        /// </summary>
        /// <param name="dl_online_alarmmonitorEntity">警告信息</param>
        /// <returns></returns>
        public async Task<int> InsertIfNotExists(Dl_online_alarmmonitorEntity dl_online_alarmmonitorEntity)
        {
            // The service inserts a row with n_state '0' only when no open row with the same alarm
            // name already exists.
            return await onlineMonitorService.InsertIfNotExists(dl_online_alarmmonitorEntity);
        }
        /// <summary>
        /// 更新警告
        /// </summary>
        /// <param name="alarmName">警告名称</param>
        /// <param name="finishTime">完成时间</param>
        /// <returns></returns>
        public async Task<int> UpdateIfExists(string alarmName, DateTime finishTime)
        {
            // The caller chooses the finish time here, and every open row with this name is
            // closed.
            return await onlineMonitorService.UpdateIfExists(alarmName, finishTime);
        }
        #endregion
        #region 后台任务

        #endregion
    }
}
