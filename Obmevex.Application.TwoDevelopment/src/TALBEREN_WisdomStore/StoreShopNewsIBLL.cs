/*
 * Declares list, paged-list, lookup, delete and save operations over ShopNewsEntity. Reads are
 * filtered by a queryJson string, and writes use a string key.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreShopNewsIBLL
    {
        IEnumerable<ShopNewsEntity> GetList(string queryJson);

        IEnumerable<ShopNewsEntity> GetPageList(Pagination pagination, string queryJson);

        ShopNewsEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, ShopNewsEntity entity);

    }
}
