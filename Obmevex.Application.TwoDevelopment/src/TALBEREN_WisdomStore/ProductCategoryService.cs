/*
 * Builds and runs the read queries for product categories against view_Store_Product_Category.
 * Both list queries select the columns in fieldSql and read through the repository named WSDBRead.
 * GetEntity looks up one row through the repository named WSDataLink. GetPageList turns a JSON
 * filter into a WHERE clause whose values are Dapper parameters. An ExceptionEx passes through
 * unchanged, and any other exception is replaced by the result of
 * ExceptionEx.ThrowServiceException.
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
    public class ProductCategoryService : RepositoryFactory
    {
        /// <summary>
        /// Column list shared by GetList and GetPageList; it selects exactly the three properties
        /// that ProductCategoryEntity declares.
        /// </summary>
        string fieldSql = @" t.CategoryId
                        ,t.CategoryName
                        ,t.SortCode
            ";
        /// <summary>
        /// Returns every row of the view, with no WHERE clause and no paging.
        /// </summary>
        public IEnumerable<ProductCategoryEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM [dbo].[view_Store_Product_Category] t WITH(NOLOCK) ");
                return this.BaseRepository("WSDBRead").FindList<ProductCategoryEntity>(strSql.ToString());
            }
            catch (Exception ex)
            {
                // An ExceptionEx is rethrown with its stack trace intact; only other exception
                // types go through ThrowServiceException.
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
        public IEnumerable<ProductCategoryEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                var queryParam = queryJson.ToJObject();
                StringBuilder strSql = new StringBuilder();
                // The clause starts with " 1=1 " so that each filter below can be appended as "
                // and (...)" whether or not an earlier filter was added. For example, keyword
                // "ring" with StoreCustomers "C1" gives " 1=1  and (t.CategoryName=@keyword or
                // t.CategoryName like @likeKeyword) and (t.StoreCustomerId=@StoreCustomers)". With
                // neither filter, every row qualifies.
                string strWhere = " 1=1 ";
                var dp = new DynamicParameters(new { });
                // A keyword that IsEmpty reports as empty adds no condition and no parameters.
                if (!queryParam["keyword"].IsEmpty())
                {
                    var strKeyword = queryParam["keyword"].ToString();
                    strWhere += " and (t.CategoryName=@keyword or t.CategoryName like @likeKeyword)";
                    dp.Add("keyword", strKeyword, DbType.String);
                    // Keyword "bracelet" becomes "%bracelet%" for the CategoryName LIKE
                    // condition.
                    dp.Add("likeKeyword", "%" + strKeyword + "%", DbType.String);
                }
                // Keeps only the rows whose StoreCustomerId equals the JSON value, which is read
                // as text.
                if (!queryParam["StoreCustomers"].IsEmpty())
                {
                    var strKeyword = queryParam["StoreCustomers"].ToString();
                    strWhere += " and (t.StoreCustomerId=@StoreCustomers)";
                    dp.Add("StoreCustomers", strKeyword, DbType.String);
                }
                
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // Only fixed condition text enters the SQL string; the keyword and customer values
                // travel in dp.
                strSql.Append(" FROM [dbo].[view_Store_Product_Category] t WITH(NOLOCK) where "+ strWhere);
                // This SQL has no ORDER BY or row limit of its own; the pagination object goes to
                // FindList together with the SQL and dp.
                return this.BaseRepository("WSDBRead").FindList<ProductCategoryEntity>(strSql.ToString(), dp, pagination); 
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
        /// Single-row lookup by key through the WSDataLink repository, whereas the list reads use
        /// WSDBRead. The entity's Table attribute names view_Store_Product_Category.
        /// </summary>
        public ProductCategoryEntity GetEntity(string keyValue)
        {
            try
            {
                return this.BaseRepository("WSDataLink").FindEntity<ProductCategoryEntity>(keyValue);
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
