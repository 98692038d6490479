/*
 * Declares the five standard operations over CouponLogEntity: a list and a paged list by a
 * queryJson filter string, a lookup by string key, and delete and save by that key.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreCouponLogIBLL
    {
        IEnumerable<CouponLogEntity> GetList(string queryJson);

        IEnumerable<CouponLogEntity> GetPageList(Pagination pagination, string queryJson);

        CouponLogEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, CouponLogEntity entity);
    }
}
