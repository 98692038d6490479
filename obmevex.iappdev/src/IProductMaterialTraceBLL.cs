/*
 * Declares the asynchronous contract for Dl_om_materialtraceinfoEntity records. It offers a
 * filtered list, a paged list, a lookup by key, deletion and saving.
 */
using evtelio.autofac.extension;
using obmevex.util;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace obmevex.iappdev
{
    ////描    述：材料管理－关键物料追溯业务处理层
    public interface IProductMaterialTraceBLL : IBLL
    {
        Task<System.Collections.Generic.IEnumerable<Dl_om_materialtraceinfoEntity>> GetList(string queryJson);
        /// <summary>
        /// Adds a Pagination argument to the queryJson filter that GetList also takes.
        /// </summary>
        Task<System.Collections.Generic.IEnumerable<Dl_om_materialtraceinfoEntity>> GetPageList(Pagination pagination, string queryJson);
        Task<Dl_om_materialtraceinfoEntity> GetEntity(string keyValue);
        Task Delete(string keyValue);
        Task<string> SaveEntity(string keyValue, Dl_om_materialtraceinfoEntity dl_om_materialtraceinfoEntity);
    }
}
