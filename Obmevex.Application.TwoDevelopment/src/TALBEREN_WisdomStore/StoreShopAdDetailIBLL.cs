/*
 * Declares operations over ShopAdDetailEntity and two paged queries scoped to one
 * ShopAdCategoryId. One returns entities and the other ResShopAdDetailModel view models.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreShopAdDetailIBLL
    {
        IEnumerable<ShopAdDetailEntity> GetList(string queryJson);

        IEnumerable<ShopAdDetailEntity> GetPageList(Pagination pagination, string queryJson);

        ShopAdDetailEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, ShopAdDetailEntity entity);

        /// <summary>
        /// Takes the category id and paging directly instead of a filter string; the paging
        /// argument comes last.
        /// </summary>
        IEnumerable<ShopAdDetailEntity> GetAdDetailList(string ShopAdCategoryId, Pagination pag);

        IEnumerable<ResShopAdDetailModel> GetShopAdDetailModelList(string ShopAdCategoryId, Pagination pag);

    }
}
