/*
 * Business layer for the customer shop-search settings. Each method forwards its arguments to
 * StoreClientShopSearchService and returns that result unchanged. Errors keep one pattern: an
 * ExceptionEx is rethrown as it is, so a service-level exception is not wrapped twice, and any
 * other exception is wrapped by ExceptionEx.ThrowBusinessException. Each instance holds its own
 * service object, created with the field initializer.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class StoreClientShopSearchBLL : StoreClientShopSearchIBLL
    {
        /// <summary>
        /// Created once per BLL instance and used by every method. The service builds SQL per call
        /// and keeps only its fixed column list.
        /// </summary>
        private StoreClientShopSearchService storeClientShopSearchService = new StoreClientShopSearchService();

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<dynamic> GetList(string queryJson)
        {
            // Only the type test in the catch decides whether an exception is wrapped; the result
            // is returned untouched.
            try
            {
                return storeClientShopSearchService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // An ExceptionEx has already been classified further down, so a bare throw keeps
                // its stack trace.
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // Any other failure, such as a database or JSON parsing error, is turned into
                    // a business exception here.
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }

        /// <summary>
        /// The pagination object goes straight to the repository's paged query.
        /// </summary>
        public IEnumerable<dynamic> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                return storeClientShopSearchService.GetPageList(pagination, queryJson);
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
        /// Returns the customer's effective price-add settings, merged with the defaults in the
        /// service's SQL.
        /// </summary>
        public IEnumerable<ShopSearchSetting> GetNewList(string queryJson)
        {
            try
            {
                return storeClientShopSearchService.GetNewList(queryJson);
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
        /// 获取实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public ClientShopSearchEntity GetEntity(string keyValue)
        {
            try
            {
                return storeClientShopSearchService.GetEntity(keyValue);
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
        /// queryJson should carry CustomerId. The service filters the price relation rows by it.
        /// </summary>
        public IEnumerable<PriceAddRelationModel> GetPriceAddRelationList(string queryJson)
        {
            try
            {
                return storeClientShopSearchService.GetPriceAddRelationList(queryJson);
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
        /// 删除实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                 // Returns nothing. A failed delete shows up only as an exception.
                 storeClientShopSearchService.DeleteEntity(keyValue);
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
        /// 保存实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="entity">实体</param>
        public bool SaveEntity(string keyValue, ClientShopSearchEntity entity)
        {
            // Passes back the service's result. False means the save was refused because of a
            // duplicate customer and price-add pair, or nothing was written.
            try
            {
                return storeClientShopSearchService.SaveEntity(keyValue, entity);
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
        /// The same column set as GetEntity, with extra filters such as a comma-separated
        /// CustomerIds list.
        /// </summary>
        public IEnumerable<ClientShopSearchEntity> GetWcfList(string queryJson)
        {
            try
            {
                return storeClientShopSearchService.GetWcfList(queryJson);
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
