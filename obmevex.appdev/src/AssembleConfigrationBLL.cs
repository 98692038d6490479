/*
 * Exposes the assembly-configuration records (Dl_bb_configurationtableEntity) through the
 * IAssembleConfigrationBLL contract. Each call is forwarded, with its arguments unchanged, to one
 * AssembleConfigrationService instance, and its result is awaited. No checks, caching or
 * transformation happen at this layer, so query filtering, key generation and the choice between
 * insert and update all live in the service.
 */
using obmevex.application;
using obmevex.iappdev;
using obmevex.util;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace obmevex.appdev
{
    public class AssembleConfigrationBLL : BLLBase, IAssembleConfigrationBLL
    {
        /// <summary>
        /// Created when the BLL is constructed and used by every method below.
        /// </summary>
        private readonly AssembleConfigrationService assembleConfigrationService = new AssembleConfigrationService();

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询字符串</param>
        /// <returns></returns>
        public async Task<IEnumerable<Dl_bb_configurationtableEntity>> GetList(string queryJson)
        {
            return await assembleConfigrationService.GetList(queryJson);
        }
        /// <summary>
        /// 获取页面显示列表
        /// </summary>
        /// <param name="pagination">分页</param>
        /// <param name="queryJson">查询字符串</param>
        /// <returns></returns>
        public async Task<IEnumerable<Dl_bb_configurationtableEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            return await assembleConfigrationService.GetPageList(pagination, queryJson);
        }
        /// <summary>
        /// 获取信息
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public async Task<Dl_bb_configurationtableEntity> GetEntity(string keyValue)
        {
            return await assembleConfigrationService.GetEntity(keyValue);
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public async Task Delete(string keyValue)
        {
            await assembleConfigrationService.Delete(keyValue);
        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="dl_bb_configurationtableEntity">实体</param>
        /// <returns></returns>
        public async Task<string> SaveEntity(string keyValue, Dl_bb_configurationtableEntity dl_bb_configurationtableEntity)
        {
            // The returned string is the record's key: keyValue when one was given, otherwise the
            // entity's own id or a newly generated GUID.
            return await assembleConfigrationService.SaveEntity(keyValue, dl_bb_configurationtableEntity);
        }
    }
}
