/*
 * Reads and writes WX_IcpVerifyTask rows as IcpVerifyTaskEntity. Three query methods build SQL
 * from the shared column list in fieldSql. They add an equality filter for each of APPMainId,
 * VerifyTaskId and TaskId found in the query JSON and run the query on the WSDBRead repository.
 * Key lookups, expression lookups, deletes and saves go through WSDataLink instead. Every method
 * rethrows an ExceptionEx untouched and wraps any other exception with
 * ExceptionEx.ThrowServiceException.
 */
using Dapper;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    /// <summary>
    /// 日 期：2025-05-31 13:37
    /// 描 述：服务类:icp任务
    /// </summary>
    public class WXIcpVerifyTaskService : RepositoryFactory
    {
        #region 属性

        /// <summary>
        /// The column list is built once per instance and shared by GetList, GetPageList and
        /// GetMaxEntity. A new column must be added here before it can appear in their results.
        /// </summary>
        private string fieldSql;

        public WXIcpVerifyTaskService()
        {
            fieldSql = @"
                t.VerifyTaskId,
                t.APPMainId,
                t.TaskId,
                t.IsFinish,
                t.FaceStatus,
                t.ErrMsg,
                t.CreateDate,
                t.ModifyDate
            ";
        }
        #endregion

        #region 获取数据

        /// <summary>
        /// 列表
        /// </summary>
        /// <param name="queryJson">查询参数json</param>
        /// <returns></returns>
        public IEnumerable<IcpVerifyTaskEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // The where 1=1 lets each optional filter begin with " and " whether or not an
                // earlier filter was added. This query has no with(nolock) hint, unlike the other
                // two queries.
                strSql.Append(" FROM WX_IcpVerifyTask t where 1=1 ");
                // The parameter set starts empty and grows alongside the SQL. Each name added must
                // match its @ placeholder in the text.
                var dp = new DynamicParameters(new { });
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // Values are bound as parameters rather than spliced into the text. Example:
                    // {"APPMainId":"a1","TaskId":"t9"} yields "where 1=1 and
                    // t.APPMainId=@APPMainId and t.TaskId=@TaskId" with two parameters. When
                    // queryJson fails IsNotEmpty, no filter is added and every row is returned.
                    if (queryParam["APPMainId"].IsNotEmpty())
                    {
                        dp.Add("APPMainId", queryParam["APPMainId"].ToString());
                        strSql.Append(" and t.APPMainId=@APPMainId ");
                    }
                    if (queryParam["VerifyTaskId"].IsNotEmpty())
                    {
                        dp.Add("VerifyTaskId", queryParam["VerifyTaskId"].ToString());
                        strSql.Append(" and t.VerifyTaskId=@VerifyTaskId ");
                    }
                    if (queryParam["TaskId"].IsNotEmpty())
                    {
                        dp.Add("TaskId", queryParam["TaskId"].ToString());
                        strSql.Append(" and t.TaskId=@TaskId ");
                    }
                }
                // The filtered SQL and its parameters are sent together to the WSDBRead
                // repository.
                return this.BaseRepository("WSDBRead").FindList<IcpVerifyTaskEntity>(strSql.ToString(), dp);
            }
            catch (Exception ex)
            {
                // An ExceptionEx is rethrown with a bare throw, which keeps its stack trace and
                // avoids wrapping it a second time.
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // Any other exception goes to ThrowServiceException, and the exception it
                    // returns is what gets thrown.
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }

        /// <summary>
        /// 列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数json</param>
        /// <returns></returns>
        public IEnumerable<IcpVerifyTaskEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // The with(nolock) hint reads without waiting on locks, so rows from uncommitted
                // writes can appear.
                strSql.Append(" FROM WX_IcpVerifyTask t with(nolock)  where 1=1 ");
                var dp = new DynamicParameters(new { });
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["APPMainId"].IsNotEmpty())
                    {
                        dp.Add("APPMainId", queryParam["APPMainId"].ToString());
                        strSql.Append(" and t.APPMainId=@APPMainId ");
                    }
                    if (queryParam["VerifyTaskId"].IsNotEmpty())
                    {
                        dp.Add("VerifyTaskId", queryParam["VerifyTaskId"].ToString());
                        strSql.Append(" and t.VerifyTaskId=@VerifyTaskId ");
                    }
                    if (queryParam["TaskId"].IsNotEmpty())
                    {
                        dp.Add("TaskId", queryParam["TaskId"].ToString());
                        strSql.Append(" and t.TaskId=@TaskId ");
                    }
                }
                // A null pagination returns the full filtered list, the same as GetList apart from
                // the table hint. Otherwise the paging overload of FindList receives the same SQL
                // and parameters.
                if (pagination == null)
                {
                    return this.BaseRepository("WSDBRead").FindList<IcpVerifyTaskEntity>(strSql.ToString(), dp);
                }
                else
                {
                    return this.BaseRepository("WSDBRead").FindList<IcpVerifyTaskEntity>(strSql.ToString(), dp, pagination);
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
        /// 列表
        /// </summary>
        /// <param name="queryJson">查询参数json</param>
        /// <returns></returns>
        public IcpVerifyTaskEntity GetMaxEntity(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                // The top 1, together with the order by appended below, returns the row with the
                // newest CreateDate.
                strSql.Append("SELECT top 1 ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM WX_IcpVerifyTask t with(nolock)  where 1=1 ");
                var dp = new DynamicParameters(new { });
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["APPMainId"].IsNotEmpty())
                    {
                        dp.Add("APPMainId", queryParam["APPMainId"].ToString());
                        strSql.Append(" and t.APPMainId=@APPMainId ");
                    }
                    if (queryParam["VerifyTaskId"].IsNotEmpty())
                    {
                        dp.Add("VerifyTaskId", queryParam["VerifyTaskId"].ToString());
                        strSql.Append(" and t.VerifyTaskId=@VerifyTaskId ");
                    }
                    if (queryParam["TaskId"].IsNotEmpty())
                    {
                        dp.Add("TaskId", queryParam["TaskId"].ToString());
                        strSql.Append(" and t.TaskId=@TaskId ");
                    }
                }
                // This must come after all filters, because where conditions cannot follow order
                // by. In SQL Server, descending order puts rows with a null CreateDate last. Among
                // rows with equal dates, which one is picked is not defined.
                strSql.Append(" order by CreateDate desc ");
                // FirstOrDefault gives null when no row matches.
                return this.BaseRepository("WSDBRead").FindList<IcpVerifyTaskEntity>(strSql.ToString(), dp).FirstOrDefault();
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
        /// 实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public IcpVerifyTaskEntity GetEntity(string keyValue)
        {
            try
            {
                // Looks up one row by keyValue on WSDataLink, not on the read repository the
                // queries use.
                return this.BaseRepository("WSDataLink").FindEntity<IcpVerifyTaskEntity>(keyValue);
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
        /// 实体
        /// </summary>
        /// <param name="expression">查询条件</param>
        /// <returns></returns>
        public IcpVerifyTaskEntity GetEntityByField(System.Linq.Expressions.Expression<Func<IcpVerifyTaskEntity, bool>> expression)
        {
            try
            {
                // The expression is passed to the repository's IQueryable. FirstOrDefault returns
                // the first match or null; when several rows match, which one comes first is not
                // defined.
                return this.BaseRepository("WSDataLink").IQueryable(expression).FirstOrDefault();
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
                // Deletes rows whose VerifyTaskId equals keyValue, with no prior check that such a
                // row exists.
                this.BaseRepository("WSDataLink").Delete<IcpVerifyTaskEntity>(t => t.VerifyTaskId == keyValue);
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
        /// <param name="entity">实体对象</param>
        public void SaveEntity(string keyValue, IcpVerifyTaskEntity entity)
        {
            try
            {
                // A null or empty key means insert; any other value updates the row with that key.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    // Modify runs before Update, so whatever it sets on the entity is part of what
                    // gets written.
                    entity.Modify(keyValue);
                    this.BaseRepository("WSDataLink").Update(entity);
                }
                else
                {
                    // Create runs before Insert for the same reason. It is called only when no key
                    // was supplied.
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
        #endregion
    }
}
