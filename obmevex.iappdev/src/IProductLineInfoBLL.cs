/*
 * Declares the asynchronous contract for Dl_em_productlineinfoEntity records. It offers a list
 * filtered by a queryJson string, a paged list, a lookup by key, deletion and saving.
 */
using evtelio.autofac.extension;
using obmevex.util;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace obmevex.iappdev
{
    ////描述：产线信息表业务处理层
    public interface IProductLineInfoBLL : IBLL
    {
        Task<System.Collections.Generic.IEnumerable<Dl_em_productlineinfoEntity>> GetList(string queryJson);
        /// <summary>
        /// Takes a Pagination object alongside the queryJson filter.
        /// </summary>
        Task<System.Collections.Generic.IEnumerable<Dl_em_productlineinfoEntity>> GetPageList(Pagination pagination, string queryJson);
        Task<Dl_em_productlineinfoEntity> GetEntity(string keyValue);
        Task Delete(string keyValue);
        Task<string> SaveEntity(string keyValue, Dl_em_productlineinfoEntity dl_em_productlineinfoEntity);
    }
}
