/*
 * Declares list, paged-list, lookup, delete and save operations over ProductTopsEntity. Reads take
 * a queryJson filter string, and writes take a string key.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreProductTopsIBLL
    {
        IEnumerable<ProductTopsEntity> GetList(string queryJson);

        IEnumerable<ProductTopsEntity> GetPageList(Pagination pagination, string queryJson);

        ProductTopsEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, ProductTopsEntity entity);

    }
}
