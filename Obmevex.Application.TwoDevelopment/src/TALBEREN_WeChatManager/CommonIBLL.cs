/*
 * Declares the business-layer contract for CommonEntity records. It covers a filtered list, a list
 * paged through a Pagination object and a single lookup by key, plus delete and save operations
 * addressed by that same string key.
 */
using System.Collections.Generic;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    /// <summary>
    /// 日 期：2021-10-21 09:59
    /// 描 述：业务接口
    /// </summary>
    public interface CommonIBLL
    {
        #region 获取数据
        IEnumerable<CommonEntity> GetList(string queryJson);

        IEnumerable<CommonEntity> GetPageList(Pagination pagination, string queryJson);

        CommonEntity GetEntity(string keyValue);
        #endregion

        #region 提交数据
        void DeleteEntity(string keyValue);
        void SaveEntity(string keyValue, CommonEntity entity);
        #endregion
    }
}
