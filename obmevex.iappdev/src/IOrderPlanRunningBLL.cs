/*
 * Declares async access to Dl_om_orderplanrunningEntity records. Next to the usual list, page,
 * get, delete and save members, it adds a delete keyed by product code.
 */
using evtelio.autofac.extension;
using obmevex.util;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace obmevex.iappdev
{
    ////描述：订单进行表业务处理层
    public interface IOrderPlanRunningBLL : IBLL
    {
        Task<System.Collections.Generic.IEnumerable<Dl_om_orderplanrunningEntity>> GetList(string queryJson);
        Task<System.Collections.Generic.IEnumerable<Dl_om_orderplanrunningEntity>> GetPageList(Pagination pagination, string queryJson);
        Task<Dl_om_orderplanrunningEntity> GetEntity(string keyValue);
        Task Delete(string keyValue);
        /// <summary>
        /// Takes a product code instead of the record key that Delete uses, so callers can clear
        /// rows for a product without knowing their keys.
        /// </summary>
        Task DeleteByProductCode(string ProductCode);
        Task<string> SaveEntity(string keyValue, Dl_om_orderplanrunningEntity dl_om_orderplanrunningEntity);
    }
}
