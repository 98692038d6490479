/*
 * Declares async access to Dl_bm_processandmaterialEntity records. The regions split the read
 * members from the write members, and a separate query returns material lists for processes.
 */
using evtelio.autofac.extension;
using obmevex.util;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace obmevex.iappdev
{
    ////描述：工序物料关系业务处理
    public interface IProcessAndMaterialBLL : IBLL
    {
        #region app获取数据
        Task<System.Collections.Generic.IEnumerable<Dl_bm_processandmaterialEntity>> GetList(string queryJson);
        Task<System.Collections.Generic.IEnumerable<Dl_bm_processandmaterialEntity>> GetPageList(Pagination pagination, string queryJson);
        Task<Dl_bm_processandmaterialEntity> GetEntity(string keyValue);
        #endregion

        #region 提交数据
        Task Delete(string keyValue);
        Task<string> SaveEntity(string keyValue, Dl_bm_processandmaterialEntity dl_bm_processandmaterialEntity);
        #endregion


        /// <summary>
        /// Has the same signature and entity type as GetList, but it is a distinct query whose
        /// filter handling is chosen by the implementation.
        /// </summary>
        Task<System.Collections.Generic.IEnumerable<Dl_bm_processandmaterialEntity>> GetProcessMatsList(string queryJson);
    }
}
