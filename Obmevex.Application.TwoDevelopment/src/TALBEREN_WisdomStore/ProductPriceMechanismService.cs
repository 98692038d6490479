/*
 * Runs the read queries for product price mechanisms on view_Store_Product_PriceMechanism. GetList
 * and GetPageList select the fieldSql columns through the WSDBRead repository. GetEntity reads one
 * row by key through WSDataLink. GetPageList turns a keyword and a StoreCustomers value from the
 * JSON filter into parameterised WHERE conditions. An ExceptionEx is rethrown, and other
 * exceptions are replaced by what ExceptionEx.ThrowServiceException returns.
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
    public class ProductPriceMechanismService : RepositoryFactory
    {
        /// <summary>
        /// Columns read by both list queries, the same three properties ProductPriceMechanismEntity
        /// declares.
        /// </summary>
        string fieldSql = @"
            t.PriceMechanismId
            ,t.PriceMechanismName
            ,t.SortCode
            ";
        /// <summary>
        /// Returns every row of the view, unfiltered and unpaged.
        /// </summary>
        public IEnumerable<ProductPriceMechanismEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM [dbo].[view_Store_Product_PriceMechanism] t WITH(NOLOCK) ");
                return this.BaseRepository("WSDBRead").FindList<ProductPriceMechanismEntity>(strSql.ToString());
            }
            catch (Exception ex)
            {
                // An ExceptionEx keeps its stack trace; every other exception is converted by
                // ThrowServiceException.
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
        /// Reads one page of price mechanisms, adding a condition only for each filter present in
        /// queryJson.
        /// </summary>
        public IEnumerable<ProductPriceMechanismEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                var queryParam = queryJson.ToJObject();
                StringBuilder strSql = new StringBuilder();
                // " 1=1 " lets every optional filter be appended as " and (...)". With no filters
                // the clause stays " 1=1 " and every row qualifies.
                string strWhere = " 1=1 ";
                var dp = new DynamicParameters(new { });
                // A keyword that IsEmpty reports as empty adds no condition and no parameters.
                if (!queryParam["keyword"].IsEmpty())
                {
                    var strKeyword = queryParam["keyword"].ToString();
                    strWhere += " and (t.PriceMechanismName like @likeKeyword)";
                    dp.Add("keyword", strKeyword, DbType.String);
                    // Keyword "gold" becomes "%gold%" for the LIKE parameter on
                    // PriceMechanismName.
                    dp.Add("likeKeyword", "%" + strKeyword + "%", DbType.String);
                }
                // Keeps only the rows whose StoreCustomerId equals the JSON value, taken as text.
                if (!queryParam["StoreCustomers"].IsEmpty())
                {
                    var strKeyword = queryParam["StoreCustomers"].ToString();
                    strWhere += " and (t.StoreCustomerId=@StoreCustomers)";
                    dp.Add("StoreCustomers", strKeyword, DbType.String);
                }
                
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // Only fixed condition text is joined into the SQL; the values go in dp.
                strSql.Append(" FROM [dbo].[view_Store_Product_PriceMechanism] t WITH(NOLOCK) where "+ strWhere);
                // The SQL has no ORDER BY or row limit; pagination is given to FindList with the
                // SQL and the parameters.
                return this.BaseRepository("WSDBRead").FindList<ProductPriceMechanismEntity>(strSql.ToString(), dp, pagination); 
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
        /// Looks up one row by key through WSDataLink, while both list reads use WSDBRead.
        /// </summary>
        public ProductPriceMechanismEntity GetEntity(string keyValue)
        {
            try
            {
                return this.BaseRepository("WSDataLink").FindEntity<ProductPriceMechanismEntity>(keyValue);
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
