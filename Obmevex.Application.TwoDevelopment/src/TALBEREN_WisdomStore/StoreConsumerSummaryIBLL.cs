/*
 * Declares operations over ConsumerEntity plus two paged queries. These return CustomerMdeol and
 * ClerkModel rows instead of entities.
 */
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreConsumerSummaryIBLL
    {
        IEnumerable<ConsumerEntity> GetList(string queryJson);

        IEnumerable<ConsumerEntity> GetPageList(Pagination pagination, string queryJson);

        /// <summary>
        /// promoterRelation is optional and defaults to null, and GetClerkPageList has the same
        /// parameter. Both queries therefore accept either a PromoterRelationEntity or nothing.
        /// </summary>
        IEnumerable<CustomerMdeol> GetCustomerPageList(Pagination pagination, string queryJson, PromoterRelationEntity promoterRelation = null);

        IEnumerable<ClerkModel> GetClerkPageList(Pagination pagination, string queryJson, PromoterRelationEntity promoterRelation = null);

        ConsumerEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, ConsumerEntity entity);
    }
}
