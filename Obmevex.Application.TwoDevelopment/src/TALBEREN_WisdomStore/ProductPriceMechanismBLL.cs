/*
 * Gives callers of ProductPriceMechanismIBLL read access to product price mechanisms through one
 * ProductPriceMechanismService object. GetList, GetPageList and GetEntity return the service
 * result unchanged. An ExceptionEx coming up is rethrown as it is. Any other exception is handed
 * to ExceptionEx.ThrowBusinessException, and the exception it returns is thrown. No other state is
 * held, so the calls are independent of each other.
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
    /// 产品价格机制
    /// </summary>
    public class ProductPriceMechanismBLL : ProductPriceMechanismIBLL
    {
        /// <summary>
        /// Service object shared by the three read methods of this BLL.
        /// </summary>
        private ProductPriceMechanismService ProductPriceMechanismService = new ProductPriceMechanismService();
        /// <summary>
        /// 获取列表数据
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        /// </summary>
        public IEnumerable<ProductPriceMechanismEntity> GetList(string queryJson)
        {
            try
            {
                return ProductPriceMechanismService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // "throw;" rethrows an ExceptionEx with its original stack trace instead of
                // wrapping it once more.
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // Non-ExceptionEx errors are replaced by what ThrowBusinessException returns.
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
        public IEnumerable<ProductPriceMechanismEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // Pagination and filter JSON are forwarded untouched; the service turns them into
                // SQL.
                return ProductPriceMechanismService.GetPageList(pagination, queryJson);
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
        public ProductPriceMechanismEntity GetEntity(string keyValue)
        {
            try
            {
                // Returns the service result for keyValue without checking it.
                return ProductPriceMechanismService.GetEntity(keyValue);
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
