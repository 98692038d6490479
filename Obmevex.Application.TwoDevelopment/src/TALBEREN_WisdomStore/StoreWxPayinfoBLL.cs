/*
 * Forwards each payment-settings request from StoreWxPayinfoIBLL callers to a single
 * StoreWxPayinfoService and returns its result as is. Every method follows the same error rule: an
 * ExceptionEx is rethrown untouched, and any other exception is converted through
 * ExceptionEx.ThrowBusinessException.
 */
using Obmevex.Util;
using System;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class StoreWxPayinfoBLL : StoreWxPayinfoIBLL
    {
        /// <summary>
        /// One service instance per BLL object, reused for all calls.
        /// </summary>
        private StoreWxPayinfoService storeWxPayinfoService = new StoreWxPayinfoService();

        public IEnumerable<WxPayinfoEntity> GetList(string queryJson)
        {
            try
            {
                return storeWxPayinfoService.GetList(queryJson);
            }
            catch ( Exception ex )
            {
                // Checking the type first means an ExceptionEx from the service keeps its original
                // form instead of being wrapped twice.
                if ( ex is ExceptionEx )
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }

        public IEnumerable<object> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // Returns untyped rows because the service's query adds the joined CustomerName
                // column.
                return storeWxPayinfoService.GetPageList(pagination, queryJson); 
            }
            catch ( Exception ex )
            {
                if ( ex is ExceptionEx )
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }

        public WxPayinfoEntity GetEntity(string keyValue)
        {
            try
            {
                return storeWxPayinfoService.GetEntity(keyValue);
            }
            catch ( Exception ex )
            {
                if ( ex is ExceptionEx )
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }

        public void DeleteEntity(string keyValue)
        {
            try
            {
                // The service deletes the row whose PayinfoId equals keyValue.
                storeWxPayinfoService.DeleteEntity(keyValue);
            }
            catch ( Exception ex )
            {
                if ( ex is ExceptionEx )
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }

        public void SaveEntity(string keyValue, WxPayinfoEntity entity)
        {
            try
            { 
                // Insert or update is chosen in the service from keyValue: a null or empty key
                // inserts a new row.
                storeWxPayinfoService.SaveEntity(keyValue, entity);     
            }
            catch ( Exception ex )
            {
                if ( ex is ExceptionEx )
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
