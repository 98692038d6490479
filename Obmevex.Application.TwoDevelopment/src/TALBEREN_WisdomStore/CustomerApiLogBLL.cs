/*
 * Business layer for customer API log records: every public method forwards its arguments
 * unchanged to one CustomerApiLogService held in a field and returns that call's result. The only
 * logic is in the catch blocks, where an exception already of type ExceptionEx is rethrown with
 * its stack intact and any other is wrapped before rethrowing. Wrapping goes through
 * ExceptionEx.ThrowBusinessException in every method except GetEntitysByField, which uses
 * ThrowServiceException. The report methods take request models plus a Pagination that is passed
 * along even when null, and for most of them it is optional.
 */
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Web;
using System.Linq.Expressions;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class CustomerApiLogBLL : CustomerApiLogIBLL
    {
        /// <summary>
        /// Created along with the BLL, so each CustomerApiLogBLL instance has its own service
        /// object for its lifetime.
        /// </summary>
        private CustomerApiLogService customerApiLogService = new CustomerApiLogService();

        /// <summary>
        /// queryJson is handed to the service as a raw JSON string; the filter keys are read there,
        /// not here.
        /// </summary>
        public IEnumerable<CustomerApiLogEntity> GetList(string queryJson)
        {
            try
            {
                return customerApiLogService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // A bare throw keeps the original ExceptionEx and its stack trace, so an exception
                // the service has already converted is not wrapped a second time.
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // Any other exception is turned into a business-level exception;
                    // ThrowBusinessException returns the exception object, and the throw here
                    // raises it.
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
        /// <summary>
        /// Paging is left wholly to the service; this method only passes pagination and queryJson
        /// through.
        /// </summary>
        public IEnumerable<CustomerApiLogEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                return customerApiLogService.GetPageList(pagination, queryJson);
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
        public CustomerApiLogEntity GetEntity(string keyValue)
        {
            try
            {
                return customerApiLogService.GetEntity(keyValue);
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
        /// Takes an expression over CustomerApiLogEntity and a pagination that is null by default,
        /// and forwards both.
        /// </summary>
        public IEnumerable<CustomerApiLogEntity> GetEntitysByField(Expression<Func<CustomerApiLogEntity, bool>> expression, Pagination pagination = null)
        {
            try
            {
                return customerApiLogService.GetEntitysByField(expression,pagination);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // This catch wraps other exceptions with ThrowServiceException instead of
                    // ThrowBusinessException, so failures from this method are wrapped differently
                    // from those of its siblings.
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }

        /// <summary>
        /// 浏览记录
        /// </summary>
        /// <param name="data"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        public IEnumerable<ResBrowseHistory> GetBrowseHistory(ReqBrowseProduct data, Pagination pagination = null)
        {
            // The request model and optional pagination pass through unchanged; the result type
            // ResBrowseHistory is shared with GetVisitHistory and GetConsumerBrowseHistory.
            try
            {
                return customerApiLogService.GetBrowseHistory(data, pagination);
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
        /// keyValue is forwarded unchecked, so any handling of a null or empty key rests with the
        /// service.
        /// </summary>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                customerApiLogService.DeleteEntity(keyValue);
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
        /// keyValue and entity are forwarded together; whether a given key means update and an
        /// empty one means insert is decided in the service.
        /// </summary>
        public void SaveEntity(string keyValue, CustomerApiLogEntity entity)
        {
            try
            {
                customerApiLogService.SaveEntity(keyValue, entity);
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
        /// 客户分析
        /// </summary>
        /// <param name="data"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        public IEnumerable<ResCustomerAnalysisModel> GetCustomerAnalysis(ReqBrowseProduct data, Pagination pagination = null)
        {
            // Forwards the ReqBrowseProduct filter, with a pagination that defaults to null, to
            // the service's customer analysis query.
            try
            {
                return customerApiLogService.GetCustomerAnalysis(data, pagination);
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
        /// 品类分析
        /// </summary>
        /// <param name="data"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        public IEnumerable<ResCategoryAnalysisModel> GetCategoryAnalysis(ReqBrowseProduct data, Pagination pagination = null)
        {
            // Same pass-through pattern with the same ReqBrowseProduct request type, returning
            // ResCategoryAnalysisModel rows.
            try
            {
                return customerApiLogService.GetCategoryAnalysis(data, pagination);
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
        /// 单品分析
        /// </summary>
        /// <param name="data"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        public IEnumerable<ResSingleItemAnalysisModel> GetSingleItemAnalysis(ReqBrowseProduct data, Pagination pagination = null)
        {
            // Uses the same ReqBrowseProduct request as the other analyses, so all three reports
            // share one request shape.
            try
            {
                return customerApiLogService.GetSingleItemAnalysis(data, pagination);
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
        /// 客户管理：浏览历史
        /// </summary>
        /// <param name="data"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        public IEnumerable<ResBrowseHistory> GetVisitHistory(ReqVisitModel data, Pagination pagination)
        {
            // Unlike the other report methods, pagination has no default here, so callers must
            // supply the argument, although an explicit null still compiles.
            try
            {
                return customerApiLogService.GetVisitHistory(data, pagination);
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
        ///  从客户进入，可查看：
        ///  近14天内
        ///  总进入次数（从查看客户选择的客户进入的次数）；
        /// 总浏览珠宝件数（日志中“访问路径”打印的“/Information”）；
        ///浏览历史（聚合后的结果）
        /// </summary>
        /// <param name="data"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        public IEnumerable<ResBrowseHistory> GetConsumerBrowseHistory(ReqBrowseProduct data,Pagination pagination=null)
        {
            // Returns the same ResBrowseHistory shape as GetBrowseHistory from the same
            // ReqBrowseProduct request, but through a separate service query.
            try
            {
                return customerApiLogService.GetConsumerBrowseHistory(data, pagination);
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
    }
}
