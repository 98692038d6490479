/*
 * Declares operations over OrderEntity plus a paged query that returns ConsumerEntity rows rather
 * than orders.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreOrderCreateSummaryIBLL
    {
        IEnumerable<OrderEntity> GetList(string queryJson);

        IEnumerable<OrderEntity> GetPageList(Pagination pagination, string queryJson);

        OrderEntity GetEntity(string keyValue);

        /// <summary>
        /// promoterRelation is optional and defaults to null, so callers can omit it and pass only
        /// paging and the filter string.
        /// </summary>
        IEnumerable<ConsumerEntity> GetCustomerPageList(Pagination pagination, string queryJson, PromoterRelationEntity promoterRelation=null);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, OrderEntity entity);
    }
}
