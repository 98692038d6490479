/*
 * Reads and writes the Store_ActiveAccount table through the repository opened with the "WSADB"
 * key. Read methods assemble SQL text in a StringBuilder from the column list kept in fieldSql.
 * GetEntitiesByQuery adds one equality filter for each key found in a JSON query and binds each
 * value as a Dapper parameter. Writes choose between insert and update by whether keyValue is
 * empty. Each method replaces any exception that is not an ExceptionEx with the one returned by
 * ExceptionEx.ThrowServiceException.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using System.Data;
using Obmevex.DataBase.Sqlsugar;
using Dapper;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_StoreActivity
{
    /// <summary>
    /// 日 期：2018-07-26 15:57
    /// 描 述：门店活动账户表服务类
    /// </summary>
    public class StoreActiveAccountService : RepositoryFactory
    {
        #region 构造函数和属性
        /// <summary>
        /// This column list is shared by GetList, GetPageList and GetEntitiesByQuery. It is set
        /// once in the constructor and never changed, so adding a column here changes all three
        /// result sets.
        /// </summary>
        private string fieldSql;
        public StoreActiveAccountService()
        {
            fieldSql = @"
                t.AccountId,
                t.CustomerId,
                t.Category,
                t.VisitId,
                t.NickName,
                t.Mobile,
                t.GoldScore,
                t.Integral,
                t.EnabledMark,
                t.Remarks,
                t.CreateDate,
                t.CreateUserId,
                t.CreateUserName
            ";
        }
        #endregion

        #region 获取数据
        /// <summary>
        /// 门店活动账户表列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ActiveAccountEntity> GetList(string queryJson)
        {
            try
            {
                // Builds a SELECT of the shared columns with no WHERE clause, so every row of the
                // table is returned.
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_ActiveAccount t ");
                return this.BaseRepository("WSADB").FindList<ActiveAccountEntity>(strSql.ToString());
            }
            catch (Exception ex)
            {
                // An ExceptionEx passes through with its stack trace. Anything else, for example a
                // SQL error, is replaced by the exception that ThrowServiceException returns.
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
        /// 门店活动账户表分页列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ActiveAccountEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_ActiveAccount t ");
                // This is the same query text as GetList. Only the repository overload that takes
                // pagination differs, and the paging is applied there.
                return this.BaseRepository("WSADB").FindList<ActiveAccountEntity>(strSql.ToString(),pagination);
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
        /// 门店活动账户表实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public ActiveAccountEntity GetEntity(string keyValue)
        {
            try
            {
                // Looks up one row by its key through the repository.
                return this.BaseRepository("WSADB").FindEntity<ActiveAccountEntity>(keyValue);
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

        public IEnumerable<ResActiveAccountModel> GetEntitiesByQuery(String queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // with(nolock) is the SQL Server hint that reads without taking shared locks, so
                // rows from uncommitted transactions can appear. where 1=1 lets every optional
                // filter below start with "and".
                strSql.Append(" FROM Store_ActiveAccount t with(nolock) where 1=1  ");
                // Filter values go into these parameters and never into the SQL text. Each
                // parameter name is added at most once, so no key can be bound twice.
                var dp = new DynamicParameters(new { });
                // When queryJson fails IsNotEmpty, no filter is added and the whole table comes
                // back. Otherwise the text is parsed into a JObject by ToJObject.
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // Each key is optional and checked on its own. For example,
                    // {"CustomerId":"c1","EnabledMark":1} yields where 1=1 and t.CustomerId =
                    // @CustomerId and t.EnabledMark = @EnabledMark, with CustomerId bound to c1.
                    if (queryParam["AccountId"].IsNotEmpty())
                    {
                        dp.Add("AccountId", queryParam["AccountId"].ToString(), DbType.String);
                        strSql.Append(" and t.AccountId = @AccountId ");
                    }
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString(), DbType.String);
                        strSql.Append(" and t.CustomerId = @CustomerId ");
                    }

                    if (queryParam["Category"].IsNotEmpty())
                    {
                        dp.Add("Category", queryParam["Category"].ToString(), DbType.String);
                        strSql.Append(" and t.Category = @Category ");
                    }
                    if (queryParam["VisitId"].IsNotEmpty())
                    {
                        dp.Add("VisitId", queryParam["VisitId"].ToString(), DbType.String);
                        strSql.Append(" and t.VisitId = @VisitId ");
                    }
                    if (queryParam["EnabledMark"].IsNotEmpty())
                    {
                        // The JSON value's ToString text is bound as a string, so the number 1 is
                        // sent as '1'.
                        string EnabledMark = queryParam["EnabledMark"].ToString();
                        dp.Add("EnabledMark", EnabledMark, DbType.String);
                        strSql.Append(" and t.EnabledMark = @EnabledMark ");
                    }
                }

                // Rows are read into ResActiveAccountModel, not ActiveAccountEntity, using the
                // parameters collected in dp.
                return this.BaseRepository("WSADB").FindList<ResActiveAccountModel>(strSql.ToString(), dp);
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
                // Removes the rows whose AccountId equals keyValue.
                this.BaseRepository("WSADB").Delete<ActiveAccountEntity>(t => t.AccountId == keyValue);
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
        public void SaveEntity(string keyValue, ActiveAccountEntity entity)
        {
            try
            {
                // An empty or null keyValue means a new row, so Create runs before Insert.
                // Otherwise Modify receives keyValue before Update.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    entity.Modify(keyValue);
                    this.BaseRepository("WSADB").Update(entity);
                }
                else
                {
                    entity.Create();
                    this.BaseRepository("WSADB").Insert(entity);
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

        public void SaveModel(string keyValue, ActiveAccountEntity entity)
        {
            try
            {
                // This is the same branch as SaveEntity, but neither Create nor Modify runs. On
                // insert, the caller must already have set the key. On update, keyValue only acts
                // as the switch, and the row written is the one the entity itself identifies.
                if (!string.IsNullOrEmpty(keyValue))
                {                    
                    this.BaseRepository("WSADB").Update(entity);
                }
                else
                {                   
                    this.BaseRepository("WSADB").Insert(entity);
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
