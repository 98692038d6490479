/*
 * Declares the business-layer contract for OrganizeInfoEntity records. It supports a filtered
 * list, a paged list, a lookup by key, delete and save by key, and a single-entity lookup from a
 * query string.
 */
using System.Collections.Generic;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    /// <summary>
    /// 日 期：2024-11-14 19:10
    /// 描 述：业务接口
    /// </summary>
    public interface WXOrganizeInfoIBLL
    {
        #region 获取数据

        IEnumerable<OrganizeInfoEntity> GetList(string queryJson);
        IEnumerable<OrganizeInfoEntity> GetPageList(Pagination pagination, string queryJson);

        OrganizeInfoEntity GetEntity(string keyValue);

        #endregion

        #region 提交数据
        /// <summary>
        /// Picks one OrganizeInfoEntity by query string instead of by key; it is declared among the
        /// submit operations.
        /// </summary>
        OrganizeInfoEntity GetEntityByQuery(string queryJson);


        void DeleteEntity(string keyValue);
        void SaveEntity(string keyValue, OrganizeInfoEntity entity);
        #endregion
    }
}
