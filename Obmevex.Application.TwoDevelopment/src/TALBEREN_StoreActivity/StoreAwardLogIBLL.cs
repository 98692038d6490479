/*
 * Declares operations on AwardLogEntity records: listing, paging, fetch, delete and save. It adds
 * an int count by JSON filter, per-award draw figures returned as ResActivityAwardsModel, and a
 * single ResAwardRedeemModel lookup.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_StoreActivity
{
    public interface StoreAwardLogIBLL
    {
        IEnumerable<AwardLogEntity> GetList(string queryJson);

        IEnumerable<AwardLogEntity> GetPageList(Util.Pagination pagination, string queryJson);

        AwardLogEntity GetEntity(string keyValue);

        IEnumerable<AwardLogEntity> GetEntitiesByQuery(string queryJson);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, AwardLogEntity entity);

        int GetStoreAwardLogNum(string queryJson);
        /// <summary>
        /// Takes an award log and a redemption log together, so a single call covers both records.
        /// </summary>
        void SaveModel(AwardLogEntity awardLogEntity, RedemptionLogEntity redemptionLogEntity);
        IEnumerable<ResActivityAwardsModel> GetAwardsDrawNums(string queryJson);
        ResAwardRedeemModel GetAwardRedeemModel(string queryJson);
    }
}
