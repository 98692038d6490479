/*
 * Business-layer wrapper over OffMaterialInfoService. Each public method forwards its arguments
 * unchanged to the matching service method and returns its result, adding no checks or logic of
 * its own. The class implements IOffMaterialInfoBLL, so callers holding that interface reach the
 * service through this layer.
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
    /// 描 述：下料信息
    /// </summary>
    public class OffMaterialInfoBLL : BLLBase, IOffMaterialInfoBLL, BLL
    {
        /// <summary>
        /// One service instance is created with each BLL object and shared by all of its calls. The
        /// service class declares no fields, so reusing it carries no per-call state.
        /// </summary>
        private readonly OffMaterialInfoService offMaterialInfoService = new OffMaterialInfoService();
        /// <summary>
        /// 获取页面显示列表数据
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        /// </summary>
        public async Task<IEnumerable<Dl_mm_offmaterialinfoEntity>> GetList(string queryJson)
        {
            return await offMaterialInfoService.GetList(queryJson);
        }

        /// <summary>
        /// 获取页面显示列表数据
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        /// </summary>
        public async Task<IEnumerable<Dl_mm_offmaterialinfoEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            return await offMaterialInfoService.GetPageList(pagination, queryJson);
        }
        

        /// <summary>
        /// 获取实体
        /// <param name="keyValue">主键id</param>
        /// <returns></returns>
        /// </summary>
        public async Task<Dl_mm_offmaterialinfoEntity> GetEntity(string keyValue)
        {
            return await offMaterialInfoService.GetEntity(keyValue);
        }

        /// <summary>
        /// 删除实体
        /// <param name="keyValue">主键id</param>
        /// <returns></returns>
        /// </summary>
        public async Task Delete(string keyValue)
        {
            await offMaterialInfoService.Delete(keyValue);
        }

        /// <summary>
        /// 保存表单（新增、修改）
        /// <param name="keyValue">主键值</param>
        /// <param name="dl_mm_offmaterialinfoEntity">实体实例</param>
        /// <returns></returns>
        /// </summary>
        public async Task<string> SaveEntity(string keyValue, Dl_mm_offmaterialinfoEntity dl_mm_offmaterialinfoEntity)
        {
            // The service inserts when keyValue is empty and updates otherwise; the returned
            // string is the record's OffMaterialId.
            return await offMaterialInfoService.SaveEntity(keyValue, dl_mm_offmaterialinfoEntity);
        }
    }
}
