/*
 * Reads and writes prize rows of Store_ActivityPrize through the repository named WSADB, passing
 * every filter value as a Dapper DynamicParameters entry. The three query methods build the same
 * SQL shape: a column list, a WHERE 1=1 base, and optional AND clauses chosen from keys present in
 * a JSON query string. The PrizeIds key is expanded by GetPrizeIdParameters into one numbered
 * parameter per id. Writes either stamp a single entity through Create or Modify, or split a list
 * into inserts and updates inside one transaction. Every method rethrows ExceptionEx as is and
 * passes any other exception to ExceptionEx.ThrowServiceException.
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
    /// 日 期：2021-08-28 10:16
    /// 描 述：门店活动管理
    /// </summary>
    public class StoreActivityPrizeService : RepositoryFactory
    {
        #region Fields

        /// <summary>
        /// Column list used by GetList and GetPageList, set once in the constructor; it names the
        /// same twenty columns that ActivityPrizeEntity maps, so a column added to the entity has
        /// to be added here too for those queries to read it.
        /// </summary>
        private string fieldSql;

        #endregion

        #region 构造函数 静态方法

        /// <summary>
        /// 构造函数
        /// </summary>
        public StoreActivityPrizeService()
        {
            // Each name carries the alias t, which GetList and GetPageList give to
            // Store_ActivityPrize in their FROM clauses.
            fieldSql = @"
                t.PrizeId,
                t.CustomerId,
                t.PrizeNo,
                t.PrizeTitle,
                t.CoverPicture,
                t.PrizeType,
                t.Summary,
                t.Content,
                t.GoldScore,
                t.Integral,
                t.MarketPrice,
                t.SellingPrice,
                t.CashMark,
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
        /// 获取信息
        /// </summary>
        /// <param name="queryJson">查询条件</param> 
        public IEnumerable<ActivityPrizeEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // WHERE 1=1 lets each optional filter below begin with " and " whatever the number
                // or order of filters chosen.
                strSql.Append(" FROM Store_ActivityPrize t with(nolock) where 1=1  ");
                // With an empty queryJson no filter is added and the query returns every row of
                // the table; keys in the JSON other than the four checked below are ignored.
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // The value goes into dp under the same name as the @ placeholder, minus the
                    // @, rather than into the SQL text.
                    if (queryParam["PrizeId"].IsNotEmpty())
                    {
                        strSql.Append(" and t.PrizeId = @PrizeId ");
                        dp.Add("PrizeId", queryParam["PrizeId"].ToString());
                    }
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        strSql.Append(" and t.CustomerId = @CustomerId ");
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString());
                    }
                    // PrizeIds is a comma-separated string; for example "p1,p2" appends "and
                    // t.PrizeId in (@PrizeIds0,@PrizeIds1)". It can be combined with PrizeId, in
                    // which case both conditions must hold.
                    if (queryParam["PrizeIds"].IsNotEmpty())
                    {
                        var prizeIdList = queryParam["PrizeIds"].ToString().Split(',').ToList();
                        // Only the generated parameter names are concatenated into the SQL; the
                        // ids themselves travel in dp.
                        strSql.Append(" and t.PrizeId in (" + GetPrizeIdParameters(prizeIdList, dp) + ") ");
                    }
                    if (queryParam["EnabledMark"].IsNotEmpty())
                    {
                        // The value is sent as the token's string form, so a JSON 1 is added to dp
                        // as "1".
                        var EnabledMark = queryParam["EnabledMark"].ToString();
                        strSql.Append(" and t.EnabledMark = @EnabledMark ");
                        dp.Add("EnabledMark", EnabledMark);
                    }
                }
                // FindList runs the built SQL with dp on the WSADB connection and returns the rows
                // as ActivityPrizeEntity.
                return this.BaseRepository("WSADB").FindList<ActivityPrizeEntity>(strSql.ToString(), dp);
            }
            catch (Exception ex)
            {
                // throw; keeps the original stack trace of an ExceptionEx; any other exception
                // goes to ThrowServiceException and its result is thrown.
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
        public IEnumerable<ActivityPrizeEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // Same SQL and filters as GetList; the only difference is the pagination argument
                // given to FindList, so a filter change has to be repeated here, in GetList and in
                // GetEntitiesByQuery.
                strSql.Append(" FROM Store_ActivityPrize  t with(nolock) where 1=1  ");
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["PrizeId"].IsNotEmpty())
                    {
                        strSql.Append(" and t.PrizeId = @PrizeId ");
                        dp.Add("PrizeId", queryParam["PrizeId"].ToString());
                    }
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        strSql.Append(" and t.CustomerId = @CustomerId ");
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString());
                    }
                    if (queryParam["PrizeIds"].IsNotEmpty())
                    {
                        var prizeIdList = queryParam["PrizeIds"].ToString().Split(',').ToList();
                        strSql.Append(" and t.PrizeId in (" + GetPrizeIdParameters(prizeIdList, dp) + ") ");
                    }
                    if (queryParam["EnabledMark"].IsNotEmpty())
                    {
                        var EnabledMark = queryParam["EnabledMark"].ToString();
                        strSql.Append(" and t.EnabledMark = @EnabledMark ");
                        dp.Add("EnabledMark", EnabledMark);
                    }
                }
                // No ORDER BY is appended; the SQL goes to the paging overload of FindList as
                // built.
                return this.BaseRepository("WSADB").FindList<ActivityPrizeEntity>(strSql.ToString(), dp, pagination);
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
        public ActivityPrizeEntity GetEntity(string keyValue)
        {
            try
            {
                // Looks one prize up by key through the repository's FindEntity, with no SQL built
                // here.
                return this.BaseRepository("WSADB").FindEntity<ActivityPrizeEntity>(keyValue);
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
        /// 获取信息
        /// </summary>
        /// <param name="queryJson">查询条件</param> 
        public IEnumerable<ResActivityPrizeModel> GetEntitiesByQuery(string queryJson, Pagination pagination)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });
                // Selects fifteen columns, leaving out CreateUserId, CreateUserName and the three
                // modify columns, and maps them onto ResActivityPrizeModel rather than the entity.
                strSql.Append($@" SELECT t.PrizeId,t.CustomerId,t.PrizeNo,t.PrizeTitle,t.CoverPicture,t.PrizeType,t.Summary,t.Content,t.GoldScore,t.Integral
                                ,t.MarketPrice,t.SellingPrice,t.CashMark,t.EnabledMark,t.CreateDate FROM Store_ActivityPrize t with(nolock) where 1=1  ");
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["PrizeId"].IsNotEmpty())
                    {
                        strSql.Append(" and t.PrizeId = @PrizeId ");
                        dp.Add("PrizeId", queryParam["PrizeId"].ToString());
                    }
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        strSql.Append(" and t.CustomerId = @CustomerId ");
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString());
                    }
                    if (queryParam["PrizeIds"].IsNotEmpty())
                    {
                        var prizeIdList = queryParam["PrizeIds"].ToString().Split(',').ToList();
                        strSql.Append(" and t.PrizeId in (" + GetPrizeIdParameters(prizeIdList, dp) + ") ");
                    }
                    if (queryParam["EnabledMark"].IsNotEmpty())
                    {
                        var EnabledMark = queryParam["EnabledMark"].ToString();
                        strSql.Append(" and t.EnabledMark = @EnabledMark ");
                        dp.Add("EnabledMark", EnabledMark);
                    }
                    // PrizeType is a filter only this method accepts; GetList and GetPageList
                    // ignore that key.
                    if (queryParam["PrizeType"].IsNotEmpty())
                    {
                        var PrizeType = queryParam["PrizeType"].ToString();
                        strSql.Append(" and t.PrizeType = @PrizeType ");
                        dp.Add("PrizeType", PrizeType);
                    }
                }
                // With a pagination object the SQL goes to the paging overload without an ORDER
                // BY; without one, every matching row is returned newest first by CreateDate. The
                // ORDER BY is appended only here, after all WHERE clauses, because it has to come
                // last in the statement.
                if (pagination != null)
                    return this.BaseRepository("WSADB").FindList<ResActivityPrizeModel>(strSql.ToString(), dp, pagination);
                else
                {
                    strSql.Append($" ORDER BY  t.CreateDate DESC ");
                    return this.BaseRepository("WSADB").FindList<ResActivityPrizeModel>(strSql.ToString(), dp);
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
        /// 生成奖品主键参数列表
        /// </summary>
        /// <param name="prizeIdList">奖品主键</param>
        /// <param name="dp">参数集合</param>
        private static string GetPrizeIdParameters(List<string> prizeIdList, DynamicParameters dp)
        {
            // Adds one parameter per id to dp and returns their names joined by commas for an IN
            // list. For ["a","b","c"] it adds PrizeIds0=a, PrizeIds1=b, PrizeIds2=c and returns
            // "@PrizeIds0,@PrizeIds1,@PrizeIds2". Ids are neither trimmed nor de-duplicated, so
            // "a, b" sends " b" as the second value and an empty segment sends an empty string.
            // The callers pass the result of string.Split, which always has at least one element,
            // so the IN list is never empty.
            var names = new List<string>();
            for (int index = 0; index < prizeIdList.Count; index++)
            {
                names.Add("@PrizeIds" + index);
                dp.Add("PrizeIds" + index, prizeIdList[index]);
            }
            return string.Join(",", names);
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
                // Deletes every row whose PrizeId equals keyValue; the repository's Delete builds
                // the condition from the lambda.
                this.BaseRepository("WSADB").Delete<ActivityPrizeEntity>(t=>t.PrizeId== keyValue);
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
        public void SaveEntity(string keyValue, ActivityPrizeEntity entity)
        {
            try
            {
                // A non-empty keyValue means update: Modify overwrites entity.PrizeId with
                // keyValue before Update, so the key passed in wins over any id on the entity.
                // Otherwise Create assigns a new GUID and CreateDate before Insert; PrizeNo is not
                // assigned on this path, while SaveModels assigns it for new items.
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
        /// <param name="activityPrizeList">奖品列表</param>
        public void SaveModels(List<ActivityPrizeEntity> activityPrizeList)
        {
            // All inserts and updates use the one repository returned by BeginTrans, so they
            // commit together or not at all; the catch block rolls back before rethrowing.
            IRepository db = new RepositoryFactory().BaseRepository("WSADB").BeginTrans();
            try
            {
                List<ActivityPrizeEntity> addList = new List<ActivityPrizeEntity>();
                List<ActivityPrizeEntity> editList = new List<ActivityPrizeEntity>();
                // An item with a PrizeId is an update and keeps its id, gaining only a fresh
                // ModifyDate; an item without one gets a new GUID key and a PrizeNo from
                // Str.GenUniqueNo0Text. Create is not called here, so CreateDate keeps whatever
                // the caller set.
                foreach (var item in activityPrizeList)
                {
                    if (item.PrizeId.IsNotEmpty())
                    {
                        item.Modify(item.PrizeId);
                        editList.Add(item);
                    }
                    else
                    {
                        item.PrizeId = Guid.NewGuid().ToString();
                        item.PrizeNo = Str.GenUniqueNo0Text();
                        addList.Add(item);
                    }
                }
                // Each list is written in a single call and only when it has items; an empty
                // activityPrizeList reaches Commit with no writes, while a null one throws inside
                // the try and is rolled back and wrapped.
                if (addList.IsNotEmptyList())
                {
                    db.Insert(addList);
                }
                if (editList.IsNotEmptyList())
                {
                    db.Update(editList);
                }
                // Commit runs only after both the insert and update calls have returned.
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
