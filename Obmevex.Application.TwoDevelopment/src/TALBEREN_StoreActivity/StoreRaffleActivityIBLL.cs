/*
 * Declares operations on RaffleActivityEntity records: listing, paging, fetch, delete and save. It
 * also declares a model query with optional paging, a save from a ResRaffleActivityEntity, and a
 * batch update.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_StoreActivity
{
    public interface StoreRaffleActivityIBLL
    {
        IEnumerable<RaffleActivityEntity> GetList(string queryJson);

        IEnumerable<RaffleActivityEntity> GetPageList(Util.Pagination pagination, string queryJson);

        RaffleActivityEntity GetEntity(string keyValue);

        IEnumerable<ResRaffleActivityModel> GetEntitiesByQuery(string queryJson, Util.Pagination pagination = null);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, RaffleActivityEntity entity);
        void SaveModel(string keyValue, ResRaffleActivityEntity resRaffleActivityEntity);
        /// <summary>
        /// The redemption log list defaults to null, so callers may pass only the activities to
        /// update.
        /// </summary>
        void UpdateBatch(List<RaffleActivityEntity> updateActivityEntities, List<RedemptionLogEntity> redemptionLogEntities = null);
    }
}
