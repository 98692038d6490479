/*
 * Declares the business-layer contract for IcpMaterialsEntity records. It supports a filtered
 * list, a paged list, a lookup by key, delete and save by key, and a single-entity lookup from a
 * query string.
 */
using System.Collections.Generic;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    /// <summary>
    /// 日 期：2024-11-14 19:09
    /// 描 述：业务接口
    /// </summary>
    public interface WXIcpMaterialsIBLL
    {
        #region 获取数据

        IEnumerable<IcpMaterialsEntity> GetList(string queryJson);
        IEnumerable<IcpMaterialsEntity> GetPageList(Pagination pagination, string queryJson);

        IcpMaterialsEntity GetEntity(string keyValue);
        #endregion

        #region 提交数据
        /// <summary>
        /// Selects one entity from a query string instead of a key, so callers need not know the
        /// record's key beforehand.
        /// </summary>
        IcpMaterialsEntity GetEntityByQuery(string queryJson);

        void DeleteEntity(string keyValue);
        void SaveEntity(string keyValue, IcpMaterialsEntity entity);
        #endregion
    }
}
