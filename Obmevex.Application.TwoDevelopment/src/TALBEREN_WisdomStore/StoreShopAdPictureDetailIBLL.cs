/*
 * Declares operations over ShopAdPictureDetailEntity and a query that fetches picture details for
 * several ad details at once.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreShopAdPictureDetailIBLL
    {
        IEnumerable<ShopAdPictureDetailEntity> GetList(string queryJson);

        IEnumerable<ShopAdPictureDetailEntity> GetPageList(Pagination pagination, string queryJson);

        ShopAdPictureDetailEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, ShopAdPictureDetailEntity entity);

        /// <summary>
        /// Takes an array of ShopAdDetailIds, so pictures for several ad details come back in one
        /// combined sequence.
        /// </summary>
        IEnumerable<ShopAdPictureDetailEntity> GetPictureDetailList(string[] ShopAdDetailIds);

    }
}
