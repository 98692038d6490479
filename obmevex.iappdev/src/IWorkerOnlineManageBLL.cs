/*
 * Declares async list, page, get, delete and save members for Dl_wm_workeronlinemanageEntity
 * records. Each query takes its filter as a queryJson string.
 */
using evtelio.autofac.extension;
using obmevex.util;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace obmevex.iappdev
{
    ////描    述：人员在线管理业务逻辑处理层
    public interface IWorkerOnlineManageBLL : IBLL
    {
        Task<System.Collections.Generic.IEnumerable<Dl_wm_workeronlinemanageEntity>> GetList(string queryJson);
        Task<System.Collections.Generic.IEnumerable<Dl_wm_workeronlinemanageEntity>> GetPageList(Pagination pagination, string queryJson);
        /// <summary>
        /// Returns a single record found by its string key.
        /// </summary>
        Task<Dl_wm_workeronlinemanageEntity> GetEntity(string keyValue);
        Task Delete(string keyValue);
        Task<string> SaveEntity(string keyValue, Dl_wm_workeronlinemanageEntity dl_wm_workeronlinemanageEntity);
    }
}
