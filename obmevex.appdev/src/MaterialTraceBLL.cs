/*
 * Exposes material-trace records (Dl_materialtraceinfoEntity) through IMaterialTraceBLL. Every
 * call is forwarded, with its arguments unchanged, to one MaterialTraceService, and its result is
 * awaited. The filter whitelist, key generation and the choice between insert and update all
 * happen in that service, not here.
 */
using obmevex.application;
using obmevex.iappdev;
using obmevex.util;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace obmevex.appdev
{
    public class MaterialTraceBLL : BLLBase, IMaterialTraceBLL
    {
        /// <summary>
        /// Created when the BLL is constructed and shared by all methods of this class.
        /// </summary>
        private readonly MaterialTraceService materialTraceService = new MaterialTraceService();

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询字符串</param>
        /// <returns></returns>
        public async Task<IEnumerable<Dl_materialtraceinfoEntity>> GetList(string queryJson)
        {
            // A searchWhere in queryJson that uses any identifier outside the service's whitelist
            // surfaces here as an ArgumentException.
            return await materialTraceService.GetList(queryJson);
        }
        /// <summary>
        /// 获取页面显示列表
        /// </summary>
        /// <param name="pagination">分页</param>
        /// <param name="queryJson">查询字符串</param>
        /// <returns></returns>
        public async Task<IEnumerable<Dl_materialtraceinfoEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            return await materialTraceService.GetPageList(pagination, queryJson);
        }
        /// <summary>
        /// 获取信息
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public async Task<Dl_materialtraceinfoEntity> GetEntity(string keyValue)
        {
            return await materialTraceService.GetEntity(keyValue);
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public async Task Delete(string keyValue)
        {
            await materialTraceService.Delete(keyValue);
        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="dl_materialtraceinfoEntity">实体</param>
        /// <returns></returns>
        public async Task<string> SaveEntity(string keyValue, Dl_materialtraceinfoEntity dl_materialtraceinfoEntity)
        {
            // Returns the record's UseMaterialId: keyValue when given, otherwise the entity's own
            // value or a new GUID.
            return await materialTraceService.SaveEntity(keyValue, dl_materialtraceinfoEntity);
        }
    }
}
