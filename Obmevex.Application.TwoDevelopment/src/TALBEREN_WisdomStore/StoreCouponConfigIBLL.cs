/*
 * Declares operations over CouponConfigEntity and two queries that return ResCouponConfigModel
 * view models instead of entities.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreCouponConfigIBLL
    {
        IEnumerable<CouponConfigEntity> GetList(string queryJson);

        IEnumerable<CouponConfigEntity> GetPageList(Pagination pagination, string queryJson);

        CouponConfigEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, CouponConfigEntity entity);

        /// <summary>
        /// Takes queryJson first and Pagination second, the reverse of GetPageList. Swapped
        /// arguments fail to compile because the types differ.
        /// </summary>
        IEnumerable<ResCouponConfigModel> GetCouponConfigList(string queryJson, Pagination pagination);
        /// <summary>
        /// Returns a single model chosen by a filter string alone; there is no key parameter.
        /// </summary>
        ResCouponConfigModel GetCouponConfigModel(string queryJson);
    }
}
