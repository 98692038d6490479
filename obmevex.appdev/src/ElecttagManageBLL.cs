using obmevex.application;
using obmevex.iappdev;
using obmevex.util;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace obmevex.appdev
{
    /// <summary>
    /// 描 述：电子标签库
    /// </summary>
    public class ElecttagManageBLL :BLLBase, IElecttagManageBLL
    {
        /// <summary>
        /// Each BLL instance creates and owns its own service; the service is not shared or
        /// injected.
        /// </summary>
        private readonly ElecttagManageService electtagManageService = new ElecttagManageService();

        /// <summary>
        /// 获取表格数据列表
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public Task<IEnumerable<Dl_mm_electtaginfoEntity>> GetList(string queryJson)
        {
            // The service task is returned as is, not awaited here, so the caller gets its result
            // and any failure.
            return electtagManageService.GetList( queryJson);
        }
        /// <summary>
        /// 获取表格数据列表
        /// </summary>
        /// <param name="pagination">分页</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns>实体列表</returns>
        public Task<IEnumerable<Dl_mm_electtaginfoEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            return electtagManageService.GetPageList(pagination, queryJson);
        }
        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public Task<Dl_mm_electtaginfoEntity> GetEntity(int? keyValue)
        {
            return electtagManageService.GetEntity(keyValue);
        }
        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public async Task Delete(int? keyValue)
        {
           // Awaited, so this method completes only after the service delete does. A null key is
           // passed on unchanged.
           await electtagManageService.Delete(keyValue);
        }
        /// <summary>
        /// 保存实体数据（新增、修改）
        /// </summary>
        /// <param name="keyValue"></param>
        /// <param name="dl_mm_electtaginfoEntity"></param>
        /// <returns></returns>
        public async Task<string> SaveEntity(int? keyValue, Dl_mm_electtaginfoEntity dl_mm_electtaginfoEntity)
        {
            // The string comes straight from the service and is not altered here.
            return await electtagManageService.SaveEntity(keyValue, dl_mm_electtaginfoEntity);
        }
    }
}
