/*
 * Declares operations on ActivityTaskEntity records: listing by JSON filter or by page, fetch,
 * delete and save, and a JSON query that returns ResActivityTaskModel results rather than
 * entities.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_StoreActivity
{
    public interface StoreActivityTaskIBLL
    {
        IEnumerable<ActivityTaskEntity> GetList(string queryJson);

        IEnumerable<ActivityTaskEntity> GetPageList(Util.Pagination pagination, string queryJson);

        ActivityTaskEntity GetEntity(string keyValue);

        IEnumerable<ResActivityTaskModel> GetEntitiesByQuery(string queryJson);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, ActivityTaskEntity entity);
    }
}
