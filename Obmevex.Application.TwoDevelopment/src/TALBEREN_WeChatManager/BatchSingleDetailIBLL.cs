/*
 * Declares list, paged list, single fetch, delete and save operations for BatchSingleDetailEntity
 * records, each driven by a string key or a JSON query.
 */
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    public interface BatchSingleDetailIBLL
    {
        IEnumerable<BatchSingleDetailEntity> GetList(string queryJson);

        IEnumerable<BatchSingleDetailEntity> GetPageList(Util.Pagination pagination, string queryJson);

        BatchSingleDetailEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, BatchSingleDetailEntity entity);
    }
}
