/*
 * Declares list, paged-list, lookup, delete and save operations over ProductPriceRelationEntity.
 * Both reads take a queryJson filter string and both writes a string key.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreProductPriceRelationIBLL
    {
        IEnumerable<ProductPriceRelationEntity> GetList(string queryJson);

        IEnumerable<ProductPriceRelationEntity> GetPageList(Pagination pagination, string queryJson);

        ProductPriceRelationEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, ProductPriceRelationEntity entity);
    }
}
