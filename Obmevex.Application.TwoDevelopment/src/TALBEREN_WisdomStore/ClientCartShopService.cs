/*
 * Reads and writes cart rows in the Client_Cart_Shop table over the "WSDataLink" connection. The
 * list queries build SQL from a column list set in the constructor, add optional filters as named
 * parameters, and let the repository map rows onto CartShopEntity. Single and batch saves pick
 * insert or update by whether a key is present, and they call the entity's Create or Modify first
 * so the key and dates are set before the write. SaveFormBatch writes all rows in one transaction
 * and returns their keys in input order. EditWinCart deletes selected rows and reports the outcome
 * as text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Dapper;
using Obmevex.DataBase.Repository;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 日 期：2024-11-06 11:36
    /// 描 述：购物车
    /// </summary>
    public class ClientCartShopService : RepositoryFactory
    {
        #region 构造函数和属性
        /// <summary>
        /// Column list shared by GetList and GetPageList. It is filled once per instance in the
        /// constructor and is spliced between SELECT and FROM, so every name must exist on the t
        /// alias.
        /// </summary>
        string fieldSql;
        public ClientCartShopService()
        {
            fieldSql = @"
                t.CartId,
                t.CustomerId,
                t.CustomerEmployeeId,
                t.EnabledMark,
                t.UniqueId,
                t.Barcode,
                t.Title,
                t.Parameters,
                t.GoodsImg,
                t.GoodsNo,
                t.GoodsId,
                t.PriceMechanismId,
                t.CustomizeMark,
                t.GoodsJson,
                t.StockJson,
                t.CustomizeJson,
                t.GoldWeight,
                t.GoldPrice,
                t.PLUSGoldPrice,
                t.AddFeeName,
                t.Fee,
                t.AddFee,
                t.Quantity,
                t.DiscountedPrice,
                t.CostPrice,
                t.SellPrice,
                t.ErrorCode,
                t.ErrorMsg,
                t.CreateDate,
                t.CreateUserId,
                t.CreateUserName,
                t.ModifyDate,
                t.ModifyUserId,
                t.ModifyUserName
            ";
        }
        #endregion

        #region 获取数据
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<CartShopEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Client_Cart_Shop t ");
                // "WHERE 1=1" lets each optional filter be appended as " AND ..." without checking
                // whether an earlier condition exists.
                strSql.Append(" WHERE 1=1 ");
                // queryJson may narrow the rows to one customer's carts.
                var queryParam = queryJson.ToJObject();
                var dp = new DynamicParameters(new { });
                // If queryJson parses to nothing, or has no CustomerId, no filter is added and
                // every cart row in the table is returned.
                if (queryParam != null && !queryParam["CustomerId"].IsEmpty())
                {
                    // The value travels as a parameter rather than being pasted into the SQL text.
                    dp.Add("CustomerId", queryParam["CustomerId"].ToString(), DbType.String);
                    strSql.Append(" AND t.CustomerId = @CustomerId ");
                }
                return this.BaseRepository("WSDataLink").FindList<CartShopEntity>(strSql.ToString(), dp);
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
        /// 获取GetPageList
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<CartShopEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Client_Cart_Shop t ");
                strSql.Append(" WHERE 1=1 ");
                // Paging is applied by the repository to the filtered select.
                var queryParam = queryJson.ToJObject();
                var dp = new DynamicParameters(new { });
                if (queryParam != null && !queryParam["CustomerId"].IsEmpty())
                {
                    dp.Add("CustomerId", queryParam["CustomerId"].ToString(), DbType.String);
                    strSql.Append(" AND t.CustomerId = @CustomerId ");
                }
                // Uses the same filter as GetList; the only difference is the pagination argument
                // handed to the repository.
                return this.BaseRepository("WSDataLink").FindList<CartShopEntity>(strSql.ToString(), dp, pagination);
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
        /// 获取购物车
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public CartShopEntity GetEntity(string keyValue)
        {
            try
            {
                // Looks the row up by its key value only; no customer or enabled check is applied.
                return this.BaseRepository("WSDataLink").FindEntity<CartShopEntity>(keyValue);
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
        #endregion

        #region 提交数据
        /// <summary>
        /// 删除实体数据
        /// </summary>
        /// <param name="keyValue">主键</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Removes the rows whose CartId equals keyValue. Stock-detail rows in
                // Client_CartStock_Shop are not touched by this call.
                this.BaseRepository("WSDataLink").Delete<CartShopEntity>(t => t.CartId == keyValue);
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
        /// 保存实体数据
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="entity">实体</param>
        public void SaveEntity(string keyValue, CartShopEntity entity)
        {
            try
            {
                // A non-empty keyValue means update: Modify copies keyValue into CartId and stamps
                // ModifyDate. An empty or null keyValue means insert: Create always assigns a
                // fresh GUID as CartId, sets CreateDate and sets EnabledMark to 1. Any CartId the
                // caller put on the entity is therefore overwritten in either branch.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    entity.Modify(keyValue);
                    this.BaseRepository("WSDataLink").Update(entity);
                }
                else
                {
                    entity.Create();
                    this.BaseRepository("WSDataLink").Insert(entity);
                }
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
        /// 批量保存实体数据
        /// </summary>
        /// <param name="entities">实体列表</param>
        public List<String> SaveFormBatch(List<CartShopEntity> entities)
        {
            // The transaction is opened before any row is examined, so all updates and inserts are
            // committed together or rolled back together.
            var db = new RepositoryFactory().BaseRepository("WSDataLink").BeginTrans();
            List<CartShopEntity> addentitys = new List<CartShopEntity>();
            List<CartShopEntity> editentitys = new List<CartShopEntity>();
            List<String> CartIds = new List<String>();
            try
            {
                foreach (CartShopEntity entity in entities) 
                {
                    CartShopEntity newEntity = new CartShopEntity();
                    // After this assignment newEntity is the caller's own object. The keys and
                    // dates set below therefore show up on the items of the list that was passed
                    // in.
                    newEntity = entity;
                    // Rows that already carry a CartId are updated; rows without one are inserted
                    // under a new key.
                    if (!string.IsNullOrEmpty(entity.CartId))
                    {
                        newEntity.Modify(entity.CartId);
                        editentitys.Add(newEntity);
                    }
                    else
                    {
                        // Create leaves UniqueId alone, so saving and restoring it around the call
                        // has one net effect: a null UniqueId is stored as an empty string.
                        string UniqueId = newEntity.UniqueId ?? "";
                        newEntity.Create();
                        newEntity.UniqueId = UniqueId;
                        addentitys.Add(newEntity);
                    }
                    // Keys are collected in input order. For example, input rows with CartId "A"
                    // and then null return ["A", new GUID].
                    CartIds.Add(newEntity.CartId);
                }
                // Updates run before inserts, and an empty group is skipped so the repository is
                // never called with no rows.
                if (editentitys.IsNotEmptyList())
                {
                    db.Update(editentitys);
                }
                if (addentitys.IsNotEmptyList())
                {
                    db.Insert(addentitys);
                }
                // Nothing is visible in the database until this commit succeeds.
                db.Commit();
                return CartIds;
            }
            catch (System.Exception)
            {
                // Undoes every write in the batch before the original exception is rethrown to the
                // caller.
                db.Rollback();
                CartIds = new List<string>();
                throw;
            }
        }
        #endregion



        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="CustomerId">查询条件</param>
        /// <returns></returns>
        public IEnumerable<CartShopEntity> GetCartList(string CustomerId, string CustomerEmployeeId, List<string> CartIds, string UniqueId = "")
        {
            DynamicParameters dp = new DynamicParameters();
            StringBuilder sql = new StringBuilder();
            // CustomerId is always part of the filter; a null CustomerId compared with = matches
            // no rows. The nolock hint makes SQL Server read without taking shared locks, so rows
            // from uncommitted writes can appear.
            sql.Append("  select * from   Client_Cart_Shop t with(nolock) where 1=1  and t.CustomerId =@CustomerId");
            dp.Add("CustomerId", CustomerId, DbType.String);
            if (CartIds.IsNotEmptyList())
            {
                // Dapper expands a list parameter after "in" into one parameter per element. When
                // CartIds is null or empty this filter is left out, so all of the customer's carts
                // qualify.
                sql.Append(" and t.CartId in @CartIds");
                dp.Add("CartIds", CartIds);
            }
            if (!CustomerEmployeeId.IsEmpty())
            {
                sql.Append(" and t.CustomerEmployeeId=@CustomerEmployeeId ");
                dp.Add("CustomerEmployeeId", CustomerEmployeeId, DbType.String);
            }
            if (!UniqueId.IsEmpty())
            {
                sql.Append(" and t.UniqueId=@UniqueId ");
                dp.Add("UniqueId", UniqueId, DbType.String);
            }
            // Newest carts come first.
            sql.Append(" order by CreateDate desc ");
            // This method has no try/catch, so database errors reach the BLL unwrapped.
            return new RepositoryFactory().BaseRepository("WSDataLink").FindList<CartShopEntity>(sql.ToString(), dp);
        }




        /// <summary>
        /// 删除购物车
        /// </summary>
        /// <param name="CustomerEmployeeId">业务员ID</param>
        /// <param name="CartIds">购物车ID</param>
        /// <param name="UniqueId">唯一码</param>
        public string EditWinCart(string CustomerEmployeeId, List<string> CartIds, string UniqueId = "")
        {
            try
            {
                DynamicParameters dp = new DynamicParameters();
                StringBuilder sql = new StringBuilder();
                // CartIds is always part of the delete; the optional employee and UniqueId
                // conditions can only narrow which of those rows are removed.
                sql.Append("  delete  Client_Cart_Shop  where CartId  in @CartIds");
                dp.Add("CartIds", CartIds);
                if (CustomerEmployeeId.IsNotEmpty())
                {
                    sql.Append(" and CustomerEmployeeId=@CustomerEmployeeId ");
                    dp.Add("CustomerEmployeeId", CustomerEmployeeId, DbType.String);
                }
                if (UniqueId.IsNotEmpty())
                {
                    sql.Append(" and UniqueId=@UniqueId ");
                    dp.Add("UniqueId", UniqueId, DbType.String);
                }
                int line = new RepositoryFactory().BaseRepository("WSDataLink").ExecuteBySql(sql.ToString(), dp);
                // The number of affected rows decides the message. If no row matched, for instance
                // because the ids belong to another employee, the failure text is returned.
                if (line > 0)
                {
                    return "删除成功！";
                }
                else
                {
                    return "删除失败！";
                }
            }
            catch (Exception e)
            {
                // Any exception is turned into its message text, so this method reports errors
                // through its return value instead of throwing.
                return e.Message;
            }
        }
    }
}
