using System.Collections.Generic;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 日 期：2021-03-22 17:56
    /// 描 述：业务接口
    /// </summary>
    public interface ConsumerShippingAddressIBLL
    {
        #region 获取数据
        /// <summary>
        /// The filter is a JSON string. GetShippingAddressList below is the typed search.
        /// </summary>
        IEnumerable<ConsumerShippingAddressEntity> GetList(string queryJson);
        IEnumerable<ConsumerShippingAddressEntity> GetPageList(Pagination pagination, string queryJson);
        ConsumerShippingAddressEntity GetEntity(string keyValue);
        #endregion

        #region 提交数据
        void DeleteEntity(string keyValue);
        /// <summary>
        /// Saves the address under the given key value.
        /// </summary>
        void SaveEntity(string keyValue,ConsumerShippingAddressEntity entity);
        #endregion

        /// <summary>
        /// 获取消费者地址列表
        /// </summary>
        /// <param name="CustomerId">账户Id</param>
        /// <returns></returns>
        IEnumerable<ConsumerShippingAddressEntity> GetShippingAddressList(string CustomerId,string UniqueId,int DefaultMark, int AddressCategory,string SearchString,string ConsumerShippingAddressId = "");

        /// <summary>
        /// 新增地址
        /// </summary>
        /// <param name="entity"></param>
        void AddShippingAddress(ConsumerShippingAddressEntity entity);

        /// <summary>
        /// 批量删除地址
        /// </summary>
        /// <param name="AddressIds">地址Id</param>
        /// <param name="CustomerId">账户Id</param>
        /// <returns></returns>
        int RemoveList(List<string> AddressIds,string CustomerId);


        /// <summary>
        /// 获取发货地址
        /// </summary>
        /// <param name="AddressIds"></param>
        /// <param name="CustomerId"></param>
        /// <returns></returns>
        IEnumerable<ConsumerShippingAddressEntity> GetShippingAddressListForIds(List<string> AddressIds, string CustomerId);

        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="entity"></param>
        int EditShippingAddress(ConsumerShippingAddressEntity entity);
    }
}
