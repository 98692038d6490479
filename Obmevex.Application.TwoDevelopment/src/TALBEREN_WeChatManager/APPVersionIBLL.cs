/*
 * Declares the list, paged list, fetch, delete and save operations for APPVersionEntity records,
 * driven by a string key or a JSON filter.
 */
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    public interface APPVersionIBLL
    {
        IEnumerable<APPVersionEntity> GetList(string queryJson);

        IEnumerable<APPVersionEntity> GetPageList(Util.Pagination pagination, string queryJson);

        APPVersionEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, APPVersionEntity entity);
    }
}
