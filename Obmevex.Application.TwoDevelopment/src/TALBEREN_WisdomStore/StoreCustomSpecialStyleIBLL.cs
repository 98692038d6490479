/*
 * Declares the five standard operations over CustomSpecialStyleEntity: reads filtered by a
 * queryJson string, with or without Pagination, and lookup, delete and save addressed by a string
 * key.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreCustomSpecialStyleIBLL
    {
        IEnumerable<CustomSpecialStyleEntity> GetList(string queryJson);

        IEnumerable<CustomSpecialStyleEntity> GetPageList(Pagination pagination, string queryJson);

        CustomSpecialStyleEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, CustomSpecialStyleEntity entity);


    }
}
