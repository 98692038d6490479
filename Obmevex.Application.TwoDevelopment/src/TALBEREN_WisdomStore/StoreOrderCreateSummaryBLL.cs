/*
 * Business-layer front for order-entry summaries. Each method passes its arguments unchanged to
 * one StoreOrderCreateSummaryService and returns its result, so filtering, grouping, paging and
 * saving rules all live in the service. An ExceptionEx from the service is rethrown unchanged with
 * its stack. Any other exception is wrapped by ExceptionEx.ThrowBusinessException. The promoter
 * relation for the customer list comes from the caller; this class does no lookup of its own.
 */
using System.Collections.Generic;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 创建日期：2020-03-06 12:57
    /// 描  述：订单录入统计
    /// </summary>
    public class StoreOrderCreateSummaryBLL : StoreOrderCreateSummaryIBLL
    {
        /// <summary>
        /// One service instance per BLL object, reused by every call.
        /// </summary>
        private StoreOrderCreateSummaryService storeOrderCreateSummaryService = new StoreOrderCreateSummaryService();

        #region 获取数据
       /// <summary>
       /// Unpaged raw rows from the table, filtered by queryJson.
       /// </summary>
       public IEnumerable<OrderEntity> GetList( string queryJson ){
            try
            {
                return storeOrderCreateSummaryService.GetList( queryJson);
            }
            catch (System.Exception ex)
            {
                // A bare throw keeps the service's exception and stack; only other exceptions are
                // wrapped below.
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
        /// Paged raw rows, with no join or grouping.
        /// </summary>
        public IEnumerable<OrderEntity> GetPageList( Pagination pagination, string queryJson )
        {
            try
            {
                return storeOrderCreateSummaryService.GetPageList( pagination,  queryJson);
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

        /// <summary>
        /// Per-customer, per-day totals. promoterRelation decides whether rows are narrowed to one
        /// promoter's customers and is passed through untouched.
        /// </summary>
        public IEnumerable<ConsumerEntity> GetCustomerPageList(Pagination pagination, string queryJson, PromoterRelationEntity promoterRelation)
        {
            try
            {
                return storeOrderCreateSummaryService.GetCustomerPageList(pagination, queryJson, promoterRelation);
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

        public OrderEntity GetEntity(string keyValue)
        {
            try
            {
                // Single-row lookup by key.
                return storeOrderCreateSummaryService.GetEntity(keyValue);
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
                // Deletes by Id through the service.
                storeOrderCreateSummaryService.DeleteEntity(keyValue);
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
        public void SaveEntity(string keyValue, OrderEntity entity)
        {
            try
            {
                // A null or empty keyValue inserts; any other value updates that key.
                storeOrderCreateSummaryService.SaveEntity(keyValue, entity);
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
