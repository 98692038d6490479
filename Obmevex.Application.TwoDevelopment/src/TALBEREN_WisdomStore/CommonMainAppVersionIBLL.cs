/*
 * Declares the business-layer contract for CommonMainAppVersionEntity records. It covers a
 * filtered list, a paged list, a lookup by key, and delete and save operations keyed by a string.
 */
using System.Collections.Generic;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 日 期：2021-03-17 18:54
    /// 描 述：业务接口
    /// </summary>
    public interface CommonMainAppVersionIBLL
    {
        #region 获取数据
        IEnumerable<CommonMainAppVersionEntity> GetList(string queryJson);
        IEnumerable<CommonMainAppVersionEntity> GetPageList(Pagination pagination, string queryJson);
        CommonMainAppVersionEntity GetEntity(string keyValue);
        #endregion

        #region 提交数据
        void DeleteEntity(string keyValue);
        void SaveEntity(string keyValue,CommonMainAppVersionEntity entity);
        #endregion
    }
}
