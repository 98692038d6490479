/*
 * Declares operations over CustomerGroupLinkEntity. The paged results are untyped, and both the
 * group lookup by customerId and the save return object.
 */
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreCustomerGroupLinkIBLL
    {
        IEnumerable<CustomerGroupLinkEntity> GetList(string queryJson);

        IEnumerable<object> GetPageList(Pagination pagination, string queryJson);

        CustomerGroupLinkEntity GetEntity(string keyValue);

        object GetUserGroup(string customerId);

        void DeleteEntity(string keyValue);

        object SaveEntity(string keyValue, CustomerGroupLinkEntity entity);


    }
}
