/*
 * Declares the five standard operations over CustomerGroupEntity: a list and a paged list filtered
 * by queryJson, a lookup by string key, and delete and save by that key.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreCustomerGroupIBLL
    {
        IEnumerable<CustomerGroupEntity> GetList(string queryJson);

        IEnumerable<CustomerGroupEntity> GetPageList(Pagination pagination, string queryJson);

        CustomerGroupEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, CustomerGroupEntity entity);
    }
}
