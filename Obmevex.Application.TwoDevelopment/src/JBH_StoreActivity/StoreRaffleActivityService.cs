/*
 * Runs the SQL and repository calls behind raffle activities on the WSADB repository. Reads build
 * a SELECT over Store_RaffleActivity, start the WHERE with 1=1 and append one parameterised
 * condition per non-empty key of the query JSON, so filters combine in any order. Writes either go
 * straight through the repository or open a transaction, split entities into inserts and updates
 * by whether their id is empty, write each group and commit, rolling back on any exception. Every
 * method rethrows an ExceptionEx as is and passes other exceptions to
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
using System.Data;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_StoreActivity
{
    /// <summary>
    /// 活动标识
    /// Store_RaffleActivity
    /// </summary>
    public class StoreRaffleActivityService : RepositoryFactory
    {
        /// <summary>
        /// Column list aliased to t, filled once in the constructor and appended by GetList and
        /// GetPageList; any query using it must name Store_RaffleActivity as t.
        /// </summary>
        private string fieldSql;
        public StoreRaffleActivityService()
        {
            // A column added to RaffleActivityEntity must be added here too, or GetList and
            // GetPageList will not fill that property.
            fieldSql=@"
                t.ActivityId,
                t.CustomerId,
                t.CategoryId,
                t.Title,
                t.SubTitle,
                t.TotalProbability,
                t.BackgroundImage,
                t.StartDate,
                t.EndDate,
                t.RedemptionType,
                t.RedemptionDay,
                t.RedemptionEndDate,
                t.StyleMainId,
                t.DrawEntry,
                t.ParameterA,
                t.ParameterB,
                t.EnabledMark,
                t.OnLineMark,
                t.CreateDate,
                t.CreateUserId,
                t.CreateUserName,
                t.ModifyDate,
                t.ModifyUserId,
                t.ModifyUserName
            ";
        }

        #region  提交数据

        /// <summary>
        /// 查询符合条件实体集
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<RaffleActivityEntity> GetList(string queryJson)
        {
            try
            {
                var strSql = new StringBuilder();
                // Starts with no parameters; each filter below adds its own named parameter, so
                // query values never become part of the SQL text.
                var dp = new DynamicParameters(new { });
                strSql.Append("SELECT ");
                strSql.Append(this.fieldSql);
                // with(nolock) lets the read go ahead without waiting on locks, so it may see
                // uncommitted rows; 1=1 lets every later condition begin with and.
                strSql.Append(" FROM Store_RaffleActivity t with(nolock) where 1=1  ");

                // With an empty queryJson no filter is added and every activity row is returned.
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["ActivityId"].IsNotEmpty())
                    {
                        dp.Add("ActivityId", queryParam["ActivityId"].ToString(), DbType.String);
                        strSql.Append(" and t.ActivityId =@ActivityId ");
                    }
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString(), DbType.String);
                        strSql.Append(" and t.CustomerId =@CustomerId ");
                    }
                    if (!queryParam["CategoryId"].IsEmpty())
                    {
                        var categoryId = queryParam["CategoryId"].ToString();
                        dp.Add("CategoryId", categoryId, DbType.String);
                        strSql.Append(" and t.CategoryId =@CategoryId ");
                    }
                    // ActivityIds is a comma-separated list turned into one parameter per item:
                    // "a1,b2" gives @ActivityIds0='a1', @ActivityIds1='b2' and the clause in
                    // (@ActivityIds0,@ActivityIds1). Items are not trimmed, so "a1, b2" sends '
                    // b2' with its leading space, and an empty item becomes an empty-string
                    // parameter.
                    if (queryParam["ActivityIds"].IsNotEmpty())
                    {
                        List<string> list = queryParam["ActivityIds"].ToString().Split(',').ToList();
                        List<string> idParams = new List<string>();
                        for (int k = 0; k < list.Count; k++)
                        {
                            idParams.Add("@ActivityIds" + k);
                            dp.Add("ActivityIds" + k, list[k], DbType.String);
                        }

                        strSql.Append(" and t.ActivityId in (" + string.Join(",", idParams) + ") ");
                    }
                    if (queryParam["EnabledMark"].IsNotEmpty())
                    {
                        var enabledMark = queryParam["EnabledMark"].ToString();
                        dp.Add("EnabledMark", enabledMark, DbType.String);
                        strSql.Append(" and t.EnabledMark =@EnabledMark ");
                    }
                    if (queryParam["OnLineMark"].IsNotEmpty())
                    {
                        var onLlineMark = queryParam["OnLineMark"].ToString();
                        dp.Add("OnLineMark", onLlineMark, DbType.String);
                        strSql.Append(" and t.OnLineMark =@OnLineMark ");
                    }
                    // Any non-empty CurrentMark, whatever its value, keeps only activities whose
                    // StartDate is before and EndDate after the database server's current time; a
                    // null StartDate or EndDate fails the comparison and the row drops out.
                    if (queryParam["CurrentMark"].IsNotEmpty())
                    {
                        strSql.Append(" and t.StartDate <GETDATE() AND  t.EndDate>GETDATE()  ");
                    }
                }
                // The built SQL text and the collected parameters are passed together to the
                // repository.
                return this.BaseRepository("WSADB").FindList<RaffleActivityEntity>(strSql.ToString(), dp);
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
        /// 查询符合条件列表
        /// </summary>
        /// <param name="pagination"></param>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<RaffleActivityEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                var strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(this.fieldSql);
                strSql.Append(" FROM Store_RaffleActivity t ");
                // Selects the shared columns from the whole table; pagination goes to the
                // repository along with the SQL text.
                return this.BaseRepository("WSADB").FindList<RaffleActivityEntity>(strSql.ToString(), pagination);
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
        /// <param name="keyValue">key</param>
        /// <returns></returns>
        public RaffleActivityEntity GetEntity(string keyValue)
        {
            try
            {
                // Looks the activity up by keyValue, which is an ActivityId.
                return this.BaseRepository("WSADB").FindEntity<RaffleActivityEntity>(keyValue);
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
        /// 根据条件查询
        /// </summary>
        /// <param name="queryJson"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        public IEnumerable<ResRaffleActivityModel> GetEntitiesByQuery(string queryJson, Pagination pagination)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });
                // Both IIF chains follow the same decision tree, once as text and once as a code:
                // EnabledMark other than 1 gives 5 (已失效); enabled and online gives 3 (已定时) before
                // StartDate, 2 (运行中) until EndDate and 4 (已结束) after; enabled but not online gives
                // 1 (编辑中) until EndDate and 4 after. Example: EnabledMark=1, OnLineMark=1,
                // StartDate tomorrow, EndDate next week gives '3'. A null mark or date makes its
                // test false, so a null EndDate counts as ended.
                strSql.Append(@" SELECT t.ActivityId,t.CustomerId,t.CategoryId,t.Title,t.SubTitle,t.TotalProbability,t.BackgroundImage,t.StartDate , t.EndDate,t.RedemptionType,t.RedemptionDay,t.RedemptionEndDate,t.StyleMainId,t.DrawEntry,t.ParameterA,t.ParameterB,t.EnabledMark,t.OnLineMark,t.CreateDate
                 ,IIF(t.EnabledMark=1,IIF(t.OnLineMark=1,IIF(t.EndDate>GETDATE(),IIF(t.StartDate>GETDATE(),'已定时','运行中'),'已结束'),IIF(t.EndDate>GETDATE(),'编辑中','已结束')),'已失效') ActivityStatusMsg
                 ,IIF(t.EnabledMark=1,IIF(t.OnLineMark=1,IIF(t.EndDate>GETDATE(),IIF(t.StartDate>GETDATE(),'3','2'),'4'),IIF(t.EndDate>GETDATE(),'1','4')),'5') ActivityStatus
                   FROM dbo.Store_RaffleActivity t with(nolock) where 1=1  ");
                // The filters repeat GetList's keys and parameter names, except that CurrentMark
                // is read by value and an ActivityStatus key is added.
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["ActivityId"].IsNotEmpty())
                    {
                        dp.Add("ActivityId", queryParam["ActivityId"].ToString(), DbType.String);
                        strSql.Append(" AND t.ActivityId =@ActivityId ");
                    }
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString(), DbType.String);
                        strSql.Append(" AND t.CustomerId =@CustomerId ");
                    }
                    if (!queryParam["CategoryId"].IsEmpty())
                    {
                        var categoryId = queryParam["CategoryId"].ToString();
                        dp.Add("CategoryId", categoryId, DbType.String);
                        strSql.Append(" AND t.CategoryId =@CategoryId ");
                    }
                    // Same expansion as in GetList: one @ActivityIdsN parameter per
                    // comma-separated item.
                    if (queryParam["ActivityIds"].IsNotEmpty())
                    {
                        List<string> list = queryParam["ActivityIds"].ToString().Split(',').ToList();
                        List<string> idParams = new List<string>();
                        for (int k = 0; k < list.Count; k++)
                        {
                            idParams.Add("@ActivityIds" + k);
                            dp.Add("ActivityIds" + k, list[k], DbType.String);
                        }
                        strSql.Append(" AND t.ActivityId in (" + string.Join(",", idParams) + ") ");
                    }
                    if (queryParam["EnabledMark"].IsNotEmpty())
                    {
                        var enabledMark = queryParam["EnabledMark"].ToString();
                        dp.Add("EnabledMark", enabledMark, DbType.String);
                        strSql.Append(" AND t.EnabledMark =@EnabledMark ");
                    }
                    if (queryParam["OnLineMark"].IsNotEmpty())
                    {
                        var onLlineMark = queryParam["OnLineMark"].ToString();
                        dp.Add("OnLineMark", onLlineMark, DbType.String);
                        strSql.Append(" AND t.OnLineMark =@OnLineMark ");
                    }
                    // CurrentMark "1" keeps activities that have started and not ended; any other
                    // non-empty value keeps those whose EndDate is at most one minute from now, so
                    // an activity ending within the next minute already counts as ended.
                    if (!queryParam["CurrentMark"].IsEmpty())
                    {
                        if(queryParam["CurrentMark"].ToString()== "1")
                            strSql.Append(" AND t.StartDate <GETDATE() AND  t.EndDate>GETDATE()  ");
                        else
                            strSql.Append(" AND t.EndDate<=DATEADD(MINUTE,1,GETDATE())  ");
                    }
                    // These numbers do not match the ActivityStatus codes computed in the select
                    // above, but running (1) and scheduled (3) take the same conditions as there.
                    // Values outside 1 to 5, or text that does not parse, add no filter.
                    if (!queryParam["ActivityStatus"].IsEmpty())
                    {
                        // Status 4 does not test OnLineMark, so it takes enabled activities past
                        // EndDate whether online or not; status 5 needs EnabledMark exactly 0, so
                        // a row with a null mark matches no status.
                        int activityStatus = queryParam["ActivityStatus"].ToString().ToInt();
                        if (activityStatus == 1)//运行中
                            strSql.Append(" AND t.EnabledMark=1 AND t.OnLineMark=1 AND t.StartDate<=GETDATE() AND t.EndDate>GETDATE()  ");
                        else if (activityStatus == 2)//已过期
                            strSql.Append(" AND t.EnabledMark=1 AND t.OnLineMark=1 AND t.EndDate<GETDATE() ");
                        else if (activityStatus == 3)//已定时
                            strSql.Append(" AND t.EnabledMark=1 AND t.OnLineMark=1 AND t.StartDate>GETDATE() AND t.EndDate>GETDATE() ");
                        else if (activityStatus == 4)//已失效
                            strSql.Append(" AND t.EnabledMark=1 AND t.EndDate<GETDATE() ");
                        else if (activityStatus == 5)//已禁用
                            strSql.Append(" AND t.EnabledMark=0 ");
                    }
                }
                // With a pagination object the repository returns one page; without it every
                // matching row is returned.
                if (pagination != null)
                {
                    return this.BaseRepository("WSADB").FindList<ResRaffleActivityModel>(strSql.ToString(), dp, pagination);
                }
                else
                {
                    return this.BaseRepository("WSADB").FindList<ResRaffleActivityModel>(strSql.ToString(), dp);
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
        /// 批量操作活动，默认主活动，如需添加奖品及发放记录操作，请在主活动表操作
        /// </summary>
        /// <param name="activityEntities"></param>
        /// <param name="redemptionLogEntities"></param>
        public void UpdateBatch(List<RaffleActivityEntity> activityEntities,List<RedemptionLogEntity> redemptionLogEntities= null)
        {
            // The transaction is opened before try so that the catch can roll it back; every write
            // below goes through db and nothing is kept until Commit.
            var db = this.BaseRepository("WSADB").BeginTrans();
            try
            {
                List<RaffleActivityEntity> insertActivity = new List<RaffleActivityEntity>();
                List<RaffleActivityEntity> updateActivity = new List<RaffleActivityEntity>();

                List<RedemptionLogEntity> insertRedemptionLogEntity = new List<RedemptionLogEntity>();
                List<RedemptionLogEntity> updateRedemptionLogEntity = new List<RedemptionLogEntity>();
                // An empty ActivityId means a new row, so Create gives the caller's object a new
                // GUID and CreateDate; any other id is treated as an existing row and updated as
                // given.
                if (activityEntities.IsNotEmptyList())
                {
                    foreach (var raffleActivityEntity in activityEntities)
                    {
                        if (raffleActivityEntity.ActivityId.IsEmpty())
                        {
                            raffleActivityEntity.Create();
                            insertActivity.Add(raffleActivityEntity);
                        }
                        else
                        {
                            updateActivity.Add(raffleActivityEntity);
                        }
                    }
                }
                // Redemption logs follow the same rule on RedemptionLogId, with their own Create
                // call for new ones.
                if (redemptionLogEntities.IsNotEmptyList())
                {
                    foreach (var redemptionLogEntity in redemptionLogEntities)
                    {
                        if (redemptionLogEntity.RedemptionLogId.IsEmpty())
                        {
                            redemptionLogEntity.Create();
                            insertRedemptionLogEntity.Add(redemptionLogEntity);
                        }
                        else
                        {
                            updateRedemptionLogEntity.Add(redemptionLogEntity);
                        }
                    }
                }
                //批量新增主活动
                if (insertActivity.IsNotEmptyList())
                {
                    // Write order is activity inserts, activity updates, log inserts, log updates;
                    // each batch is skipped when it has no items.
                    db.Insert(insertActivity);
                }

                //批量更新主活动
                if (updateActivity.IsNotEmptyList())
                {
                    db.Update(updateActivity);
                }

                //批量新增兑换记录
                if (insertRedemptionLogEntity.IsNotEmptyList())
                {
                    db.Insert(insertRedemptionLogEntity);
                }

                //批量更新兑换记录
                if (updateRedemptionLogEntity.IsNotEmptyList())
                {
                    db.Update(updateRedemptionLogEntity);
                }
                // Commit runs only after all four batches succeed; an exception in any of them
                // goes to the catch and undoes the earlier batches.
                db.Commit();
            }
            catch (Exception ex)
            {
                // Rollback runs before the exception is rethrown or wrapped, so the batches
                // already written in this transaction are undone.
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

        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="keyValue">keyValue</param>
        /// <returns></returns>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Removes every row whose ActivityId equals keyValue, outside any transaction;
                // only Store_RaffleActivity rows are deleted here.
                this.BaseRepository("WSADB").Delete<RaffleActivityEntity>(t => t.ActivityId == keyValue);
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
        /// <param name="entity">数据实体</param>
        /// <returns></returns>
        public void SaveEntity(string keyValue, RaffleActivityEntity entity)
        {
            try
            {
                // string.IsNullOrEmpty sends both null and "" down the insert path. Example:
                // keyValue "abc" sets entity.ActivityId to "abc" and ModifyDate to now before the
                // update, replacing any id the entity already had.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    entity.Modify(keyValue);
                    this.BaseRepository("WSADB").Update(entity);
                }
                else
                {
                    // Create sets a new GUID ActivityId and CreateDate; EnabledMark and OnLineMark
                    // keep whatever the caller set.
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
        /// 保存活动及相关扩展表
        /// </summary>
        /// <param name="keyValue"></param>
        /// <param name="resRaffleActivityEntity"></param>
        public void SaveModel(string keyValue, ResRaffleActivityEntity resRaffleActivityEntity)
        {
            // One transaction covers the activity, its awards and its tasks; the catch rolls all
            // of them back together.
            var db = this.BaseRepository("WSADB").BeginTrans();
            try
            {
                // A non-empty keyValue only picks this path: the activity row is written from the
                // entity as given, and keyValue itself is not copied into it.
                if (keyValue.IsNotEmpty())
                {
                    db.Update<RaffleActivityEntity>(resRaffleActivityEntity.RaffleActivityEntity);
                    // Awards with an empty AwardId get a new GUID and are inserted, the others are
                    // updated. Example: three awards, one without an id, give one insert and two
                    // updates.
                    if(resRaffleActivityEntity.ActivityAwards.IsNotEmptyList())
                    {
                        List<ActivityAwardsEntity> insetAwards = new List<ActivityAwardsEntity>();
                        List<ActivityAwardsEntity> updateAwards = new List<ActivityAwardsEntity>();
                        foreach (var awards in resRaffleActivityEntity.ActivityAwards)
                        {
                            if(awards.AwardId.IsEmpty())
                            {
                                awards.AwardId = Guid.NewGuid().ToString();
                                insetAwards.Add(awards);
                            }
                            else
                            {
                                updateAwards.Add(awards);
                            }
                        }
                        if(insetAwards.IsNotEmptyList())
                        {
                            db.Insert(insetAwards);
                        }
                        if (updateAwards.IsNotEmptyList())
                        {
                            db.Update(updateAwards);
                        }
                    }

                    // Tasks are split the same way on TaskId.
                    if (resRaffleActivityEntity.ActivityTasks.IsNotEmptyList())
                    {
                        List<ActivityTaskEntity> insetTasks = new List<ActivityTaskEntity>();
                        List<ActivityTaskEntity> updateTasks = new List<ActivityTaskEntity>();
                        foreach (var task in resRaffleActivityEntity.ActivityTasks)
                        {
                            if (task.TaskId.IsEmpty())
                            {
                                task.TaskId = Guid.NewGuid().ToString();
                                insetTasks.Add(task);
                            }
                            else
                            {
                                updateTasks.Add(task);
                            }
                        }
                        if (insetTasks.IsNotEmptyList())
                        {
                            db.Insert(insetTasks);
                        }
                        if (updateTasks.IsNotEmptyList())
                        {
                            db.Update(updateTasks);
                        }
                    }
                }
                else
                {
                    // The new activity is inserted as given, so its ActivityId and CreateDate come
                    // from the caller; SaveChanges runs inside the transaction before the child
                    // rows are written.
                    db.Insert<RaffleActivityEntity>(resRaffleActivityEntity.RaffleActivityEntity);
                    db.SaveChanges();
                    if (resRaffleActivityEntity.ActivityAwards.IsNotEmptyList())
                    {
                        // Awards are inserted in this branch with whatever AwardId each already
                        // carries; no id is generated here.
                        db.Insert<ActivityAwardsEntity>(resRaffleActivityEntity.ActivityAwards);
                    }
                    if (resRaffleActivityEntity.ActivityTasks.IsNotEmptyList())
                    {
                        // Tasks use the same id split as in the update branch, so a task with an
                        // existing TaskId is updated even when the activity is new.
                        List<ActivityTaskEntity> insetTasks = new List<ActivityTaskEntity>();
                        List<ActivityTaskEntity> updateTasks = new List<ActivityTaskEntity>();
                        foreach (var task in resRaffleActivityEntity.ActivityTasks)
                        {
                            if (task.TaskId.IsEmpty())
                            {
                                task.TaskId = Guid.NewGuid().ToString();
                                insetTasks.Add(task);
                            }
                            else
                            {
                                updateTasks.Add(task);
                            }
                        }
                        if (insetTasks.IsNotEmptyList())
                        {
                            db.Insert(insetTasks);
                        }
                        if (updateTasks.IsNotEmptyList())
                        {
                            db.Update(updateTasks);
                        }
                    }
                }
                // Commit follows the writes of either branch.
                db.Commit();
            }
            catch (Exception ex)
            {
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
