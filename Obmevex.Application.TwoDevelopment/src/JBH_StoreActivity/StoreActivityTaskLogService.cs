/*
 * Reads and writes rows of Store_ActivityTaskLog through the repository named "WSADB". The
 * constructor prepares the column list that GetList, GetPageList and GetEntitiesByQuery place
 * after SELECT. GetEntitiesByQuery appends an AND clause and a named parameter for each recognised
 * key in queryJson, while GetList and GetPageList select without conditions. SaveEntity picks
 * Insert or Update depending on whether keyValue is empty, and DeleteEntity removes rows by
 * ActivityTaskLogId. Errors that are not ExceptionEx are wrapped with
 * ExceptionEx.ThrowServiceException before they leave any method.
 */
using Dapper;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
namespace Obmevex.Application.TwoDevelopment.TALBEREN_StoreActivity
{
    public class StoreActivityTaskLogService : RepositoryFactory
    {

        /// <summary>
        /// 字段
        /// </summary>
        private string fieldSql;

        public StoreActivityTaskLogService()
        {
            #region 字段
            // These are the columns the list methods return. An entity property missing from this
            // list comes back with its default value.
            fieldSql = @"
                t.ActivityTaskLogId,
                t.TaskId,
                t.ActivityId,
                t.AccountId,
                t.Remarks,
                t.UseMark,
                t.EnabledMark,
                t.CreateDate,
                t.CreateUserId,
                t.CreateUserName
            ";
            #endregion
        }

        #region 获取数据
        /// <summary>
        /// 获取
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ActivityTaskLogEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_ActivityTaskLog t ");
                // Returns all rows, with no lock hint and no paging.
                return this.BaseRepository("WSADB").FindList<ActivityTaskLogEntity>(strSql.ToString());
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
        /// 获取
        /// </summary>
        /// <param name="pagination">分页排序</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ActivityTaskLogEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_ActivityTaskLog t ");
                // The repository applies the paging and sorting from pagination to this unfiltered
                // select.
                return this.BaseRepository("WSADB").FindList<ActivityTaskLogEntity>(strSql.ToString(), pagination);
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
        /// 获取实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public ActivityTaskLogEntity GetEntity(string keyValue)
        {
            try
            {
                // keyValue goes to FindEntity unchanged.
                return this.BaseRepository("WSADB").FindEntity<ActivityTaskLogEntity>(keyValue);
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
        /// 获取实体
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ActivityTaskLogEntity> GetEntitiesByQuery(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // with(nolock) lets this read skip shared locks, so it may see uncommitted rows.
                // "where 1=1" lets each filter below start with " and ".
                strSql.Append(" FROM Store_ActivityTaskLog t with(nolock) where 1=1  ");
                var dp = new DynamicParameters(new { });
                // When queryJson is empty, every row is returned, unpaged.
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // 虚拟参数
                    if (!queryParam["ActivityTaskLogId"].IsEmpty())
                    {
                        dp.Add("ActivityTaskLogId", queryParam["ActivityTaskLogId"].ToString(), DbType.String);
                        strSql.Append(" and t.ActivityTaskLogId = @ActivityTaskLogId ");
                    }
                    if (!queryParam["TaskId"].IsEmpty())
                    {
                        dp.Add("TaskId", queryParam["TaskId"].ToString(), DbType.String);
                        strSql.Append(" and t.TaskId = @TaskId ");
                    }
                    if (!queryParam["ActivityId"].IsEmpty())
                    {
                        dp.Add("ActivityId", queryParam["ActivityId"].ToString(), DbType.String);
                        strSql.Append(" and t.ActivityId = @ActivityId ");
                    }
                    if (!queryParam["AccountId"].IsEmpty())
                    {
                        dp.Add("AccountId", queryParam["AccountId"].ToString(), DbType.String);
                        strSql.Append(" and t.AccountId = @AccountId ");
                    }
                    if (!queryParam["UseMark"].IsEmpty())
                    {
                        var UseMark = queryParam["UseMark"].ToString();
                        // UseMark, CategoryId and EnabledMark are bound without a DbType, so each
                        // is bound as the string read from the JSON.
                        dp.Add("UseMark", UseMark);
                        strSql.Append(" and t.UseMark = @UseMark ");
                    }
                    if (!queryParam["CustomerId"].IsEmpty())
                    {
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString(), DbType.String);
                        // CustomerId and CategoryId are filtered on here even though fieldSql does
                        // not select them, so they act only as match conditions.
                        strSql.Append(" and t.CustomerId = @CustomerId ");
                    }
                    if (!queryParam["CategoryId"].IsEmpty())
                    {
                        var CategoryId = queryParam["CategoryId"].ToString();
                        dp.Add("CategoryId", CategoryId);
                        strSql.Append(" and t.CategoryId = @CategoryId ");
                    }
                    if (!queryParam["EnabledMark"].IsEmpty())
                    {
                        var EnabledMark = queryParam["EnabledMark"].ToString();
                        dp.Add("EnabledMark", EnabledMark);
                        strSql.Append(" and t.EnabledMark = @EnabledMark ");
                    }
                }


                // Filters are joined by AND, so each extra key narrows the result. For example,
                // TaskId together with AccountId returns only that account's logs for that task.
                return this.BaseRepository("WSADB").FindList<ActivityTaskLogEntity>(strSql.ToString(), dp);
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
                // Removes every row whose ActivityTaskLogId equals keyValue.
                this.BaseRepository("WSADB").Delete<ActivityTaskLogEntity>(t => t.ActivityTaskLogId == keyValue);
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
        /// 保存实体数据（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="entity">实体类</param>
        /// <returns></returns>
        public void SaveEntity(string keyValue, ActivityTaskLogEntity entity)
        {
            try
            {
                // A non-empty keyValue leads to Modify(keyValue) and then Update. A null or empty
                // one leads to Create and then Insert, so any key the new row gets comes from the
                // entity's Create.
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
                    // This is the same rethrow-or-wrap ending as every other method in this class.
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }
        #endregion

    }
}
