/*
 * Forwards every dl_bm_processandmaterial call to a ProcessAndMaterialService. Each method awaits
 * the service and returns its result unchanged, adding no checks or transformation of its own.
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
    /// Implements IProcessAndMaterialBLL. Query validation, SQL building and key generation all
    /// happen in the service, so behaviour changes belong there.
    /// </summary>
    public class ProcessAndMaterialBLL : BLLBase, IProcessAndMaterialBLL
    {
        /// <summary>
        /// Each BLL instance creates its own service. That service keeps only static read-only
        /// fields, so no query state carries over between calls.
        /// </summary>
        private readonly ProcessAndMaterialService processAndMaterialService = new ProcessAndMaterialService();

        #region 获取数据

        public async Task<IEnumerable<Dl_bm_processandmaterialEntity>> GetList(string queryJson)
        {
            return await processAndMaterialService.GetList(queryJson);
        }
        /// <summary>
        /// 获取页面显示列表数据
        /// </summary>
        /// <param name="pagination">分页数据</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public async Task<IEnumerable<Dl_bm_processandmaterialEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            return await processAndMaterialService.GetPageList(pagination, queryJson);
        }
        /// <summary>
        /// 获取详情
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public async Task<Dl_bm_processandmaterialEntity> GetEntity(string keyValue)
        {
            return await processAndMaterialService.GetEntity(keyValue);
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
            await processAndMaterialService.Delete(keyValue);
        }
        /// <summary>
        /// 保存表单（新增、修改）
        /// </summary>
        /// <param name="keyValue">表主键</param>
        /// <param name="dl_bm_processandmaterialEntity">实体对象</param>
        /// <returns></returns>
        public async Task<string> SaveEntity(string keyValue, Dl_bm_processandmaterialEntity dl_bm_processandmaterialEntity)
        {
           // Returns the key the service used. That key is a new GUID when keyValue is empty and
           // the entity had no key set.
           return await processAndMaterialService.SaveEntity(keyValue, dl_bm_processandmaterialEntity);
        }     

        /// <summary>
        /// Unlike GetList, the service call behind this joins process data, filters only by
        /// c_TechnologyID_FK and does not page.
        /// </summary>
        public async Task<IEnumerable<Dl_bm_processandmaterialEntity>> GetProcessMatsList(string queryJson)
        {
        return await processAndMaterialService.GetProcessMatsList(queryJson);
        }
        #endregion
    }
}
