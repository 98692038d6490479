/*
 * Declares list, paged list, single fetch, delete and save operations for BatchMainEntity records,
 * driven by a string key or a JSON query.
 */
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    public interface BatchMainIBLL
    {
        IEnumerable<BatchMainEntity> GetList(string queryJson);

        IEnumerable<BatchMainEntity> GetPageList(Util.Pagination pagination, string queryJson);

        BatchMainEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, BatchMainEntity entity);
    }
}
