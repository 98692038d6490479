/*
 * Declares list, paged list, single fetch, delete and save operations for BatchMultiDetailEntity
 * records, each driven by a string key or a JSON query.
 */
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    public interface BatchMultiDetailIBLL
    {
        IEnumerable<BatchMultiDetailEntity> GetList(string queryJson);

        IEnumerable<BatchMultiDetailEntity> GetPageList(Util.Pagination pagination, string queryJson);

        BatchMultiDetailEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, BatchMultiDetailEntity entity);
    }
}
