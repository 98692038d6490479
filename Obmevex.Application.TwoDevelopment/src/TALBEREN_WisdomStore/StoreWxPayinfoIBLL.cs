/*
 * Declares operations over WxPayinfoEntity. The paged read returns untyped objects, while the
 * plain list and the key lookup return entities.
 */
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreWxPayinfoIBLL
    {
        IEnumerable<WxPayinfoEntity> GetList(string queryJson);

        IEnumerable<object> GetPageList(Pagination pagination, string queryJson);

        WxPayinfoEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, WxPayinfoEntity entity);


    }
}
