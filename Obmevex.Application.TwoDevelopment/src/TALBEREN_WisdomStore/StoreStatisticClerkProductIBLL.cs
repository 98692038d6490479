/*
 * Declares the five standard operations over StatisticClerkProductEntity: a list and a paged list
 * filtered by queryJson, a lookup by string key, and delete and save by that key.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreStatisticClerkProductIBLL
    {
        IEnumerable<StatisticClerkProductEntity> GetList(string queryJson);

        IEnumerable<StatisticClerkProductEntity> GetPageList(Pagination pagination, string queryJson);

        StatisticClerkProductEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, StatisticClerkProductEntity entity);

    }
}
