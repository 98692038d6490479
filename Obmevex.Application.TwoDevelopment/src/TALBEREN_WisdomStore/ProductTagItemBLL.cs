/*
 * Gives callers of ProductTagItemIBLL read access to product tag values through one
 * ProductTagItemService object. GetList, GetPageList and GetEntity return the service result
 * unchanged. An ExceptionEx from below is rethrown as it is. Every other exception goes to
 * ExceptionEx.ThrowBusinessException, and the exception it returns is thrown. No other state is
 * held between calls.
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
    /// 产品标签值
    /// </summary>
    public class ProductTagItemBLL : ProductTagItemIBLL
    {
        /// <summary>
        /// Service object created with the BLL and shared by its three read methods.
        /// </summary>
        private ProductTagItemService ProductTagItemService = new ProductTagItemService();
        /// <summary>
        /// 获取列表数据
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        /// </summary>
        public IEnumerable<ProductTagItemEntity> GetList(string queryJson)
        {
            try
            {
                return ProductTagItemService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // An ExceptionEx is rethrown with its stack trace and is not wrapped again.
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // Any other exception is replaced by what ThrowBusinessException returns.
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
        public IEnumerable<ProductTagItemEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // The pagination object and queryJson are forwarded as received; the service
                // decides the conditions.
                return ProductTagItemService.GetPageList(pagination, queryJson);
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
        public ProductTagItemEntity GetEntity(string keyValue)
        {
            try
            {
                // keyValue goes to the service as given, and the result is returned unchanged.
                return ProductTagItemService.GetEntity(keyValue);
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
