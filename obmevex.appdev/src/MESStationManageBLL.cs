/*
 * Exposes Dl_bm_messtaionmanageEntity records through IMESStationManageBLL. Each call is
 * forwarded, with its arguments unchanged, to one MESStationManageService instance, and its result
 * is awaited. This layer adds no validation or transformation, so filtering, paging and save
 * behaviour come entirely from that service.
 */
using obmevex.application;
using obmevex.iappdev;
using obmevex.util;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace obmevex.appdev
{
    public class MESStationManageBLL : BLLBase, IMESStationManageBLL
    {
        /// <summary>
        /// Created when the BLL is constructed and used by each of the five methods below.
        /// </summary>
        private readonly MESStationManageService mESStationManageService = new MESStationManageService();

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询字符串</param>
        /// <returns></returns>
        public async Task<IEnumerable<Dl_bm_messtaionmanageEntity>> GetList(string queryJson)
        {
            return await mESStationManageService.GetList(queryJson);
        }
        /// <summary>
        /// 获取页面显示列表
        /// </summary>
        /// <param name="pagination">分页</param>
        /// <param name="queryJson">查询字符串</param>
        /// <returns></returns>
        public async Task<IEnumerable<Dl_bm_messtaionmanageEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            // The Pagination object and the query string are handed to the service unchanged.
            return await mESStationManageService.GetPageList(pagination, queryJson);
        }
        /// <summary>
        /// 获取信息
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public async Task<Dl_bm_messtaionmanageEntity> GetEntity(string keyValue)
        {
            return await mESStationManageService.GetEntity(keyValue);
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public async Task Delete(string keyValue)
        {
            await mESStationManageService.Delete(keyValue);
        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="dl_bm_messtaionmanageEntity">实体</param>
        /// <returns></returns>
        public async Task<string> SaveEntity(string keyValue, Dl_bm_messtaionmanageEntity dl_bm_messtaionmanageEntity)
        {
            // Returns whatever key string the service produces for the saved record.
            return await mESStationManageService.SaveEntity(keyValue, dl_bm_messtaionmanageEntity);
        }
    }
}
