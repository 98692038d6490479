/*
 * Reads tag items through repositories from the RepositoryFactory base. The list queries use the
 * "WSDBRead" connection against the view_Store_Product_TagItem view, and the single-entity lookup
 * uses "WSDataLink". The column list built once in the constructor is shared by both list methods.
 * Failures other than ExceptionEx are wrapped as service exceptions.
 */
using Dapper;
using Obmevex.Util;
using Newtonsoft.Json.Linq;
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;
using Obmevex.DataBase.Repository;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class ProductTagItemService : RepositoryFactory
    {
        /// <summary>
        /// Holds the four-column select list, set in the constructor and appended after "SELECT ",
        /// so both list queries fill the same ProductTagItemEntity fields.
        /// </summary>
        private string fieldSql;
        public ProductTagItemService()
        {
            fieldSql = @"
            t.TagItemId
            ,t.TagId
            ,t.TagItemName
            ,t.SortCode
            ";
        }

        public IEnumerable<ProductTagItemEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // The nolock hint reads the view without taking shared locks, so rows still being
                // written by other transactions can appear in the result.
                strSql.Append(" FROM [dbo].[view_Store_Product_TagItem] t(nolock) ");
                return this.BaseRepository("WSDBRead").FindList<ProductTagItemEntity>(strSql.ToString());
            }
            catch (Exception ex)
            {
                // Same rethrow-or-wrap rule as the business layer, except that other exceptions
                // become service exceptions via ThrowServiceException.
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
        public IEnumerable<ProductTagItemEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                var queryParam = queryJson.ToJObject();
                StringBuilder strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });
                //查询条件
                string sqlWhere = @" 1=1 ";
                if (!queryParam["keyword"].IsEmpty())//搜索
                {
                    string keyword = queryParam["keyword"].ToString();
                    // The wrapped form, for example "ring" becoming "%ring%", matches anywhere
                    // in TagItemName.
                    dp.Add("keyword", keyword, DbType.String);
                    dp.Add("likeKeyword", "%" + keyword + "%", DbType.String);
                    sqlWhere += " and (t.TagItemName like @likeKeyword)";
                }
                // The store customer value is bound as a parameter rather than spliced into the
                // SQL. For {"keyword":"ring","StoreCustomers":"C1"}, the clause becomes 1=1 and
                // (t.TagItemName like @likeKeyword) and (t.StoreCustomerId=@StoreCustomers).
                if (!queryParam["StoreCustomers"].IsEmpty()) //判断商家  StoreCustomerId
                {
                    var StoreCustomers = queryParam["StoreCustomers"].ToString();
                    dp.Add("StoreCustomers", StoreCustomers, DbType.String);
                    sqlWhere += " and (t.StoreCustomerId=@StoreCustomers)";
                }

                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM [dbo].[view_Store_Product_TagItem] t(nolock) where " + sqlWhere);
                // This FindList overload receives the SQL text, the collected parameters and the
                // pagination object, so paging is applied by the repository call rather than in
                // the SQL built here.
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

        public ProductTagItemEntity GetEntity(string keyValue)
        {
            try
            {
                // Unlike the list methods, this lookup uses the "WSDataLink" connection and builds
                // no SQL of its own; the key goes straight to FindEntity.
                return this.BaseRepository("WSDataLink").FindEntity<ProductTagItemEntity>(keyValue);
            }
            catch (System.Exception ex)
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
