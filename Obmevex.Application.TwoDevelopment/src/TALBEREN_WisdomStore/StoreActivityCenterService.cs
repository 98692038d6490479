/*
 * Reads and writes Store_ActivityCenter rows through the repository layer. Queries are built as
 * SQL text in a StringBuilder from a shared column list, and filter values are bound as Dapper
 * parameters rather than placed in the text. Reads use the "WSDBRead" repository and writes use
 * "WSDataLink". The filter methods parse queryJson into a JObject and append one AND clause for
 * each key that is present, starting from "where 1=1". SaveEntity calls the entity's Create or
 * Modify before it inserts or updates, and UpdateBatch writes a list in one transaction.
 */
using Dapper;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Text;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using System.Linq;
namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 1.1数据增删改查
    /// </summary>
    public class StoreActivityCenterService : RepositoryFactory
    {
        #region Sql
        /// <summary>
        /// Column list shared by GetList, GetPageList and GetEntity, set once in the constructor.
        /// Entity properties that are not listed here stay at their defaults after these reads, and
        /// a column renamed in the table must be renamed here too.
        /// </summary>
        private string fieldSql;

        public StoreActivityCenterService()
        {
            fieldSql = @"
                t.ActivityCenterId,
                t.CouponMainId,
                t.ActiveName,
                t.CustomerId,
                t.ActivityStartDate,
                t.ActivityEndDate,
                t.ActiveStatus,
                t.Remark,
                t.DeleteMark,
                t.EnabledMark,
                t.SortCode,
                t.CreateDate,
                t.CreateUserId,
                t.CreateUserName
            ";
        }

        #endregion

        #region 获取数据
        /// <summary>
        /// 获取页面显示列表数据 仅供查询参数使用
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ActivityCenterEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder builder = new StringBuilder();
                var dp = new DynamicParameters();
                builder.Append("SELECT ");
                builder.Append(fieldSql);
                // (nolock) lets the read go ahead without waiting on writers' locks, so it may see
                // uncommitted rows; "where 1=1" lets every later filter begin with AND.
                builder.Append(" FROM Store_ActivityCenter t(nolock) where 1=1 ");
              
                if (queryJson.IsNotEmpty())
                {
                    // Indexing a JObject with a key it lacks yields null, and each check below
                    // decides from that value whether the key adds a clause.
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["ActivityCenterId"].IsNotEmpty())
                    {
                        dp.Add("ActivityCenterId", queryParam["ActivityCenterId"].ToString());
                        builder.Append(" and t.ActivityCenterId=@ActivityCenterId ");
                    }
                    if (queryParam["CouponMainId"].IsNotEmpty())
                    {
                        dp.Add("CouponMainId", queryParam["CouponMainId"].ToString());
                        builder.Append(" and t.CouponMainId=@CouponMainId ");
                    }
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString());
                        builder.Append(" AND t.CustomerId=@CustomerId ");
                    }
                    if (!queryParam["EnabledMark"].IsEmpty())
                    {
                        dp.Add("EnabledMark", queryParam["EnabledMark"].ToString());
                        builder.Append(" AND t.EnabledMark=@EnabledMark ");
                    }
                    // Only an ExpirationMark of 1 adds this filter, which keeps activities that
                    // ended more than one minute before the database server's current time. For
                    // example, with GETDATE() at 10:00:00 the cutoff is 09:59:00: an end time of
                    // 09:58:59 matches and 09:59:30 does not.
                    if (!queryParam["ExpirationMark"].IsEmpty()&& queryParam["ExpirationMark"].ToString().ToInt()==1)
                    {
                        builder.Append(" AND (t.ActivityEndDate <DATEADD(MINUTE,-1,GETDATE()) ) ");
                    }
                }
                return this.BaseRepository("WSDBRead").FindList<ActivityCenterEntity>(builder.ToString(), dp);
            }
            catch (Exception ex)
            {
                // GetList is the only read method here that logs the message before rethrowing or
                // wrapping the exception.
                Utils.Info("GetList ActivityCenterEntity", ex.Message);
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // Any other exception is passed to ExceptionEx.ThrowServiceException, and its
                    // return value is thrown.
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }

        /// <summary>
        /// 获取页面显示列表数据
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ActivityCenterEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder builder = new StringBuilder();
                builder.Append("SELECT ");
                builder.Append(fieldSql);
                // This query has no WHERE clause and no (nolock); the Pagination handed to
                // FindList decides which page of the table comes back.
                builder.Append(" FROM Store_ActivityCenter t ");
                return this.BaseRepository("WSDBRead").FindList<ActivityCenterEntity>(builder.ToString(), pagination);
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
        public ActivityCenterEntity GetEntity(string keyValue)
        {
            try
            {
                StringBuilder builder = new StringBuilder();
                builder.Append("SELECT ");
                builder.Append(fieldSql);
                // The key column is unqualified; it still resolves because alias t is the only
                // table in the FROM clause.
                builder.Append(" FROM Store_ActivityCenter t(nolock) where 1=1 and ActivityCenterId=@keyValue ");
          
                // FindList returns a list, and FirstOrDefault yields its first row, or null when
                // nothing matches.
                return this.BaseRepository("WSDBRead").FindList<ActivityCenterEntity>(builder.ToString(), new { keyValue }).FirstOrDefault();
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
        /// 删除实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // The condition is an expression on the entity key, so every row whose
                // ActivityCenterId equals keyValue is targeted.
                this.BaseRepository("WSDataLink").Delete<ActivityCenterEntity>(t => t.ActivityCenterId == keyValue);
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
        public void SaveEntity(string keyValue, ActivityCenterEntity entity)
        {
            try
            {
                // A null or empty key means a new record: Create assigns the GUID key, creation
                // time, DeleteMark 0 and SortCode 99 before Insert. Any other key is stamped on
                // the entity by Modify, so Update writes to that row.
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
        #endregion 数据获取
        #region boss2.0接口

        /// <summary>
        /// boss2.0接口
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<ResActiveCenterModel> GetActiveCenterPageList(string queryJson, Pagination pagination)
        {
            try
            {
                StringBuilder builder = new StringBuilder();
                var dp = new DynamicParameters();
                // Selects the same fields as fieldSql, but CONVERT style 20 turns the three dates
                // into varchar text in the yyyy-mm-dd hh:mi:ss form. This query also reads without
                // (nolock).
                builder.Append($" SELECT t.ActivityCenterId,t.CouponMainId,t.ActiveName,t.CustomerId," +
                    $"CONVERT(varchar(30), t.ActivityStartDate, 20)   ActivityStartDate,CONVERT(varchar(30), t.ActivityEndDate, 20)   ActivityEndDate,t.ActiveStatus,t.Remark,t.DeleteMark,t.EnabledMark," +
                    $"t.SortCode,t.CreateUserId,CONVERT(varchar(30), t.CreateDate, 20)  CreateDate,t.CreateUserName " +
                    $" FROM Store_ActivityCenter t  where 1=1 ");

                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["ActivityCenterId"].IsNotEmpty())
                    {
                        dp.Add("ActivityCenterId", queryParam["ActivityCenterId"].ToString());
                        builder.Append(" and t.ActivityCenterId=@ActivityCenterId ");
                    }
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString());
                        builder.Append(" AND t.CustomerId=@CustomerId ");
                    }
                    if (queryParam["CouponMainId"].IsNotEmpty())
                    {
                        dp.Add("CouponMainId", queryParam["CouponMainId"].ToString());
                        builder.Append(" AND t.CouponMainId=@CouponMainId ");
                    }
                    if (queryParam["CouponMainIds"].IsNotEmpty())
                    {
                        // The ids are split on commas without trimming, so "a,b" becomes ["a","b"]
                        // while "a, b" becomes "a" and " b". Dapper expands the list into one
                        // parameter per item for the IN clause.
                        var arr = queryParam["CouponMainIds"].ToString().Split(',').ToList();
                        dp.Add("CouponMainIds", arr);
                        builder.Append(" AND t.CouponMainId in @CouponMainIds ");
                    }
                    if (queryParam["ActiveName"].IsNotEmpty())
                    {
                        // Wildcards on both sides make this a contains-match on the activity name.
                        dp.Add("ActiveName", "%" + queryParam["ActiveName"].ToString() + "%");
                        builder.Append(" AND t.ActiveName  LIKE @ActiveName ");
                    }
                    if (queryParam["EnabledMark"].IsNotEmpty())
                    {
                        dp.Add("EnabledMark", queryParam["EnabledMark"].ToString());
                        builder.Append(" AND t.EnabledMark =@EnabledMark ");
                    }
                    if (queryParam["ConsumerMainId"].IsNotEmpty())
                    {
                        // Bound whenever present, because the EXISTS and NOT EXISTS subqueries
                        // below refer to @ConsumerMainId; this step adds no clause by itself.
                        dp.Add("ConsumerMainId", queryParam["ConsumerMainId"].ToString());
                    }
                    if (queryParam["ActiveStatus"].IsNotEmpty())
                    {
                        // When ActiveStatus is present, only the values 3 and 4 append a clause,
                        // and the else-if branch for ConsumerMainId below is skipped.
                        var ActiveStatus = queryParam["ActiveStatus"].ToString().ToInt();
                        if (ActiveStatus == 3)
                        {
                            // Status 3 keeps activities running now, meaning a start at or before
                            // GETDATE() and an end after it. With a ConsumerMainId it also
                            // requires that the consumer has no store_coupon row for the
                            // activity's coupon main id. The outer parentheses group the whole
                            // condition.
                            builder.Append(" AND (( t.ActivityStartDate<=GETDATE() AND t.ActivityEndDate >GETDATE() ) ");
                            if (queryParam["ConsumerMainId"].IsNotEmpty())
                            {
                                builder.Append(" AND NOT EXISTS (SELECT * FROM store_coupon a(NOLOCK) WHERE 1=1 and a.ConsumerMainId=@ConsumerMainId and a.CouponMainId = t.CouponMainId) ");
                            }
                            builder.Append(" ) ");
                        }
                        if (ActiveStatus == 4)
                        {
                            // Status 4 joins the same two tests with OR: a row matches if it is
                            // running now, or, with a ConsumerMainId, if that consumer has no
                            // store_coupon row for its coupon main id. Without a ConsumerMainId it
                            // reduces to the running-now test.
                            builder.Append(" AND (( t.ActivityStartDate<=GETDATE() AND t.ActivityEndDate >GETDATE() ) ");
                            if (queryParam["ConsumerMainId"].IsNotEmpty())
                            {
                                builder.Append(" OR NOT EXISTS (SELECT * FROM store_coupon a(NOLOCK) WHERE 1=1 and a.ConsumerMainId=@ConsumerMainId and a.CouponMainId = t.CouponMainId) ");
                            }
                            builder.Append(" ) ");
                        }
                       
                    }
                    else if (queryParam["ConsumerMainId"].IsNotEmpty())
                    {
                        // With no ActiveStatus, a ConsumerMainId limits results to activities
                        // whose coupon main id already has a store_coupon row for that consumer.
                        builder.Append(" AND   EXISTS (SELECT * FROM store_coupon a(NOLOCK) WHERE 1=1 and a.ConsumerMainId=@ConsumerMainId and a.CouponMainId = t.CouponMainId) ");
                    }
                }
                // A null pagination returns every match; otherwise FindList receives it and
                // returns one page.
                if (pagination == null)
                {
                    return this.BaseRepository("WSDBRead").FindList<ResActiveCenterModel>(builder.ToString(), dp);
                }
                else
                {
                    return this.BaseRepository("WSDBRead").FindList<ResActiveCenterModel>(builder.ToString(), dp, pagination);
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

        #endregion boss2.0接口

        /// <summary>
        /// 修改关联作废
        /// </summary>
        /// <param name="activityCenterEntities"></param>
        public void UpdateBatch(List<ActivityCenterEntity> activityCenterEntities)
        {
            // The transaction opens before the try so that the catch can roll it back. An empty
            // list still commits and writes nothing.
            IRepository db = new RepositoryFactory().BaseRepository("WSDataLink").BeginTrans();
            try
            {

                if (activityCenterEntities.IsNotEmptyList())
                {
                    db.Update(activityCenterEntities);
                }
                // A failure in either Update or Commit reaches the catch, which rolls back, logs
                // the message and rethrows.
                db.Commit();
            }
            catch (Exception ex)
            {
                db.Rollback();
                Utils.Info("UpdateBatch", ex.Message);
                throw ex;
            }
        }
    }
}
