/*
 * Declares the five standard operations over ProductReducationEntity: reads filtered by a
 * queryJson string, with or without Pagination, and lookup, delete and save by string key.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreProductReducationIBLL
    {
        IEnumerable<ProductReducationEntity> GetList(string queryJson);

        IEnumerable<ProductReducationEntity> GetPageList(Pagination pagination, string queryJson);

        ProductReducationEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, ProductReducationEntity entity);


    }
}
