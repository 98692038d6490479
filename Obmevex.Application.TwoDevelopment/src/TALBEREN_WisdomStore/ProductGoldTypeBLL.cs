/*
 * Gives callers of ProductGoldTypeIBLL read access to product gold types through one
 * ProductGoldTypeService object. Each method returns the service result directly. An ExceptionEx
 * from below is rethrown untouched. Any other exception goes to
 * ExceptionEx.ThrowBusinessException, whose returned exception is thrown instead. The service
 * object is the only state, so calls need no particular order.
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
    /// 产品金种类型
    /// </summary>
    public class ProductGoldTypeBLL : ProductGoldTypeIBLL
    {
        /// <summary>
        /// Created with the BLL and used by all three read methods.
        /// </summary>
        private ProductGoldTypeService ProductGoldTypeService = new ProductGoldTypeService();
        /// <summary>
        /// 获取列表数据
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        /// </summary>
        public IEnumerable<ProductGoldTypeEntity> GetList(string queryJson)
        {
            try
            {
                return ProductGoldTypeService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // An ExceptionEx is rethrown with "throw;", so its stack trace is kept and it is
                // not wrapped twice.
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // Other exception types are replaced by the exception that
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
        public IEnumerable<ProductGoldTypeEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // Paging and filter values are not checked here; the service builds the query from
                // them.
                return ProductGoldTypeService.GetPageList(pagination, queryJson);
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
        public ProductGoldTypeEntity GetEntity(string keyValue)
        {
            try
            {
                // keyValue goes to the service unchanged, and its result, found or not, is
                // returned as is.
                return ProductGoldTypeService.GetEntity(keyValue);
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
