/*
 * Gives callers of ProductCertificateIBLL read access to product certificates by passing every
 * call to one ProductCertificateService object. List, paged list and single-row reads all return
 * the service result unchanged. An ExceptionEx from below is rethrown as it is. Any other
 * exception goes to ExceptionEx.ThrowBusinessException, and the exception it returns is thrown.
 * Beyond the service object, no state is kept between calls.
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
    /// 产品认证
    /// </summary>
    public class ProductCertificateBLL : ProductCertificateIBLL
    {
        /// <summary>
        /// One service object per BLL, used by GetList, GetPageList and GetEntity.
        /// </summary>
        private ProductCertificateService ProductCertificateService = new ProductCertificateService();
        /// <summary>
        /// 获取列表数据
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        /// </summary>
        public IEnumerable<ProductCertificateEntity> GetList(string queryJson)
        {
            try
            {
                return ProductCertificateService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // "throw;" keeps the stack trace of an ExceptionEx and avoids wrapping it again.
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // Every other exception type is swapped for the exception that
                    // ThrowBusinessException returns.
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
        public IEnumerable<ProductCertificateEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // The pagination object and the filter JSON go to the service as they are; paging
                // and filtering are decided there.
                return ProductCertificateService.GetPageList(pagination, queryJson);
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
        public ProductCertificateEntity GetEntity(string keyValue)
        {
            try
            {
                // Returns whatever the service finds for keyValue, with no check here.
                return ProductCertificateService.GetEntity(keyValue);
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
