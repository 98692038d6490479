/*
 * Passes product tag album queries to one ProductTagAlbumsService instance and returns its results
 * unchanged. Each method wraps its call the same way: an ExceptionEx is rethrown as it is, and any
 * other exception is replaced by the result of ExceptionEx.ThrowBusinessException. Two of the
 * lookups fetch rows by product, one taking a single ProductId and the other a list of ids.
 */
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描 述：产品标签明细业务类
    /// </summary>
    public class ProductTagAlbumsBLL : ProductTagAlbumsIBLL
    {
        /// <summary>
        /// The field has the same name as its type. Inside this class the name resolves to the
        /// field when an instance method is called on it, so each call below goes to this instance.
        /// </summary>
        private ProductTagAlbumsService ProductTagAlbumsService = new ProductTagAlbumsService();
        #region 获取数据
        /// <summary>
        /// 获取列表数据
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns>返回列表数据</returns>
        public IEnumerable<ProductTagAlbumsEntity> GetList(string queryJson)
        {
            try
            {
                return ProductTagAlbumsService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // A bare throw keeps the stack trace of an ExceptionEx raised lower down, rather
                // than wrapping it again.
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
        /// 获取列表数据
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns>返回分页列表</returns>
        public IEnumerable<ProductTagAlbumsEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // Paging is left to the service, and the pagination object is passed on as
                // received.
                return ProductTagAlbumsService.GetPageList(pagination, queryJson);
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
        /// <returns>返回实体</returns>
        public ProductTagAlbumsEntity GetEntity(string keyValue)
        {
            try
            {
                return ProductTagAlbumsService.GetEntity(keyValue);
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
        /// 获取产品的图文详情
        /// </summary>
        /// <param name="ProductId"></param>
        /// <returns></returns>
        public IEnumerable<ProductTagAlbumsEntity> GetProductImgList(string ProductId)
        {
            try
            {
                // The id goes to the service unchanged, so handling of null or empty ids is left
                // to the service.
                return ProductTagAlbumsService.GetProductImgList(ProductId);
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
        /// 获取产品的图文详情
        /// </summary>
        /// <param name="ProductIds"></param>
        /// <returns></returns>
        public IEnumerable<ProductTagAlbumsEntity> GetProductImgLists(List<string> ProductIds)
        {
            try
            {
                // The caller's list object is passed on as it is, whether it is empty or null.
                return ProductTagAlbumsService.GetProductImgLists(ProductIds);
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
        #endregion
    }
}
