/*
 * Runs the read queries for product tag albums on view_Store_Product_TagAlbums. Every list query
 * selects the four fieldSql columns through the WSDBRead repository, and GetEntity reads one row
 * by key through WSDataLink. GetPageList builds filters from JSON. GetProductImgList selects the
 * rows of one product, and GetProductImgLists selects the rows of several products. Both image
 * methods demand at least one product id. Errors that are already ExceptionEx are rethrown; other
 * errors go through ExceptionEx.ThrowServiceException.
 */
using Dapper;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class ProductTagAlbumsService : RepositoryFactory
    {
        /// <summary>
        /// Four columns only: TagAlbumsId, ProductId, TagItemId and TagItemName. Every query in
        /// this class reads this list, so the other properties of ProductTagAlbumsEntity stay null
        /// in its results.
        /// </summary>
        string fieldSql = @"
            t.TagAlbumsId
            ,t.ProductId
            ,t.TagItemId
            ,t.TagItemName
            ";
        /// <summary>
        /// Returns every row of the view, with no filter or paging.
        /// </summary>
        public IEnumerable<ProductTagAlbumsEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM [dbo].[view_Store_Product_TagAlbums] t WITH(NOLOCK) ");
                return this.BaseRepository("WSDBRead").FindList<ProductTagAlbumsEntity>(strSql.ToString());
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }
        /// <summary>
        /// Reads one page of rows, with a condition for each filter found in queryJson.
        /// </summary>
        public IEnumerable<ProductTagAlbumsEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                var queryParam = queryJson.ToJObject();
                StringBuilder strSql = new StringBuilder();
                // " 1=1 " lets each filter start with " and ". For example, keyword "ring" and
                // StoreCustomers "C1" give " 1=1  and (t.TagItemName like @likeKeyword) and
                // (t.StoreCustomerId=@StoreCustomers)".
                string strWhere = " 1=1 ";
                var dp = new DynamicParameters(new { });
                // A keyword that IsEmpty reports as empty adds nothing.
                if (!queryParam["keyword"].IsEmpty())
                {
                    var strKeyword = queryParam["keyword"].ToString();
                    strWhere += " and (t.TagItemName like @likeKeyword)";
                    dp.Add("keyword", strKeyword, DbType.String);
                    // For keyword "ring", TagItemName must contain it via "%ring%". Values go in
                    // as parameters, not as SQL text.
                    dp.Add("likeKeyword", "%" + strKeyword + "%", DbType.String);
                }
                // Keeps only the rows whose StoreCustomerId equals the given value as text.
                if (!queryParam["StoreCustomers"].IsEmpty())
                {
                    var strKeyword = queryParam["StoreCustomers"].ToString();
                    strWhere += " and (t.StoreCustomerId=@StoreCustomers)";
                    dp.Add("StoreCustomers", strKeyword, DbType.String);
                }
                
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM [dbo].[view_Store_Product_TagAlbums] t WITH(NOLOCK) where "+ strWhere);
                // No ORDER BY or row limit is written here; pagination goes to FindList together
                // with the SQL and dp.
                return this.BaseRepository("WSDBRead").FindList<ProductTagAlbumsEntity>(strSql.ToString(), dp, pagination); 
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }
        /// <summary>
        /// Single-row lookup by key through WSDataLink instead of the WSDBRead repository used
        /// elsewhere in this class.
        /// </summary>
        public ProductTagAlbumsEntity GetEntity(string keyValue)
        {
            try
            {
                return this.BaseRepository("WSDataLink").FindEntity<ProductTagAlbumsEntity>(keyValue);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }

        /// <summary>
        /// 产品主图
        /// </summary>
        /// <param name="ProductId"></param>
        /// <returns></returns>
        public IEnumerable<ProductTagAlbumsEntity> GetProductImgList(string ProductId)
        {
            try
            {
                // Unlike GetPageList, this method has no paging: all rows of the product are
                // returned in one list.
                StringBuilder strSql = new StringBuilder();
                string strWhere = " 1=1 ";
                var dp = new DynamicParameters(new { });
                // A ProductId that IsEmpty reports as empty does not return all rows; it goes to
                // the else branch and fails.
                if (!ProductId.IsEmpty())
                {
                    strWhere += " and  ProductId=@ProductId ";
                    dp.Add("ProductId", ProductId, DbType.String);
                }
                else
                {
                    // This plain Exception, whose message says the product is required, is caught
                    // by the catch below. Because it is not an ExceptionEx, the caller receives
                    // the exception returned by ThrowServiceException and not this one.
                    throw new Exception("产品不能为空");
                }
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM [dbo].[view_Store_Product_TagAlbums] t WITH(NOLOCK) where "+strWhere);
                // dp holds only ProductId, and no pagination is passed, so FindList gets the full
                // result for that product.
                return this.BaseRepository("WSDBRead").FindList<ProductTagAlbumsEntity>(strSql.ToString(), dp);
              
            }
            catch (Exception ex)
            {
                // An ExceptionEx is rethrown untouched; other exceptions, including the empty-id
                // one above, go through ThrowServiceException.
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }

        /// <summary>
        /// 获取产品封面
        /// </summary>
        /// <param name="ProductIds">多个产品id集合</param>
        /// <returns></returns>
        public IEnumerable<ProductTagAlbumsEntity> GetProductImgLists(List<string> ProductIds)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                string strWhere = " 1=1 ";
               
                // A null list or an empty list both fail with the same exception; ProductIds must
                // hold at least one id.
                if (ProductIds != null && ProductIds.Count() > 0)
                {
                    // The IN list text is built by Str.GetWhereIds from the ids and written into
                    // the SQL itself. For two ids the clause becomes " 1=1  and ProductId in (...)
                    // " with that text between the parentheses.
                    strWhere += " and ProductId in (" + Str.GetWhereIds(ProductIds) + ") ";
                }
                else
                {
                    // As in GetProductImgList, this Exception is not an ExceptionEx, so the catch
                    // hands it to ThrowServiceException.
                    throw new Exception("产品不能为空");
                }

                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM [dbo].[view_Store_Product_TagAlbums] t WITH(NOLOCK) where " + strWhere);
                // FindList is called with the SQL alone, with no parameters and no pagination,
                // since the ids are already in the text; every matching row of every listed
                // product is returned.
                return this.BaseRepository("WSDBRead").FindList<ProductTagAlbumsEntity>(strSql.ToString());

            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }
    }
}
