/*
 * Declares operations over SpecialTypeEntity with two saves, SaveEntity and SaveModel, that have
 * identical signatures. Nothing in the types tells them apart, so callers choose by name alone.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreSpecialTypeIBLL
    {
        IEnumerable<SpecialTypeEntity> GetList(string queryJson);

        IEnumerable<SpecialTypeEntity> GetPageList(Pagination pagination, string queryJson);

        SpecialTypeEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, SpecialTypeEntity entity);

        void SaveModel(string keyValue, SpecialTypeEntity entity);
    }
}
