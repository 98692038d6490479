/*
 * Declares the five standard operations over ShopAdCategoryEntity: a list and a paged list by
 * queryJson filter, a lookup by string key, and delete and save by that key.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreShopAdCategoryIBLL
    {
        IEnumerable<ShopAdCategoryEntity> GetList(string queryJson);

        IEnumerable<ShopAdCategoryEntity> GetPageList(Pagination pagination, string queryJson);

        ShopAdCategoryEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, ShopAdCategoryEntity entity);

    }
}
