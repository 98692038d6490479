/*
 * Reads and writes award-log rows of Store_AwardLog and computes award and redemption statistics
 * from Store_ActivityAwards and Store_RedemptionLog, all through the repository named WSADB.
 * Filtered queries start from WHERE 1=1 and append an AND clause with a named Dapper parameter for
 * each recognised key present in a JSON query string. GetAwardsDrawNums assembles its SQL in two
 * builders and splices the join conditions into a placeholder before running it. SaveModel writes
 * an award log and a redemption log in one transaction. Non-ExceptionEx errors are passed to
 * ExceptionEx.ThrowServiceException; ExceptionEx is rethrown as is.
 */
using Dapper;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_StoreActivity
{
    /// <summary>
    /// 版 本：TALBEREN-V1
    /// 日 期：2021-09-18 14:09
    /// 描 述：兑奖日志
    /// </summary>
    public class StoreAwardLogService : RepositoryFactory
    {
        #region Fields

        /// <summary>
        /// Column list set once by the constructor and used by GetList, GetPageList and
        /// GetEntitiesByQuery; each name carries the alias t that those queries give
        /// Store_AwardLog.
        /// </summary>
        private string fieldSql;

        #endregion

        #region 构造函数 静态方法

        /// <summary>
        /// 构造函数
        /// </summary>
        public StoreAwardLogService()
        {
            // Lists ten columns; a column missing here is not read by any query that uses this
            // field.
            fieldSql = @"
                t.AwardLogId,
                t.AwardId,
                t.ActivityId,
                t.CustomerId,
                t.AccountId,
                t.Remarks,
                t.EnabledMark,
                t.CreateDate,
                t.CreateUserId,
                t.CreateUserName
            ";
        }
        #endregion

        #region 获取数据
        /// <summary>
        /// 获取信息
        /// </summary>
        /// <param name="queryJson">查询条件</param> 
        public IEnumerable<AwardLogEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                // The SQL has no WHERE clause, so every row of Store_AwardLog is returned.
                strSql.Append($"SELECT { fieldSql } FROM Store_AwardLog t ");
                return this.BaseRepository("WSADB").FindList<AwardLogEntity>(strSql.ToString());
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
        /// 获取分页信息
        /// </summary>
        /// <param name="pagination">分页信息</param>
        /// <param name="queryJson">查询条件</param>
        public IEnumerable<AwardLogEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                // Same unfiltered SELECT as GetList, handed with pagination to the paging overload
                // of FindList; no parameters object is passed.
                strSql.Append($"SELECT { fieldSql } FROM Store_AwardLog t ");
                return this.BaseRepository("WSADB").FindList<AwardLogEntity>(strSql.ToString(), pagination);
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
        public AwardLogEntity GetEntity(string keyValue)
        {
            try
            {
                // Looks one award log up by key through FindEntity, with no SQL built here.
                return this.BaseRepository("WSADB").FindEntity<AwardLogEntity>(keyValue);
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


        #region 查询扩展方法

        /// <summary>
        /// 根据奖品获取兑奖统计
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<ResActivityAwardsModel> GetAwardsDrawNums(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                // strSql holds the main query; strSql_expand collects conditions on the joined
                // table a, which end up inside the LEFT JOIN's ON clause rather than in WHERE.
                StringBuilder strSql_expand = new StringBuilder();
                var dp = new DynamicParameters(new { });
                // The LEFT JOIN keeps every award row of t, and COUNT(a.AwardId) counts only
                // matched redemption rows, so an award with no redemptions reports 0. The join
                // matches on both AwardId and ActivityId; the literal @expandSql only marks where
                // the extra join conditions are spliced in and is replaced before the SQL is run,
                // so it never reaches the database as a parameter.
                strSql.Append($"  SELECT t.AwardId, t.PrizeId,t.PrizesNumber,COUNT(a.AwardId) AwardCount FROM Store_ActivityAwards t WITH(NOLOCK)\r\n                        LEFT JOIN dbo.Store_RedemptionLog a WITH(NOLOCK) ON a.AwardId=t.AwardId  AND a.ActivityId = t.ActivityId @expandSql\r\n                        WHERE 1=1 ");
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["ActivityId"].IsNotEmpty())
                    {
                        strSql.Append(" and t.ActivityId = @ActivityId ");
                        dp.Add("ActivityId", queryParam["ActivityId"].ToString());
                    }
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        var CustomerId = queryParam["CustomerId"].ToString();
                        // The customer and account filters limit which redemptions are counted,
                        // not which awards are listed. Example: award A has two redemptions by
                        // customer X and one by Y, award B has none; with CustomerId X the result
                        // is A=2 and B=0, whereas the same test in WHERE would drop B because its
                        // a.CustomerId is NULL.
                        strSql_expand.Append(" and a.CustomerId = @CustomerId ");
                        dp.Add("CustomerId", CustomerId);
                    }
                    if (queryParam["AccountId"].IsNotEmpty())
                    {
                        var AccountId = queryParam["AccountId"].ToString();
                        strSql_expand.Append(" and a.AccountId = @AccountId ");
                        dp.Add("AccountId", AccountId);
                    }
                    if (queryParam["EnabledMark"].IsNotEmpty())
                    {
                        var EnabledMark = queryParam["EnabledMark"].ToString();
                        // This condition is on t, the award table, so it goes in WHERE and
                        // removes award rows that do not match.
                        strSql.Append(" and t.EnabledMark = @EnabledMark ");
                        dp.Add("EnabledMark", EnabledMark);
                    }
                }
                // Grouping by the three non-aggregated columns of the SELECT produces one result
                // row per distinct award, prize and quantity combination.
                strSql.Append($" GROUP BY  t.AwardId , t.PrizeId ,  t.PrizesNumber ");
                // Replace runs after every filter is appended; with neither CustomerId nor
                // AccountId given, the placeholder becomes an empty string and the join keeps only
                // its two key conditions. The values for these conditions were already added to
                // dp, so the names in strSql_expand have to match those in dp.
                strSql.Replace(@"@expandSql", strSql_expand.ToString());
                return this.BaseRepository("WSADB").FindList<ResActivityAwardsModel>(strSql.ToString(), dp);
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
        /// 获取兑换统计信息
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public ResAwardRedeemModel GetResAwardRedeemModel(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });
                // An aggregate without GROUP BY always returns exactly one row: with no matching
                // log AwardCount is 0 and RedeemNum is NULL, since SUM over no rows is NULL.
                // Example: three matching rows with ProcessMark 1, 0 and 1 give AwardCount 3 and
                // RedeemNum 2.
                strSql.Append($"  SELECT COUNT(1) AwardCount,SUM(t.ProcessMark) RedeemNum FROM dbo.Store_RedemptionLog t WITH(NOLOCK)\r\n                        WHERE 1=1 ");
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // Unlike GetAwardsDrawNums, this query has no join to preserve, so CustomerId
                    // and AccountId filter the redemption rows directly in WHERE.
                    if (queryParam["ActivityId"].IsNotEmpty())
                    {
                        strSql.Append(" and t.ActivityId = @ActivityId ");
                        dp.Add("ActivityId", queryParam["ActivityId"].ToString());
                    }

                    if (queryParam["AccountId"].IsNotEmpty())
                    {
                        var AccountId = queryParam["AccountId"].ToString();
                        strSql.Append(" and t.AccountId = @AccountId ");
                        dp.Add("AccountId", AccountId);
                    }
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        var CustomerId = queryParam["CustomerId"].ToString();
                        strSql.Append(" and t.CustomerId = @CustomerId ");
                        dp.Add("CustomerId", CustomerId);
                    }
                    if (queryParam["EnabledMark"].IsNotEmpty())
                    {
                        var EnabledMark = queryParam["EnabledMark"].ToString();
                        strSql.Append(" and t.EnabledMark = @EnabledMark ");
                        dp.Add("EnabledMark", EnabledMark);
                    }
                }
                // FirstOrDefault takes the single aggregate row.
                return this.BaseRepository("WSADB").FindList<ResAwardRedeemModel>(strSql.ToString(), dp).FirstOrDefault();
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
        /// 大转盘获取兑奖次数
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        public int GetStoreAwardLogNum(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });
                // Counts award-log rows matching the optional AwardLogId, ActivityId, AccountId
                // and EnabledMark filters; other keys in queryJson, CustomerId included, are
                // ignored.
                strSql.Append("SELECT count(1) FROM Store_AwardLog t with(nolock) where 1=1  ");
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["AwardLogId"].IsNotEmpty())
                    {
                        strSql.Append(" and t.AwardLogId = @AwardLogId ");
                        dp.Add("AwardLogId", queryParam["AwardLogId"].ToString());
                    }
                    if (queryParam["ActivityId"].IsNotEmpty())
                    {
                        strSql.Append(" and t.ActivityId = @ActivityId ");
                        dp.Add("ActivityId", queryParam["ActivityId"].ToString());
                    }
                    if (queryParam["AccountId"].IsNotEmpty())
                    {
                        var AccountId = queryParam["AccountId"].ToString();
                        strSql.Append(" and t.AccountId = @AccountId ");
                        dp.Add("AccountId", AccountId);
                    }
                    if (queryParam["EnabledMark"].IsNotEmpty())
                    {
                        var EnabledMark = queryParam["EnabledMark"].ToString();
                        strSql.Append(" and t.EnabledMark = @EnabledMark ");
                        dp.Add("EnabledMark", EnabledMark);
                    }
                }
                // FindObject returns the single scalar produced by count(1), which ToInt converts;
                // with no matching rows the count is 0.
                return this.BaseRepository("WSADB").FindObject(strSql.ToString(), dp).ToInt();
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
        /// 获取信息
        /// </summary>
        /// <param name="queryJson">查询条件</param> 
        public IEnumerable<AwardLogEntity> GetEntitiesByQuery(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });
                // Accepts the same filters as GetStoreAwardLogNum but returns the rows; with an
                // empty queryJson it returns the whole table.
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_AwardLog t with(nolock) where 1=1  ");
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["AwardLogId"].IsNotEmpty())
                    {
                        strSql.Append(" and t.AwardLogId = @AwardLogId ");
                        dp.Add("AwardLogId", queryParam["AwardLogId"].ToString());
                    }
                    if (queryParam["ActivityId"].IsNotEmpty())
                    {
                        strSql.Append(" and t.ActivityId = @ActivityId ");
                        dp.Add("ActivityId", queryParam["ActivityId"].ToString());
                    }
                    if (queryParam["AccountId"].IsNotEmpty())
                    {
                        var AccountId = queryParam["AccountId"].ToString();
                        strSql.Append(" and t.AccountId = @AccountId ");
                        dp.Add("AccountId", AccountId);
                    }

                    if (queryParam["EnabledMark"].IsNotEmpty())
                    {
                        var EnabledMark = queryParam["EnabledMark"].ToString();
                        strSql.Append(" and t.EnabledMark = @EnabledMark ");
                        dp.Add("EnabledMark", EnabledMark);
                    }
                }
                return this.BaseRepository("WSADB").FindList<AwardLogEntity>(strSql.ToString(), dp);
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
        #region 提交数据

        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Deletes every row whose AwardLogId equals keyValue; the repository builds the
                // condition from the lambda.
                this.BaseRepository("WSADB").Delete<AwardLogEntity>(t => t.AwardLogId == keyValue);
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
        public void SaveEntity(string keyValue, AwardLogEntity entity)
        {
            try
            {
                // A non-empty keyValue means update, with keyValue handed to the entity's Modify
                // before Update; otherwise Create is called before Insert. What Modify and Create
                // set is decided by AwardLogEntity.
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
        /// <summary>
        /// 保存实体数据（新增、修改）
        /// </summary>
        /// <param name="awardLogEntity">兑奖日志</param>
        /// <param name="redemptionLogEntity">兑换日志</param>
        public void SaveModel(AwardLogEntity awardLogEntity, RedemptionLogEntity redemptionLogEntity)
        {
            // The repository returned by BeginTrans carries the transaction, so both writes below
            // go through db, which is what lets them commit or roll back together.
            IRepository db = new RepositoryFactory().BaseRepository("WSADB").BeginTrans();
            try
            {
                // Each entity is optional: one that IsNotEmpty reports empty is skipped, so a call
                // can write only the award log, only the redemption log, or both. An entity that
                // already has its id is updated as given, without a Modify call; one without an id
                // gets Create and is inserted.
                if (awardLogEntity.IsNotEmpty())
                {
                    if (awardLogEntity.AwardLogId.IsNotEmpty())
                    {
                        db.Update(awardLogEntity);
                    }
                    else
                    {
                        awardLogEntity.Create();
                        db.Insert(awardLogEntity);
                    }
                }
                // The redemption log is written after the award log, in the same transaction.
                if (redemptionLogEntity.IsNotEmpty())
                {
                    if (redemptionLogEntity.RedemptionLogId.IsNotEmpty())
                    {
                        db.Update(redemptionLogEntity);
                    }
                    else
                    {
                        redemptionLogEntity.Create();
                        db.Insert(redemptionLogEntity);
                    }
                }
           

                // Commit comes only after both writes; if either throws, the catch rolls both back
                // before rethrowing.
                db.Commit();
            }
            catch (Exception ex)
            {
                // Rollback runs before the exception is examined, so the transaction is undone
                // whether the error is rethrown as is or wrapped.
                db.Rollback();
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
