/*
 * Declares the five standard operations over SpecialStyleDetailsEntity: a list and a paged list by
 * queryJson filter, a lookup by string key, and delete and save by that key.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreSpecialStyleDetailsIBLL
    {
        IEnumerable<SpecialStyleDetailsEntity> GetList(string queryJson);

        IEnumerable<SpecialStyleDetailsEntity> GetPageList(Pagination pagination, string queryJson);

        SpecialStyleDetailsEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, SpecialStyleDetailsEntity entity);

    }
}
