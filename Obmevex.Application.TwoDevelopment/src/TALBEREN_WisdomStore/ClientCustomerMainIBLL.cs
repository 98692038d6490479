/*
 * Declares the business-layer contract for customer account records. Alongside the entity list,
 * paged, by-key, delete and save members, it offers a paired read and save for a
 * CustomerPlusModel, both wrapped in TData. It also has an account lookup by user id with an
 * optional code, and a paged browsing-behaviour list.
 */
using System.Collections.Generic;
using Obmevex.Util;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 日 期：2021-03-22 17:47
    /// 描 述：业务接口
    /// </summary>
    public interface ClientCustomerMainIBLL
    {
        #region 获取数据
        IEnumerable<ClientCustomerMainEntity> GetList(string queryJson);
        IEnumerable<ClientCustomerMainEntity> GetPageList(Pagination pagination, string queryJson);
        ClientCustomerMainEntity GetEntity(string keyValue);
        /// <summary>
        /// Wraps a CustomerPlusModel in TData, which is the same model type SavePlusForm accepts,
        /// so the read can feed a later save.
        /// </summary>
        TData<CustomerPlusModel> GetPlusFormData(string keyValue);

        /// <summary>
        /// 获取账户信息
        /// </summary>
        /// <param name="UserId">账户Id</param>
        /// <param name="EnCode">账户入驻编码</param>
        /// <returns></returns>
        ClientCustomerMainEntity GetAccountInfo(string UserId, string EnCode = null);

        /// <summary>
        /// 获取账户浏览记录
        /// </summary>
        /// <param name="pagination">分页数据</param>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        IEnumerable<CustomerBehaviorModel> GetCustomerBehaviors(Pagination pagination, string queryJson);

        #endregion

        #region 提交数据
        void DeleteEntity(string keyValue);
        void SaveEntity(string keyValue, ClientCustomerMainEntity entity);
        /// <summary>
        /// Counterpart to GetPlusFormData: takes the CustomerPlusModel directly rather than a key
        /// plus entity, and reports its outcome as TData.
        /// </summary>
        TData SavePlusForm(CustomerPlusModel entity);
        #endregion
    }
}
