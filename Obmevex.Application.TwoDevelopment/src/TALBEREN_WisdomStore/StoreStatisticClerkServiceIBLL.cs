/*
 * Declares list, paged-list, lookup, delete and save operations over StatisticClerkServiceEntity.
 * Both reads take a queryJson filter string, and both writes take a string key.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreStatisticClerkServiceIBLL
    {
        IEnumerable<StatisticClerkServiceEntity> GetList(string queryJson);

        IEnumerable<StatisticClerkServiceEntity> GetPageList(Pagination pagination, string queryJson);

        StatisticClerkServiceEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, StatisticClerkServiceEntity entity);

    }
}
