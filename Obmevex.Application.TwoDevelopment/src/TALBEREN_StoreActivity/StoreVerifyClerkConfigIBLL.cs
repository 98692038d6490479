/*
 * Declares operations on VerifyClerkConfigEntity records: listing, paging, fetch, delete and save.
 * It adds a query returning ResVerifyClerkConfigModel, a single-record SaveModel, and SaveBatch.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_StoreActivity
{
    public interface StoreVerifyClerkConfigIBLL
    {
        IEnumerable<VerifyClerkConfigEntity> GetList(string queryJson);

        IEnumerable<VerifyClerkConfigEntity> GetPageList(Util.Pagination pagination, string queryJson);

        VerifyClerkConfigEntity GetEntity(string keyValue);

        IEnumerable<ResVerifyClerkConfigModel> GetEntitiesByQuery(string queryJson);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, VerifyClerkConfigEntity entity);
        void SaveModel(VerifyClerkConfigEntity clerkConfigEntity);
        /// <summary>
        /// Takes the records to save plus an optional list of ids to delete, which defaults to
        /// null.
        /// </summary>
        void SaveBatch(List<VerifyClerkConfigEntity> verifyClerkConfigs, List<string> deleteClerkConfigIds = null);
    }
}
