/*
 * Builds parameterised SQL for activity records and runs it through the repository on the
 * WSDataLink connection. Each query starts from a fixed statement, then adds one AND clause and
 * one Dapper parameter for each key present in the JSON filter, so an absent key leaves that
 * column unfiltered. The column list set in the constructor is shared by the list, page,
 * single-record and union queries. The WCF query selects its own columns and, for a channel code,
 * prepends a #tmp block. Writes either update by key or create and insert, and SaveModel puts two
 * writes in one transaction.
 */
using Obmevex.Application.Base.SystemModule;
using Obmevex.Cache.Base;
using Obmevex.Cache.Factory;
using Obmevex.Util;
using Obmevex.Application.Organization;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.IO;
using Dapper;
using TALBEREN.Application.ToolEntity;
using Obmevex.DataBase.Repository;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// Inherits BaseRepository from RepositoryFactory, and every query and single write here uses
    /// it with the WSDataLink connection name.
    /// </summary>
    public class StoreSpecialMainService : RepositoryFactory
    {
        /// <summary>
        /// Column list with no leading SELECT and no trailing FROM. Any table it is spliced
        /// against, including Store_CustomSpecialMain in GetEntityByQuery, must have all of these
        /// columns.
        /// </summary>
        string fieldSql;
        public StoreSpecialMainService()
        {
            fieldSql = @"
                t.SpecialMainId,
                t.CustomerId,
                t.Title,
                t.SubTitle,
                t.CoverPicture,
                t.CategoryId,
                t.StyleMainId,
                t.StyleExtendJson,
                t.ShareLogo,
                t.ShareTitle,
                t.ShareDescription,
                t.StartDate,
                t.EndDate,
                t.EnabledMark,
                t.DeleteMark,
                t.SortCode,
                t.ProductEditMark,
                t.CreateDate,
                t.CreateUserId,
                t.CreateUserName,
                t.ModifyDate,
                t.ModifyUserId,
                t.ModifyUserName,
                t.ActivityType,
                t.DiscountType
            ";
        }
        public IEnumerable<SpecialMainEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                // Starts empty, and each filter below adds its own named parameter, so filter
                // values never enter the SQL text.
                var dp = new DynamicParameters(new { });
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // The 1=1 lets every later filter start with ' and '. Under standard SQL null
                // handling, rows whose DeleteMark is NULL are also left out, because NULL != 1 is
                // not true.
                strSql.Append(" FROM Store_SpecialMain t where 1=1 and t.DeleteMark != 1");
                if (queryJson.IsNotEmpty())
                {
                    // queryParam[key] yields null for a missing key, and IsNotEmpty decides
                    // whether that key adds a clause. For example, {"ActivityType":"2"} adds only
                    // ' and t.ActivityType = @ActivityType ' with @ActivityType set to "2".
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["SpecialMainId"].IsNotEmpty())
                    {
                        dp.Add("SpecialMainId", queryParam["SpecialMainId"].ToString(), DbType.String);
                        strSql.Append(" and t.SpecialMainId = @SpecialMainId ");
                    }
                    if (queryParam["ActivityType"].IsNotEmpty())
                    {
                        dp.Add("ActivityType", queryParam["ActivityType"].ToString(), DbType.String);
                        strSql.Append(" and t.ActivityType = @ActivityType ");
                    }
                    if (queryParam["EnabledMark"].IsNotEmpty())
                    {
                        dp.Add("EnabledMark", queryParam["EnabledMark"].ToString(), DbType.String);
                        strSql.Append(" and t.EnabledMark = @EnabledMark ");
                    }
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString(), DbType.String);
                        strSql.Append(" and t.CustomerId = @CustomerId ");
                    }
                    if (queryParam["DateTimeNow"].IsNotEmpty())
                    {
                        // Both bounds are strict, so an activity whose StartDate or EndDate equals
                        // the given time is excluded. The time is passed as text and converted by
                        // the database when it is compared.
                        dp.Add("DateTimeNow", queryParam["DateTimeNow"].ToString(), DbType.String);
                        strSql.Append("  and t.StartDate < @DateTimeNow and t.EndDate > @DateTimeNow ");
                    }
                }
                // Unpaged, so every matching row is returned.
                return this.BaseRepository("WSDataLink").FindList<SpecialMainEntity>(strSql.ToString(), dp);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // An error that is not already an ExceptionEx is converted by
                    // ThrowServiceException, the service-layer counterpart of the BLL's
                    // conversion.
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }

        /// <summary>
        /// Returns one page of activities that are not deleted, with optional filters read from
        /// queryJson.
        /// </summary>
        public IEnumerable<SpecialMainEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // Unlike GetList, the DeleteMark condition is appended after the filters. Because
                // the clauses are joined with AND, where it is placed does not change the result.
                strSql.Append(" FROM Store_SpecialMain t with(nolock) where 1=1  ");
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["SpecialMainId"].IsNotEmpty())
                    {
                        dp.Add("SpecialMainId", queryParam["SpecialMainId"].ToString(), DbType.String);
                        strSql.Append(" and t.SpecialMainId = @SpecialMainId ");
                    }
                    if (queryParam["EnabledMark"].IsNotEmpty())
                    {
                        dp.Add("EnabledMark", queryParam["EnabledMark"].ToString(), DbType.String);
                        strSql.Append(" and t.EnabledMark = @EnabledMark ");
                    }
                    if (queryParam["ActivityType"].IsNotEmpty())
                    {
                        dp.Add("ActivityType", queryParam["ActivityType"].ToString(), DbType.String);
                        strSql.Append(" and t.ActivityType = @ActivityType ");
                    }
                    if (queryParam["CategoryId"].IsNotEmpty())
                    {
                        var t1 = queryParam["CategoryId"].ToString();
                        dp.Add("CategoryId", t1, DbType.String);
                        strSql.Append(" and t.CategoryId = @CategoryId ");
                    }
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        var t1 = queryParam["CustomerId"].ToString();
                        dp.Add("CustomerId", t1, DbType.String);
                        strSql.Append(" and t.CustomerId = @CustomerId ");
                    }
                    // UserId is compared with the CustomerId column, so sending both UserId and
                    // CustomerId narrows the result to rows where that column equals both values.
                    if (queryParam["UserId"].IsNotEmpty())
                    {
                        dp.Add("UserId", queryParam["UserId"].ToString(), DbType.String);
                        strSql.Append(" and t.CustomerId = @UserId ");
                    }
                    if (queryParam["Keyword"].IsNotEmpty())
                    {
                        // The keyword is wrapped in % for a contains match, so "sale" becomes
                        // "%sale%". A % or _ inside the keyword still acts as a LIKE wildcard.
                        dp.Add("Keyword", "%" + queryParam["Keyword"].ToString() + "%", DbType.String);
                        strSql.Append(" and t.Title like @Keyword ");
                    }
                }
                strSql.Append(" and t.DeleteMark != 1 ");
                // Passing pagination selects the repository's paged FindList overload.
                return this.BaseRepository("WSDataLink").FindList<SpecialMainEntity>(strSql.ToString(), dp, pagination);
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
        /// Looks up by key with no DeleteMark condition, so deleted records are returned too.
        /// Returns null when no row matches.
        /// </summary>
        public SpecialMainEntity GetEntity(string keyValue)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });
                dp.Add("keyValue", keyValue, DbType.String);
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_SpecialMain t with(nolock) where 1=1 and SpecialMainId=@keyValue");
                return this.BaseRepository("WSDataLink").FindList<SpecialMainEntity>(strSql.ToString(), dp).FirstOrDefault();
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
        /// Returns activities for the WCF side using one of two query shapes. With a ChannelCode,
        /// activities are taken from that channel's detail rows. Otherwise Store_SpecialMain is
        /// read directly, limited to the given CustomerId or, when there is none, to rows whose
        /// CustomerId is empty.
        /// </summary>
        public IEnumerable<SpecialMainEntity> GetWcfList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                StringBuilder strSqlTemp = new StringBuilder();
                var dp = new DynamicParameters(new { });

                // Tracks whether strSqlTemp has to be placed in front of strSql when the statement
                // runs.
                bool isTemp = false;
                strSql.Append("SELECT * from Store_SpecialMain t with(nolock) where 1=1 and t.DeleteMark=0  ");
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    //频道码渠道活动
                    if (queryParam["ChannelCode"].IsNotEmpty())
                    {
                        isTemp = true;
                        strSqlTemp = new StringBuilder();
                        // Both builders are replaced, which discards the default SELECT built
                        // above so that the channel query stands alone.
                        strSql = new StringBuilder();
                        dp.Add("ChannelCode", queryParam["ChannelCode"].ToString(), DbType.String);
                        // Joins activities to channel detail rows by DataId and takes SortCode
                        // from the detail row. The activities are the enabled, undeleted rows of
                        // Store_SpecialMain with CategoryId 1 and of Store_CustomSpecialMain,
                        // whose ContentMark and ContentId are filled with 0 and ''. The detail
                        // rows are all #tmp rows plus shared rows (channel CustomerId '' and
                        // CategoryId 1) whose DataId is not in #tmp, so a customer's own entry for
                        // an activity replaces the shared one.
                        strSql.Append(@"select t.* ,d.SortCode from (	SELECT t.SpecialMainId,t.CustomerId,t.Title,t.SubTitle,t.CoverPicture,t.CategoryId,t.StyleMainId,t.StyleExtendJson,t.ShareLogo,t.ShareTitle,t.ShareDescription,t.StartDate,t.EndDate,t.EnabledMark,t.DeleteMark
                    ,t.ContentMark,t.ContentId,t.ProductEditMark,t.CreateDate,t.CreateUserId,t.CreateUserName,t.ModifyDate,t.ModifyUserId,t.ModifyUserName,t.ActivityType
                    FROM Store_SpecialMain t with(nolock) where t.EnabledMark =1 and t.DeleteMark=0 and t.CategoryId = 1
										union
										SELECT t.SpecialMainId,t.CustomerId,t.Title,t.SubTitle,t.CoverPicture,t.CategoryId,t.StyleMainId,t.StyleExtendJson,t.ShareLogo,t.ShareTitle,t.ShareDescription,t.StartDate,t.EndDate,t.EnabledMark,t.DeleteMark
                    ,0 ContentMark,'' ContentId,t.ProductEditMark,t.CreateDate,t.CreateUserId,t.CreateUserName,t.ModifyDate,t.ModifyUserId,t.ModifyUserName,t.ActivityType
                    FROM Store_CustomSpecialMain t with(nolock) where t.EnabledMark =1 and t.DeleteMark=0
										) t
	                    INNER JOIN  (
	                     SELECT * FROM #tmp
	                    UNION 
	                    SELECT a1.ChannelDetailId ,a1.ActiveChannelId , a1.DataCategory , a1.DataId , a1.ActiveCategoryId , a1.SortCode , a1.EnabledMark , a1.DeleteMark 
	                    FROM Store_ChannelDetails a1 WITH(nolock)
		                    LEFT join Store_ActiveChannels b1 WITH(nolock) on b1.ActiveChannelId=a1.ActiveChannelId
		                    WHERE 1=1and b1.EnabledMark=1 AND b1.CategoryId=1 AND b1.ChannelCode=@ChannelCode  and b1.CustomerId ='' 
		                    AND NOT EXISTS(SELECT * FROM  #tmp c WHERE a1.DataId=c.DataId)) d ON d.DataId=t.SpecialMainId 
                        where 1=1 and d.EnabledMark =1  and d.DeleteMark=0  ");
                        // A ChannelCode request with no CustomerId passes a null CustomerId, so
                        // only the shared channel rows are used.
                        dp.Add("CustomerId", queryParam["CustomerId"]?.ToString(), DbType.String);
                        // Defines #tmp as the detail rows of this customer's channel (CategoryId
                        // 11) with the same ChannelCode. This block is placed before strSql at
                        // execution, because the block defining #tmp must come before the query
                        // that reads it.
                        strSqlTemp.Append(@" WITH #tmp AS( SELECT a1.ChannelDetailId ,a1.ActiveChannelId , a1.DataCategory , a1.DataId , a1.ActiveCategoryId , a1.SortCode , a1.EnabledMark , a1.DeleteMark 
	                    FROM Store_ChannelDetails a1 WITH(nolock)
		                    LEFT join Store_ActiveChannels b1 WITH(nolock) on b1.ActiveChannelId=a1.ActiveChannelId
		                    WHERE 1=1  AND (b1.CustomerId=@CustomerId AND b1.CategoryId=11 ) AND b1.ChannelCode=@ChannelCode) ");
                    }
                    else if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        // Reached only when no ChannelCode was sent; it limits the rows to that
                        // customer.
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString(), DbType.String);
                        strSql.Append(" and t.CustomerId = @CustomerId ");
                    }
                    else
                    {
                        // With neither ChannelCode nor CustomerId, only shared activities are
                        // returned, meaning those whose CustomerId is an empty string.
                        strSql.Append(" and t.CustomerId ='' ");
                    }
                    // These filters are appended after whichever query was built. In the channel
                    // case, t is the derived union, so they apply to it after the join.
                    if (queryParam["SpecialMainId"].IsNotEmpty())
                    {
                        dp.Add("SpecialMainId", queryParam["SpecialMainId"].ToString(), DbType.String);
                        strSql.Append(" and t.SpecialMainId = @SpecialMainId ");
                    }
                    if (queryParam["EnabledMark"].IsNotEmpty())
                    {
                        dp.Add("EnabledMark", queryParam["EnabledMark"].ToString(), DbType.String);
                        strSql.Append(" and t.EnabledMark = @EnabledMark ");
                    }

                    if (queryParam["CategoryId"].IsNotEmpty())
                    {
                        var t1 = queryParam["CategoryId"].ToString();
                        dp.Add("CategoryId", t1, DbType.String);
                        strSql.Append(" and t.CategoryId = @CategoryId ");
                    }
                }

                // A null pagination runs the statement unpaged. The same text is used either way,
                // with the #tmp block in front when isTemp is set.
                if (pagination != null)
                {
                    return this.BaseRepository("WSDataLink").FindList<SpecialMainEntity>((isTemp ? strSqlTemp.ToString() : "") + strSql.ToString(), dp, pagination);
                }
                return this.BaseRepository("WSDataLink").FindList<SpecialMainEntity>((isTemp ? strSqlTemp.ToString() : "") + strSql.ToString(), dp);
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
        /// Searches Store_SpecialMain and Store_CustomSpecialMain together and returns the first
        /// match or null. There is no ORDER BY, so when several rows match, which one comes first
        /// is not fixed.
        /// </summary>
        public SpecialMainEntity GetEntityByQuery(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });
                // 从正式表 和 自定义表 中搜索数据
                strSql.Append("select * from (SELECT " + fieldSql + " FROM Store_SpecialMain t with(nolock) UNION ALL SELECT " + fieldSql + " FROM Store_CustomSpecialMain t with(nolock) ) t");
                // Conditions are collected separately and appended after the closing ') t', so
                // they filter the combined rows rather than each table on its own.
                StringBuilder strSqlWhere = new StringBuilder();
                strSqlWhere.Append(" where 1=1 and t.DeleteMark != 1");
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["SpecialMainId"].IsNotEmpty())
                    {
                        dp.Add("SpecialMainId", queryParam["SpecialMainId"].ToString(), DbType.String);
                        strSqlWhere.Append(" and t.SpecialMainId = @SpecialMainId ");
                    }
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        var t1 = queryParam["CustomerId"].ToString();
                        dp.Add("CustomerId", t1, DbType.String);
                        strSqlWhere.Append(" and t.CustomerId = @CustomerId ");
                    }
                    if (queryParam["EnabledMark"].IsNotEmpty())
                    {
                        dp.Add("EnabledMark", queryParam["EnabledMark"].ToString(), DbType.String);
                        strSqlWhere.Append(" and t.EnabledMark = @EnabledMark ");
                    }
                    if (queryParam["CategoryId"].IsNotEmpty())
                    {
                        var t1 = queryParam["CategoryId"].ToString();
                        dp.Add("CategoryId", t1, DbType.String);
                        strSqlWhere.Append(" and t.CategoryId = @CategoryId ");
                    }
                }
                strSql.Append(strSqlWhere);
                return this.BaseRepository("WSDataLink").FindList<SpecialMainEntity>(strSql.ToString(), dp).FirstOrDefault();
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
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Passes the repository a predicate on SpecialMainId rather than setting
                // DeleteMark, which the queries here filter on.
                this.BaseRepository("WSDataLink").Delete<SpecialMainEntity>(t => t.SpecialMainId == keyValue);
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
        /// 保存主表
        /// </summary>
        /// <param name="keyValue"></param>
        /// <param name="entity"></param>
        public void SaveEntity(string keyValue, SpecialMainEntity entity)
        {
            try
            {
                // A non-empty keyValue means update, and Modify receives the key before Update
                // runs. Otherwise Create prepares the entity as a new record before it is
                // inserted.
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
        /// <summary>
        ///  保存主副表
        /// </summary>
        /// <param name="keyValue"></param>
        /// <param name="data"></param>
        public void SaveModel(string keyValue, SpecialMainModel data)
        {
            // One transaction covers the main write and the style write. Both go through rep
            // rather than this.BaseRepository, so they commit or roll back together.
            IRepository rep = new RepositoryFactory().BaseRepository("WSDataLink").BeginTrans();
            try
            {
                //保存主表
                if (!string.IsNullOrEmpty(keyValue) && data.SpecialMainEntity.IsNotEmpty())
                {
                    data.SpecialMainEntity.Modify(keyValue);
                    rep.Update(data.SpecialMainEntity);
                }
                else
                {
                    data.SpecialMainEntity.Create();
                    rep.Insert(data.SpecialMainEntity);
                }
                //保存副表
                if (data.SpecialStyleMainEntity.IsNotEmpty() && data.SpecialStyleMainEntity.StyleMainId.IsNotEmpty())
                {
                    data.SpecialStyleMainEntity.Modify(data.SpecialStyleMainEntity.StyleMainId);
                    rep.Update(data.SpecialStyleMainEntity);
                }
                // Commit is reached only after both writes have succeeded.
                rep.Commit();
            }
            catch (Exception ex)
            {
                // Undoes any write already made in this transaction before the exception is
                // rethrown or wrapped.
                rep.Rollback();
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
