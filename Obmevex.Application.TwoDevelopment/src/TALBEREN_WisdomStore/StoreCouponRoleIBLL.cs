/*
 * Declares the five standard operations over CouponRoleEntity: a list and a paged list filtered by
 * queryJson, a lookup by string key, and delete and save by that key.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreCouponRoleIBLL
    {
        IEnumerable<CouponRoleEntity> GetList(string queryJson);

        IEnumerable<CouponRoleEntity> GetPageList(Pagination pagination, string queryJson);

        CouponRoleEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, CouponRoleEntity entity);
    }
}
