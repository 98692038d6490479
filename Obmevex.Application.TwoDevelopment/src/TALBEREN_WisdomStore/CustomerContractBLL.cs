/*
 * Business layer for customer contracts that forwards listing, lookup, saving, checking, deleting
 * and stopping to one CustomerContractService. Every method rethrows an ExceptionEx unchanged. Any
 * other exception is wrapped with ExceptionEx.ThrowBusinessException, so callers see a single
 * exception type from this layer. SaveEntity, CheckForm and StopCustomerContract return the
 * service's TData result as it is. This layer adds no validation of its own.
 */
using Obmevex.Util;
using System;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class CustomerContractBLL : CustomerContractIBLL
    {
        /// <summary>
        /// An instance field, so each instance of this class gets its own service.
        /// </summary>
        private CustomerContractService customerContractService = new CustomerContractService();

        #region 获取数据
        /// <summary>
        /// queryJson is passed on untouched; the service decides which keys in it act as filters.
        /// </summary>
        public IEnumerable<CustomerContractEntity> GetList(string queryJson)
        {
            try
            {
                return customerContractService.GetList(queryJson);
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
        /// <summary>
        /// The pagination object goes through unchanged, so the service applies the page and sort
        /// settings.
        /// </summary>
        public IEnumerable<CustomerContractEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                return customerContractService.GetPageList(pagination, queryJson);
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
        public CustomerContractEntity GetEntity(string keyValue)
        {
            try
            {
                return customerContractService.GetEntity(keyValue);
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

        #region 联机云
        /// <summary>
        /// 客户管理  合同验证
        /// </summary>
        /// <returns></returns>
        public IEnumerable<CustomerContractEntity> GetClientContractList(string queryJson)
        {
            try
            {
                // The filter JSON goes straight to the service; this layer only adds the exception
                // handling.
                return customerContractService.GetClientContractList(queryJson);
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
                customerContractService.DeleteEntity(keyValue);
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
        /// <summary>
        /// The TData from the service is returned unchanged, so whatever status it carries reaches
        /// the caller as it is.
        /// </summary>
        public TData SaveEntity(string keyValue, CustomerContractEntity entity)
        {
            try
            {
                return customerContractService.SaveEntity(keyValue, entity);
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
        /// <summary>
        /// The check mark, amount and pay date arrive as strings and are handed on without parsing;
        /// any conversion or validation of them happens in the service.
        /// </summary>
        public TData CheckForm(string keyValue, string CheckMark, string CheckNote, string RealAmount, string PayDate, string PayMsg)
        {
            try
            {
                return customerContractService.CheckForm(keyValue, CheckMark, CheckNote, RealAmount, PayDate, PayMsg);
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
        /// <summary>
        /// Only the contract key is passed on; what stopping a contract changes is decided by the
        /// service.
        /// </summary>
        public TData StopCustomerContract(string keyValue) {
            try
            {
                return customerContractService.StopCustomerContract(keyValue);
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
    }
}
