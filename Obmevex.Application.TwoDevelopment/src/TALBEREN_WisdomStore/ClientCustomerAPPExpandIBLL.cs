/*
 * Declares the business-layer contract for CustomerAPPExpandEntity records. It covers a filtered
 * list, a paged list, a lookup by key, and delete and save operations addressed by that string
 * key.
 */
using System.Collections.Generic;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 日 期：2021-03-17 18:49
    /// 描 述：业务接口
    /// </summary>
    public interface ClientCustomerAPPExpandIBLL
    {
        #region 获取数据
        IEnumerable<CustomerAPPExpandEntity> GetList(string queryJson);
        IEnumerable<CustomerAPPExpandEntity> GetPageList(Pagination pagination, string queryJson);
        CustomerAPPExpandEntity GetEntity(string keyValue);
        #endregion

        #region 提交数据
        void DeleteEntity(string keyValue);
        void SaveEntity(string keyValue,CustomerAPPExpandEntity entity);
        #endregion
    }
}
