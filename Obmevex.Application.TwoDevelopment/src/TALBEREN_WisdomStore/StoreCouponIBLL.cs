/*
 * Declares operations over CouponEntity, plus a batch save that takes a coupon-log list and a
 * coupon list together in one call.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreCouponIBLL
    {
        IEnumerable<CouponEntity> GetList(string queryJson);

        IEnumerable<CouponEntity> GetPageList(Pagination pagination, string queryJson);

        CouponEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, CouponEntity entity);

        /// <summary>
        /// The two lists are separate parameters. The signature does not require them to have the
        /// same length or be paired by index.
        /// </summary>
        void SaveBatch(List<CouponLogEntity> couponLogEntities, List<CouponEntity> couponEntities);
    }
}
