/*
 * Business-layer front for customer shipping addresses, forwarding every call to one
 * ConsumerShippingAddressService. The five generic list, page, get, delete and save methods
 * convert exceptions the same way as ClientAccountRegBLL: ExceptionEx passes through, and anything
 * else is converted by ExceptionEx.ThrowBusinessException. The extension methods after them have
 * no try/catch. Whatever the service throws, including an exception rethrown after a rollback,
 * reaches the caller unchanged.
 */
using Obmevex.Util;
using System;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class ConsumerShippingAddressBLL : ConsumerShippingAddressIBLL
    {
        /// <summary>
        /// Single service instance used by every method; this class keeps no other state.
        /// </summary>
        private ConsumerShippingAddressService consumerShippingAddressService = new ConsumerShippingAddressService();
        #region 获取数据

        public IEnumerable<ConsumerShippingAddressEntity> GetList(string queryJson)
        {
            try
            {
                return consumerShippingAddressService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // Rethrowing with throw; keeps the original stack trace for ExceptionEx, while
                // other exceptions are replaced by the one ThrowBusinessException returns.
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
        public IEnumerable<ConsumerShippingAddressEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                return consumerShippingAddressService.GetPageList(pagination, queryJson);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
        public ConsumerShippingAddressEntity GetEntity(string keyValue)
        {
            try
            {
                return consumerShippingAddressService.GetEntity(keyValue);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
        #endregion

        #region 提交数据

        public void DeleteEntity(string keyValue)
        {
            try
            {
                consumerShippingAddressService.DeleteEntity(keyValue);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
        public void SaveEntity(string keyValue, ConsumerShippingAddressEntity entity)
        {
            try
            {
                consumerShippingAddressService.SaveEntity(keyValue, entity);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
       #endregion
       #region 扩张
        /// <summary>
        /// 获取客户收货地址列表数据
        /// </summary>
        /// <param name="ConsumerShippingAddressId">主键</param>
        public IEnumerable<ConsumerShippingAddressEntity> GetShippingAddressList(string CustomerId, string UniqueId, int DefaultMark, int AddressCategory, string SearchString,string ConsumerShippingAddressId = "")
        {
            // Each of these drops its filter: an empty CustomerId, UniqueId or SearchString, a
            // DefaultMark other than 1, or an AddressCategory of 0. A non-empty
            // ConsumerShippingAddressId replaces the text search; see the service method.
            return consumerShippingAddressService.GetShippingAddressList(CustomerId,UniqueId,DefaultMark, AddressCategory, SearchString, ConsumerShippingAddressId);
        }

        /// <summary>
        /// 添加客户收货地址
        /// </summary>
        public void AddShippingAddress(ConsumerShippingAddressEntity entity)
        {
            // The service runs this in a transaction. The first address in a customer, UniqueId
            // and category scope becomes the default. Otherwise, a new default first clears the
            // old defaults of that scope.
            consumerShippingAddressService.AddShippingAddress(entity);
           
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        public int RemoveList(List<string> AddressIds, string CustomerId)
        {
            // Rows must match both the id list and CustomerId, so ids owned by another customer
            // are not deleted. The returned int is what the repository's ExecuteBySql reports.
            return consumerShippingAddressService.RemoveList(AddressIds, CustomerId);
        }
        /// <summary>
        /// 批量查询
        /// </summary>
        public IEnumerable<ConsumerShippingAddressEntity> GetShippingAddressListForIds(List<string> AddressIds,string CustomerId)
        {
            // Uses the same CustomerId plus id-list filter as RemoveList, but reads rows instead
            // of deleting them; a null list is sent as an empty one.
            return consumerShippingAddressService.GetShippingAddressListForIds(AddressIds, CustomerId);
        }

        public int EditShippingAddress(ConsumerShippingAddressEntity entity)
        {
            // Returns the Update result. Like AddShippingAddress, it may reset other defaults, or
            // force DefaultMark to 1 when the scope has no addresses.
            return consumerShippingAddressService.EditShippingAddress(entity);
        }

        #endregion
    }
}
