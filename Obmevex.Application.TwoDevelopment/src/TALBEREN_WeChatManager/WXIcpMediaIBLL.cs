/*
 * Declares the business-layer contract for IcpMediaEntity records. It provides list, paged-list
 * and by-key reads, delete and save by string key, and a query-string lookup that yields a single
 * entity.
 */
using System.Collections.Generic;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    /// <summary>
    /// 日 期：2024-11-14 19:09
    /// 描 述：业务接口
    /// </summary>
    public interface WXIcpMediaIBLL
    {
        #region 获取数据

        IEnumerable<IcpMediaEntity> GetList(string queryJson);
        IEnumerable<IcpMediaEntity> GetPageList(Pagination pagination, string queryJson);

        IcpMediaEntity GetEntity(string keyValue);
        #endregion

        #region 提交数据
        /// <summary>
        /// Yields a single entity for a query string; it is a read despite sitting beside the
        /// delete and save calls.
        /// </summary>
        IcpMediaEntity GetEntityByQuery(string queryJson);

        void DeleteEntity(string keyValue);
        void SaveEntity(string keyValue, IcpMediaEntity entity);
        #endregion
    }
}
