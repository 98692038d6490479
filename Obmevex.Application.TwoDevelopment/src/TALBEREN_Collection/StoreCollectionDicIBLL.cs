/*
 * Declares the list, paged list, fetch, delete and save operations for CollectionDicEntity
 * records, each driven by a string key or a JSON query.
 */
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_Collection
{
    public interface StoreCollectionDicIBLL
    {
        IEnumerable<CollectionDicEntity> GetList(string queryJson);

        IEnumerable<CollectionDicEntity> GetPageList(Util.Pagination pagination, string queryJson);

        CollectionDicEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, CollectionDicEntity entity);
    }
}
