/*
 * Declares list, paged-list, lookup, delete and save operations over SpecialStyleMainEntity. Both
 * reads take a queryJson filter string and both writes a string key.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreSpecialStyleMainIBLL
    {
        IEnumerable<SpecialStyleMainEntity> GetList(string queryJson);

        IEnumerable<SpecialStyleMainEntity> GetPageList(Pagination pagination, string queryJson);

        SpecialStyleMainEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, SpecialStyleMainEntity entity);


    }
}
