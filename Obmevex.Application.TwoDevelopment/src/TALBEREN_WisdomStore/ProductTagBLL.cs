/*
 * Gives callers of ProductTagIBLL read access to product tags by forwarding every call to one
 * ProductTagService object. Each method returns what the service returns. An ExceptionEx is
 * rethrown unchanged. Other exceptions go to ExceptionEx.ThrowBusinessException, whose returned
 * exception is thrown. The service object is the only state, so the methods work in any order.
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
    /// 产品标签
    /// </summary>
    public class ProductTagBLL : ProductTagIBLL
    {
        /// <summary>
        /// Created with the BLL and used by GetList, GetPageList and GetEntity.
        /// </summary>
        private ProductTagService ProductTagService = new ProductTagService();
        /// <summary>
        /// 获取列表数据
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        /// </summary>
        public IEnumerable<ProductTagEntity> GetList(string queryJson)
        {
            try
            {
                return ProductTagService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // "throw;" keeps the stack trace of an ExceptionEx, so it is not wrapped a second
                // time.
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // Other exception types are replaced by the exception ThrowBusinessException
                    // returns.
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
        public IEnumerable<ProductTagEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // Paging and filter JSON pass straight through; the service builds the WHERE
                // clause and the paged read.
                return ProductTagService.GetPageList(pagination, queryJson);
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
        public ProductTagEntity GetEntity(string keyValue)
        {
            try
            {
                // The service result for keyValue is returned without a check.
                return ProductTagService.GetEntity(keyValue);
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
