/*
 * Declares operations on RedemptionLogEntity records: listing, paging, fetch, delete and save.
 * Three projections take a JSON query with optional pagination, and two of them return
 * ResCustomerRedemptionModel, one named for customers and one for consumers.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_StoreActivity
{
    public interface StoreRedemptionLogIBLL
    {
        IEnumerable<RedemptionLogEntity> GetList(string queryJson);

        IEnumerable<RedemptionLogEntity> GetPageList(Util.Pagination pagination, string queryJson);

        RedemptionLogEntity GetEntity(string keyValue);

        IEnumerable<ResRedemptionLogModel> GetEntitiesByQuery(string queryJson, Util.Pagination pagination = null);
        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, RedemptionLogEntity entity);
        /// <summary>
        /// Shares its parameters and result type with the next method, so only the method name
        /// tells the two apart.
        /// </summary>
        IEnumerable<ResCustomerRedemptionModel> GetResCustomerRedemptionList(string queryJson, Util.Pagination pagination = null);
        IEnumerable<ResCustomerRedemptionModel> GetResConsumerRedemptionList(string queryJson, Util.Pagination pagination = null);
    }
}
