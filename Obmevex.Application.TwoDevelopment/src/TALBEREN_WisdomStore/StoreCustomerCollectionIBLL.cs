/*
 * Declares list, paged-list, lookup, delete and save operations over CustomerCollectionEntity.
 * Reads take a queryJson filter string, and the single-record operations share one string key.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreCustomerCollectionIBLL
    {
        IEnumerable<CustomerCollectionEntity> GetList(string queryJson);

        IEnumerable<CustomerCollectionEntity> GetPageList(Pagination pagination, string queryJson);

        CustomerCollectionEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, CustomerCollectionEntity entity);

        
    }
}
