/*
 * Declares the business-layer contract for app version link records. It covers list, paged and
 * by-key reads, a typed-predicate single lookup, and delete and save operations addressed by a
 * string key.
 */
using System;
using System.Collections.Generic;
using Obmevex.Util;
using System.Linq.Expressions;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 日 期：2021-03-17 18:53
    /// 描 述：业务接口
    /// </summary>
    public interface CommonAPPVersionLinkIBLL
    {
        #region 获取数据
        IEnumerable<CommonAPPVersionLinkEntity> GetList(string queryJson);
        IEnumerable<CommonAPPVersionLinkEntity> GetPageList(Pagination pagination, string queryJson);
        CommonAPPVersionLinkEntity GetEntity(string keyValue);

        /// <summary>
        /// Filters with a typed lambda over CommonAPPVersionLinkEntity and returns a single entity.
        /// </summary>
        CommonAPPVersionLinkEntity GetEntityByField(Expression<Func<CommonAPPVersionLinkEntity, bool>> expression);
        #endregion

        #region 提交数据
        void DeleteEntity(string keyValue);
        void SaveEntity(string keyValue,CommonAPPVersionLinkEntity entity);
        #endregion
    }
}
