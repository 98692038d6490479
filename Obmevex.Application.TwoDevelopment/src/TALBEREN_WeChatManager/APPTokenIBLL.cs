/*
 * Declares list, page, fetch, delete and save operations on APPTokenEntity records. RefreshEntity
 * takes an AppId rather than a record key and returns Util.TData.
 */
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    public interface APPTokenIBLL
    {
        IEnumerable<APPTokenEntity> GetList(string queryJson);

        IEnumerable<APPTokenEntity> GetPageList(Util.Pagination pagination, string queryJson);

        APPTokenEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, APPTokenEntity entity);
        Util.TData RefreshEntity(string AppId);
    }
}
