/*
 * Runs the read queries for product certificates on view_Store_Product_Certificate. GetList and
 * GetPageList select the fieldSql columns through the WSDBRead repository. GetEntity reads one row
 * by key through WSDataLink. GetPageList turns an optional keyword and an optional StoreCustomers
 * value from the JSON filter into WHERE conditions, with the values bound as Dapper parameters. An
 * ExceptionEx is rethrown, and other exceptions become the result of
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
    public class ProductCertificateService : RepositoryFactory
    {
        /// <summary>
        /// Columns read by both list queries; they are the three properties of
        /// ProductCertificateEntity.
        /// </summary>
        string fieldSql = @"
                t.CertificateId
                ,t.Title
                ,t.SortCode
            ";
        /// <summary>
        /// Returns all rows of the view, unfiltered and unpaged.
        /// </summary>
        public IEnumerable<ProductCertificateEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM [dbo].[view_Store_Product_Certificate] t(nolock) ");
                return this.BaseRepository("WSDBRead").FindList<ProductCertificateEntity>(strSql.ToString());
            }
            catch (Exception ex)
            {
                // An ExceptionEx keeps its stack trace; anything else is converted by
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
        /// Reads one page of certificates. Conditions are added only for filters present in
        /// queryJson.
        /// </summary>
        public IEnumerable<ProductCertificateEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                var queryParam = queryJson.ToJObject();
                StringBuilder strSql = new StringBuilder();
                // " 1=1 " lets each optional condition start with " and ". For example, keyword
                // "gold" alone gives " 1=1  and (t.Title like @likeKeyword)", and no filters give
                // every row.
                string strWhere = " 1=1 ";
                var dp = new DynamicParameters(new { });
                // A keyword that IsEmpty reports as empty adds no condition.
                if (!queryParam["keyword"].IsEmpty())
                {
                    var strKeyword = queryParam["keyword"].ToString();
                    strWhere += " and (t.Title like @likeKeyword)";
                    dp.Add("keyword", strKeyword, DbType.String);
                    // "%" on both sides makes the Title match a substring match.
                    dp.Add("likeKeyword", "%" + strKeyword + "%", DbType.String);
                }
                // Limits the rows to one StoreCustomerId, compared by equality with the JSON value
                // as text.
                if (!queryParam["StoreCustomers"].IsEmpty())
                {
                    var strKeyword = queryParam["StoreCustomers"].ToString();
                    strWhere += " and (t.StoreCustomerId=@StoreCustomers)";
                    dp.Add("StoreCustomers", strKeyword, DbType.String);
                }
                
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // The SQL text holds only fixed condition strings; the filter values travel in dp.
                strSql.Append(" FROM [dbo].[view_Store_Product_Certificate] t(nolock) where "+ strWhere);
                // The SQL carries no ORDER BY or row limit; pagination is passed to FindList along
                // with the SQL and the parameters.
                return this.BaseRepository("WSDBRead").FindList<ProductCertificateEntity>(strSql.ToString(), dp, pagination); 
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
        /// Key lookup through WSDataLink instead of the WSDBRead repository used for the lists; the
        /// Table attribute on the entity names the view.
        /// </summary>
        public ProductCertificateEntity GetEntity(string keyValue)
        {
            try
            {
                return this.BaseRepository("WSDataLink").FindEntity<ProductCertificateEntity>(keyValue);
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
