/*
 * Declares the business-layer contract for app version records. It has list, paged and by-key
 * reads and a typed-predicate lookup for one top entity. It also has delete and save by key, plus
 * bind and cancel calls that manage version links separately from the version itself.
 */
using System;
using System.Collections.Generic;
using Obmevex.Util;
using System.Linq.Expressions;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 日 期：2021-03-17 18:52
    /// 描 述：业务接口
    /// </summary>
    public interface CommonAPPVersionIBLL
    {
        #region 获取数据
        IEnumerable<CommonAPPVersionEntity> GetList(string queryJson);
        IEnumerable<CommonAPPVersionEntity> GetPageList(Pagination pagination, string queryJson);
        CommonAPPVersionEntity GetEntity(string keyValue);

        /// <summary>
        /// Returns one entity among those matching the lambda; the ordering that makes it the top
        /// one is chosen by the implementation.
        /// </summary>
        CommonAPPVersionEntity GetTopOneEntity(Expression<Func<CommonAPPVersionEntity, bool>> expression);

        #endregion

        #region 提交数据
        void DeleteEntity(string keyValue);
        void SaveEntity(string keyValue,CommonAPPVersionEntity entity);

        /// <summary>
        /// Links a store customer id to a version id.
        /// </summary>
        void BindCommonAPPVersionLink(string StoreCustomerId,string APPVersionId);

        /// <summary>
        /// Cancels by link id, not by the store and version pair that BindCommonAPPVersionLink
        /// takes.
        /// </summary>
        void CancelBindCommonAPPVersionLink(string APPVersionLinkId);
        #endregion
    }
}
