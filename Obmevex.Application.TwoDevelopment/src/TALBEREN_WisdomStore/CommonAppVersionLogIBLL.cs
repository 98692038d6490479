/*
 * Declares the business-layer contract for CommonAppVersionLogEntity records. It covers a filtered
 * list, a paged list, a lookup by key, and delete and save operations addressed by that same
 * string key.
 */
using System.Collections.Generic;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 日 期：2021-03-17 18:53
    /// 描 述：业务接口
    /// </summary>
    public interface CommonAppVersionLogIBLL
    {
        #region 获取数据
        IEnumerable<CommonAppVersionLogEntity> GetList(string queryJson);
        IEnumerable<CommonAppVersionLogEntity> GetPageList(Pagination pagination, string queryJson);
        CommonAppVersionLogEntity GetEntity(string keyValue);
        #endregion

        #region 提交数据
        void DeleteEntity(string keyValue);
        void SaveEntity(string keyValue,CommonAppVersionLogEntity entity);
        #endregion
    }
}
