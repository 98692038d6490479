/*
 * Exposes the alarm type definition operations through the IBaseDataAlarmdefineBLL contract by
 * forwarding each call, with its arguments unchanged, to one BaseDataAlarmdefineService held by
 * the instance. No validation, caching or reshaping happens here. Behavior on a null key, an empty
 * query or a failed save is therefore whatever the service does. The list, page and entity reads
 * hand back the service's task directly, while Delete and SaveEntity await it.
 */
using obmevex.application;
using obmevex.iappdev;
using obmevex.util;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace obmevex.appdev
{
    /// <summary>
    /// 报警类型定义业务类
    /// </summary>
    public class BaseDataAlarmdefineBLL : BLLBase, IBaseDataAlarmdefineBLL
    {
        /// <summary>
        /// Created together with the BLL and never reassigned, so every call on one BLL instance
        /// goes through the same service object.
        /// </summary>
        private readonly BaseDataAlarmdefineService baseDataAlarmdefineService = new BaseDataAlarmdefineService();

        /// <summary>
        /// 获取报警类型定义列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public Task<IEnumerable<Dl_basedata_alarmdefineEntity>> GetList(string queryJson)
        {
            return baseDataAlarmdefineService.GetList(queryJson);
        }
        /// <summary>
        /// 获取报警类型定义列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public Task<IEnumerable<Dl_basedata_alarmdefineEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            return baseDataAlarmdefineService.GetPageList(pagination, queryJson);
        }
        /// <summary>
        /// 获取报警类型定义实体
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        public Task<Dl_basedata_alarmdefineEntity> GetEntity(string keyValue)
        {
            return baseDataAlarmdefineService.GetEntity(keyValue);
        }
        /// <summary>
        /// 删除报警类型定义
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        public async Task Delete(string keyValue)
        {
            // Because the method is async, an exception thrown by the service reaches the caller
            // as a faulted task from this method.
            await baseDataAlarmdefineService.Delete(keyValue);
        }
        /// <summary>
        /// 保存报警类型定义（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="dl_basedata_alarmdefineEntity">报警类型定义实体</param>
        /// <returns></returns>
        public async Task<string> SaveEntity(string keyValue, Dl_basedata_alarmdefineEntity dl_basedata_alarmdefineEntity)
        {
            // Passes back the key string that the service returns after its insert or update.
            return await baseDataAlarmdefineService.SaveEntity(keyValue, dl_basedata_alarmdefineEntity);
        }
    }
}
