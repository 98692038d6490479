/*
 * Declares get, paged list, save and delete operations for ClientSaleRateAddFeeEntity keyed by a
 * string, plus a query that returns ResClientSaleRateAddFee models from a JSON filter.
 */
using Obmevex.Util;
using System.Collections.Generic;
using System.Linq.Expressions;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 租户客户物流附加扣费设置
    /// </summary>
    public interface StoreClientSaleRateAddFeeIBLL
    {
        #region 获取数据

        IEnumerable<ClientSaleRateAddFeeEntity> GetList(string queryJson);
  
        IEnumerable<ClientSaleRateAddFeeEntity> GetPageList(Pagination pagination, string queryJson);
    
        ClientSaleRateAddFeeEntity GetEntity(string keyValue);

        /// <summary>
        /// Returns result models rather than entities, and takes no Pagination, unlike GetPageList.
        /// </summary>
        IEnumerable<ResClientSaleRateAddFee> GetResClientSaleRateAddFee(string queryJson);

         void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, ClientSaleRateAddFeeEntity entity);
        #endregion
    }
}
