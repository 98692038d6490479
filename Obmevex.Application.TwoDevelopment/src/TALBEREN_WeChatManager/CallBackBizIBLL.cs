/*
 * Declares list, paged list, single fetch, delete and save operations for CallBackBizEntity
 * records, driven by a string key or a JSON query.
 */
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    public interface CallBackBizIBLL
    {
        IEnumerable<CallBackBizEntity> GetList(string queryJson);

        IEnumerable<CallBackBizEntity> GetPageList(Util.Pagination pagination, string queryJson);

        CallBackBizEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, CallBackBizEntity entity);
    }
}
