/*
 * Forwards each dl_bm_process operation to a ProcessmanageService and returns its result
 * unchanged, with no checks of its own.
 */
using obmevex.application;
using obmevex.database;
using obmevex.iappdev;
using obmevex.util;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;


namespace obmevex.appdev
{
    /// <summary>
    /// Implements IProcessmanageBLL. Validating searchWhere through IsAllowedWhere, building SQL
    /// and generating GUID keys all happen in the service.
    /// </summary>
    public class ProcessmanageBLL : BLLBase, IProcessmanageBLL
    {
        /// <summary>
        /// Created per BLL instance. The service has no instance fields, so no query state carries
        /// over between calls.
        /// </summary>
        private readonly ProcessmanageService processmanageService = new ProcessmanageService();

        #region 获取数据

        public async Task<IEnumerable<Dl_bm_processEntity>> GetList(string queryJson)
        {
            return await processmanageService.GetList(queryJson);
        }
        /// <summary>
        /// 获取页面显示列表数据
        /// </summary>
        /// <param name="pagination">分页数据</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public async Task<IEnumerable<Dl_bm_processEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            return await processmanageService.GetPageList(pagination, queryJson);
        }
        /// <summary>
        /// 获取详情
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public async Task<Dl_bm_processEntity> GetEntity(string keyValue)
        {
            return await processmanageService.GetEntity(keyValue);
        }
        #endregion
        #region 提交数据
        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public async Task Delete(string keyValue)
        {
            await processmanageService.Delete(keyValue);
        }
        /// <summary>
        /// 保存表单（新增、修改）
        /// </summary>
        /// <param name="keyValue">表主键</param>
        /// <param name="dl_bm_processEntity">实体对象</param>
        /// <returns></returns>
        public async Task<string> SaveEntity(string keyValue, Dl_bm_processEntity dl_bm_processEntity)
        {
           // Returns the c_ProcessID the service used, which is a new GUID for an insert when the
           // entity had no key set.
           return await processmanageService.SaveEntity(keyValue, dl_bm_processEntity);
        }     
        #endregion
    }
}
