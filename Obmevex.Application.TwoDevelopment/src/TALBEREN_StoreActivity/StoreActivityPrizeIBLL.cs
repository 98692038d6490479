/*
 * Declares operations on ActivityPrizeEntity records: JSON and paged listing, fetch, delete and
 * save. GetEntitiesByQuery returns ResActivityPrizeModel results, and its pagination parameter
 * defaults to null, so paging is optional.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_StoreActivity
{
    public interface StoreActivityPrizeIBLL
    {
        IEnumerable<ActivityPrizeEntity> GetList(string queryJson);

        IEnumerable<ActivityPrizeEntity> GetPageList(Util.Pagination pagination, string queryJson);

        ActivityPrizeEntity GetEntity(string keyValue);
        IEnumerable<ResActivityPrizeModel> GetEntitiesByQuery(string queryJson, Util.Pagination pagination = null);
        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, ActivityPrizeEntity entity);
    }
}
