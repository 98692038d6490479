/*
 * Declares list, paged-list, lookup, delete and save operations over CouponQuantityEntity. Reads
 * take a queryJson filter string and writes a string key.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreCouponQuantityIBLL
    {
        IEnumerable<CouponQuantityEntity> GetList(string queryJson);

        IEnumerable<CouponQuantityEntity> GetPageList(Pagination pagination, string queryJson);

        CouponQuantityEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, CouponQuantityEntity entity);
    }
}
