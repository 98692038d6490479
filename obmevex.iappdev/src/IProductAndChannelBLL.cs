/*
 * Declares async list, page, get, delete and save members for Dl_mm_productandchannelEntity
 * records. Every query takes its filter as a queryJson string.
 */
using evtelio.autofac.extension;
using obmevex.util;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace obmevex.iappdev
{
    ////描述：产品与销售渠道－订单列表关系表业务处理层
    public interface IProductAndChannelBLL : IBLL
    {
        Task<System.Collections.Generic.IEnumerable<Dl_mm_productandchannelEntity>> GetList(string queryJson);
        Task<System.Collections.Generic.IEnumerable<Dl_mm_productandchannelEntity>> GetPageList(Pagination pagination, string queryJson);
        /// <summary>
        /// Returns one record found by its string key.
        /// </summary>
        Task<Dl_mm_productandchannelEntity> GetEntity(string keyValue);
        Task Delete(string keyValue);
        Task<string> SaveEntity(string keyValue, Dl_mm_productandchannelEntity dl_mm_productandchannelEntity);
    }
}
