/*
 * Declares the business-layer contract for CustomerAPPParameterEntity records. It offers a
 * query-string list, a Pagination-driven paged list, a by-key lookup, and delete and save
 * operations keyed by a string.
 */
using System.Collections.Generic;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 日 期：2021-03-17 18:49
    /// 描 述：业务接口
    /// </summary>
    public interface ClientCustomerAPPParameterIBLL
    {
        #region 获取数据
        IEnumerable<CustomerAPPParameterEntity> GetList(string queryJson);
        IEnumerable<CustomerAPPParameterEntity> GetPageList(Pagination pagination, string queryJson);
        CustomerAPPParameterEntity GetEntity(string keyValue);
        #endregion

        #region 提交数据
        void DeleteEntity(string keyValue);
        void SaveEntity(string keyValue,CustomerAPPParameterEntity entity);
        #endregion
    }
}
