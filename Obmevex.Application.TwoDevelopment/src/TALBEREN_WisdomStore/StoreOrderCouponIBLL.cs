/*
 * Declares list, paged-list, lookup, delete and save operations over OrderCouponEntity. Reads take
 * a queryJson filter string and writes a string key.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreOrderCouponIBLL
    {
        IEnumerable<OrderCouponEntity> GetList(string queryJson);

        IEnumerable<OrderCouponEntity> GetPageList(Pagination pagination, string queryJson);

        OrderCouponEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, OrderCouponEntity entity);
    }
}
