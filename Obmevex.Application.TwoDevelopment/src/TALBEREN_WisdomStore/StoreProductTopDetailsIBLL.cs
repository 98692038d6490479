/*
 * Declares operations over ProductTopDetailsEntity and a batch save that accepts inserts, updates
 * and deletes under one key in a single call.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreProductTopDetailsIBLL
    {
        IEnumerable<ProductTopDetailsEntity> GetList(string queryJson);

        IEnumerable<ProductTopDetailsEntity> GetPageList(Pagination pagination, string queryJson);

        ProductTopDetailsEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, ProductTopDetailsEntity entity);

        /// <summary>
        /// All three lists default to null, so a caller may pass only the ones it needs. The key
        /// always comes first and is required.
        /// </summary>
        void SaveBatch(string keyValue, List<ProductTopDetailsEntity> insertDetails =null, List<ProductTopDetailsEntity> updateDetails = null, List<ProductTopDetailsEntity> deleteDetails = null);
    }
}
