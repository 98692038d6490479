/*
 * Declares the asynchronous contract for Dl_bm_runmodelEntity records. It offers a filtered list,
 * a paged list, a lookup by key, deletion and saving.
 */
using evtelio.autofac.extension;
using obmevex.util;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace obmevex.iappdev
{
    ////描述：与云服务器同步表业务处理层
    public interface IRunModelConvertBLL : IBLL
    {
        Task<System.Collections.Generic.IEnumerable<Dl_bm_runmodelEntity>> GetList(string queryJson);
        /// <summary>
        /// Takes a Pagination object together with the queryJson filter.
        /// </summary>
        Task<System.Collections.Generic.IEnumerable<Dl_bm_runmodelEntity>> GetPageList(Pagination pagination, string queryJson);
        Task<Dl_bm_runmodelEntity> GetEntity(string keyValue);
        Task Delete(string keyValue);
        Task<string> SaveEntity(string keyValue, Dl_bm_runmodelEntity dl_bm_runmodelEntity);
    }
}
