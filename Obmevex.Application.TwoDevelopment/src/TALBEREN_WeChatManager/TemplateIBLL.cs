/*
 * Declares the business-layer contract for TemplateEntity records. It offers a filtered list, a
 * Pagination-driven paged list, a lookup by key, and delete and save calls that take the same
 * string key.
 */
using System.Collections.Generic;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    /// <summary>
    /// 日 期：2021-10-21 10:00
    /// 描 述：业务接口
    /// </summary>
    public interface TemplateIBLL
    {
        #region 获取数据
        IEnumerable<TemplateEntity> GetList(string queryJson);

        IEnumerable<TemplateEntity> GetPageList(Pagination pagination, string queryJson);

        TemplateEntity GetEntity(string keyValue);
        #endregion

        #region 提交数据
        void DeleteEntity(string keyValue);
        void SaveEntity(string keyValue, TemplateEntity entity);
        #endregion
    }
}
