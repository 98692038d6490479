/*
 * Declares the five standard operations over StatisticVisitCategoryEntity: reads filtered by a
 * queryJson string, with or without Pagination, and lookup, delete and save by a string key.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreStatisticVisitCategoryIBLL
    {
        IEnumerable<StatisticVisitCategoryEntity> GetList(string queryJson);

        IEnumerable<StatisticVisitCategoryEntity> GetPageList(Pagination pagination, string queryJson);

        StatisticVisitCategoryEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, StatisticVisitCategoryEntity entity);

    }
}
