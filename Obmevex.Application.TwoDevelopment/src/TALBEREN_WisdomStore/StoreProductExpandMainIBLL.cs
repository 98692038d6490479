/*
 * Declares operations over ProductExpandMainEntity and a second paged query that returns
 * ResProductExpandMainEntity rows.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreProductExpandMainIBLL
    {
        IEnumerable<ProductExpandMainEntity> GetList(string queryJson);

        IEnumerable<ProductExpandMainEntity> GetPageList(Pagination pagination, string queryJson);

        ProductExpandMainEntity GetEntity(string keyValue);

        /// <summary>
        /// Takes the same parameters in the same order as GetPageList; only the element type of the
        /// result differs.
        /// </summary>
        IEnumerable<ResProductExpandMainEntity> GetExpandPageList(Pagination pagination, string queryJson);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, ProductExpandMainEntity entity);
    }
}
