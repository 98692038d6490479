/*
 * Declares the business-layer contract for IcpSubjectBaseInfoEntity records. It is limited to a
 * filtered list, a Pagination-driven paged list, a lookup by key, and delete and save operations
 * addressed by that key.
 */
using System.Collections.Generic;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    /// <summary>
    /// 日 期：2024-11-14 19:10
    /// 描 述：业务接口
    /// </summary>
    public interface WXIcpSubjectBaseInfoIBLL
    {
        #region 获取数据

        IEnumerable<IcpSubjectBaseInfoEntity> GetList(string queryJson);
        IEnumerable<IcpSubjectBaseInfoEntity> GetPageList(Pagination pagination, string queryJson);

        IcpSubjectBaseInfoEntity GetEntity(string keyValue);
        #endregion

        #region 提交数据
        void DeleteEntity(string keyValue);
        void SaveEntity(string keyValue, IcpSubjectBaseInfoEntity entity);


        #endregion
    }
}
