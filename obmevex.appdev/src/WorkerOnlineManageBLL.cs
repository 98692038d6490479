/*
 * Serves the worker online management operations behind IWorkerOnlineManageBLL by delegating every
 * call unchanged to one WorkerOnlineManageService owned by the instance. Query JSON, pagination
 * and keys pass through as given, so the filtering rules, ID generation and online timestamp all
 * come from the service. Reads return the service's task as is, while Delete and SaveEntity await
 * it before completing.
 */
using obmevex.application;
using obmevex.iappdev;
using obmevex.util;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace obmevex.appdev
{
    /// <summary>
    /// 作业人员在线管理业务类
    /// </summary>
    public class WorkerOnlineManageBLL : BLLBase, IWorkerOnlineManageBLL
    {
        /// <summary>
        /// A single service instance is built with the BLL and is shared by all of its calls.
        /// </summary>
        private readonly WorkerOnlineManageService workerOnlineManageService = new WorkerOnlineManageService();

        /// <summary>
        /// 获取作业人员在线管理列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public Task<IEnumerable<Dl_wm_workeronlinemanageEntity>> GetList(string queryJson)
        {
            return workerOnlineManageService.GetList(queryJson);
        }
        /// <summary>
        /// 获取作业人员在线管理列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public Task<IEnumerable<Dl_wm_workeronlinemanageEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            // The pagination object goes to the service untouched, and any paging state it carries
            // is handled there.
            return workerOnlineManageService.GetPageList(pagination, queryJson);
        }
        /// <summary>
        /// 获取作业人员在线管理实体
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        public Task<Dl_wm_workeronlinemanageEntity> GetEntity(string keyValue)
        {
            return workerOnlineManageService.GetEntity(keyValue);
        }
        /// <summary>
        /// 删除作业人员在线管理
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        public async Task Delete(string keyValue)
        {
            // Completes only after the service's delete has finished.
            await workerOnlineManageService.Delete(keyValue);
        }
        /// <summary>
        /// 保存作业人员在线管理（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="dl_wm_workeronlinemanageEntity">作业人员在线管理实体</param>
        /// <returns></returns>
        public async Task<string> SaveEntity(string keyValue, Dl_wm_workeronlinemanageEntity dl_wm_workeronlinemanageEntity)
        {
            // The returned string is the row ID, which is newly generated when keyValue was empty.
            return await workerOnlineManageService.SaveEntity(keyValue, dl_wm_workeronlinemanageEntity);
        }
    }
}
