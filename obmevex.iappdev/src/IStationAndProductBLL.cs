/*
 * Declares the asynchronous contract for Dl_em_stationandproductEntity records. It offers a list
 * filtered by a queryJson string, a paged list, a lookup by key, deletion and saving.
 */
using evtelio.autofac.extension;
using obmevex.util;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace obmevex.iappdev
{
    ////描述：站点表与产品系列号关系表业务处理层
    public interface IStationAndProductBLL : IBLL
    {
        Task<System.Collections.Generic.IEnumerable<Dl_em_stationandproductEntity>> GetList(string queryJson);
        Task<System.Collections.Generic.IEnumerable<Dl_em_stationandproductEntity>> GetPageList(Pagination pagination, string queryJson);
        /// <summary>
        /// Returns the single record matching the given string key.
        /// </summary>
        Task<Dl_em_stationandproductEntity> GetEntity(string keyValue);
        Task Delete(string keyValue);
        Task<string> SaveEntity(string keyValue, Dl_em_stationandproductEntity dl_em_stationandproductEntity);
    }
}
