/*
 * Declares operations on ActivityTaskLogEntity records: JSON and paged listing, fetch by key,
 * delete and save. GetEntitiesByQuery also takes a JSON string, but it returns the entity type
 * itself.
 */
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_StoreActivity
{
    public interface StoreActivityTaskLogIBLL
    {
        IEnumerable<ActivityTaskLogEntity> GetList(string queryJson);

        IEnumerable<ActivityTaskLogEntity> GetPageList(Util.Pagination pagination, string queryJson);

        ActivityTaskLogEntity GetEntity(string keyValue);
        IEnumerable<ActivityTaskLogEntity> GetEntitiesByQuery(string queryJson);
        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, ActivityTaskLogEntity entity);
    }
}
