/*
 * Declares operations over CouponMainEntity. It also has a save for ActiveMainModel that returns
 * an int, and three queries whose Pagination argument may be omitted.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreCouponMainIBLL
    {
        IEnumerable<CouponMainEntity> GetList(string queryJson);

        IEnumerable<CouponMainEntity> GetPageList(Pagination pagination, string queryJson);

        CouponMainEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, CouponMainEntity entity);

        /// <summary>
        /// The int return is the only result channel for this save; the interface does not fix its
        /// meaning.
        /// </summary>
        int SaveActiveMainModel(ActiveMainModel data);

        /// <summary>
        /// Pagination defaults to null here and on the two queries below, so callers may leave it
        /// out. The filter string comes first, unlike GetPageList.
        /// </summary>
        IEnumerable<CouponMainEntity> GetCouponMainPageList(string queryJson, Pagination pagination = null);
        IEnumerable<ResActivityCouponConfigModel> GetActiveCouponConfigList(string queryJson, Pagination pagination = null);

        IEnumerable<ResActivityCouponConfigModel> GetConsumerCouponConfigList(string queryJson, Pagination pagination = null);
    }
}
