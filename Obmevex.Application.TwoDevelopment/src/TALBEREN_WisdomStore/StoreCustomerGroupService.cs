/*
 * Reads and writes customer groups in Store_CustomerGroup through the repository returned by
 * BaseRepository. The list queries are built as SQL text with Dapper parameters. List and page
 * reads use the repository named "WSDBRead", while single-entity reads, deletes and saves use
 * "WSDataLink". SaveEntity chooses insert or update from keyValue and lets the entity stamp itself
 * first. Each method rethrows an ExceptionEx unchanged and wraps any other exception with
 * ExceptionEx.ThrowServiceException.
 */
using Dapper;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描 述：智慧门店客户群组数据访问
    /// </summary>
    public class StoreCustomerGroupService : RepositoryFactory
    {
        /// <summary>
        /// Column list shared by both SELECT queries. The names match the properties of
        /// CustomerGroupEntity, so every entity field is selected.
        /// </summary>
        private string fieldSql;

        public StoreCustomerGroupService()
        {
            fieldSql = @"
                t.GroupId,
                t.CategoryId,
                t.EnCode,
                t.Title,
                t.DataId,
                t.Description,
                t.SortCode,
                t.EnabledMark,
                t.CreateDate,
                t.CreateUserId,
                t.ModifyDate,
                t.ModifyUserId,
                t.ModifyUserName,
                t.CreateUserName
            ";
        }

        #region 获取数据
        /// <summary>
        /// 获取智慧门店客户群组列表
        /// </summary>
        /// <returns></returns>
        public IEnumerable<CustomerGroupEntity> GetList(string queryJson)
        {
            try
            {
                var strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // The constant 1=1 condition lets each optional filter start with "and", whatever
                // conditions come before it.
                strSql.Append(" FROM Store_CustomerGroup t where 1=1 ");
                var dp = new DynamicParameters(new { });
                // A null or empty queryJson skips parsing, so the query returns every row.
                if (!queryJson.IsEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (!queryParam["EnabledMark"].IsEmpty())
                    {
                        // The value is sent as a parameter, never placed into the SQL text. For
                        // {"EnabledMark":"1"} the query ends with "and t.EnabledMark =
                        // @EnabledMark", and @EnabledMark is the string "1".
                        dp.Add("EnabledMark", queryParam["EnabledMark"].ToString(), DbType.String);
                        strSql.Append(" and t.EnabledMark = @EnabledMark ");
                    }
                }
                return this.BaseRepository("WSDBRead").FindList<CustomerGroupEntity>(strSql.ToString(), dp);
            }
            catch (Exception ex)
            {
                // An ExceptionEx passes up unchanged. Any other exception is wrapped once by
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
        /// 获取智慧门店客户群组分页
        /// </summary>
        /// <returns></returns>
        public IEnumerable<CustomerGroupEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                var strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_CustomerGroup t ");
                // No WHERE clause is built here. The Pagination object is handed to the repository
                // together with the SQL.
                return this.BaseRepository("WSDBRead").FindList<CustomerGroupEntity>(strSql.ToString(), pagination);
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
        /// 获取智慧门店客户群组实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public CustomerGroupEntity GetEntity(string keyValue)
        {
            try
            {
                // The single row is read from "WSDataLink", the same repository that SaveEntity
                // and DeleteEntity write to.
                return this.BaseRepository("WSDataLink").FindEntity<CustomerGroupEntity>(keyValue);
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
        /// 删除实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Deletes every row whose GroupId equals keyValue.
                this.BaseRepository("WSDataLink").Delete<CustomerGroupEntity>(t => t.GroupId == keyValue);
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
        /// 保存实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="entity">实体</param>
        public void SaveEntity(string keyValue, CustomerGroupEntity entity)
        {
            try
            {
                // A null or empty keyValue means insert. Anything else means an update of the row
                // with that key.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    // Modify must run before Update so the key and the modifier fields are already
                    // in the entity being written.
                    entity.Modify(keyValue);
                    this.BaseRepository("WSDataLink").Update(entity);
                }
                else
                {
                    // Create runs first so the new GUID, the creation stamp and SortCode 99 are in
                    // place before the insert.
                    entity.Create();
                    // Only an empty code is replaced with a generated one. A code sent by the
                    // caller is kept as given.
                    if (entity.EnCode.IsEmpty()) {
                        entity.EnCode = Str.GenUniqueText();
                    }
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
        #endregion
    }
}
