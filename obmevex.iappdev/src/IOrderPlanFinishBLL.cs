/*
 * Declares the asynchronous business contract for Dl_om_orderplanfinishEntity records. It covers a
 * filtered list, a paged list, a lookup by key, deletion and saving, and each member returns a
 * Task.
 */
using evtelio.autofac.extension;
using obmevex.util;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace obmevex.iappdev
{
    ////描述：订单管理完成表业务处理
    public interface IOrderPlanFinishBLL : IBLL
    {
        Task<System.Collections.Generic.IEnumerable<Dl_om_orderplanfinishEntity>> GetList(string queryJson);
        /// <summary>
        /// Takes the same queryJson filter as GetList, plus a Pagination that describes the page
        /// requested.
        /// </summary>
        Task<System.Collections.Generic.IEnumerable<Dl_om_orderplanfinishEntity>> GetPageList(Pagination pagination, string queryJson);
        Task<Dl_om_orderplanfinishEntity> GetEntity(string keyValue);
        Task Delete(string keyValue);
        Task<string> SaveEntity(string keyValue, Dl_om_orderplanfinishEntity dl_om_orderplanfinishEntity);
    }
}
