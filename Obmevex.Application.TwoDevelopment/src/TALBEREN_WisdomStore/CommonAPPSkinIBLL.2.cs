/*
 * Declares the business-layer contract for app skin records. It has entity reads, two untyped
 * style lists, and three data-service queries returning ResCommonAPPSkin models. The submit region
 * holds a typed-predicate lookup and two distinct deletes: one named plainly and one carrying a
 * Flag suffix. Unlike sibling contracts, the paged data-service queries take the query string
 * first and Pagination second.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using System;
using System.Collections.Generic;
using Obmevex.Util;
using System.Linq.Expressions;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 日 期：2021-03-17 18:51
    /// 描 述：业务接口
    /// </summary>
    public interface CommonAPPSkinIBLL
    {
        #region 获取数据
        IEnumerable<CommonAPPSkinEntity> GetList(string queryJson);
        /// <summary>
        /// Returns objects rather than entities, so the item shape is set by the implementation.
        /// </summary>
        IEnumerable<object> GetStyleList(string queryJson);
        /// <summary>
        /// Returns untyped items like GetStyleList.
        /// </summary>
        IEnumerable<object> GetStyleColorList(string queryJson);
        IEnumerable<CommonAPPSkinEntity> GetPageList(Pagination pagination, string queryJson);
        CommonAPPSkinEntity GetEntity(string keyValue);
        #endregion

        #region 数据服务

        /// <summary>
        /// 获取皮肤数据
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <param name="pagination">分页数据</param>
        /// <returns></returns>
        IEnumerable<ResCommonAPPSkin> GetResAPPSkins(string queryJson, Pagination pagination);

        /// <summary>
        /// 获取系统皮肤数据
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <param name="pagination">分页数据</param>
        /// <returns></returns>
        IEnumerable<ResCommonAPPSkin> GetSysAPPSkins(string queryJson, Pagination pagination);

        /// <summary>
        /// Takes only a query string, with no Pagination, unlike the other two ResCommonAPPSkin
        /// queries.
        /// </summary>
        IEnumerable<ResCommonAPPSkin> GetCustomerAPPSkin(string queryJson);
        #endregion

        #region 提交数据

        /// <summary>
        /// Filters with a typed lambda and returns a sequence of matches, not a single entity.
        /// </summary>
        IEnumerable<CommonAPPSkinEntity> GetEntityByField(Expression<Func<CommonAPPSkinEntity, bool>> expression);

        void DeleteEntity(string keyValue);

        /// <summary>
        /// Separate from DeleteEntity although both take just a key; its exact effect is left to
        /// the implementation.
        /// </summary>
        void DeleteEntityFlag(string keyValue);
        void SaveEntity(string keyValue, CommonAPPSkinEntity entity);
        #endregion
    }
}
