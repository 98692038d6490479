/*
 * Declares operations over SpecialStaticDetailsEntity and an extra list query whose paging is
 * optional.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreSpecialStaticDetailsIBLL
    {
        IEnumerable<SpecialStaticDetailsEntity> GetList(string queryJson);

        IEnumerable<SpecialStaticDetailsEntity> GetPageList(Pagination pagination, string queryJson);

        SpecialStaticDetailsEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, SpecialStaticDetailsEntity entity);

        /// <summary>
        /// The filter comes first and Pagination is optional, defaulting to null. In GetPageList,
        /// by contrast, paging is required and comes first.
        /// </summary>
        IEnumerable<SpecialStaticDetailsEntity> GetWcfList (string queryJson, Pagination pagination = null);

    }
}
