using System.Collections.Generic;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 日 期：2021-03-17 18:50
    /// 描 述：业务接口
    /// </summary>
    public interface ClientCustomerClerkConsumerLinkIBLL
    {
        #region 获取数据
        IEnumerable<CustomerClerkConsumerLinkEntity> GetList(string queryJson);
        /// <summary>
        /// Pages return CustomerClerkConsumerModel, not the link entity that GetList returns.
        /// </summary>
        IEnumerable<CustomerClerkConsumerModel> GetPageList(Pagination pagination, string queryJson);
        CustomerClerkConsumerLinkEntity GetEntity(string keyValue);

        #endregion

        #region 提交数据
        void DeleteEntity(string keyValue);
        /// <summary>
        /// Saves the link under the given key value.
        /// </summary>
        void SaveEntity(string keyValue, CustomerClerkConsumerLinkEntity entity);

        #endregion

        #region 数据服务
        /// <summary>
        /// 获取导购共享顾客数据
        /// </summary>
        /// <param name="pagination"></param>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        IEnumerable<ResCustomerClerkConsumerLinkModel> GetWcfPageList(Pagination pagination, string queryJson);

        /// <summary>
        /// 导购共享顾客详情
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        ResCustomerClerkConsumerLinkModel GetWcfEntity(string keyValue);
        /// <summary>
        /// 脸圈-保存导购共享顾客
        /// </summary>
        /// <param name="keyValue"></param>
        /// <param name="entity"></param>
        /// <param name="consumerLink"></param>
        void SaveWcfEntity(string keyValue, CustomerClerkConsumerLinkEntity entity, ConsumerLinkEntity consumerLink = null);
        /// <summary>
        /// 转移导购
        /// </summary>
        /// <param name="OriginalId"></param>
        /// <param name="CustomerClerkId"></param>
        void ChangeCustomerClerkModel(string OriginalId, string CustomerClerkId);
        #endregion
    }
}
