/*
 * Business-layer wrapper over StoreConsumerSummaryService: each public method forwards its
 * arguments unchanged to the service method of the same name and returns its result. The two
 * layers share no state beyond the single service instance held per BLL object. Every method
 * applies the same error rule. Callers therefore see either an ExceptionEx passed up from below or
 * a business exception built from any other error.
 */
using Obmevex.Application.Organization;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq.Expressions;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class StoreConsumerSummaryBLL : StoreConsumerSummaryIBLL
    {
        /// <summary>
        /// Created with the BLL and reused by all its calls. The service holds only its fixed
        /// column list, so sharing it across calls carries no per-query state.
        /// </summary>
        private StoreConsumerSummaryService storeConsumerSummaryService = new StoreConsumerSummaryService();

        #region  获取数据
        /// <summary>
        /// 获取消费者列表数据
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<ConsumerEntity> GetList(string queryJson)
        {
            try
            {
                return storeConsumerSummaryService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // An ExceptionEx has already been wrapped lower down, so it is rethrown as is with
                // its stack kept. Anything else is wrapped once as a business exception; the same
                // rule repeats in every method below.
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
        /// 获取消费者列表数据
        /// </summary>
        /// <param name="pagination"></param>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<ConsumerEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // Paging is applied by the repository from the pagination object. The filter keys
                // read from queryJson are the same as for GetList.
                return storeConsumerSummaryService.GetPageList(pagination, queryJson);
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
        /// 获取品牌列表数据
        /// </summary>
        /// <param name="pagination"></param>
        /// <param name="queryJson"></param>
        /// <param name="promoterRelation"></param>
        /// <returns></returns>
        public IEnumerable<CustomerMdeol> GetCustomerPageList(Pagination pagination, string queryJson, PromoterRelationEntity promoterRelation)
        {
            try
            {
                // promoterRelation restricts the merchants to a promoter's own account and its
                // child accounts only when its OperatorType is 0. See the service method for the
                // full filter rules.
                return storeConsumerSummaryService.GetCustomerPageList(pagination, queryJson, promoterRelation);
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
        /// 获取导购列表数据
        /// </summary>
        /// <param name="pagination"></param>
        /// <param name="queryJson"></param>
        /// <param name="promoterRelation"></param>
        /// <returns></returns>
        public IEnumerable<ClerkModel> GetClerkPageList(Pagination pagination, string queryJson, PromoterRelationEntity promoterRelation)
        {
            try
            {
                // Returns an empty list, not an error, when queryJson is empty, because the
                // service builds no query in that case.
                return storeConsumerSummaryService.GetClerkPageList(pagination, queryJson, promoterRelation);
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
        /// 获取消费者实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public ConsumerEntity GetEntity(string keyValue)
        {
            try
            {
                return storeConsumerSummaryService.GetEntity(keyValue);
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

        #region  提交数据
        /// <summary>
        /// 删除消费者实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Removes the summary rows whose Id equals keyValue.
                storeConsumerSummaryService.DeleteEntity(keyValue);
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
        /// 保存消费者实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="entity">消费者实体</param>
        public void SaveEntity(string keyValue, ConsumerEntity entity)
        {
            try
            {
                // A null or empty keyValue means insert with a new GUID key and creation time. Any
                // other value updates the row with that Id.
                storeConsumerSummaryService.SaveEntity(keyValue, entity);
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
