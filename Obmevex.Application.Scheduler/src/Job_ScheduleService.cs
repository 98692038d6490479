/*
 * Reads and writes Job_Schedule rows through SqlSugar. The two list methods build a raw SELECT
 * over the same eight columns. Each starts its WHERE with "1=1" so that every optional filter can
 * be appended as an AND clause. Each filter value is bound as a parameter wrapped in % for
 * substring LIKE matching. Single-row read, delete and save go through a Repository of the entity.
 * Every method rethrows ExceptionEx as is and wraps other exceptions with ThrowServiceException,
 * which the business layer then passes through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Obmevex.Util;
using Obmevex.Util.SqlSugar;
using SqlSugar;
using System.Linq.Expressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Data.SqlClient;
using DbType = System.Data.DbType;

namespace Obmevex.Application.Scheduler
{
    /// <summary>
    /// 服务类：Job_Schedule
    /// 日 期：2018-06-14 14:52
    /// </summary>
    public class Job_ScheduleService
    {
        #region 属性
        /// <summary>
        /// Each read of this property makes a new Repository, so no repository instance is shared
        /// between calls or methods.
        /// </summary>
        private Repository<Job_ScheduleEntity> _jobScheduleRepository
        {
            get { return new Repository<Job_ScheduleEntity>(); }

        }
        #endregion

        #region 获取数据
        /// <summary>
        /// 获取页面显示列表数据
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<Job_ScheduleEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                var strSql = new StringBuilder();
                strSql.Append("SELECT ");
                // These columns are the same in both list queries; a new entity column must be
                // added to both to be filled.
                strSql.Append(@"
                t.id,
                t.JobName,
                t.AliasName,
                t.JobGroup,
                t.Description,
                t.TaskClass,
                t.CromExpress,
                t.RunStatus
                ");
                strSql.Append("  FROM Job_Schedule t ");
                // The constant condition lets every filter below start with AND, whether or not an
                // earlier one was added.
                strSql.Append("  WHERE 1=1 ");
                // 关键词查询
                var queryParam = queryJson.ToJObject();
                // One parameter is added only when its clause is appended, so every @name in the
                // SQL has a bound value.
                var dp = new List<SugarParameter>();
                // For example, {"Keyword":"mail"} binds "%mail%" and keeps rows whose JobName or
                // AliasName contains "mail"; with "{}" nothing is added and every row matches.
                if (!queryParam["Keyword"].IsEmpty())
                {
                    dp.Add(new SugarParameter("Keyword", "%" + queryParam["Keyword"].ToString() + "%", DbType.String));
                    // The single @Keyword parameter is used twice, so one value searches both
                    // columns.
                    strSql.Append(" AND (t.JobName Like @Keyword OR t.AliasName Like @Keyword) ");
                }
                if (!queryParam["RunStatus"].IsEmpty())
                {
                    // RunStatus is also a substring match, so "run" would match a status of
                    // "running".
                    dp.Add(new SugarParameter("RunStatus", "%" + queryParam["RunStatus"].ToString() + "%", DbType.String));
                    strSql.Append(" AND t.RunStatus Like @RunStatus ");
                }
                // The page number and row count come straight from the caller's pagination object.
                return SqlSugarHelper.Db.SqlQueryable<Job_ScheduleEntity>(strSql.ToString()).AddParameters(dp).ToPageList(pagination.page, pagination.rows);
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
        /// 获取列表数据
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public List<Job_ScheduleEntity> GetList(string queryJson)
        {
            try
            {
                var strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(@"
                t.id,
                t.JobName,
                t.AliasName,
                t.JobGroup,
                t.Description,
                t.TaskClass,
                t.CromExpress,
                t.RunStatus
                ");
                strSql.Append("  FROM Job_Schedule t ");
                strSql.Append("  WHERE 1=1 ");
                // 关键词查询
                var queryParam = queryJson.ToJObject();
                var dp = new List<SugarParameter>();
                // GetList accepts six filter keys, JobName, AliasName, JobGroup, TaskClass,
                // CromExpress and RunStatus, and joins them with AND. It does not read Keyword, so
                // a Keyword passed here filters nothing.
                if (!queryParam["JobName"].IsEmpty())
                {
                    dp.Add(new SugarParameter("JobName", "%" + queryParam["JobName"].ToString() + "%", DbType.String));
                    strSql.Append(" AND t.JobName Like @JobName ");
                }
                if (!queryParam["AliasName"].IsEmpty())
                {
                    dp.Add(new SugarParameter("AliasName", "%" + queryParam["AliasName"].ToString() + "%", DbType.String));
                    strSql.Append(" AND t.AliasName Like @AliasName ");
                }
                if (!queryParam["JobGroup"].IsEmpty())
                {
                    dp.Add(new SugarParameter("JobGroup", "%" + queryParam["JobGroup"].ToString() + "%", DbType.String));
                    strSql.Append(" AND t.JobGroup Like @JobGroup ");
                }
                if (!queryParam["TaskClass"].IsEmpty())
                {
                    dp.Add(new SugarParameter("TaskClass", "%" + queryParam["TaskClass"].ToString() + "%", DbType.String));
                    strSql.Append(" AND t.TaskClass Like @TaskClass ");
                }
                // The cron expression is matched as text, so a fragment such as "0/5" finds every
                // expression that contains it.
                if (!queryParam["CromExpress"].IsEmpty())
                {
                    dp.Add(new SugarParameter("CromExpress", "%" + queryParam["CromExpress"].ToString() + "%", DbType.String));
                    strSql.Append(" AND t.CromExpress Like @CromExpress ");
                }
                if (!queryParam["RunStatus"].IsEmpty())
                {
                    dp.Add(new SugarParameter("RunStatus", "%" + queryParam["RunStatus"].ToString() + "%", DbType.String));
                    strSql.Append(" AND t.RunStatus Like @RunStatus ");
                }
                // No paging is applied, so every matching row is loaded into the list.
                return SqlSugarHelper.Db.SqlQueryable<Job_ScheduleEntity>(strSql.ToString()).AddParameters(dp).ToList();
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
        /// 获取实体数据
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        public Job_ScheduleEntity GetJob_ScheduleEntity(string keyValue)
        {
            try
            {
                // The lookup is by the primary key, which maps to the ID column.
                return _jobScheduleRepository.GetById(keyValue);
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
        /// <param name="keyValue">实体主键id</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // The delete is by equality on the primary key id, so at most the row with that
                // key is removed.
                _jobScheduleRepository.Delete(t => t.id == keyValue);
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
        /// <param name="entity">实体数据</param>
        public void SaveEntity(string keyValue, Job_ScheduleEntity entity)
        {
            try
            {
                // A non-empty key means update, and a null or empty key means insert.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    // Modify overwrites entity.id with keyValue, so the key argument wins over any
                    // id already set on the entity.
                    entity.Modify(keyValue);
                    _jobScheduleRepository.Update(entity);
                }
                else
                {
                    // Create assigns a new GUID string as the id, replacing any id the caller put
                    // on the entity before insert.
                    entity.Create();
                    _jobScheduleRepository.Insert(entity);
                }
            }
            catch (Exception ex)
            {
                // This error rule is the same in every method: an ExceptionEx is rethrown
                // unchanged and anything else is wrapped once as a service exception.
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
