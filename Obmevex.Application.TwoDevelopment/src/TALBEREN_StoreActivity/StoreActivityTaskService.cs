/*
 * Reads and writes Store_ActivityTask rows through the repository opened with the "WSADB" key.
 * GetPageList and GetEntitiesByQuery both turn a JSON object of optional filters into where
 * clauses whose values are bound as Dapper parameters. GetPageList returns entities, paged or not.
 * GetEntitiesByQuery returns ResActivityTaskModel rows and, for an activity queried without
 * EnabledMark 1, merges in enabled system tasks that the activity does not already have.
 * SaveEntity stamps the entity through its own Create or Modify before inserting or updating.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Dapper;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_StoreActivity
{
    /// <summary>
    /// 日 期：2018-07-23 18:41
    /// 描 述：门店活动任务表服务类
    /// </summary>
    public class StoreActivityTaskService : RepositoryFactory
    {
        #region 构造函数和属性
        /// <summary>
        /// Every column of ActivityTaskEntity, used by GetList and GetPageList. GetEntitiesByQuery
        /// writes its own shorter list, so a new column must be added in both places to appear in
        /// every result.
        /// </summary>
        private string fieldSql;
        public StoreActivityTaskService()
        {
            fieldSql = @"
                t.TaskId,
                t.TaskNo,
                t.ActivityId,
                t.TaskTitle,
                t.SubTaskTitle,
                t.DateCategory,
                t.MaxCount,
                t.TotalMaxCount,
                t.AwardCount,
                t.ConditionValueA,
                t.ConditionValueB,
                t.ConditionValueC,
                t.ConditionJson,
                t.SystemMark,
                t.EnabledMark,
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
        /// 门店活动任务表列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ActivityTaskEntity> GetList(string queryJson)
        {
            try
            {
                // No WHERE clause is added, so every task row is returned.
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_ActivityTask t ");
                return this.BaseRepository("WSADB").FindList<ActivityTaskEntity>(strSql.ToString());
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
        /// 门店活动任务表分页列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ActivityTaskEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // where 1=1 lets each optional filter begin with "and". with(nolock) reads without
                // shared locks and can return uncommitted rows.
                strSql.Append(" FROM Store_ActivityTask t  with(nolock) where 1=1  ");
                var dp = new DynamicParameters(new { });
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // Filters are independent and combine with "and"; a key that fails IsNotEmpty
                    // adds nothing.
                    if (queryParam["TaskId"].IsNotEmpty())
                    {
                        dp.Add("TaskId", queryParam["TaskId"].ToString(), DbType.String);
                        strSql.Append(" and t.TaskId = @TaskId ");
                    }

                    if (queryParam["ActivityId"].IsNotEmpty())
                    {
                        dp.Add("ActivityId", queryParam["ActivityId"].ToString(), DbType.String);
                        strSql.Append(" and t.ActivityId = @ActivityId ");
                    }

                    if (queryParam["SystemMark"].IsNotEmpty())
                    {
                        // The value's text is bound as a string, so a JSON 1 is sent as '1'.
                        string SystemMark = queryParam["SystemMark"].ToString();
                        dp.Add("SystemMark", SystemMark, DbType.String);
                        strSql.Append(" and t.SystemMark = @SystemMark ");
                    }

                    if (queryParam["EnabledMark"].IsNotEmpty())
                    {
                        string EnabledMark = queryParam["EnabledMark"].ToString();
                        dp.Add("EnabledMark", EnabledMark, DbType.String);
                        strSql.Append(" and t.EnabledMark = @EnabledMark ");
                    }
                    if (queryParam["TaskNo"].IsNotEmpty())
                    {
                        string TaskNo = queryParam["TaskNo"].ToString();
                        dp.Add("TaskNo", TaskNo, DbType.String);
                        strSql.Append(" and t.TaskNo = @TaskNo ");
                    }
                    if (queryParam["CategoryId"].IsNotEmpty())
                    {
                        string CategoryId = queryParam["CategoryId"].ToString();
                        dp.Add("CategoryId", CategoryId, DbType.String);
                        strSql.Append(" and t.CategoryId = @CategoryId ");
                    }
                    if (queryParam["TaskIds"].IsNotEmpty())
                    {
                        // TaskIds is a comma list, and each piece gets its own parameter so no
                        // value is pasted into the SQL. For "a,b,c" the clause is and t.TaskId in
                        // (@TaskIds0,@TaskIds1,@TaskIds2). Pieces are not trimmed, so "a, b" binds
                        // " b" with its leading space.
                        var itemNames = queryParam["TaskIds"].ToString().Split(',').ToList();
                        var idParams = new List<string>();
                        for (int k = 0; k < itemNames.Count; k++)
                        {
                            dp.Add("TaskIds" + k, itemNames[k], DbType.String);
                            idParams.Add("@TaskIds" + k);
                        }
                        strSql.Append(" and t.TaskId in (" + string.Join(",", idParams) + ") ");
                    }

                }
                // A null pagination returns all matching rows. Otherwise the repository overload
                // pages the same filtered query.
                if (pagination == null)
                {
                    return this.BaseRepository("WSADB").FindList<ActivityTaskEntity>(strSql.ToString(), dp);
                }
                else
                {
                    return this.BaseRepository("WSADB").FindList<ActivityTaskEntity>(strSql.ToString(), dp, pagination);
                }
                
            }
            catch (Exception ex)
            {
                // An ExceptionEx passes through with its stack trace. Any other error is replaced
                // by the exception that ThrowServiceException returns.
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
        /// 门店活动任务表实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public ActivityTaskEntity GetEntity(string keyValue)
        {
            try
            {
                // Looks up one task by its key through the repository.
                return this.BaseRepository("WSADB").FindEntity<ActivityTaskEntity>(keyValue);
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
        /// Returns tasks as ResActivityTaskModel. The filters mirror GetPageList, and the
        /// ActivityId and EnabledMark values also decide whether enabled system tasks are merged
        /// into the result.
        /// </summary>
        public IEnumerable<ResActivityTaskModel> GetEntitiesByQuery(String queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                // This is its own column list, without ConditionJson, the creator id and name, or
                // the modify columns. The UNION below repeats these columns in the same order, and
                // the two lists must stay aligned in count and order for the union to run.
                strSql.Append(@"SELECT   t.TaskId,t.TaskNo,t.ActivityId,t.TaskTitle,t.SubTaskTitle,t.DateCategory,t.MaxCount,t.TotalMaxCount,t.AwardCount
                                    ,t.ConditionValueA,t.ConditionValueB,t.ConditionValueC,t.SystemMark,t.EnabledMark,t.CreateDate
                                FROM Store_ActivityTask t with(nolock) where 1=1  ");
                // This holds the final SQL.
                StringBuilder strBuilder = new StringBuilder();
                // The parameters collected here are also referenced inside the CTE built below, so
                // one set serves both forms of the query.
                var dp = new DynamicParameters(new { });
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["TaskId"].IsNotEmpty())
                    {
                        dp.Add("TaskId", queryParam["TaskId"].ToString(), DbType.String);
                        strSql.Append(" and t.TaskId = @TaskId ");
                    }

                    if (queryParam["ActivityId"].IsNotEmpty())
                    {                        
                        dp.Add("ActivityId", queryParam["ActivityId"].ToString(), DbType.String);
                        strSql.Append(" and t.ActivityId = @ActivityId ");
                    }

                    if (queryParam["SystemMark"].IsNotEmpty())
                    {
                        string SystemMark = queryParam["SystemMark"].ToString();
                        dp.Add("SystemMark", SystemMark, DbType.String);
                        strSql.Append(" and t.SystemMark = @SystemMark ");
                    }
                    if (queryParam["TaskNo"].IsNotEmpty())
                    {
                        string TaskNo = queryParam["TaskNo"].ToString();
                        dp.Add("TaskNo", TaskNo, DbType.String);
                        strSql.Append(" and t.TaskNo = @TaskNo ");
                    }
                    if (queryParam["CategoryId"].IsNotEmpty())
                    {
                        string CategoryId = queryParam["CategoryId"].ToString();
                        dp.Add("CategoryId", CategoryId, DbType.String);
                        strSql.Append(" and t.CategoryId = @CategoryId ");
                    }
                    if (queryParam["TaskIds"].IsNotEmpty())
                    {
                        var itemNames = queryParam["TaskIds"].ToString().Split(',').ToList();
                        var idParams = new List<string>();
                        for (int k = 0; k < itemNames.Count; k++)
                        {
                            dp.Add("TaskIds" + k, itemNames[k], DbType.String);
                            idParams.Add("@TaskIds" + k);
                        }
                        strSql.Append(" and t.TaskId in (" + string.Join(",", idParams) + ") ");
                    }                    
                    // EnabledMark is a filter here and, below, also the switch that decides
                    // whether system tasks are merged in.
                    if (queryParam["EnabledMark"].IsNotEmpty())
                    {
                        string EnabledMark = queryParam["EnabledMark"].ToString();
                        dp.Add("EnabledMark", EnabledMark, DbType.String);
                        strSql.Append(" and t.EnabledMark = @EnabledMark ");
                    }

                    // Only a query that names an ActivityId can trigger the merge with system
                    // tasks.
                    if (queryParam["ActivityId"].IsNotEmpty())
                    {
                        // An EnabledMark of 1 under ToInt returns only the filtered rows. Any
                        // other value wraps the filtered query as #tmpData and unions it with
                        // every task that has SystemMark 1 and EnabledMark 1 and whose TaskNo is
                        // not already in #tmpData; these rows carry TaskId ''. For example, if the
                        // activity has T1 and the enabled system tasks are T1 and T2, the result
                        // is the activity's T1 row plus T2 with an empty TaskId.
                        if (queryParam["EnabledMark"].ToInt() == 1)
                        {
                            // strBuilder is still empty at this point, so replacing it and
                            // appending gives the plain filtered SELECT.
                            strBuilder = new StringBuilder();
                            strBuilder.Append(" " + strSql.ToString() + " ");
                        }
                        else
                        {
                            strBuilder.Append(@" WITH #tmpData AS(" + strSql.ToString() + @" ) 
                            SELECT  * FROM #tmpData t
			                    UNION
                                SELECT   '' TaskId,t.TaskNo,t.ActivityId,t.TaskTitle,t.SubTaskTitle,t.DateCategory,t.MaxCount,t.TotalMaxCount
                            ,t.AwardCount,t.ConditionValueA,t.ConditionValueB,t.ConditionValueC,t.SystemMark,t.EnabledMark,t.CreateDate FROM Store_ActivityTask t with(nolock) where 1=1 AND t.SystemMark=1 AND t.EnabledMark=1 AND NOT EXISTS(SELECT * FROM #tmpData t1 WHERE t.TaskNo=t1.TaskNo)
                            ");
                        }
                    }
                    else
                    {
                        // Without an ActivityId, the filtered query is used as it is.
                        strBuilder.Append(" " + strSql.ToString());
                    }

                }
                else
                {
                    // A queryJson that fails IsNotEmpty runs the unfiltered SELECT over every
                    // task.
                    strBuilder.Append(" " + strSql.ToString());
                }

                // strBuilder, not strSql, holds the text to run, and dp supplies every @ name it
                // uses.
                return this.BaseRepository("WSADB").FindList<ResActivityTaskModel>(strBuilder.ToString(), dp);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // Non-ExceptionEx errors are replaced by the exception that
                    // ThrowServiceException returns.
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
                // Removes the rows whose TaskId equals keyValue.
                this.BaseRepository("WSADB").Delete<ActivityTaskEntity>(t => t.TaskId == keyValue);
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
        public void SaveEntity(string keyValue, ActivityTaskEntity entity)
        {
            try
            {
                // A non-empty keyValue updates. Modify sets TaskId to keyValue and ModifyDate to
                // the local time, so the key passed in decides the row even if entity.TaskId held
                // something else. Otherwise Create assigns a new GUID TaskId and a CreateDate
                // before the insert, so an empty string counts as a new row.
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
        #endregion

    }
}
