/*
 * Declares operations over SpecialMainEntity plus SaveModel. SaveModel takes a SpecialMainModel
 * instead of the entity, giving two save paths keyed by the same string.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreSpecialMainIBLL
    {
        IEnumerable<SpecialMainEntity> GetList(string queryJson);

        IEnumerable<SpecialMainEntity> GetPageList(Pagination pagination, string queryJson);

        SpecialMainEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, SpecialMainEntity entity);

        void SaveModel(string keyValue, SpecialMainModel entity);
    }
}
