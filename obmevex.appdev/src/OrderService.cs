/*
 * Reads and writes order records and their product lines through the repository that ServiceBase
 * supplies from BaseRepository(). GetList and GetPageList build the same parameterized SELECT over
 * lr_crm_order from an optional JSON filter object, adding one AND clause and one Dapper parameter
 * for each filter key that has a value. Delete and SaveEntity each open a transaction, work on the
 * order row and its product rows inside it, commit on success, and roll back and rethrow on any
 * exception. SaveEntity replaces product lines as a whole set: on update it deletes the order's
 * existing lines and inserts the supplied list again with fresh ids.
 */
using obmevex.util;
using obmevex.database;
using obmevex.application;
using Dapper;
using System;
using System.Threading.Tasks;
using System.Data;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using obmevex.iappdev;
namespace obmevex.appdev
{
    /// <summary>
    /// Keeps no fields of its own, so calls share no state here; each method fetches the repository
    /// again through BaseRepository().
    /// </summary>
    public class OrderService : ServiceBase
    {
        /// <summary>
        /// Returns every order row that matches all supplied filters together; a null or empty
        /// queryJson adds no filter, so the whole table comes back, rows with any F_DeleteMark
        /// value included.
        /// </summary>
        public Task<IEnumerable<Lr_crm_orderEntity>> GetList(string queryJson)
        {
            var strSql = new StringBuilder();
            // The column list is written out in full so each selected column maps by name onto a
            // property of Lr_crm_orderEntity.
            strSql.Append(@"SELECT 
                            t.F_OrderId,t.F_CustomerId,t.F_SellerId,t.F_OrderDate,t.F_OrderCode,t.F_DiscountSum,t.F_Accounts,t.F_ReceivedAmount,t.F_PaymentDate,t.F_PaymentMode,t.F_PaymentState,t.F_SaleCost,t.F_AbstractInfo,t.F_ContractCode,t.F_ContractFile,t.F_SortCode,t.F_DeleteMark,t.F_EnabledMark,t.F_Description,t.F_CreateDate,t.F_CreateUserId,t.F_CreateUserName,t.F_ModifyDate,t.F_ModifyUserId,t.F_ModifyUserName
                            FROM lr_crm_order t 
                            ");
            // The always-true condition lets every optional filter below start with " AND"
            // whatever filters came before it, including when there are none.
            strSql.Append(" where 1 = 1");
            // Filter values go into these named parameters rather than being pasted into the SQL
            // text; each @name appended below must match a name added here.
            DynamicParameters dp = new DynamicParameters(new { });
            if (!string.IsNullOrEmpty(queryJson))
            {
                // Each filter is looked up by its exact key in this parsed object, so keys spelled
                // or cased differently are simply not applied.
                var queryParam = queryJson.ToJObject();
                // A key whose value IsEmpty() reports as empty adds neither a parameter nor a
                // clause, so sending "" for a field has the same effect as leaving it out.
                if (!queryParam["F_CustomerId"].IsEmpty())
                {
                    // Text filters are exact equality matches on the string form of the JSON
                    // value, not partial or pattern matches.
                    dp.Add("F_CustomerId", queryParam["F_CustomerId"].ToString(), DbType.String);
                    strSql.Append(" AND t.F_CustomerId = @F_CustomerId ");
                }
                if (!queryParam["F_SellerId"].IsEmpty())
                {
                    dp.Add("F_SellerId", queryParam["F_SellerId"].ToString(), DbType.String);
                    strSql.Append(" AND t.F_SellerId = @F_SellerId ");
                }
                // A date range is applied only when both the _start and _end keys have values;
                // sending just one of them drops the whole range filter rather than making it
                // open-ended.
                if (!queryParam["F_OrderDate_start"].IsEmpty() && !queryParam["F_OrderDate_end"].IsEmpty())
                {
                    dp.Add("F_OrderDate_start", queryParam["F_OrderDate_start"].ToDate(), DbType.DateTime);
                    dp.Add("F_OrderDate_end", queryParam["F_OrderDate_end"].ToDate(), DbType.DateTime);
                    // Both bounds are inclusive: with start and end set to the same instant, only
                    // orders whose F_OrderDate equals that instant match.
                    strSql.Append(" AND( t.F_OrderDate >= @F_OrderDate_start AND t.F_OrderDate <= @F_OrderDate_end )");
                }
                if (!queryParam["F_OrderCode"].IsEmpty())
                {
                    dp.Add("F_OrderCode", queryParam["F_OrderCode"].ToString(), DbType.String);
                    strSql.Append(" AND t.F_OrderCode = @F_OrderCode ");
                }
                // Follows the same both-ends-or-nothing rule as the order date range, here on
                // F_PaymentDate.
                if (!queryParam["F_PaymentDate_start"].IsEmpty() && !queryParam["F_PaymentDate_end"].IsEmpty())
                {
                    dp.Add("F_PaymentDate_start", queryParam["F_PaymentDate_start"].ToDate(), DbType.DateTime);
                    dp.Add("F_PaymentDate_end", queryParam["F_PaymentDate_end"].ToDate(), DbType.DateTime);
                    strSql.Append(" AND( t.F_PaymentDate >= @F_PaymentDate_start AND t.F_PaymentDate <= @F_PaymentDate_end )");
                }
                if (!queryParam["F_PaymentMode"].IsEmpty())
                {
                    dp.Add("F_PaymentMode", queryParam["F_PaymentMode"].ToString(), DbType.String);
                    strSql.Append(" AND t.F_PaymentMode = @F_PaymentMode ");
                }
                if (!queryParam["F_PaymentState"].IsEmpty())
                {
                    // Numeric columns are filtered through ToInt() and bound as Int32, so the JSON
                    // value may arrive as a number or as numeric text.
                    dp.Add("F_PaymentState", queryParam["F_PaymentState"].ToInt(), DbType.Int32);
                    strSql.Append(" AND t.F_PaymentState = @F_PaymentState ");
                }
                if (!queryParam["F_AbstractInfo"].IsEmpty())
                {
                    dp.Add("F_AbstractInfo", queryParam["F_AbstractInfo"].ToString(), DbType.String);
                    strSql.Append(" AND t.F_AbstractInfo = @F_AbstractInfo ");
                }
                if (!queryParam["F_ContractCode"].IsEmpty())
                {
                    dp.Add("F_ContractCode", queryParam["F_ContractCode"].ToString(), DbType.String);
                    strSql.Append(" AND t.F_ContractCode = @F_ContractCode ");
                }
                if (!queryParam["F_ContractFile"].IsEmpty())
                {
                    dp.Add("F_ContractFile", queryParam["F_ContractFile"].ToString(), DbType.String);
                    strSql.Append(" AND t.F_ContractFile = @F_ContractFile ");
                }
                if (!queryParam["F_SortCode"].IsEmpty())
                {
                    dp.Add("F_SortCode", queryParam["F_SortCode"].ToInt(), DbType.Int32);
                    strSql.Append(" AND t.F_SortCode = @F_SortCode ");
                }
                // F_DeleteMark is filtered only when the caller asks for it; without this key rows
                // with any mark value are returned.
                if (!queryParam["F_DeleteMark"].IsEmpty())
                {
                    dp.Add("F_DeleteMark", queryParam["F_DeleteMark"].ToInt(), DbType.Int32);
                    strSql.Append(" AND t.F_DeleteMark = @F_DeleteMark ");
                }
                if (!queryParam["F_EnabledMark"].IsEmpty())
                {
                    dp.Add("F_EnabledMark", queryParam["F_EnabledMark"].ToInt(), DbType.Int32);
                    strSql.Append(" AND t.F_EnabledMark = @F_EnabledMark ");
                }
                if (!queryParam["F_Description"].IsEmpty())
                {
                    dp.Add("F_Description", queryParam["F_Description"].ToString(), DbType.String);
                    strSql.Append(" AND t.F_Description = @F_Description ");
                }
                // Creation and modification ranges below follow the same rule: both bounds
                // inclusive, and ignored unless both are present.
                if (!queryParam["F_CreateDate_start"].IsEmpty() && !queryParam["F_CreateDate_end"].IsEmpty())
                {
                    dp.Add("F_CreateDate_start", queryParam["F_CreateDate_start"].ToDate(), DbType.DateTime);
                    dp.Add("F_CreateDate_end", queryParam["F_CreateDate_end"].ToDate(), DbType.DateTime);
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
                    dp.Add("F_ModifyDate_start", queryParam["F_ModifyDate_start"].ToDate(), DbType.DateTime);
                    dp.Add("F_ModifyDate_end", queryParam["F_ModifyDate_end"].ToDate(), DbType.DateTime);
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
            // The finished SQL and the parameters go to the repository together; the order of the
            // AND clauses does not change the result.
            return this.BaseRepository().FindList<Lr_crm_orderEntity>(strSql.ToString(), dp);
        }
        /// <summary>
        /// Applies exactly the same filters as GetList and hands the Pagination object to the
        /// repository, so both methods must be edited together to keep their filters in step.
        /// </summary>
        public Task<IEnumerable<Lr_crm_orderEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            var strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.F_OrderId,t.F_CustomerId,t.F_SellerId,t.F_OrderDate,t.F_OrderCode,t.F_DiscountSum,t.F_Accounts,t.F_ReceivedAmount,t.F_PaymentDate,t.F_PaymentMode,t.F_PaymentState,t.F_SaleCost,t.F_AbstractInfo,t.F_ContractCode,t.F_ContractFile,t.F_SortCode,t.F_DeleteMark,t.F_EnabledMark,t.F_Description,t.F_CreateDate,t.F_CreateUserId,t.F_CreateUserName,t.F_ModifyDate,t.F_ModifyUserId,t.F_ModifyUserName
                            FROM lr_crm_order t 
                            ");
            // Same always-true anchor as in GetList, so each optional clause can begin with "
            // AND".
            strSql.Append(" where 1 = 1");
            DynamicParameters dp = new DynamicParameters(new { });
            // With no queryJson the paged query runs over all rows, split only by the pagination
            // settings.
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                if (!queryParam["F_CustomerId"].IsEmpty())
                {
                    dp.Add("F_CustomerId", queryParam["F_CustomerId"].ToString(), DbType.String);
                    strSql.Append(" AND t.F_CustomerId = @F_CustomerId ");
                }
                if (!queryParam["F_SellerId"].IsEmpty())
                {
                    dp.Add("F_SellerId", queryParam["F_SellerId"].ToString(), DbType.String);
                    strSql.Append(" AND t.F_SellerId = @F_SellerId ");
                }
                // Range filters need both ends here as well; with only one end given, no date
                // condition is added.
                if (!queryParam["F_OrderDate_start"].IsEmpty() && !queryParam["F_OrderDate_end"].IsEmpty())
                {
                    dp.Add("F_OrderDate_start", queryParam["F_OrderDate_start"].ToDate(), DbType.DateTime);
                    dp.Add("F_OrderDate_end", queryParam["F_OrderDate_end"].ToDate(), DbType.DateTime);
                    strSql.Append(" AND( t.F_OrderDate >= @F_OrderDate_start AND t.F_OrderDate <= @F_OrderDate_end )");
                }
                if (!queryParam["F_OrderCode"].IsEmpty())
                {
                    dp.Add("F_OrderCode", queryParam["F_OrderCode"].ToString(), DbType.String);
                    strSql.Append(" AND t.F_OrderCode = @F_OrderCode ");
                }
                if (!queryParam["F_PaymentDate_start"].IsEmpty() && !queryParam["F_PaymentDate_end"].IsEmpty())
                {
                    dp.Add("F_PaymentDate_start", queryParam["F_PaymentDate_start"].ToDate(), DbType.DateTime);
                    dp.Add("F_PaymentDate_end", queryParam["F_PaymentDate_end"].ToDate(), DbType.DateTime);
                    strSql.Append(" AND( t.F_PaymentDate >= @F_PaymentDate_start AND t.F_PaymentDate <= @F_PaymentDate_end )");
                }
                if (!queryParam["F_PaymentMode"].IsEmpty())
                {
                    dp.Add("F_PaymentMode", queryParam["F_PaymentMode"].ToString(), DbType.String);
                    strSql.Append(" AND t.F_PaymentMode = @F_PaymentMode ");
                }
                if (!queryParam["F_PaymentState"].IsEmpty())
                {
                    dp.Add("F_PaymentState", queryParam["F_PaymentState"].ToInt(), DbType.Int32);
                    strSql.Append(" AND t.F_PaymentState = @F_PaymentState ");
                }
                if (!queryParam["F_AbstractInfo"].IsEmpty())
                {
                    dp.Add("F_AbstractInfo", queryParam["F_AbstractInfo"].ToString(), DbType.String);
                    strSql.Append(" AND t.F_AbstractInfo = @F_AbstractInfo ");
                }
                if (!queryParam["F_ContractCode"].IsEmpty())
                {
                    dp.Add("F_ContractCode", queryParam["F_ContractCode"].ToString(), DbType.String);
                    strSql.Append(" AND t.F_ContractCode = @F_ContractCode ");
                }
                if (!queryParam["F_ContractFile"].IsEmpty())
                {
                    dp.Add("F_ContractFile", queryParam["F_ContractFile"].ToString(), DbType.String);
                    strSql.Append(" AND t.F_ContractFile = @F_ContractFile ");
                }
                if (!queryParam["F_SortCode"].IsEmpty())
                {
                    dp.Add("F_SortCode", queryParam["F_SortCode"].ToInt(), DbType.Int32);
                    strSql.Append(" AND t.F_SortCode = @F_SortCode ");
                }
                if (!queryParam["F_DeleteMark"].IsEmpty())
                {
                    dp.Add("F_DeleteMark", queryParam["F_DeleteMark"].ToInt(), DbType.Int32);
                    strSql.Append(" AND t.F_DeleteMark = @F_DeleteMark ");
                }
                if (!queryParam["F_EnabledMark"].IsEmpty())
                {
                    dp.Add("F_EnabledMark", queryParam["F_EnabledMark"].ToInt(), DbType.Int32);
                    strSql.Append(" AND t.F_EnabledMark = @F_EnabledMark ");
                }
                if (!queryParam["F_Description"].IsEmpty())
                {
                    dp.Add("F_Description", queryParam["F_Description"].ToString(), DbType.String);
                    strSql.Append(" AND t.F_Description = @F_Description ");
                }
                if (!queryParam["F_CreateDate_start"].IsEmpty() && !queryParam["F_CreateDate_end"].IsEmpty())
                {
                    dp.Add("F_CreateDate_start", queryParam["F_CreateDate_start"].ToDate(), DbType.DateTime);
                    dp.Add("F_CreateDate_end", queryParam["F_CreateDate_end"].ToDate(), DbType.DateTime);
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
                    dp.Add("F_ModifyDate_start", queryParam["F_ModifyDate_start"].ToDate(), DbType.DateTime);
                    dp.Add("F_ModifyDate_end", queryParam["F_ModifyDate_end"].ToDate(), DbType.DateTime);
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
            // Unlike GetList this passes pagination along, and the repository applies the paging
            // settings from it to the filtered query.
            return this.BaseRepository().FindList<Lr_crm_orderEntity>(strSql.ToString(), dp, pagination);
        }
        /// <summary>
        /// Gets all product lines whose F_OrderId equals the given id by passing an anonymous
        /// object as an equality condition; the same shape is used by Delete and SaveEntity to
        /// remove an order's lines.
        /// </summary>
        public Task<IEnumerable<Lr_crm_orderproductEntity>> GetLr_crm_orderproductList(string f_OrderId)
        {
            return this.BaseRepository().FindList<Lr_crm_orderproductEntity>(new { F_OrderId = f_OrderId });
        }
        /// <summary>
        /// Looks up one order by its key value through the repository's key lookup.
        /// </summary>
        public Task<Lr_crm_orderEntity> GetEntity(string keyValue)
        {
            return this.BaseRepository().FindEntityByKey<Lr_crm_orderEntity>(keyValue);
        }
        /// <summary>
        /// Removes an order and all of its product lines in one transaction, so either both
        /// deletions are kept or neither is.
        /// </summary>
        public async Task Delete(string keyValue)
        {
            // The order is read before the transaction opens, and its F_OrderId is what selects
            // the product lines deleted below.
            Lr_crm_orderEntity lr_crm_orderEntity=await this.BaseRepository().FindEntityByKey<Lr_crm_orderEntity>(keyValue);
            var db = this.BaseRepository().BeginTrans();
            try
            {
                // The order row is matched on keyValue directly, while the product lines use the
                // id taken from the entity loaded above.
                await db.DeleteAny<Lr_crm_orderEntity>(new { F_OrderId = keyValue });
                await db.DeleteAny<Lr_crm_orderproductEntity>(new { F_OrderId = lr_crm_orderEntity.F_OrderId }); 
                // Commit comes only after both deletions have succeeded; an exception in either
                // one skips it and goes to the rollback.
                db.Commit();
            }
            catch (Exception)
            {
                // Undoing the transaction before rethrowing means a failed delete leaves neither
                // the order nor its lines partly removed; the bare throw keeps the original
                // exception and its stack trace for the caller.
                db.Rollback();
                throw;
            }
        }
        /// <summary>
        /// Inserts a new order when keyValue is null or empty and updates the existing one
        /// otherwise; in both cases the order's product lines become exactly the supplied list.
        /// Returns the order id that was saved.
        /// </summary>
        public async Task<string> SaveEntity(string keyValue, Lr_crm_orderEntity lr_crm_orderEntity, IEnumerable<Lr_crm_orderproductEntity> lr_crm_orderproductList)
        {
            var db = this.BaseRepository().BeginTrans();
            try
            {
                if (string.IsNullOrEmpty(keyValue))
                {
                    // An id the caller already put on a new entity is kept; a new one is generated
                    // only when none was given.
                    if (string.IsNullOrEmpty(lr_crm_orderEntity.F_OrderId))
                    {
                        // New ids are GUIDs in their string form, matching the string key column.
                        lr_crm_orderEntity.F_OrderId = Guid.NewGuid().ToString();
                    }
                    await db.Insert(lr_crm_orderEntity);
                }
                else
                {
                    // keyValue wins over any id already on the entity, so the update always
                    // targets the row named by keyValue.
                    lr_crm_orderEntity.F_OrderId = keyValue; 
                    await db.Update(lr_crm_orderEntity,true); 
                    // The order is read back inside the same transaction after the update; its
                    // F_OrderId equals keyValue, and it selects which product lines are removed
                    // next.
                    var orderEntity = await db.FindEntityByKey<Lr_crm_orderEntity>(keyValue);
                    // Existing lines are deleted before the new ones are inserted, so the list
                    // passed in replaces the old set; an empty list leaves the updated order with
                    // no product lines.
                    await db.DeleteAny<Lr_crm_orderproductEntity>(new { F_OrderId = orderEntity.F_OrderId });
                }  
                // A null list throws here inside the try block, so the order insert or update is
                // rolled back as well.
                foreach (var item in lr_crm_orderproductList)
                {
                    // Every line gets a new id on every save, so after an update the same product
                    // lines come back with ids that differ from before.
                    item.F_OrderEntryId = Guid.NewGuid().ToString(); 
                    // Links each line to the order id fixed above, whatever F_OrderId the caller
                    // had put on the item.
                    item.F_OrderId = lr_crm_orderEntity.F_OrderId;
                    await db.Insert(item);
                }
                // Commits the order write, the removal of old lines and the inserts of new ones as
                // a single unit.
                db.Commit();
                // This is the generated id for a new order without one, the caller's own id when
                // one was supplied, or keyValue for an update.
                return lr_crm_orderEntity.F_OrderId;
            }
            catch (Exception)
            {
                // Any failure in the order write, line deletion or line inserts undoes all of them
                // before the exception goes back to the caller unchanged.
                db.Rollback();
                throw;
            }
        }
    }
}
