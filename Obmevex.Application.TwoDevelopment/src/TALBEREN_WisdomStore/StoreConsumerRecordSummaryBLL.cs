/*
 * Business-layer front for consumer visit summaries. Each method passes its arguments unchanged to
 * one StoreConsumerRecordSummaryService and returns its result, so all filtering, grouping and
 * saving rules live in the service. Every method follows the same error rule. An ExceptionEx,
 * which the service already produces for its own failures, is rethrown as is with its stack. Any
 * other exception is wrapped by ExceptionEx.ThrowBusinessException, so a service failure is not
 * wrapped a second time here.
 */
using System.Collections.Generic;
using Obmevex.Util;
using Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描  述：用户访问统计日志表
    /// </summary>
    public class StoreConsumerRecordSummaryBLL : StoreConsumerRecordSummaryIBLL
    {
        /// <summary>
        /// Created with this object and reused by every call. The service keeps only its fixed
        /// column list, so consecutive calls do not affect each other.
        /// </summary>
        private StoreConsumerRecordSummaryService storeConsumerRecordSummaryService = new StoreConsumerRecordSummaryService();

        #region 获取数据
        /// <summary>
        /// Returns every matching raw row with no paging. The filters come from queryJson, as the
        /// service reads it.
        /// </summary>
        public IEnumerable<ConsumerRecordEntity> GetList(string queryJson)
        {
            try
            {
                return storeConsumerRecordSummaryService.GetList(queryJson);
            }
            catch (System.Exception ex)
            {
                // A bare throw keeps the original exception object and stack trace. Only
                // exceptions that are not yet an ExceptionEx reach the wrap below.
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
        /// 获取客户行为日志表数据——》【———享投数据服务自定义函数———】
        /// </summary>
        /// <param name="pagination"></param>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<ConsumerRecordEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // Paging, the promoter restriction for the login user and the summing of view
                // counts all happen in the service. The rows returned are grouped totals, not
                // stored records.
                return storeConsumerRecordSummaryService.GetPageList(pagination, queryJson);
            }
            catch (System.Exception ex)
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

        public ConsumerRecordEntity GetEntity(string keyValue)
        {
            try
            {
                // Single-row lookup by key, taken directly from the repository's FindEntity.
                return storeConsumerRecordSummaryService.GetEntity(keyValue);
            }
            catch (System.Exception ex)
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
                // Deletes by Id through the service; the key is passed down as given.
                storeConsumerRecordSummaryService.DeleteEntity(keyValue);
            }
            catch (System.Exception ex)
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

        public void SaveEntity(string keyValue, ConsumerRecordEntity entity)
        {
            try
            {
                // A null or empty keyValue means insert with a new key; any other value means
                // update of that key.
                storeConsumerRecordSummaryService.SaveEntity(keyValue, entity);
            }
            catch (System.Exception ex)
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
