/*
 * Reads and writes rows of the lr_crm_invoice table for the invoice layer. The two list queries
 * build the same SELECT from a JSON filter. Each non-empty filter key adds one equality condition
 * and one typed Dapper parameter, and the create and modify dates filter only as start/end pairs.
 * GetList returns every match, while GetPageList also hands a Pagination object to the repository.
 * Lookup, deletion and saving work on the F_InvoiceId key, and SaveEntity picks insert or update
 * from whether a key was supplied.
 */
using System;
using System.Collections.Generic;
using obmevex.iappdev;
using evtelio.autofac.extension;
using obmevex.util;
using obmevex.application;
using Dapper;
using System.Data;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace obmevex.appdev
{
    /// <summary>
    /// Holds no fields, so each call builds its own SQL text and parameter set and reaches the data
    /// through this.BaseRepository().
    /// </summary>
    public class InvoiceService : ServiceBase
    {
        #region 获取数据
        /// <summary>
        /// Returns every invoice row that matches the filter. A null or empty queryJson gives the
        /// whole table, and a key that is absent from the JSON adds no condition.
        /// </summary>
        public Task<IEnumerable<Lr_crm_invoiceEntity>> GetList(string queryJson)
        {
            var strSql = new StringBuilder();
            // GetPageList repeats this column list. A column added here must be added there too.
            // F_InvoiceContent is selected but has no filter.
            strSql.Append(@"SELECT 
                            t.F_InvoiceId,t.F_CustomerId,t.F_CustomerCode,t.F_CustomerName,t.F_InvoiceContent,t.F_SortCode,t.F_DeleteMark,t.F_EnabledMark,t.F_Description,t.F_CreateDate,t.F_CreateUserId,t.F_CreateUserName,t.F_ModifyDate,t.F_ModifyUserId,t.F_ModifyUserName
                            FROM lr_crm_invoice t 
                            ");
            // The always-true clause lets every later filter be appended the same way, as " AND
            // ...", without tracking whether it is the first condition.
            strSql.Append(" where 1 = 1");
            // Starts empty. Each filter that fires adds exactly one parameter, named like its
            // @placeholder, so filter values are bound rather than written into the SQL text.
            var dp = new DynamicParameters(new { });

            if (!string.IsNullOrEmpty(queryJson))
            {
                // Only the keys checked below are read, by their exact names. Any other key in the
                // JSON is ignored.
                var queryParam = queryJson.ToJObject();
                // Text filters are exact equality matches, not partial matches. For example,
                // {"F_CustomerName":"North"} appends " AND t.F_CustomerName = @F_CustomerName "
                // and binds North as a String.
                if (!queryParam["F_CustomerId"].IsEmpty())
                {
                    dp.Add("F_CustomerId", queryParam["F_CustomerId"].ToString(), DbType.String);
                    strSql.Append(" AND t.F_CustomerId = @F_CustomerId ");
                }
                if (!queryParam["F_CustomerCode"].IsEmpty())
                {
                    dp.Add("F_CustomerCode", queryParam["F_CustomerCode"].ToString(), DbType.String);
                    strSql.Append(" AND t.F_CustomerCode = @F_CustomerCode ");
                }
                if (!queryParam["F_CustomerName"].IsEmpty())
                {
                    dp.Add("F_CustomerName", queryParam["F_CustomerName"].ToString(), DbType.String);
                    strSql.Append(" AND t.F_CustomerName = @F_CustomerName ");
                }
                if (!queryParam["F_SortCode"].IsEmpty())
                {
                    // Numeric filters go through ToInt and a cast to int and are bound as Int32,
                    // so they compare as numbers against the column.
                    dp.Add("F_SortCode", ((int)queryParam["F_SortCode"].ToInt()), DbType.Int32);
                    strSql.Append(" AND t.F_SortCode = @F_SortCode ");
                }
                if (!queryParam["F_DeleteMark"].IsEmpty())
                {
                    // The delete and enabled marks are filtered only when the caller sends them.
                    // Without them, rows with every mark value are returned.
                    dp.Add("F_DeleteMark", ((int)queryParam["F_DeleteMark"].ToInt()), DbType.Int32);
                    strSql.Append(" AND t.F_DeleteMark = @F_DeleteMark ");
                }
                if (!queryParam["F_EnabledMark"].IsEmpty())
                {
                    dp.Add("F_EnabledMark", ((int)queryParam["F_EnabledMark"].ToInt()), DbType.Int32);
                    strSql.Append(" AND t.F_EnabledMark = @F_EnabledMark ");
                }
                if (!queryParam["F_Description"].IsEmpty())
                {
                    dp.Add("F_Description", queryParam["F_Description"].ToString(), DbType.String);
                    strSql.Append(" AND t.F_Description = @F_Description ");
                }
                // The creation-date range applies only when both ends are non-empty; a start alone
                // or an end alone adds no date condition. Both bounds are inclusive (>= and <=).
                if (!queryParam["F_CreateDate_start"].IsEmpty() && !queryParam["F_CreateDate_end"].IsEmpty())
                {
                    dp.Add("F_CreateDate_start", (queryParam["F_CreateDate_start"].ToDate()), DbType.DateTime);
                    dp.Add("F_CreateDate_end", (queryParam["F_CreateDate_end"].ToDate()), DbType.DateTime);
                    strSql.Append(" AND( t.F_CreateDate >= @F_CreateDate_start AND t.F_CreateDate <= @F_CreateDate_end )");
                }
                if (!queryParam["F_CreateUserId"].IsEmpty())
                {
                    dp.Add("F_CreateUserId", queryParam["F_CreateUserId"].ToString(), DbType.String);
                    strSql.Append(" AND t.F_CreateUserId = @F_CreateUserId ");
                }
                if (!queryParam["F_CreateUserName"].IsEmpty())
                {
                    dp.Add("F_CreateUserName", queryParam["F_CreateUserName"].ToString(), DbType.String);
                    strSql.Append(" AND t.F_CreateUserName = @F_CreateUserName ");
                }
                // Same pairing rule as the creation dates: both F_ModifyDate_start and
                // F_ModifyDate_end must be non-empty, and both ends are inclusive.
                if (!queryParam["F_ModifyDate_start"].IsEmpty() && !queryParam["F_ModifyDate_end"].IsEmpty())
                {
                    dp.Add("F_ModifyDate_start", (queryParam["F_ModifyDate_start"].ToDate()), DbType.DateTime);
                    dp.Add("F_ModifyDate_end", (queryParam["F_ModifyDate_end"].ToDate()), DbType.DateTime);
                    strSql.Append(" AND( t.F_ModifyDate >= @F_ModifyDate_start AND t.F_ModifyDate <= @F_ModifyDate_end )");
                }
                if (!queryParam["F_ModifyUserId"].IsEmpty())
                {
                    dp.Add("F_ModifyUserId", queryParam["F_ModifyUserId"].ToString(), DbType.String);
                    strSql.Append(" AND t.F_ModifyUserId = @F_ModifyUserId ");
                }
                if (!queryParam["F_ModifyUserName"].IsEmpty())
                {
                    dp.Add("F_ModifyUserName", queryParam["F_ModifyUserName"].ToString(), DbType.String);
                    strSql.Append(" AND t.F_ModifyUserName = @F_ModifyUserName ");
                }
            }
            // Returns the repository's task directly instead of awaiting it here.
            return this.BaseRepository().FindList<Lr_crm_invoiceEntity>(strSql.ToString(), dp);
        }
        /// <summary>
        /// Applies the same filters, keys and pairing rules as GetList; only the final call
        /// differs. A change to one filter must be made in both methods.
        /// </summary>
        public Task<IEnumerable<Lr_crm_invoiceEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            var strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.F_InvoiceId,t.F_CustomerId,t.F_CustomerCode,t.F_CustomerName,t.F_InvoiceContent,t.F_SortCode,t.F_DeleteMark,t.F_EnabledMark,t.F_Description,t.F_CreateDate,t.F_CreateUserId,t.F_CreateUserName,t.F_ModifyDate,t.F_ModifyUserId,t.F_ModifyUserName
                            FROM lr_crm_invoice t 
                            ");
            strSql.Append(" where 1 = 1");
            var dp = new DynamicParameters(new { });

            // A null or empty queryJson skips all filtering, so the requested page covers the
            // whole table.
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                if (!queryParam["F_CustomerId"].IsEmpty())
                {
                    dp.Add("F_CustomerId", queryParam["F_CustomerId"].ToString(), DbType.String);
                    strSql.Append(" AND t.F_CustomerId = @F_CustomerId ");
                }
                if (!queryParam["F_CustomerCode"].IsEmpty())
                {
                    dp.Add("F_CustomerCode", queryParam["F_CustomerCode"].ToString(), DbType.String);
                    strSql.Append(" AND t.F_CustomerCode = @F_CustomerCode ");
                }
                if (!queryParam["F_CustomerName"].IsEmpty())
                {
                    dp.Add("F_CustomerName", queryParam["F_CustomerName"].ToString(), DbType.String);
                    strSql.Append(" AND t.F_CustomerName = @F_CustomerName ");
                }
                if (!queryParam["F_SortCode"].IsEmpty())
                {
                    dp.Add("F_SortCode", ((int)queryParam["F_SortCode"].ToInt()), DbType.Int32);
                    strSql.Append(" AND t.F_SortCode = @F_SortCode ");
                }
                if (!queryParam["F_DeleteMark"].IsEmpty())
                {
                    dp.Add("F_DeleteMark", ((int)queryParam["F_DeleteMark"].ToInt()), DbType.Int32);
                    strSql.Append(" AND t.F_DeleteMark = @F_DeleteMark ");
                }
                if (!queryParam["F_EnabledMark"].IsEmpty())
                {
                    dp.Add("F_EnabledMark", ((int)queryParam["F_EnabledMark"].ToInt()), DbType.Int32);
                    strSql.Append(" AND t.F_EnabledMark = @F_EnabledMark ");
                }
                if (!queryParam["F_Description"].IsEmpty())
                {
                    dp.Add("F_Description", queryParam["F_Description"].ToString(), DbType.String);
                    strSql.Append(" AND t.F_Description = @F_Description ");
                }
                if (!queryParam["F_CreateDate_start"].IsEmpty() && !queryParam["F_CreateDate_end"].IsEmpty())
                {
                    dp.Add("F_CreateDate_start", (queryParam["F_CreateDate_start"].ToDate()), DbType.DateTime);
                    dp.Add("F_CreateDate_end", (queryParam["F_CreateDate_end"].ToDate()), DbType.DateTime);
                    strSql.Append(" AND( t.F_CreateDate >= @F_CreateDate_start AND t.F_CreateDate <= @F_CreateDate_end )");
                }
                if (!queryParam["F_CreateUserId"].IsEmpty())
                {
                    dp.Add("F_CreateUserId", queryParam["F_CreateUserId"].ToString(), DbType.String);
                    strSql.Append(" AND t.F_CreateUserId = @F_CreateUserId ");
                }
                if (!queryParam["F_CreateUserName"].IsEmpty())
                {
                    dp.Add("F_CreateUserName", queryParam["F_CreateUserName"].ToString(), DbType.String);
                    strSql.Append(" AND t.F_CreateUserName = @F_CreateUserName ");
                }
                if (!queryParam["F_ModifyDate_start"].IsEmpty() && !queryParam["F_ModifyDate_end"].IsEmpty())
                {
                    dp.Add("F_ModifyDate_start", (queryParam["F_ModifyDate_start"].ToDate()), DbType.DateTime);
                    dp.Add("F_ModifyDate_end", (queryParam["F_ModifyDate_end"].ToDate()), DbType.DateTime);
                    strSql.Append(" AND( t.F_ModifyDate >= @F_ModifyDate_start AND t.F_ModifyDate <= @F_ModifyDate_end )");
                }
                if (!queryParam["F_ModifyUserId"].IsEmpty())
                {
                    dp.Add("F_ModifyUserId", queryParam["F_ModifyUserId"].ToString(), DbType.String);
                    strSql.Append(" AND t.F_ModifyUserId = @F_ModifyUserId ");
                }
                if (!queryParam["F_ModifyUserName"].IsEmpty())
                {
                    dp.Add("F_ModifyUserName", queryParam["F_ModifyUserName"].ToString(), DbType.String);
                    strSql.Append(" AND t.F_ModifyUserName = @F_ModifyUserName ");
                }
            }
            // The SQL has no ORDER BY or row limit, so any ordering and paging come from passing
            // pagination to the repository call.
            return this.BaseRepository().FindList<Lr_crm_invoiceEntity>(strSql.ToString(), dp, pagination);
        }
        /// <summary>
        /// Looks up one invoice through the repository's key lookup, using keyValue as the key.
        /// </summary>
        public Task<Lr_crm_invoiceEntity> GetEntity(string keyValue)
        {
            return this.BaseRepository().FindEntityByKey<Lr_crm_invoiceEntity>(keyValue);
        }
        #endregion

        #region 提交数据
        public async Task Delete(string keyValue)
        {
            // The delete condition is an anonymous object with one F_InvoiceId property set to
            // keyValue.
            await this.BaseRepository().DeleteAny<Lr_crm_invoiceEntity>(new
            {
                F_InvoiceId = keyValue
            });
        }
        /// <summary>
        /// Decides between insert and update from keyValue alone, not from whether the entity
        /// already carries an id. It returns the key the row was saved under.
        /// </summary>
        public async Task<string> SaveEntity(string keyValue, Lr_crm_invoiceEntity lr_crm_invoiceEntity)
        {

            if (string.IsNullOrEmpty(keyValue))
            {
                // On insert, an id already set on the entity is kept. Only a null or empty id is
                // replaced by a new GUID in its default 36-character hyphenated text form.
                if (string.IsNullOrEmpty(lr_crm_invoiceEntity.F_InvoiceId))
                {
                    lr_crm_invoiceEntity.F_InvoiceId = Guid.NewGuid().ToString();
                }
                await this.BaseRepository().Insert(lr_crm_invoiceEntity);
            }
            else
            {
                // On update, keyValue overwrites any id on the entity, so the row updated is the
                // one keyValue names.
                lr_crm_invoiceEntity.F_InvoiceId = keyValue;
                await this.BaseRepository().Update(lr_crm_invoiceEntity, true);
            }
            // Both branches return the id: the preset or generated one after an insert, and
            // keyValue after an update.
            return lr_crm_invoiceEntity.F_InvoiceId;
        }
        #endregion
    }
}
