/*
 * Declares the business-layer contract for shopping-cart records. Beyond the usual list, paged,
 * by-key, delete and save members, it has a cart listing filtered by customer, employee, cart ids
 * and an optional unique id. It also has a cart edit that returns a string, and a batch save.
 */
using System.Collections.Generic;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 日 期：2021-03-17 18:48
    /// 描 述：业务接口
    /// </summary>
    public interface ClientCartShopIBLL
    {
        #region 获取数据
        IEnumerable<CartShopEntity> GetList(string queryJson);
        IEnumerable<CartShopEntity> GetPageList(Pagination pagination, string queryJson);
        CartShopEntity GetEntity(string keyValue);
        #endregion

        #region 提交数据
        void DeleteEntity(string keyValue);
        void SaveEntity(string keyValue,CartShopEntity entity);
        #endregion

        /// <summary>
        /// 获取购物车列表
        /// </summary>
        /// <param name="CustomerId">账户Id</param>
        /// <param name="CustomerEmployeeId">员工Id</param>
        /// <returns></returns>
        IEnumerable<CartShopEntity> GetCartList(string CustomerId, string CustomerEmployeeId, List<string> CartIds, string UniqueId = "");

        /// <summary>
        /// 编辑用户购物车
        /// </summary>
        /// <param name="CustomerEmployeeId">员工Id</param>
        /// <param name="CartIds">购物车Id</param>
        /// <returns></returns>
        string EditWinCart(string CustomerEmployeeId, List<string> CartIds, string UniqueId = "");

        /// <summary>
        /// Accepts a whole list of CartShopEntity objects in one call, where SaveEntity handles one
        /// at a time, and hands back a List of strings.
        /// </summary>
        List<string> SaveFormBatch(List<CartShopEntity> planList);

    }
}
