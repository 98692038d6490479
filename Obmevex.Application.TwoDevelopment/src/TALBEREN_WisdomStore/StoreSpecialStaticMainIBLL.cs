/*
 * Declares list, paged-list, lookup, delete and save operations over SpecialStaticMainEntity.
 * Reads take a queryJson filter string, and single-record calls a string key.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreSpecialStaticMainIBLL
    {
        IEnumerable<SpecialStaticMainEntity> GetList(string queryJson);

        IEnumerable<SpecialStaticMainEntity> GetPageList(Pagination pagination, string queryJson);

        SpecialStaticMainEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, SpecialStaticMainEntity entity);


    }
}
