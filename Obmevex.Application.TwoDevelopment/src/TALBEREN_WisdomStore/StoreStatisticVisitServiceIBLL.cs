/*
 * Declares the five standard operations over StatisticVisitServiceEntity: a list and a paged list
 * by queryJson filter, a lookup by string key, and delete and save by that key.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreStatisticVisitServiceIBLL
    {
        IEnumerable<StatisticVisitServiceEntity> GetList(string queryJson);

        IEnumerable<StatisticVisitServiceEntity> GetPageList(Pagination pagination, string queryJson);

        StatisticVisitServiceEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, StatisticVisitServiceEntity entity);


    }
}
