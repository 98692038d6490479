/*
 * Declares list, paged list, fetch, delete and save operations on AccountRegEntity records, plus
 * GetProvinceCount, which returns a list of ProvinceTJ values from the TALBEREN_WisdomStore
 * namespace.
 */
using System.Collections.Generic;
using Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_Customer
{
    public interface AccountRegIBLL
    {
        IEnumerable<AccountRegEntity> GetList(string queryJson);

        IEnumerable<AccountRegEntity> GetPageList(Util.Pagination pagination, string queryJson);

        AccountRegEntity GetEntity(string keyValue);
        List<ProvinceTJ> GetProvinceCount();
        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, AccountRegEntity entity);
    }
}
