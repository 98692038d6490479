/*
 * Builds SQL against WX_ApplyIcpFiling and runs it through repositories from
 * RepositoryFactory.BaseRepository. List queries use the connection named WSDBRead, while key
 * lookup, delete, insert and update use WSDataLink. The constructor stores the column list once in
 * fieldSql, and the plain SELECTs splice it in. Filters arrive as a JSON string parsed with
 * ToJObject; each recognised key appends an AND clause and binds its value as a Dapper parameter
 * rather than writing it into the SQL text. Failures that are not ExceptionEx are converted by
 * ExceptionEx.ThrowServiceException.
 */
using Dapper;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Collections;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    /// <summary>
    /// 描 述：WXApplyIcpFiling
    /// </summary>
    public class WXApplyIcpFilingService : RepositoryFactory
    {

        #region 构造函数和属性

        /// <summary>
        /// Comma-separated column list using the alias t, shared by GetList, GetPageList and
        /// GetEntityByQuery. GetNewPageList writes its own column list instead.
        /// </summary>
        private string fieldSql;

        public WXApplyIcpFilingService()
        {
            // Assigned only here, so every query built by this instance selects the same six
            // columns.
            fieldSql = @"
                t.IcpFilingId,
                t.APPMainId,
                t.BeianStatus,
                t.ErrMsg,
                t.CreateDate,
                t.ModifyDate
            ";
        }

        #endregion

        #region 获取数据

        /// <summary>
        /// 获取WXApplyIcpFiling列表
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ApplyIcpFilingEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // No WHERE clause and no parameters are added, so the list holds every row of the
                // table.
                strSql.Append(" FROM WX_ApplyIcpFiling t ");

                return this.BaseRepository("WSDBRead").FindList<ApplyIcpFilingEntity>(strSql.ToString());
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // ThrowServiceException is used here where the BLL uses
                    // ThrowBusinessException. If it returns an ExceptionEx, the BLL's catch
                    // rethrows it unchanged rather than converting it again.
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }

        /// <summary>
        /// 获取WXApplyIcpFiling列表
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ApplyIcpFilingEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // The trailing where 1=1 lets every optional filter below begin with and, in any
                // combination. WITH(NOLOCK) is the SQL Server hint that reads without taking
                // shared locks.
                strSql.Append(" FROM WX_ApplyIcpFiling t WITH(NOLOCK) where 1=1 ");
                // Starts empty; Add is called only alongside each appended clause, so the
                // parameters always match the SQL text.
                var dp = new DynamicParameters(new { });
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["APPMainId"].IsNotEmpty())
                    {
                        // Example: {"APPMainId":"42"} appends " and t.APPMainId=@APPMainId" and
                        // binds @APPMainId to the string "42".
                        dp.Add("APPMainId", queryParam["APPMainId"].ToString(), DbType.String);
                        strSql.Append(" and t.APPMainId=@APPMainId ");
                    }
                    if (queryParam["IcpFilingId"].IsNotEmpty())
                    {
                        dp.Add("IcpFilingId", queryParam["IcpFilingId"].ToString(), DbType.String);
                        strSql.Append(" and t.IcpFilingId=@IcpFilingId ");
                    }
                }
                // A null pagination returns all matching rows. Otherwise the overload taking
                // pagination is used, and that is where paging is applied.
                if (pagination == null)
                {
                    return this.BaseRepository("WSDBRead").FindList<ApplyIcpFilingEntity>(strSql.ToString(), dp);
                }
                else
                {
                    return this.BaseRepository("WSDBRead").FindList<ApplyIcpFilingEntity>(strSql.ToString(), dp, pagination);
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
        /// 获取最新WXApplyIcpFiling列表
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ApplyIcpFilingEntity> GetNewPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                // The RIGHT JOIN to WX_APPMain keeps every app, so apps never filed get null
                // filing columns. CustomerName is the app's customer name followed by the customer
                // EnCode in 【】 brackets. Subquery c numbers each app's WX_IcpVerifyTask rows
                // newest first by CreateDate, and rn=1 keeps only the latest, so c adds at most
                // one row per app.
                strSql.Append(@" SELECT a.APPMainId,a.CustomerName+'【'+b.EnCode+'】' CustomerName,a.AppId, t.IcpFilingId,  t.BeianStatus, t.ErrMsg, t.CreateDate, t.ModifyDate 
                ,c.TaskId,ISNULL(c.FaceStatus,0) FaceStatus
                            FROM WX_ApplyIcpFiling t WITH(NOLOCK)
                            RIGHT JOIN dbo.WX_APPMain a WITH(NOLOCK) ON a.APPMainId=t.APPMainId
                            LEFT JOIN dbo.Client_CustomerMain b WITH(NOLOCK) ON b.CustomerId=a.CustomerId
			                LEFT JOIN ( SELECT c1.APPMainId,c1.TaskId,c1.FaceStatus, ROW_NUMBER() OVER(PARTITION BY APPMainId ORDER BY c1.CreateDate DESC) rn FROM dbo.WX_IcpVerifyTask c1 WITH(NOLOCK) WHERE 1=1 ) c ON c.APPMainId=a.APPMainId AND c.rn=1
                            WHERE 1=1   ");
                var dp = new DynamicParameters(new { });
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["APPMainId"].IsNotEmpty())
                    {
                        dp.Add("APPMainId", queryParam["APPMainId"].ToString(), DbType.String);
                        // Filters on a.APPMainId rather than t.APPMainId, so apps without a filing
                        // can still match.
                        strSql.Append(" and a.APPMainId=@APPMainId ");
                    }
                    if (queryParam["IcpFilingId"].IsNotEmpty())
                    {
                        dp.Add("IcpFilingId", queryParam["IcpFilingId"].ToString(), DbType.String);
                        // Any test on a t column drops apps without a filing, because their t
                        // columns are null and the comparison fails.
                        strSql.Append(" and t.IcpFilingId=@IcpFilingId ");
                    }
                    // A BeianStatus of -1 or below adds no filter. For example, -1 returns every
                    // status, while 0 keeps only rows whose BeianStatus is 0.
                    if (queryParam["BeianStatus"].IsNotEmpty()&& queryParam["BeianStatus"].ToInt()>-1)
                    {
                        dp.Add("BeianStatus", queryParam["BeianStatus"].ToString(), DbType.String);
                        strSql.Append(" and t.BeianStatus=@BeianStatus ");
                    }
                    if(!queryParam["FaceStatus"].IsEmpty())
                    {
                        dp.Add("FaceStatus", queryParam["FaceStatus"].ToString(), DbType.String);
                        // The comparison goes through ISNULL(...,0), so apps with no verify task
                        // count as FaceStatus 0. Passing 0 therefore returns those apps as well as
                        // apps whose latest task has status 0.
                        strSql.Append(" and ISNULL(c.FaceStatus,0)=@FaceStatus ");
                    }
                    if (!queryParam["keyword"].IsEmpty())
                    {
                        // The keyword is bound wrapped in %, so LIKE does a partial match.
                        string keyWord = queryParam["keyword"].ToString();
                        dp.Add("keyword", "%" + keyWord + "%", DbType.String);
                        // One keyword is tested against five columns, and a row is kept when any
                        // of them matches.
                        strSql.Append(" AND (a.CustomerName Like @keyword or a.AppId Like @keyword or a.Principalname Like @keyword or a.NickName Like @keyword or b.EnCode  Like @keyword ) ");
                    }
                }
                if (pagination == null)
                {
                    return this.BaseRepository("WSDBRead").FindList<ApplyIcpFilingEntity>(strSql.ToString(), dp);
                }
                else
                {
                    // Same rule as GetPageList: a null pagination returns every matching row.
                    return this.BaseRepository("WSDBRead").FindList<ApplyIcpFilingEntity>(strSql.ToString(), dp, pagination);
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
        /// 获取WXApplyIcpFiling实体
        /// </summary>
        /// <returns></returns>
        public ApplyIcpFilingEntity GetEntity(string keyValue)
        {
            try
            {
                // The primary-key lookup uses WSDataLink, the connection name the writes below
                // also use, rather than WSDBRead.
                return this.BaseRepository("WSDataLink").FindEntity<ApplyIcpFilingEntity>(keyValue);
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
        /// <returns></returns>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Deletes every row whose IcpFilingId equals keyValue.
                this.BaseRepository("WSDataLink").Delete<ApplyIcpFilingEntity>(t => t.IcpFilingId == keyValue);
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
        /// <param name="entity">实体</param>
        /// <returns></returns>
        public void SaveEntity(string keyValue, ApplyIcpFilingEntity entity)
        {
            try
            {
                // Only keyValue decides the branch: a non-empty key means update, and null or
                // empty means insert.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    // Modify receives keyValue before Update runs, so whatever it sets on the
                    // entity is in place when the row is written.
                    entity.Modify(keyValue);
                    this.BaseRepository("WSDataLink").Update(entity);
                }
                else
                {
                    // Create runs before Insert for the same reason: its changes must be on the
                    // entity before the row is written.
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


        /// <summary>
        /// Applies the same two filters as GetPageList but returns a single entity. There is no
        /// ORDER BY, so when several rows match, which one comes first is up to the database.
        /// </summary>
        public ApplyIcpFilingEntity GetEntityByQuery(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM WX_ApplyIcpFiling t WITH(NOLOCK) where 1=1 ");
                var dp = new DynamicParameters(new { });
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["APPMainId"].IsNotEmpty())
                    {
                        dp.Add("APPMainId", queryParam["APPMainId"].ToString(), DbType.String);
                        strSql.Append(" and t.APPMainId=@APPMainId ");
                    }
                    if (queryParam["IcpFilingId"].IsNotEmpty())
                    {
                        dp.Add("IcpFilingId", queryParam["IcpFilingId"].ToString(), DbType.String);
                        strSql.Append(" and t.IcpFilingId=@IcpFilingId ");
                    }
                }
                // FirstOrDefault yields null when no row matches, so callers must handle a null
                // result.
                return this.BaseRepository("WSDBRead").FindList<ApplyIcpFilingEntity>(strSql.ToString(), dp).FirstOrDefault();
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

    }
}
