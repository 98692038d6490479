/*
 * Declares the business-layer contract for IcpVerifyTaskEntity records. Besides the list, paged,
 * by-key, delete and save members, it offers one lookup driven by a query string and another
 * driven by a typed LINQ predicate.
 */
using System;
using System.Collections.Generic;
using Obmevex.Util;
using System.Linq.Expressions;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    /// <summary>
    /// 日 期：2024-11-14 19:10
    /// 描 述：业务接口
    /// </summary>
    public interface WXIcpVerifyTaskIBLL
    {
        #region 获取数据

        IEnumerable<IcpVerifyTaskEntity> GetList(string queryJson);
        IEnumerable<IcpVerifyTaskEntity> GetPageList(Pagination pagination, string queryJson);
        /// <summary>
        /// Returns a single entity for the query string; which field defines the maximum is settled
        /// by the implementation.
        /// </summary>
        IcpVerifyTaskEntity GetMaxEntity(string queryJson);
        IcpVerifyTaskEntity GetEntity(string keyValue);

        /// <summary>
        /// Takes an expression tree over IcpVerifyTaskEntity, so callers filter with a typed lambda
        /// instead of a query string.
        /// </summary>
        IcpVerifyTaskEntity GetEntityByField(Expression<Func<IcpVerifyTaskEntity, bool>> expression);


        #endregion

        #region 提交数据
        void DeleteEntity(string keyValue);
        void SaveEntity(string keyValue, IcpVerifyTaskEntity entity);
        #endregion
    }
}
