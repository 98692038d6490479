/*
 * Runs the read queries for product gold types on view_Store_Product_GoldType. Both list methods
 * select the fieldSql columns through the WSDBRead repository. GetEntity reads a single row by key
 * through WSDataLink. GetPageList adds WHERE conditions for a keyword and a StoreCustomers value
 * from the JSON filter, with the values bound as Dapper parameters. ExceptionEx errors pass
 * through, and others are replaced via ExceptionEx.ThrowServiceException.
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
    public class ProductGoldTypeService : RepositoryFactory
    {
        /// <summary>
        /// The three columns both list queries read, one for each property of
        /// ProductGoldTypeEntity.
        /// </summary>
        string fieldSql = @"t.GoldTypeId
                        ,t.GoldTypeName
                        ,t.SortCode
            ";
        /// <summary>
        /// Returns the whole view, with no filter or paging.
        /// </summary>
        public IEnumerable<ProductGoldTypeEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM [dbo].[view_Store_Product_GoldType] t(nolock) ");
                return this.BaseRepository("WSDBRead").FindList<ProductGoldTypeEntity>(strSql.ToString());
            }
            catch (Exception ex)
            {
                // An ExceptionEx is rethrown as it is; any other exception is converted by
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
        /// Builds a filtered page query. Each filter found in queryJson adds one " and (...)"
        /// condition and its parameters.
        /// </summary>
        public IEnumerable<ProductGoldTypeEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                var queryParam = queryJson.ToJObject();
                StringBuilder strSql = new StringBuilder();
                // Starting from " 1=1 " means every filter can be appended the same way. For
                // example, keyword "gold" plus StoreCustomers "C1" gives " 1=1  and
                // (t.GoldTypeName like @likeKeyword) and (t.StoreCustomerId=@StoreCustomers)".
                string strWhere = " 1=1 ";
                var dp = new DynamicParameters(new { });
                // A keyword that IsEmpty reports as empty leaves the clause unchanged.
                if (!queryParam["keyword"].IsEmpty())
                {
                    var strKeyword = queryParam["keyword"].ToString();
                    strWhere += " and (t.GoldTypeName like @likeKeyword)";
                    dp.Add("keyword", strKeyword, DbType.String);
                    // The keyword is matched as a "%keyword%" substring against GoldTypeName.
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
                // The SQL holds only fixed condition text; the keyword and customer values are in
                // dp.
                strSql.Append(" FROM [dbo].[view_Store_Product_GoldType] t(nolock) where "+ strWhere);
                // Neither ORDER BY nor a row limit is in the SQL; pagination reaches FindList
                // together with the SQL and the parameters.
                return this.BaseRepository("WSDBRead").FindList<ProductGoldTypeEntity>(strSql.ToString(), dp, pagination); 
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
        /// Single-row lookup through WSDataLink, a different repository name from the WSDBRead used
        /// by the lists.
        /// </summary>
        public ProductGoldTypeEntity GetEntity(string keyValue)
        {
            try
            {
                return this.BaseRepository("WSDataLink").FindEntity<ProductGoldTypeEntity>(keyValue);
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
