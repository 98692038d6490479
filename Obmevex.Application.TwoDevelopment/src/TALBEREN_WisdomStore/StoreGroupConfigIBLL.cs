/*
 * Declares operations over GroupConfigEntity. It has a save that returns bool, an update addressed
 * by configId and paramKey, and a per-customer check.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreGroupConfigIBLL
    {
        IEnumerable<GroupConfigEntity> GetList(string queryJson);

        IEnumerable<object> GetPageList(Pagination pagination, string queryJson);

        GroupConfigEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        bool SaveEntity(string keyValue, GroupConfigEntity entity);

        object UpdateUserConfig(string configId, string paramKey);

        /// <summary>
        /// paramKey is an int here but a string in UpdateUserConfig, so callers holding one form
        /// must convert to the other.
        /// </summary>
        bool IsUserEditConfig(string customerId, int paramKey, string paramValue);
    }
}
