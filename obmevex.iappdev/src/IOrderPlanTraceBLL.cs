/*
 * Declares the asynchronous contract for Dl_om_ordertraceEntity records. It offers a list filtered
 * by a queryJson string, a paged list, a lookup by key, deletion and saving.
 */
using evtelio.autofac.extension;
using obmevex.util;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace obmevex.iappdev
{
    ////描述：订单跟踪业务处理层
    public interface IOrderPlanTraceBLL : IBLL
    {
        Task<System.Collections.Generic.IEnumerable<Dl_om_ordertraceEntity>> GetList(string queryJson);
        Task<System.Collections.Generic.IEnumerable<Dl_om_ordertraceEntity>> GetPageList(Pagination pagination, string queryJson);
        /// <summary>
        /// Looks up a single record by its string key.
        /// </summary>
        Task<Dl_om_ordertraceEntity> GetEntity(string keyValue);
        Task Delete(string keyValue);
        Task<string> SaveEntity(string keyValue, Dl_om_ordertraceEntity dl_om_ordertraceEntity);
    }
}
