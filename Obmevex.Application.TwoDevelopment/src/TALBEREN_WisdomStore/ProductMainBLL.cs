/*
 * Exposes product listing, tag, certificate, gold type, category, classification and promotion
 * queries. Each call is forwarded with its arguments to one ProductMainService instance held by
 * the object, and the service's result is returned unchanged. Every method wraps that call in the
 * same try/catch, so callers see either an ExceptionEx raised lower down or a business exception
 * built from any other failure. No other state is kept, and the methods need no particular call
 * order.
 */
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// Implements ProductMainIBLL, so callers holding that interface get this forwarding behavior.
    /// </summary>
    public class ProductMainBLL : ProductMainIBLL
    {
        /// <summary>
        /// Created along with the object and not reassigned in this class, so every call on one
        /// instance goes through the same service object.
        /// </summary>
        private ProductMainService ProductMainService = new ProductMainService();
        /// <summary>
        /// queryJson is passed on as given; this layer does no parsing or filtering of its own.
        /// </summary>
        public IEnumerable<ProductMainEntity> GetList(string queryJson)
        {
            try
            {
                return ProductMainService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // An ExceptionEx is already in the project's own exception form, so the bare throw
                // rethrows it with its original stack trace instead of wrapping it a second time.
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // Any other exception, for example a database error coming up from the
                    // service, is converted by ThrowBusinessException and the exception it returns
                    // is thrown here, so the method never returns normally after a failure.
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
        /// <summary>
        /// The caller's pagination object is handed through untouched; this layer applies no paging
        /// of its own.
        /// </summary>
        public IEnumerable<ProductMainEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                return ProductMainService.GetPageList(pagination, queryJson);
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
        /// keyValue goes straight to the service with no null or empty check here, so such input
        /// behaves however the service treats it.
        /// </summary>
        public ProductMainEntity GetEntity(string keyValue)
        {
            try
            {
                return ProductMainService.GetEntity(keyValue);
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
        /// Same paging pass-through as GetPageList, but against the service's special detail query.
        /// </summary>
        public IEnumerable<ProductMainEntity> GetSpecialDetailPageList(Pagination pagination, string queryJson)
        {
            try
            {
                return ProductMainService.GetSpecialDetailPageList(pagination, queryJson);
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
        /// db defaults to null and is forwarded as is, so a caller may supply its own IRepository;
        /// when it is omitted, the service receives null.
        /// </summary>
        public IEnumerable<TALBEREN.Application.ToolEntity.WisdomStoreWcfService.PlusTagItems> GetGlobalTagItemList(TALBEREN.Application.ToolEntity.WisdomStoreWcfService.ProductSearch data, IRepository db = null)
        {
            try
            {
                return ProductMainService.GetGlobalTagItemList(data, db);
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
        /// Returns tag items as plain strings for the same ProductSearch input, forwarding db
        /// exactly as GetGlobalTagItemList does.
        /// </summary>
        public IEnumerable<string> GetTagItems(TALBEREN.Application.ToolEntity.WisdomStoreWcfService.ProductSearch data, IRepository db = null)
        {
            try
            {
                return ProductMainService.GetTagItems(data, db);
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
        /// CertificateId is forwarded unchanged, and whatever the service returns for an unknown id
        /// reaches the caller.
        /// </summary>
        public TALBEREN.Application.ToolEntity.WisdomStoreWcfService.CertificateEntity GetCertificateEntity(string CertificateId)
        {
            try
            {
                return ProductMainService.GetCertificateEntity(CertificateId);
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
        /// Takes a list of strings rather than a ProductSearch; this layer neither copies nor
        /// validates the list before forwarding it with db.
        /// </summary>
        public IEnumerable<TALBEREN.Application.ToolEntity.WisdomStoreWcfService.TagItemEntity> GetTagItemList(List<string> data, IRepository db = null)
        {
            try
            {
                return ProductMainService.GetTagItemList(data, db);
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
        /// Unlike the tag queries, this one takes no repository argument.
        /// </summary>
        public IEnumerable<TALBEREN.Application.ToolEntity.WisdomStoreWcfService.GoldTypeEntity> GetGoldTypeList(TALBEREN.Application.ToolEntity.WisdomStoreWcfService.ProductSearch data)
        {
            try
            {
                return ProductMainService.GetGoldTypeList(data);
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
        /// Takes no input, so its result comes entirely from the service.
        /// </summary>
        public IEnumerable<TALBEREN.Application.ToolEntity.WisdomStoreWcfService.CategoryModel> GetCategoryModelList()
        {
            try
            {
                return ProductMainService.GetCategoryModelList();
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
        /// Parameterless like GetCategoryModelList, with the same rethrow-or-wrap handling.
        /// </summary>
        public IEnumerable<TALBEREN.Application.ToolEntity.WisdomStoreWcfService.ClassificationModel> GetClassificationModelList()
        {
            try
            {
                return ProductMainService.GetClassificationModelList();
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
        /// The parameter order differs from the service call. Callers give queryJson first and may
        /// omit pagination, which then defaults to null. The service receives the two as
        /// (pagination, queryJson).
        /// </summary>
        public IEnumerable<TALBEREN.Application.ToolEntity.WisdomStoreWcfService.ResProductPromotionMain> GetProductPromotionMain(string queryJson, Pagination pagination = null)
        {
            try
            {
                return ProductMainService.GetProductPromotionMain(pagination, queryJson);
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
        /// Same swapped argument order and null pagination default as GetProductPromotionMain, here
        /// for promotion activity rows.
        /// </summary>
        public IEnumerable<TALBEREN.Application.ToolEntity.WisdomStoreWcfService.ResProductPromotionMainActivity> GetProductPromotionMainActivity(string queryJson, Pagination pagination = null)
        {
            try
            {
                return ProductMainService.GetProductPromotionMainActivity(pagination,queryJson);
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
        /// Same pattern again for promotion detail rows; an omitted pagination is forwarded as
        /// null.
        /// </summary>
        public IEnumerable<TALBEREN.Application.ToolEntity.WisdomStoreWcfService.ResProductPromotionDetail> GetProductPromotionDetail(string queryJson, Pagination pagination = null)
        {
            try
            {
                return ProductMainService.GetProductPromotionDetail(pagination,queryJson);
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
