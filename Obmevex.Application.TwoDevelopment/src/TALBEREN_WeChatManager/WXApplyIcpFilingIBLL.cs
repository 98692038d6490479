/*
 * Declares the business-layer contract for ApplyIcpFilingEntity records. It has the usual list,
 * paged-list, by-key, delete and save members, plus a second paged query and a single-entity
 * lookup driven by a query string.
 */
using System.Collections.Generic;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    /// <summary>
    /// 日 期：2024-11-14 19:09
    /// 描 述：业务接口
    /// </summary>
    public interface WXApplyIcpFilingIBLL
    {
        #region 获取数据

        IEnumerable<ApplyIcpFilingEntity> GetList(string queryJson);
        IEnumerable<ApplyIcpFilingEntity> GetPageList(Pagination pagination, string queryJson);

        /// <summary>
        /// Has exactly the same signature as GetPageList, so any difference between the two lies
        /// only in the implementing class.
        /// </summary>
        IEnumerable<ApplyIcpFilingEntity> GetNewPageList(Pagination pagination, string queryJson);

        ApplyIcpFilingEntity GetEntity(string keyValue);
        #endregion

        #region 提交数据

        /// <summary>
        /// Returns one entity chosen by the query string rather than by key, even though it sits in
        /// the submit region.
        /// </summary>
        ApplyIcpFilingEntity GetEntityByQuery(string queryJson);

        void DeleteEntity(string keyValue);
        void SaveEntity(string keyValue, ApplyIcpFilingEntity entity);
        #endregion
    }
}
