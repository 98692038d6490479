/*
 * Builds SQL text for the Store_ActivityAwards table and runs it through the repository named
 * "WSADB", binding values with Dapper DynamicParameters. The constructor fills a shared column
 * list that GetList, GetPageList and GetEntitiesByQuery place after SELECT. Filtered reads start
 * from "where 1=1" and append one " and ..." clause for each non-empty key in the queryJson
 * object, adding a named parameter for each scalar value. SaveEntity chooses between the
 * repository's Update and Insert depending on whether a key was given. Every method rethrows
 * ExceptionEx unchanged and wraps other exceptions with ExceptionEx.ThrowServiceException.
 */
using Dapper;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
namespace Obmevex.Application.TwoDevelopment.TALBEREN_StoreActivity
{
    public class StoreActivityAwardsService : RepositoryFactory
    {

        /// <summary>
        /// 字段
        /// </summary>
        private string fieldSql;

        public StoreActivityAwardsService()
        {
            #region 字段
            // The listed columns match the ActivityAwardsEntity properties one for one. A property
            // added to the entity must also be added here, or the list methods will return it with
            // its default value.
            fieldSql = @"
                t.AwardId,
                t.ActivityId,
                t.Probability,
                t.PrizeCategory,
                t.PrizeId,
                t.PrizeType,
                t.AwardTitle,
                t.CoverPicture,
                t.AcceptType,
                t.PrizeLevel,
                t.PrizesNumber,
                t.SortCode,
                t.ReturnValueA,
                t.ReturnValueB,
                t.ReturnValueC,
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
        public IEnumerable<ActivityAwardsEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_ActivityAwards t ");
                // Returns every row of the table, with no paging and no lock hint.
                return this.BaseRepository("WSADB").FindList<ActivityAwardsEntity>(strSql.ToString());
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // The wrapped exception is thrown here. The same rethrow-or-wrap block ends
                    // every method in this class.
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
        public IEnumerable<ActivityAwardsEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // with(nolock) is a SQL Server hint that reads without taking shared locks, so
                // rows from uncommitted transactions can appear. "where 1=1" lets each optional
                // filter below begin with " and ".
                strSql.Append(" FROM Store_ActivityAwards  t with(nolock) where 1=1  ");
                // The parameter names added to dp must match the @ placeholders appended next to
                // them, or the query fails when it runs.
                var dp = new DynamicParameters(new { });

                // When queryJson is empty, no filter is added and the query pages over the whole
                // table.
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // 虚拟参数
                    if (!queryParam["AwardId"].IsEmpty())
                    {
                        dp.Add("AwardId", queryParam["AwardId"].ToString(), DbType.String);
                        strSql.Append(" and t.AwardId = @AwardId ");
                    }
                    if (!queryParam["ActivityId"].IsEmpty())
                    {
                        dp.Add("ActivityId", queryParam["ActivityId"].ToString(), DbType.String);
                        strSql.Append(" and t.ActivityId = @ActivityId ");
                    }
                    if (!queryParam["AwardIds"].IsEmpty())
                    {
                      // The comma list is split and each id has its single quotes doubled, because
                      // these ids are spliced into the SQL text through Str.GetWhereIds rather
                      // than bound as parameters. Example: "a1,b'2" becomes ["a1", "b''2"].
                      var   AwardIds= queryParam["AwardIds"].ToString().Split(',').Select(id => id.Replace("'", "''")).ToList();
                      
                        strSql.Append(" and t.AwardId in (" + Str.GetWhereIds(AwardIds) + ") ");
                    }
                    
                    if (!queryParam["PrizeId"].IsEmpty())
                    {
                      var  PrizeId = queryParam["PrizeId"].ToString();
                        dp.Add("PrizeId", PrizeId, DbType.String);
                        strSql.Append(" and t.PrizeId = @PrizeId ");
                    }
                    // Only the exact string "1" turns this filter on. "0" or any other value adds
                    // no condition.
                    if (!queryParam["CurrentMark"].IsEmpty()&&queryParam["CurrentMark"].ToString()=="1")
                    {
                        // Keeps awards whose activity has a Store_RaffleActivity row with
                        // StartDate before GETDATE() and EndDate after it. GETDATE() reads the
                        // database server's clock, not the application's.
                        strSql.Append(" AND exists(select 1 from Store_RaffleActivity a with(nolock) where 1=1 and  a.StartDate <GETDATE() AND  a.EndDate>GETDATE() and a.ActivityId=t.ActivityId ) ");
                    }
                    if (!queryParam["PrizeIds"].IsEmpty())
                    {
                        // Uses the same quote doubling as AwardIds. Both this list and a single
                        // PrizeId can be given, and they are combined with AND.
                        var PrizeIds = queryParam["PrizeIds"].ToString().Split(',').Select(id => id.Replace("'", "''")).ToList();

                        strSql.Append(" and t.PrizeId in (" + Str.GetWhereIds(PrizeIds) + ") ");
                    }
                }


                // The repository applies the paging and ordering from pagination to this SQL
                // together with dp.
                return this.BaseRepository("WSADB").FindList<ActivityAwardsEntity>(strSql.ToString(), dp, pagination);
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
        public ActivityAwardsEntity GetEntity(string keyValue)
        {
            try
            {
                // The key is handed to the repository's FindEntity as it is.
                return this.BaseRepository("WSADB").FindEntity<ActivityAwardsEntity>(keyValue);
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
        public IEnumerable<TALBEREN.Application.ToolEntity.WisdomStoreWcfService.ResActivityAwardsModel> GetEntitiesByQuery(string queryJson)
        {
            // Uses the same AwardId, ActivityId, AwardIds and PrizeIds filters as GetPageList,
            // without PrizeId, CurrentMark or paging. The rows are mapped to
            // ResActivityAwardsModel, so only the model properties whose names match the selected
            // columns are filled.
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_ActivityAwards t with(nolock) where 1=1  ");
                var dp = new DynamicParameters(new { });
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // 虚拟参数
                    if (!queryParam["AwardId"].IsEmpty())
                    {
                        dp.Add("AwardId", queryParam["AwardId"].ToString(), DbType.String);
                        strSql.Append(" and t.AwardId = @AwardId ");
                    }
                    if (!queryParam["ActivityId"].IsEmpty())
                    {
                        dp.Add("ActivityId", queryParam["ActivityId"].ToString(), DbType.String);
                        strSql.Append(" and t.ActivityId = @ActivityId ");
                    }
                    if (!queryParam["AwardIds"].IsEmpty())
                    {
                        var AwardIds = queryParam["AwardIds"].ToString().Split(',').Select(id => id.Replace("'", "''")).ToList();

                        strSql.Append(" and t.AwardId in (" + Str.GetWhereIds(AwardIds) + ") ");
                    }
                   
                    if (!queryParam["PrizeIds"].IsEmpty())
                    {
                        var PrizeIds = queryParam["PrizeIds"].ToString().Split(',').Select(id => id.Replace("'", "''")).ToList();

                        strSql.Append(" and t.PrizeId in (" + Str.GetWhereIds(PrizeIds) + ") ");
                    }
                }


                return this.BaseRepository("WSADB").FindList<TALBEREN.Application.ToolEntity.WisdomStoreWcfService.ResActivityAwardsModel>(strSql.ToString(), dp);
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
        public IEnumerable<ActivityAwardsEntity> GetAwardsByPrize(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                // The conditions on a in WHERE drop rows with no matching activity, so the LEFT
                // JOIN acts as an inner join. Rows are kept only when OnLineMark=1, StartDate is
                // earlier than now and EndDate is later than now. t.* means the entity mapping depends
                // on the table's actual columns.
                strSql.Append(@" SELECT t.* FROM Store_ActivityAwards t WITH(NOLOCK)
                    LEFT JOIN dbo.Store_RaffleActivity a WITH(NOLOCK) ON a.ActivityId=t.ActivityId
                    WHERE 1=1 AND a.OnLineMark=1 AND a.StartDate<GETDATE() AND a.EndDate>GETDATE() ");
                // Every filter added below narrows further the online and time-window conditions
                // set in the base query.
                var dp = new DynamicParameters(new { });

                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // 虚拟参数
                    if (!queryParam["PrizeId"].IsEmpty())
                    {
                        dp.Add("PrizeId", queryParam["PrizeId"].ToString(), DbType.String);
                        strSql.Append(" and t.PrizeId = @PrizeId ");
                    }
                    if (!queryParam["ActivityId"].IsEmpty())
                    {
                        dp.Add("ActivityId", queryParam["ActivityId"].ToString(), DbType.String);
                        strSql.Append(" and t.ActivityId = @ActivityId ");
                    }
                    if (!queryParam["CustomerId"].IsEmpty())
                    {
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString(), DbType.String);
                        // This condition is on the joined activity row a, not on the award, so it
                        // selects awards by their activity's CustomerId.
                        strSql.Append(" and a.CustomerId = @CustomerId ");
                    }
                    if (!queryParam["OnLineMark"].IsEmpty())
                    {
                        // No DbType is given, so the parameter's type comes from the string value.
                        // It is combined by AND with the fixed a.OnLineMark=1 above.
                        dp.Add("OnLineMark", queryParam["OnLineMark"].ToString());
                        strSql.Append(" and a.OnLineMark = @OnLineMark ");
                    }
                }


                // Not paged. The t.* rows are mapped onto ActivityAwardsEntity by column name.
                return this.BaseRepository("WSADB").FindList<ActivityAwardsEntity>(strSql.ToString(), dp);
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
                // Removes every row whose AwardId equals keyValue.
                this.BaseRepository("WSADB").Delete<ActivityAwardsEntity>(t => t.AwardId == keyValue);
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
        public void SaveEntity(string keyValue, ActivityAwardsEntity entity)
        {
            try
            {
                // A null or empty keyValue means insert: Create sets a new Guid string as AwardId
                // and sets CreateDate to local time. Otherwise Modify overwrites AwardId with
                // keyValue before Update, so any AwardId already on the entity is ignored.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    entity.Modify(keyValue);
                    this.BaseRepository("WSADB").Update(entity);
                }
                else
                {
                    entity.Create();
                    // The key is generated just before the insert, so a caller reads
                    // entity.AwardId after the call to learn the new key.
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
