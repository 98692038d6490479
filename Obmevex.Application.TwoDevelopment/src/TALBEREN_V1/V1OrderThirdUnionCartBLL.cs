/*
 * Business layer for the cart: each method forwards to one V1OrderThirdUnionCartService created
 * with the BLL and returns its result unchanged. The five key-based methods rethrow an ExceptionEx
 * as it is and wrap any other exception with ThrowBusinessException. The client-scoped
 * DeleteEntity and GetList have no handler and pass exceptions straight through.
 */
using Obmevex.Util;
using System;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_V1
{
    public class V1OrderThirdUnionCartBLL : V1OrderThirdUnionCartIBLL
    {
        /// <summary>
        /// One service instance exists per BLL, created when the BLL is built. The service's only
        /// field is its column list, so reusing it across calls keeps no per-call state.
        /// </summary>
        private V1OrderThirdUnionCartService v1OrderThirdUnionCartService = new V1OrderThirdUnionCartService();
        #region 获取数据



        public IEnumerable<OrderThirdUnionCartEntity> GetList(string queryJson)
        {
            try
            {
                return v1OrderThirdUnionCartService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // Keeps an ExceptionEx intact so it is not wrapped a second time. Any other
                // exception is wrapped by ThrowBusinessException, the business-layer counterpart
                // of the service's ThrowServiceException.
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
        public IEnumerable<OrderThirdUnionCartEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                return v1OrderThirdUnionCartService.GetPageList(pagination, queryJson);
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
        public OrderThirdUnionCartEntity GetEntity(string keyValue)
        {
            try
            {
                return v1OrderThirdUnionCartService.GetEntity(keyValue);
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
                v1OrderThirdUnionCartService.DeleteEntity(keyValue);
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
        public void SaveEntity(string keyValue, OrderThirdUnionCartEntity entity)
        {
            try
            {
                v1OrderThirdUnionCartService.SaveEntity(keyValue, entity);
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

        /// <summary>
        /// Has no try/catch, so failures reach the caller as raised. This includes the case of a
        /// null CartIds when BatchCategory is not 1.
        /// </summary>
        public int DeleteEntity(string ClientId, int BatchCategory, List<string> CartIds)
        {
            return v1OrderThirdUnionCartService.DeleteEntity(ClientId, BatchCategory, CartIds);
        }

        /// <summary>
        /// Passing null or an empty list as CartIds returns the client's full cart of rows whose
        /// DeleteMark is 0 or NULL.
        /// </summary>
        public IEnumerable<OrderThirdUnionCartEntity> GetList(string ClientId, List<string> CartIds)
        {
            return v1OrderThirdUnionCartService.GetList(ClientId, CartIds);
        }
    }
}
