/*
 * Forwards each query and write for technology rows to the TechnolgyService held in a field,
 * adding no logic of its own. Its save uses that service's single-row SaveEntity, which writes
 * only the technology row and leaves its step rows untouched.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using obmevex.iappdev;
using obmevex.util;
using obmevex.application;

namespace obmevex.appdev
{
    /// <summary>
    /// 描 述：TechnolgyBLL
    /// </summary>
    public class TechnolgyBLL : BLLBase, ITechnolgyBLL
    {
        /// <summary>
        /// Each TechnolgyBLL creates its own service instance when it is constructed.
        /// </summary>
        private readonly TechnolgyService technolgyService = new TechnolgyService();

        #region 获取数据
        public Task<IEnumerable<Dl_cm_technolgyEntity>> GetList(string queryJson)
        {
            return technolgyService.GetList(queryJson);
        }
        public Task<IEnumerable<Dl_cm_technolgyEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            return technolgyService.GetPageList(pagination, queryJson);
        }
        public Task<Dl_cm_technolgyEntity> GetEntity(string keyValue)
        {
            return technolgyService.GetEntity(keyValue);
        }
        #endregion
        #region 提交数据

        public async Task Delete(string keyValue)
        {
            await technolgyService.Delete(keyValue);
        }
        public async Task<string> SaveEntity(string keyValue, Dl_cm_technolgyEntity dl_cm_technolgyEntity)
        {
            return await technolgyService.SaveEntity(keyValue, dl_cm_technolgyEntity);
        }
        #endregion
        #region 根据主表主键获取dl_productmodelandprocess集合
        /// <summary>
        /// Reads the step rows of one technology, the same rows that
        /// ProductModelAndProcessService.SaveEntity writes.
        /// </summary>
        public Task<IEnumerable<Dl_bm_productmodelandprocessEntity>> GetDL_productmodelAndprocessList(string c_TechnologyID_FK)
        {
            return technolgyService.GetDL_productmodelAndprocessList(c_TechnologyID_FK);
        }
        #endregion
    }
}
