/*
 * Declares list, paged-list, lookup, delete and save operations over StatisticVisitProductEntity.
 * Reads take a queryJson filter string, and single-record calls share one string key.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreStatisticVisitProductIBLL
    {
        IEnumerable<StatisticVisitProductEntity> GetList(string queryJson);

        IEnumerable<StatisticVisitProductEntity> GetPageList(Pagination pagination, string queryJson);

        StatisticVisitProductEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, StatisticVisitProductEntity entity);


    }
}
