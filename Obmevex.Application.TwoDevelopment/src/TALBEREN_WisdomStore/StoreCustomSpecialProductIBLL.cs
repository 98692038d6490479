/*
 * Declares list, paged-list, lookup, delete and save operations over CustomSpecialProductEntity.
 * Both reads take a queryJson filter string and both writes take a string key.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreCustomSpecialProductIBLL
    {
        IEnumerable<CustomSpecialProductEntity> GetList(string queryJson);

        IEnumerable<CustomSpecialProductEntity> GetPageList(Pagination pagination, string queryJson);

        CustomSpecialProductEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, CustomSpecialProductEntity entity);


    }
}
