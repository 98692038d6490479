/*
 * A business-layer facade for material channels. Each method forwards its arguments to one
 * MaterialChannelManagementService created with the object and hands back the service's task or
 * result. Keys are strings, and this layer does no validation, mapping or caching.
 */
using obmevex.application;
using obmevex.iappdev;
using obmevex.util;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace obmevex.appdev
{
    /// <summary>
    /// 描 述：物料通道管理
    /// </summary>
    public class MaterialChannelManagementBLL :BLLBase, IMaterialChannelManagementBLL
    {
        /// <summary>
        /// Built by the field initializer, so every BLL instance has its own service and no outside
        /// instance is injected.
        /// </summary>
        private readonly MaterialChannelManagementService materialChannelManagementService = new MaterialChannelManagementService();

        /// <summary>
        /// 获取表格数据列表
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public Task<IEnumerable<Dl_mm_onlinematerialchannelEntity>> GetList(string queryJson)
        {
            // Returns the service task without awaiting it, so errors surface where the caller
            // awaits.
            return materialChannelManagementService.GetList( queryJson);
        }

        public Task<IEnumerable<Dl_mm_onlinematerialchannelEntity>> GetList1(string queryJson)
        {
            // Forwards to the service's GetList1, a method separate from GetList, passing the same
            // query JSON string; both return the same entity type.
            return materialChannelManagementService.GetList1(queryJson);
        }
        /// <summary>
        /// 获取表格数据列表
        /// </summary>
        /// <param name="pagination">分页</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns>实体列表</returns>
        public Task<IEnumerable<Dl_mm_onlinematerialchannelEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            return materialChannelManagementService.GetPageList(pagination, queryJson);
        }
        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public Task<Dl_mm_onlinematerialchannelEntity> GetEntity(string keyValue)
        {
            // The string key is passed through unchanged.
            return materialChannelManagementService.GetEntity(keyValue);
        }
        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public async Task Delete(string keyValue)
        {
           // Awaits the service delete; any error it raises propagates to the caller.
           await materialChannelManagementService.Delete(keyValue);
        }
        /// <summary>
        /// 保存实体数据（新增、修改）
        /// </summary>
        /// <param name="keyValue"></param>
        /// <param name="dl_mm_onlinematerialchannelEntity"></param>
        /// <returns></returns>
        public async Task<string> SaveEntity(string keyValue, Dl_mm_onlinematerialchannelEntity dl_mm_onlinematerialchannelEntity)
        {
            // Whether this inserts or updates is decided by the service from keyValue, and the key
            // string it returns is passed back.
            return await materialChannelManagementService.SaveEntity(keyValue, dl_mm_onlinematerialchannelEntity);
        }
    }
}
