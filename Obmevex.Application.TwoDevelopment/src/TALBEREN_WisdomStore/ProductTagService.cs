/*
 * Runs the read queries for product tags on view_Store_Product_Tag. GetList and GetPageList select
 * the fieldSql columns through the WSDBRead repository. GetEntity fetches one row by key through
 * WSDataLink. GetPageList turns an optional keyword and StoreCustomers value into WHERE conditions
 * with Dapper parameters. ExceptionEx errors are rethrown, and others are replaced via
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
    public class ProductTagService : RepositoryFactory
    {
        /// <summary>
        /// The three columns both list queries read, matching the properties of ProductTagEntity.
        /// </summary>
        string fieldSql = @"
            t.TagId
            ,t.TagName
            ,t.SortCode
            ";
        /// <summary>
        /// Returns every tag in the view, with no filter or paging.
        /// </summary>
        public IEnumerable<ProductTagEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM [dbo].[view_Store_Product_Tag] t(nolock) ");
                return this.BaseRepository("WSDBRead").FindList<ProductTagEntity>(strSql.ToString());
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
        /// Reads one page of tags, adding a condition only for each filter found in queryJson.
        /// </summary>
        public IEnumerable<ProductTagEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                var queryParam = queryJson.ToJObject();
                StringBuilder strSql = new StringBuilder();
                // " 1=1 " allows each condition to be appended as " and (...)". For example,
                // keyword "size" with StoreCustomers "C1" gives " 1=1  and (t.TagName like
                // @likeKeyword) and (t.StoreCustomerId=@StoreCustomers)".
                string strWhere = " 1=1 ";
                var dp = new DynamicParameters(new { });
                // A keyword that IsEmpty reports as empty adds no condition.
                if (!queryParam["keyword"].IsEmpty())
                {
                    var strKeyword = queryParam["keyword"].ToString();
                    strWhere += " and (t.TagName like @likeKeyword)";
                    dp.Add("keyword", strKeyword, DbType.String);
                    // The like parameter wraps the keyword in % so it matches anywhere in TagName.
                    dp.Add("likeKeyword", "%" + strKeyword + "%", DbType.String);
                }
                // Limits the rows to one StoreCustomerId, compared by equality with the value as
                // text.
                if (!queryParam["StoreCustomers"].IsEmpty())
                {
                    var strKeyword = queryParam["StoreCustomers"].ToString();
                    strWhere += " and (t.StoreCustomerId=@StoreCustomers)";
                    dp.Add("StoreCustomers", strKeyword, DbType.String);
                }
                
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // Only fixed condition text goes into the SQL; the filter values are carried in
                // dp.
                strSql.Append(" FROM [dbo].[view_Store_Product_Tag] t(nolock) where "+ strWhere);
                // The SQL holds no ORDER BY or row limit; pagination goes to FindList along with
                // the SQL and dp.
                return this.BaseRepository("WSDBRead").FindList<ProductTagEntity>(strSql.ToString(), dp, pagination); 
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
        /// Single-tag lookup by key through WSDataLink, while the list reads use WSDBRead.
        /// </summary>
        public ProductTagEntity GetEntity(string keyValue)
        {
            try
            {
                return this.BaseRepository("WSDataLink").FindEntity<ProductTagEntity>(keyValue);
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
