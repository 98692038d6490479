/*
 * A business-layer wrapper for history loading records that forwards every call unchanged to one
 * HisComeMaterialRecordService held by the object. It adds no validation or mapping, so keys,
 * query JSON, results and exceptions pass through as the service produces them.
 */
using obmevex.application;
using obmevex.iappdev;
using obmevex.util;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace obmevex.appdev
{
    /// <summary>
    /// 描 述：历史上料记录表
    /// </summary>
    public class HisComeMaterialRecordBLL :BLLBase, IHisComeMaterialRecordBLL
    {
        /// <summary>
        /// Created in the field initializer, so each BLL instance owns its own service and none is
        /// supplied from outside.
        /// </summary>
        private readonly HisComeMaterialRecordService hisComeMaterialRecordService = new HisComeMaterialRecordService();

        /// <summary>
        /// 获取表格数据列表
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public Task<IEnumerable<Dl_mm_hiscomematerialmanageEntity>> GetList(string queryJson)
        {
            // Returns the service task directly instead of awaiting it, so query errors surface
            // where the caller awaits.
            return hisComeMaterialRecordService.GetList( queryJson);
        }
        /// <summary>
        /// 获取表格数据列表
        /// </summary>
        /// <param name="pagination">分页</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns>实体列表</returns>
        public Task<IEnumerable<Dl_mm_hiscomematerialmanageEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            return hisComeMaterialRecordService.GetPageList(pagination, queryJson);
        }
        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public Task<Dl_mm_hiscomematerialmanageEntity> GetEntity(int? keyValue)
        {
            return hisComeMaterialRecordService.GetEntity(keyValue);
        }
        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public async Task Delete(int? keyValue)
        {
           // A null key is passed through as is; the service deletes by h_commaterialId.
           await hisComeMaterialRecordService.Delete(keyValue);
        }
        /// <summary>
        /// 保存实体数据（新增、修改）
        /// </summary>
        /// <param name="keyValue"></param>
        /// <param name="dl_mm_hiscomematerialmanageEntity"></param>
        /// <returns></returns>
        public async Task<string> SaveEntity(int? keyValue, Dl_mm_hiscomematerialmanageEntity dl_mm_hiscomematerialmanageEntity)
        {
            // With a null keyValue the service inserts and returns the generated key; otherwise it
            // updates that row and returns the key.
            return await hisComeMaterialRecordService.SaveEntity(keyValue, dl_mm_hiscomematerialmanageEntity);
        }
    }
}
