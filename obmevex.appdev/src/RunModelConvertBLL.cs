/*
 * Serves run-mode rows (dl_bm_runmodel) to IRunModelConvertBLL callers. Every read, delete and
 * save is forwarded to a RunModelConvertService, and its task is returned unchanged, so all rules
 * sit in that service.
 */
using obmevex.application;
using obmevex.iappdev;
using obmevex.util;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace obmevex.appdev
{
    /// <summary>
    /// 描 述：与云服务器同步表（运行模式）
    /// </summary>
    public class RunModelConvertBLL : BLLBase, IRunModelConvertBLL
    {
        /// <summary>
        /// Created per BLL instance by the field initializer and shared by every method here.
        /// </summary>
        private readonly RunModelConvertService runModelConvertService = new RunModelConvertService();

        #region 获取数据
        public Task<IEnumerable<Dl_bm_runmodelEntity>> GetList(string queryJson)
        {
            return runModelConvertService.GetList(queryJson);
        }
        public Task<IEnumerable<Dl_bm_runmodelEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            return runModelConvertService.GetPageList(pagination, queryJson);
        }
        public Task<Dl_bm_runmodelEntity> GetEntity(string keyValue)
        {
            return runModelConvertService.GetEntity(keyValue);
        }
        #endregion

        #region 提交数据
        public async Task Delete(string keyValue)
        {
            await runModelConvertService.Delete(keyValue);
        }
        /// <summary>
        /// Returns the RunID decided by the service: kept or generated on insert, or keyValue on
        /// update.
        /// </summary>
        public async Task<string> SaveEntity(string keyValue, Dl_bm_runmodelEntity dl_bm_runmodelEntity)
        {
            return await runModelConvertService.SaveEntity(keyValue, dl_bm_runmodelEntity);
        }
        #endregion
    }
}
