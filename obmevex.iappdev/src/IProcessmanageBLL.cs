/*
 * Declares the asynchronous contract for Dl_bm_processEntity records. Read members sit in one
 * region and the delete and save members in another.
 */
using evtelio.autofac.extension;
using obmevex.util;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace obmevex.iappdev
{
    ////描述：工序
    public interface IProcessmanageBLL : IBLL
    {
        #region App获取数据
        Task<System.Collections.Generic.IEnumerable<Dl_bm_processEntity>> GetList(string queryJson);
        /// <summary>
        /// Adds a Pagination argument to the queryJson filter that GetList also takes.
        /// </summary>
        Task<System.Collections.Generic.IEnumerable<Dl_bm_processEntity>> GetPageList(Pagination pagination, string queryJson);
        Task<Dl_bm_processEntity> GetEntity(string keyValue);
        #endregion

        #region 提交数据
        /// <summary>
        /// Removes the record identified by the given string key.
        /// </summary>
        Task Delete(string keyValue);
        Task<string> SaveEntity(string keyValue, Dl_bm_processEntity dl_bm_processEntity);
        #endregion
    }
}
