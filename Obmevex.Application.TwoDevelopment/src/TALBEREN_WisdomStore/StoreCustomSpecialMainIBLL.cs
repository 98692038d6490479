/*
 * Declares operations over CustomSpecialMainEntity. Unlike the void writes of most interfaces in
 * this namespace, delete reports a bool and save returns a string, so callers can check the
 * outcome of both.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreCustomSpecialMainIBLL
    {
        IEnumerable<CustomSpecialMainEntity> GetList(string queryJson);

        IEnumerable<CustomSpecialMainEntity> GetPageList(Pagination pagination, string queryJson);

        CustomSpecialMainEntity GetEntity(string keyValue);

        bool DeleteEntity(string keyValue);

        string SaveEntity(string keyValue, CustomSpecialMainEntity entity);

    }
}
