/*
 * Declares five operations over ConsumerRecordEntity: a list and a paged list filtered by the
 * queryJson string, a lookup by string key, and delete and save addressed by the same key.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreConsumerRecordSummaryIBLL
    {
        IEnumerable<ConsumerRecordEntity> GetList(string queryJson);

        IEnumerable<ConsumerRecordEntity> GetPageList(Pagination pagination, string queryJson);

        ConsumerRecordEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, ConsumerRecordEntity entity);


    }
}
