/*
 * Carries one ClientAddPriceEntity together with two lists of ClientAddPriceBatchEntity rows, one
 * of them named DelAddPriceBatchList, plus a ClientShopSearchEntity, so a single object can hold a
 * parent price record and its segment rows.
 */
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class EditAddPriceModel
    {
        public ClientAddPriceEntity AddPriceEntity
        {
            get;
            set;
        }

        public List<ClientAddPriceBatchEntity> AddPriceBatchList
        {
            get;
            set;
        }
        public List<ClientAddPriceBatchEntity> DelAddPriceBatchList
        {
            get;
            set;
        }

        public ClientShopSearchEntity ShopSearchEntity
        {
            get;
            set;
        }
    }
}
