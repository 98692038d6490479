/*
 * Forwards each query and write for technology material rows to a TechnologyMaterialInfoService.
 * The arguments pass through unchanged, and results come back as the service's own tasks or
 * awaited results. The reads return the service task directly, while Delete and SaveEntity await
 * it before completing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using obmevex.iappdev;
using obmevex.util;
using obmevex.application;

namespace obmevex.appdev
{
    /// <summary>
    /// 描 述：TechnologyMaterialInfoBLL
    /// </summary>
    public class TechnologyMaterialInfoBLL : BLLBase, ITechnologyMaterialInfoBLL
    {
        /// <summary>
        /// One service instance is created with each BLL instance and used for all of its calls.
        /// </summary>
        private readonly TechnologyMaterialInfoService technologyMaterialInfoService = new TechnologyMaterialInfoService();

        #region 获取数据
        public Task<IEnumerable<Dl_cm_technologymaterialinfoEntity>> GetList(string queryJson)
        {
            return technologyMaterialInfoService.GetList(queryJson);
        }
        public Task<IEnumerable<Dl_cm_technologymaterialinfoEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            return technologyMaterialInfoService.GetPageList(pagination, queryJson);
        }
        public Task<Dl_cm_technologymaterialinfoEntity> GetEntity(string keyValue)
        {
            return technologyMaterialInfoService.GetEntity(keyValue);
        }
        #endregion
        #region 提交数据

        public async Task Delete(string keyValue)
        {
            await technologyMaterialInfoService.Delete(keyValue);
        }
        public async Task<string> SaveEntity(string keyValue, Dl_cm_technologymaterialinfoEntity dl_cm_technologymaterialinfoEntity)
        {
            return await technologyMaterialInfoService.SaveEntity(keyValue, dl_cm_technologymaterialinfoEntity);
        }
        #endregion
        #region 根据工艺流程获取物料
        /// <summary>
        /// The query JSON goes to the service untouched; the service decides which keys it reads.
        /// </summary>
        public Task<IEnumerable<Dl_cm_technologymaterialinfoEntity>> GetListByConditions(string queryJson)
        {
            return technologyMaterialInfoService.GetListByConditions(queryJson);
        }
        #endregion
    }
}
