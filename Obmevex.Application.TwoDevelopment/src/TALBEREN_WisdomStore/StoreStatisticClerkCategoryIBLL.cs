/*
 * Declares list, paged-list, lookup, delete and save operations over StatisticClerkCategoryEntity.
 * Reads are filtered by a queryJson string, and single-record operations use a string key.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreStatisticClerkCategoryIBLL
    {
        IEnumerable<StatisticClerkCategoryEntity> GetList(string queryJson);

        IEnumerable<StatisticClerkCategoryEntity> GetPageList(Pagination pagination, string queryJson);

        StatisticClerkCategoryEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, StatisticClerkCategoryEntity entity);


    }
}
