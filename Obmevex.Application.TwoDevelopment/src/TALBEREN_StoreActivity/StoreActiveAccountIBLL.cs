/*
 * Declares the operations on ActiveAccountEntity records: JSON-filtered and paged listing, fetch,
 * delete and save. A query method returns ResActiveAccountModel results instead of raw entities.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_StoreActivity
{
    public interface StoreActiveAccountIBLL
    {
        IEnumerable<ActiveAccountEntity> GetList(string queryJson);

        IEnumerable<ActiveAccountEntity> GetPageList(Util.Pagination pagination, string queryJson);

        ActiveAccountEntity GetEntity(string keyValue);

        IEnumerable<ResActiveAccountModel> GetEntitiesByQuery(string queryJson);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, ActiveAccountEntity entity);
        /// <summary>
        /// Takes the same parameters as SaveEntity; how the two differ is left to the
        /// implementation.
        /// </summary>
        void SaveModel(string keyValue, ActiveAccountEntity entity);
    }
}
