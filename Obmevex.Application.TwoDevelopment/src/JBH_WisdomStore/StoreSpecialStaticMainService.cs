/*
 * Data access for special-static main records, built on RepositoryFactory. Reads run hand-built
 * SQL on the WSDBRead connection, while key lookups, deletes and writes use WSDataLink. The query
 * methods share one pattern: they start from a column list, parse queryJson into a JObject, and
 * append one AND clause for each non-empty key, passing string values through SqlEscape before
 * quoting them. GetWcfList and GetEntityByQuery also consult the channel tables to restrict
 * records by ChannelCode. SaveModel writes a main record and its details in one transaction, and
 * each public method wraps failures that are not ExceptionEx with
 * ExceptionEx.ThrowServiceException.
 */
using TALBEREN.Application.ToolEntity;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class StoreSpecialStaticMainService : RepositoryFactory
    {
        /// <summary>
        /// The column list with alias t is shared by GetList, GetPageList and GetWcfList;
        /// GetEntityByQuery spells out its own list, so a new column has to be added in both
        /// places.
        /// </summary>
        private string fieldSql;

        #region 构造方法
        public StoreSpecialStaticMainService()
        {
            fieldSql = @"
                t.SpecialStaticMainId,
                t.CustomerId,
                t.Title,
                t.SubTitle,
                t.CoverPicture,
                t.BackPicture,
                t.CategoryId,
                t.ShareLogo,
                t.ShareTitle,
                t.ShareDescription,
                t.StartDate,
                t.EndDate,
                t.EnabledMark,
                t.DeleteMark,
                t.SortCode,
                t.ContentMark,
                t.ContentId,
                t.ProductEditMark,
                t.CreateDate,
                t.CreateUserId,
                t.CreateUserName,
                t.ModifyDate,
                t.ModifyUserId,
                t.ModifyUserName
            ";
        }
        #endregion

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlEscape(string value)
        {
            // Doubles each single quote so the value stays inside its quoted SQL literal; for
            // example, ab'c becomes ab''c. Null stays null, and concatenating it yields an empty
            // literal ''.
            return value == null ? null : value.Replace("'", "''");
        }

        #region 获取数据

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        public IEnumerable<SpecialStaticMainEntity> GetList(string queryJson)
        {
            try
            {

                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // Only non-deleted rows are selected; with(nolock) reads without taking shared
                // locks and can see uncommitted data.
                strSql.Append(" FROM Store_SpecialStaticMain  t with(nolock) where 1=1  and t.DeleteMark=0 ");

                // An empty queryJson returns every non-deleted row with no further filter.
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["EnabledMark"].IsNotEmpty())
                    {

                        // The value is parsed as an integer before concatenation, so "1" adds
                        // t.EnabledMark =1, while a non-numeric value throws and the catch wraps
                        // it as a service exception.
                        strSql.Append(" and t.EnabledMark =" + Convert.ToInt32(queryParam["EnabledMark"].ToString()) + " ");
                    }

                    if (queryParam["SpecialStaticMainId"].IsNotEmpty())
                    {
                        strSql.Append(" and t.SpecialStaticMainId ='" + SqlEscape(queryParam["SpecialStaticMainId"].ToString()) + "' ");
                    }


                    if (queryParam["SpecialStaticMainIds"].IsNotEmpty())
                    {
                        // A comma list such as "a,b" splits into ["a","b"], and whatever
                        // Str.GetWhereIds returns for it is placed inside IN (...).
                        var ids = queryParam["SpecialStaticMainIds"].ToString().Split(',').ToList();
                        strSql.Append(" and t.SpecialStaticMainId in (" + Str.GetWhereIds(ids) + ") ");
                    }

                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        var customerId = queryParam["CustomerId"].ToString();
                        strSql.Append(" and t.CustomerId ='" + SqlEscape(customerId) + "' ");
                    }

                    if (queryParam["Keyword"].IsNotEmpty())
                    {
                        var keyword = queryParam["Keyword"].ToString();
                        // This is a substring match on the title: the keyword sale gives like
                        // '%sale%'. SqlEscape only doubles quotes, so % and _ in the keyword still
                        // act as LIKE wildcards.
                        strSql.Append(" and t.Title  like '%" + SqlEscape(keyword) + "%' ");
                    }
                }
                // Runs on WSDBRead with no paging.
                return this.BaseRepository("WSDBRead").FindList<SpecialStaticMainEntity>(strSql.ToString());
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
        /// 获取分页列表
        /// </summary>
        /// <param name="pagination"></param>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<SpecialStaticMainEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {

                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // Unlike GetList, there is no DeleteMark or EnabledMark condition here, so the
                // page can include deleted and disabled rows.
                strSql.Append(" FROM Store_SpecialStaticMain t with(nolock) where 1=1 ");

                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();

                    if (queryParam["SpecialStaticMainId"].IsNotEmpty())
                    {
                        strSql.Append(" and t.SpecialStaticMainId ='" + SqlEscape(queryParam["SpecialStaticMainId"].ToString()) + "' ");
                    }


                    if (queryParam["SpecialStaticMainIds"].IsNotEmpty())
                    {
                        var ids = queryParam["SpecialStaticMainIds"].ToString().Split(',').ToList();
                        strSql.Append(" and t.SpecialStaticMainId in (" + Str.GetWhereIds(ids) + ") ");
                    }

                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        var customerId = queryParam["CustomerId"].ToString();
                        strSql.Append(" and t.CustomerId ='" + SqlEscape(customerId) + "' ");
                    }

                    if (queryParam["Keyword"].IsNotEmpty())
                    {
                        var keyword = queryParam["Keyword"].ToString();
                        strSql.Append(" and t.Title  like '%" + SqlEscape(keyword) + "%' ");
                    }
                }
                // A null pagination falls back to the full list; otherwise the repository pages
                // the same SQL.
                if (pagination == null)
                {
                    return this.BaseRepository("WSDBRead").FindList<SpecialStaticMainEntity>(strSql.ToString());
                }
                return this.BaseRepository("WSDBRead").FindList<SpecialStaticMainEntity>(strSql.ToString(), pagination);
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
        /// 获取进行中活动的配置链接 for wcf发布
        /// </summary>
        public IEnumerable<ResSpecialStaticMainModel> GetWcfList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                StringBuilder strSql1 = new StringBuilder();
                stringBuilder.Append("SELECT ");
                stringBuilder.Append(fieldSql);
                // The base query keeps non-deleted rows; the EnabledMark, id and Keyword filters
                // work as they do in GetList.
                stringBuilder.Append(" FROM Store_SpecialStaticMain t with(nolock) where 1=1  and t.DeleteMark=0 ");

                // isJoin records whether the channel CTE built in strSql1 has to be prepended to
                // the final SQL.
                bool isJoin = false;
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["EnabledMark"].IsNotEmpty())
                    {

                        stringBuilder.Append(" and t.EnabledMark =" + Convert.ToInt32(queryParam["EnabledMark"].ToString()) + " ");
                    }

                    if (queryParam["SpecialStaticMainId"].IsNotEmpty())
                    {
                        stringBuilder.Append(" and t.SpecialStaticMainId ='" + SqlEscape(queryParam["SpecialStaticMainId"].ToString()) + "' ");
                    }


                    if (queryParam["SpecialStaticMainIds"].IsNotEmpty())
                    {
                        var ids = queryParam["SpecialStaticMainIds"].ToString().Split(',').ToList();
                        stringBuilder.Append(" and t.SpecialStaticMainId in (" + Str.GetWhereIds(ids) + ") ");
                    }



                    // With a ChannelCode, records are chosen by channel membership rather than by
                    // t.CustomerId, and CustomerId then selects whose channel is used.
                    if (queryParam["ChannelCode"].IsNotEmpty())
                    {
                        isJoin = true;
                        strSql1 = new StringBuilder();
                        // The CTE holds the details of enabled channels that have CategoryId 11
                        // and the given ChannelCode and belong to CustomerId. A missing CustomerId
                        // becomes '', so the customer condition is still present. It is kept apart
                        // because a WITH clause must precede the SELECT it serves.
                        strSql1.Append(@" WITH #tmp AS( SELECT a1.ChannelDetailId ,a1.ActiveChannelId , a1.DataCategory , a1.DataId , a1.ActiveCategoryId , a1.SortCode , a1.EnabledMark , a1.DeleteMark 
	                    FROM Store_ChannelDetails a1 WITH(nolock)
		                    LEFT join Store_ActiveChannels b1 WITH(nolock) on b1.ActiveChannelId=a1.ActiveChannelId
		                    WHERE 1=1and b1.EnabledMark=1 AND (b1.CustomerId='" + SqlEscape(queryParam["CustomerId"].IsNotEmpty() ? queryParam["CustomerId"].ToString() : "") + "' AND b1.CategoryId=11 ) AND b1.ChannelCode='" + SqlEscape(queryParam["ChannelCode"].ToString()) + "') ");

                        // A record passes when an enabled entry with its id exists in the customer
                        // set or in CategoryId 1 channels of the same code. Category-1 entries are
                        // dropped for any DataId already in the customer set, so the customer's
                        // entry decides. For example, if the customer's entry for record X is
                        // disabled, X is not returned even when the category-1 entry for X is
                        // enabled.
                        stringBuilder.Append(string.Format(@"
                            AND EXISTS(
                            SELECT * FROM (
		                        SELECT * FROM #tmp
		                        UNION 
		                        SELECT a1.ChannelDetailId ,a1.ActiveChannelId , a1.DataCategory , a1.DataId , a1.ActiveCategoryId , a1.SortCode , a1.EnabledMark , a1.DeleteMark 
		                        FROM Store_ChannelDetails a1 WITH(nolock)
			                        LEFT join Store_ActiveChannels b1 WITH(nolock) on b1.ActiveChannelId=a1.ActiveChannelId
		                        WHERE 1=1and b1.EnabledMark=1 and a1.EnabledMark=1 AND b1.CategoryId=1 AND b1.ChannelCode='{0}'
		                        AND NOT EXISTS(SELECT * FROM  #tmp c WHERE a1.DataId=c.DataId))d WHERE 1=1 AND EnabledMark=1 AND d.DataId=t.SpecialStaticMainId ", SqlEscape(queryParam["ChannelCode"].ToString())));
                        // Closes the EXISTS that the format string above opens.
                        stringBuilder.Append(" ) ");
                    }
                    else if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        // Without a ChannelCode, the record's own CustomerId filters.
                        stringBuilder.Append(" and t.CustomerId ='" + SqlEscape(queryParam["CustomerId"].ToString()) + "' ");
                    }
                    else
                    {
                        // When the JSON has neither ChannelCode nor CustomerId, only records with
                        // an empty CustomerId match. This branch sits inside the queryJson check,
                        // so an empty queryJson adds no customer filter at all.
                        stringBuilder.Append(" and t.CustomerId ='' ");
                    }


                    if (queryParam["Keyword"].IsNotEmpty())
                    {
                        var keyword = queryParam["Keyword"].ToString();
                        stringBuilder.Append(" and t.Title  like '%" + SqlEscape(keyword) + "%' ");
                    }
                }
                if (pagination == null)
                {
                    // The CTE text goes first so that the statement starts with WITH; with no
                    // ChannelCode the prefix is empty.
                    return this.BaseRepository("WSDBRead").FindList<ResSpecialStaticMainModel>((isJoin ? strSql1.ToString() : "") + stringBuilder.ToString());
                }
                return this.BaseRepository("WSDBRead").FindList<ResSpecialStaticMainModel>((isJoin ? strSql1.ToString() : "") + stringBuilder.ToString(), pagination);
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
        /// 根据查询条件获取一个实体
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        public SpecialStaticMainEntity GetEntityByQuery(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                // Main rows are left-joined to channel details by DataId and to their channels,
                // and b1.SortCode replaces t.SortCode. The returned SortCode is therefore the
                // channel's, and it is null when no channel row joins. DISTINCT folds together
                // join duplicates whose selected columns agree.
                strSql.Append(@" SELECT DISTINCT t.SpecialStaticMainId,t.CustomerId,t.Title,t.SubTitle,t.CoverPicture,t.BackPicture,t.CategoryId,t.ShareLogo,t.ShareTitle,t.ShareDescription,t.StartDate,t.EndDate,t.EnabledMark,t.DeleteMark,
                b1.SortCode,t.ContentMark,t.ContentId,t.ProductEditMark,t.CreateDate,t.CreateUserId,t.CreateUserName,t.ModifyDate,t.ModifyUserId,t.ModifyUserName FROM Store_SpecialStaticMain  t with(nolock)
                LEFT JOIN  Store_ChannelDetails a1 WITH(nolock) ON a1.DataId=t.SpecialStaticMainId
                left join Store_ActiveChannels b1 WITH(nolock) on b1.ActiveChannelId=a1.ActiveChannelId ");
                strSql.Append(" where 1=1 and t.DeleteMark=0 ");
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["EnabledMark"].IsNotEmpty())
                    {

                        strSql.Append(" and t.EnabledMark =" + Convert.ToInt32(queryParam["EnabledMark"].ToString()) + " ");
                    }

                    if (queryParam["SpecialStaticMainId"].IsNotEmpty())
                    {
                        strSql.Append(" and t.SpecialStaticMainId ='" + SqlEscape(queryParam["SpecialStaticMainId"].ToString()) + "' ");
                    }

                    // A ChannelCode requires an enabled detail in an enabled channel with that
                    // code, owned by CustomerId or by '' when none is given; unlike GetWcfList, no
                    // CategoryId condition applies.
                    if (queryParam["ChannelCode"].IsNotEmpty())
                    {
                        strSql.Append(" and b1.ChannelCode='" + SqlEscape(queryParam["ChannelCode"].ToString()) + "' and  a1.EnabledMark=1 and b1.EnabledMark=1   ");
                        if (queryParam["CustomerId"].IsNotEmpty())
                        {
                            strSql.Append(" and b1.CustomerId ='" + SqlEscape(queryParam["CustomerId"].ToString()) + "' ");
                        }
                        else
                        {
                            strSql.Append(" and b1.CustomerId ='' ");
                        }
                    }
                    else if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        // Without a ChannelCode, the record's own CustomerId filters; the channel
                        // joins still run and can add rows that differ only in b1.SortCode.
                        strSql.Append(" and t.CustomerId ='" + SqlEscape(queryParam["CustomerId"].ToString()) + "' ");
                    }
                    else
                    {
                        strSql.Append(" and t.CustomerId ='' ");
                    }
                }
                // FirstOrDefault takes the first row returned, with no ORDER BY, or null when
                // nothing matches.
                return this.BaseRepository("WSDBRead").FindList<SpecialStaticMainEntity>(strSql.ToString()).FirstOrDefault();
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
        /// 保存实体数据（有事务）
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public void SaveModel(string keyValue, SpecialStaticMainModel data)
        {
            // The transaction is opened on a new RepositoryFactory for WSDataLink, and every write
            // below goes through this repository so that one Commit or Rollback covers them all.
            var repository = new RepositoryFactory().BaseRepository("WSDataLink").BeginTrans();
            try
            {
                // The main record is updated only when there is both a key and an entity;
                // otherwise it is created and inserted. If SpecialStaticMainEntity is null, the
                // else branch throws on Create, and the catch rolls back.
                if (!string.IsNullOrEmpty(keyValue) && data.SpecialStaticMainEntity.IsNotEmpty())
                {
                    // Modify sets the row's key to keyValue and stamps the Modify* audit columns
                    // before the update.
                    data.SpecialStaticMainEntity.Modify(keyValue);
                    repository.Update(data.SpecialStaticMainEntity);
                }
                else
                {
                    data.SpecialStaticMainEntity.Create();
                    repository.Insert(data.SpecialStaticMainEntity);
                }


                // Details are optional; with null or empty SpecialStaticDetails, only the main
                // record is written.
                if (data.SpecialStaticDetails.IsNotEmptyList())
                {
                    List<SpecialStaticDetailsEntity> insertData = new List<SpecialStaticDetailsEntity>();
                    List<SpecialStaticDetailsEntity> modifyList = new List<SpecialStaticDetailsEntity>();
                    // This target is passed by ref to Mapper on each pass and replaced by a new
                    // instance after each add, so every list entry is a distinct object rather
                    // than one object that later items overwrite.
                    SpecialStaticDetailsEntity specialStaticDetails = new SpecialStaticDetailsEntity();
                    foreach (var item in data.SpecialStaticDetails)
                    {
                        Obmevex.Util.Common.CommonMethod.Mapper<SpecialStaticDetailsEntity, SpecialStaticDetailsEntity>(item, ref specialStaticDetails);
                        // Items with an empty SpecialStaticDetailId are new, so Create gives them
                        // a GUID key and default status; all others are updated. For example, the
                        // ids '', 'abc', '' give two inserts with fresh keys and one update.
                        if (item.SpecialStaticDetailId.IsEmpty())
                        {
                            specialStaticDetails.Create();
                            insertData.Add(specialStaticDetails);
                            specialStaticDetails = new SpecialStaticDetailsEntity();
                        }
                        else
                        {
                            modifyList.Add(specialStaticDetails);
                            specialStaticDetails = new SpecialStaticDetailsEntity();
                        }
                    }
                    if (insertData.IsNotEmptyList())
                    {
                        // New details are inserted in a single call with the whole list.
                        repository.Insert(insertData);
                    }
                    if (modifyList.IsNotEmptyList())
                    {
                        // Existing details are updated one at a time; details missing from the
                        // posted list are not deleted here.
                        foreach (var modifyItem in modifyList)
                        {
                            repository.Update(modifyItem);
                        }
                    }
                }
                // Commit is reached only when every write has succeeded; any exception skips it,
                // and everything is rolled back, including the main record.
                repository.Commit();
            }
            catch (Exception ex)
            {
                // Rollback runs before the exception is rethrown or wrapped.
                repository.Rollback();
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
        public SpecialStaticMainEntity GetEntity(string keyValue)
        {
            try
            {
                // This is a primary-key lookup on WSDataLink with no DeleteMark check, so a row
                // flagged as deleted is still returned.
                return this.BaseRepository("WSDataLink").FindEntity<SpecialStaticMainEntity>(keyValue);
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
                // Removes by key through the repository's Delete without setting DeleteMark, and
                // this call does not touch detail rows that carry the same SpecialStaticMainId.
                this.BaseRepository("WSDataLink").Delete<SpecialStaticMainEntity>(t => t.SpecialStaticMainId == keyValue);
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
        /// 保存实体数据（普通增删改）
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public void SaveEntity(string keyValue, SpecialStaticMainEntity entity)
        {
            try
            {
                // This is the same insert-or-update split as SaveModel, but without a transaction
                // and without a null check on the entity.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    entity.Modify(keyValue);

                    // Each BaseRepository call here stands alone, outside any transaction.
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

        #endregion
    }
}
