/*
 * Gives callers of ProductCategoryIBLL read access to product categories by forwarding each call
 * to one ProductCategoryService object. GetList, GetPageList and GetEntity all work the same way.
 * The service result is returned unchanged. An ExceptionEx is rethrown as it is, and any other
 * exception goes through ExceptionEx.ThrowBusinessException. The only state is the service object,
 * so the methods can be called in any order.
 */
using Obmevex.Application.Base.SystemModule;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using Obmevex.DataBase.Repository;
using Newtonsoft.Json.Linq;
using System.ComponentModel.DataAnnotations.Schema;

using Obmevex.Application.Base.AuthorizeModule;
namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 产品分类
    /// </summary>
    public class ProductCategoryBLL : ProductCategoryIBLL
    {
        /// <summary>
        /// Created with each BLL object and used by all three methods.
        /// </summary>
        private ProductCategoryService ProductCategoryService = new ProductCategoryService();
        /// <summary>
        /// 获取列表数据
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        /// </summary>
        public IEnumerable<ProductCategoryEntity> GetList(string queryJson)
        {
            try
            {
                return ProductCategoryService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // An ExceptionEx is passed up with "throw;", which keeps its original stack trace,
                // so an error that already has this type is not wrapped a second time.
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // Any other exception is given to ThrowBusinessException, and the exception it
                    // returns is the one the caller receives.
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
        /// <summary>
        /// 获取分页列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        public IEnumerable<ProductCategoryEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // Pagination and query JSON go to the service untouched; the filters and the paged
                // read are built there.
                return ProductCategoryService.GetPageList(pagination, queryJson);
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
        /// 获取
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public ProductCategoryEntity GetEntity(string keyValue)
        {
            try
            {
                // keyValue is passed through as given, and the caller receives whatever the
                // service returns for it, including for a key that has no row.
                return ProductCategoryService.GetEntity(keyValue);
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
