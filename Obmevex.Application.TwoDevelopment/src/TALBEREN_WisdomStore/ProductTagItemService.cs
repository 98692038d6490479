/*
 * Runs the read queries for product tag values on view_Store_Product_TagItem. GetList and
 * GetPageList select the four fieldSql columns through the WSDBRead repository, and GetEntity
 * reads one row by key through WSDataLink. GetPageList adds conditions for a keyword and a
 * StoreCustomers value from the JSON filter, with the values bound as Dapper parameters. An
 * ExceptionEx is rethrown; other exceptions become the result of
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
    public class ProductTagItemService : RepositoryFactory
    {
        /// <summary>
        /// Columns read by both list queries, one for each of the four properties of
        /// ProductTagItemEntity, TagId included.
        /// </summary>
        string fieldSql = @"
                t.TagItemId
                ,t.TagId
                ,t.TagItemName
                ,t.SortCode
            ";
        /// <summary>
        /// Returns every tag value in the view, across all tags, with no filter or paging.
        /// </summary>
        public IEnumerable<ProductTagItemEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM [dbo].[view_Store_Product_TagItem] t(nolock) ");
                return this.BaseRepository("WSDBRead").FindList<ProductTagItemEntity>(strSql.ToString());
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
        /// Builds a filtered page query, adding one " and (...)" condition for each filter present
        /// in queryJson.
        /// </summary>
        public IEnumerable<ProductTagItemEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                var queryParam = queryJson.ToJObject();
                StringBuilder strSql = new StringBuilder();
                // " 1=1 " lets each filter be appended the same way whether or not another filter
                // came first. With no filters every row qualifies.
                string strWhere = " 1=1 ";
                var dp = new DynamicParameters(new { });
                if (!queryParam["keyword"].IsEmpty())
                {
                    var strKeyword = queryParam["keyword"].ToString();
                    strWhere += " and (t.ActCodeNo=@keyword or t.Title like @likeKeyword or t.SubTitle like @likeKeyword)";
                    dp.Add("keyword", strKeyword, DbType.String);
                    dp.Add("likeKeyword", "%" + strKeyword + "%", DbType.String);
                }
                // Keeps only the rows whose StoreCustomerId equals the JSON value as text.
                if (!queryParam["StoreCustomers"].IsEmpty())
                {
                    var strKeyword = queryParam["StoreCustomers"].ToString();
                    strWhere += " and (t.StoreCustomerId=@StoreCustomers)";
                    dp.Add("StoreCustomers", strKeyword, DbType.String);
                }
                
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // The filter values stay in dp; only fixed condition text is joined into the SQL.
                strSql.Append(" FROM [dbo].[view_Store_Product_TagItem] t(nolock) where "+ strWhere);
                // No ORDER BY or row limit is in the text; pagination is handed to FindList
                // together with the SQL and the parameters.
                return this.BaseRepository("WSDBRead").FindList<ProductTagItemEntity>(strSql.ToString(), dp, pagination); 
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
        /// Reads one tag value by key through WSDataLink, unlike the WSDBRead repository used by
        /// the list methods.
        /// </summary>
        public ProductTagItemEntity GetEntity(string keyValue)
        {
            try
            {
                return this.BaseRepository("WSDataLink").FindEntity<ProductTagItemEntity>(keyValue);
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
