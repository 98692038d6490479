/*
 * Declares the asynchronous contract for Dl_em_stationstateinfoEntity records. It offers a
 * filtered list, a paged list, a lookup by key, deletion and saving.
 */
using evtelio.autofac.extension;
using obmevex.util;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace obmevex.iappdev
{
    ////描述：站点状态信息表业务处理层
    public interface IStationStateInfoBLL : IBLL
    {
        Task<System.Collections.Generic.IEnumerable<Dl_em_stationstateinfoEntity>> GetList(string queryJson);
        Task<System.Collections.Generic.IEnumerable<Dl_em_stationstateinfoEntity>> GetPageList(Pagination pagination, string queryJson);
        /// <summary>
        /// Returns one station state record found by its string key.
        /// </summary>
        Task<Dl_em_stationstateinfoEntity> GetEntity(string keyValue);
        Task Delete(string keyValue);
        Task<string> SaveEntity(string keyValue, Dl_em_stationstateinfoEntity dl_em_stationstateinfoEntity);
    }
}
