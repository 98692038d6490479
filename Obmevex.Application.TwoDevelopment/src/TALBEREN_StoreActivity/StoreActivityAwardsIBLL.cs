/*
 * Declares operations on ActivityAwardsEntity records: listing by JSON filter or by page, fetch,
 * delete and save, and a query that returns ResActivityAwardsModel results. GetAwardsByPrize also
 * takes a JSON query string, but it returns raw award entities.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_StoreActivity
{
    public interface StoreActivityAwardsIBLL
    {
        IEnumerable<ActivityAwardsEntity> GetList(string queryJson);

        IEnumerable<ActivityAwardsEntity> GetPageList(Util.Pagination pagination, string queryJson);

        ActivityAwardsEntity GetEntity(string keyValue);
        IEnumerable<ResActivityAwardsModel> GetEntitiesByQuery(string queryJson);
        IEnumerable<ActivityAwardsEntity> GetAwardsByPrize(string queryJson);
        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, ActivityAwardsEntity entity);
    }
}
