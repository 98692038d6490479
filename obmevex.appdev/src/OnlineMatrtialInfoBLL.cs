/*
 * Business-layer wrapper over OnlineMatrtialInfoService for online material records. Each public
 * method passes its arguments unchanged to the service method of the same name and returns its
 * result, with no validation or extra logic here. Alongside the usual query, delete and save
 * forwards, it also exposes GetOnlineList, which forwards in the same way.
 */
using evtelio.autofac.extension;
using obmevex.application;
using obmevex.iappdev;
using obmevex.util;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace obmevex.appdev
{
    /// <summary>
    /// 日 期：2018.01.18
    /// 描 述：在线物料信息
    /// </summary>
    public class OnlineMatrtialInfoBLL : BLLBase, IOnlineMatrtialInfoBLL, BLL
    {
        /// <summary>
        /// A single service instance is created per BLL object and used by every method of that
        /// object.
        /// </summary>
        private readonly OnlineMatrtialInfoService onlineMatrtialInfoService = new OnlineMatrtialInfoService();
        /// <summary>
        /// 获取页面显示列表数据
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        /// </summary>
        public async Task<IEnumerable<Dl_mm_onlinematerialinfoEntity>> GetList(string queryJson)
        {
            return await onlineMatrtialInfoService.GetList(queryJson);
        }

        /// <summary>
        /// 获取页面显示列表数据
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        /// </summary>
        public async Task<IEnumerable<Dl_mm_onlinematerialinfoEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            // Pagination is passed through as given; this layer does not alter the page size or
            // index.
            return await onlineMatrtialInfoService.GetPageList(pagination, queryJson);
        }
        

        /// <summary>
        /// 获取实体
        /// <param name="keyValue">主键id</param>
        /// <returns></returns>
        /// </summary>
        public async Task<Dl_mm_onlinematerialinfoEntity> GetEntity(string keyValue)
        {
            return await onlineMatrtialInfoService.GetEntity(keyValue);
        }

        /// <summary>
        /// 删除实体
        /// <param name="keyValue">主键id</param>
        /// <returns></returns>
        /// </summary>
        public async Task Delete(string keyValue)
        {
            await onlineMatrtialInfoService.Delete(keyValue);
        }

        /// <summary>
        /// 保存表单（新增、修改）
        /// <param name="keyValue">主键值</param>
        /// <param name="dl_mm_onlinematerialinfoEntity">实体实例</param>
        /// <returns></returns>
        /// </summary>
        public async Task<string> SaveEntity(string keyValue, Dl_mm_onlinematerialinfoEntity dl_mm_onlinematerialinfoEntity)
        {
            // Whether this inserts or updates, and what string comes back, is decided entirely by
            // the service's SaveEntity.
            return await onlineMatrtialInfoService.SaveEntity(keyValue,dl_mm_onlinematerialinfoEntity);
        }

        /// <summary>
        /// 自动搬运车系统下发信息
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        /// </summary>
        public async Task<IEnumerable<Dl_mm_onlinematerialinfoEntity>> GetOnlineList(string queryJson)
        {
            // The queryJson string goes to the service untouched, and any parsing or filtering
            // happens there.
            return await onlineMatrtialInfoService.GetOnlineList(queryJson);
        }
    }
}
