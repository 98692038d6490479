/*
 * Declares the business operations for collection data records: listing by JSON filter or by page,
 * fetching, deleting and saving single records, and a bulk save. It also declares a model
 * projection, a lookup by LINQ expression and a browse-history query. In both of the latter,
 * pagination is optional and defaults to null.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_Collection
{
    public interface StoreCollectionDataIBLL
    {
        IEnumerable<CollectionDataEntity> GetList(string queryJson);

        IEnumerable<CollectionDataEntity> GetPageList(Util.Pagination pagination, string queryJson);

        CollectionDataEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, CollectionDataEntity entity);
        IEnumerable<CollectionDataModel> GetCollectionDataModels(string queryJson);
        void SaveCollectionDataModel(List<CollectionDataEntity> collectionDataEntities);
        IEnumerable<CollectionDataEntity> GetEntitysByField(Expression<System.Func<CollectionDataEntity, bool>> expression, Util.Pagination pagination = null);
        IEnumerable<ResBrowseHistory> GetBrowseHistory(ReqBrowseProduct data, Util.Pagination pagination = null);
    }
}
