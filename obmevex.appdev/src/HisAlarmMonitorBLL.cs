/*
 * Exposes historical alarm records through IHisAlarmMonitorBLL by forwarding every call unchanged
 * to one HisAlarmMonitorService instance and awaiting its result. No filtering, validation or
 * other state lives here beyond that service reference.
 */
using Dapper;
using obmevex.iappdev;
using obmevex.util;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using obmevex.application;

namespace obmevex.appdev
{
    /// <summary>
    /// 描 述：业务类:历史报警信息表
    /// </summary>
    public class HisAlarmMonitorBLL : BLLBase, IHisAlarmMonitorBLL
    {
        /// <summary>
        /// Created with the BLL and kept for its lifetime, so every method of one BLL instance uses
        /// the same service object.
        /// </summary>
        private readonly HisAlarmMonitorService hisAlarmMonitorService = new HisAlarmMonitorService();

        #region 获取数据

        public async Task<IEnumerable<Dl_offline_alarmmonitorEntity>> GetList(string queryJson)
        {
            return await hisAlarmMonitorService.GetList(queryJson);
        }

        public async Task<IEnumerable<Dl_offline_alarmmonitorEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            return await hisAlarmMonitorService.GetPageList(pagination, queryJson);
        }

        public async Task<Dl_offline_alarmmonitorEntity> GetEntity(string keyValue)
        {
            return await hisAlarmMonitorService.GetEntity(keyValue);
        }
        #endregion

        #region 提交数据

        public async Task Delete(string keyValue)
        {
            await hisAlarmMonitorService.Delete(keyValue);
        }

        public async Task<string> SaveEntity(string keyValue, Dl_offline_alarmmonitorEntity dl_offline_alarmmonitorEntity)
        {
            return await hisAlarmMonitorService.SaveEntity(keyValue, dl_offline_alarmmonitorEntity);
        }

        /// <summary>
        /// Passes the alarm name straight through and returns the service's integer result as is.
        /// </summary>
        public async Task<int> UpdateIfExists(string alarmName)
        {
            return await hisAlarmMonitorService.UpdateIfExists(alarmName);
        }
        #endregion

        /// <summary>
        /// Takes no arguments; which rows are removed is decided entirely inside
        /// HisAlarmMonitorService.Remove.
        /// </summary>
        public async Task Remove()
        {
            await hisAlarmMonitorService.Remove();
        }
    }
}
