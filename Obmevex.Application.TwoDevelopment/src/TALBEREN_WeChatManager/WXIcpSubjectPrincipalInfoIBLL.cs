/*
 * Declares the business-layer contract for IcpSubjectPrincipalInfoEntity records. It has list,
 * paged-list and by-key reads, delete and save keyed by a string, and a lookup that turns a query
 * string into one entity.
 */
using System.Collections.Generic;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    /// <summary>
    /// 日 期：2024-11-14 19:10
    /// 描 述：业务接口
    /// </summary>
    public interface WXIcpSubjectPrincipalInfoIBLL
    {
        #region 获取数据

        IEnumerable<IcpSubjectPrincipalInfoEntity> GetList(string queryJson);
        IEnumerable<IcpSubjectPrincipalInfoEntity> GetPageList(Pagination pagination, string queryJson);

        IcpSubjectPrincipalInfoEntity GetEntity(string keyValue);
        #endregion

        #region 提交数据
        /// <summary>
        /// Returns one IcpSubjectPrincipalInfoEntity matched by the query string instead of a key,
        /// and is declared in the submit region.
        /// </summary>
        IcpSubjectPrincipalInfoEntity GetEntityByQuery(string queryJson);

        void DeleteEntity(string keyValue);
        void SaveEntity(string keyValue, IcpSubjectPrincipalInfoEntity entity);
        #endregion
    }
}
