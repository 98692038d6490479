/*
 * Declares operations over FunctionalConfigEntity: a list, a paged list, a lookup, a delete and a
 * save by string key.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreFunctionalConfigIBLL
    {
        IEnumerable<FunctionalConfigEntity> GetList(string queryJson);

        IEnumerable<FunctionalConfigEntity> GetPageList(Pagination pagination, string queryJson);

        FunctionalConfigEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, FunctionalConfigEntity entity);

        /// <summary>
        /// Takes a whole list in one call with no key parameter, unlike SaveEntity, which handles
        /// one entity per key.
        /// </summary>
        void SaveEntityList(List<FunctionalConfigEntity> entitys);
    }
}
