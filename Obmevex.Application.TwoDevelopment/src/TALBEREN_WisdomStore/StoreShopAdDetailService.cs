/*
 * Reads and writes ad detail rows in Store_ShopAdDetail with SQL built in a StringBuilder and
 * Dapper parameters. Queries go through the repository named WSDBRead and writes through
 * WSDataLink. SaveInteraction reads its row through GetEntity and then updates the counters
 * through WSDataLink. The filtered queries start from a fixed WHERE 1=1 base, and each optional
 * filter adds one parameter and one AND clause. Each method rethrows ExceptionEx unchanged and
 * wraps any other exception with ExceptionEx.ThrowServiceException.
 */
using Dapper;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Text;
namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class StoreShopAdDetailService : RepositoryFactory
    {
        /// <summary>
        /// Column list shared by GetList and GetAdDetailList, set once in the constructor.
        /// GetPageList, GetEntity and GetShopAdDetailModelList spell out their own lists instead.
        /// </summary>
        string fieldSql;

        public StoreShopAdDetailService()
        {
            fieldSql = @"
                t.ShopAdDetailId,
                t.ShopAdCategoryId,
                t.Title,
                t.SubTitle,
                t.Category,
                t.CoverPictureUrl,
                t.OriginalPictureUrl,
                t.Content,
                t.VP,
                t.IP,
                t.Likes,
                t.Shares,
                t.EnabledMark,
                t.DeleteMark,
                t.SortCode,
                t.CreateDate,
                t.CreateUserId,
                t.CreateUserName,
                t.ModifyDate,
                t.ModifyUserId,
                t.ModifyUserName
            ";
        }

        #region 获取数据
        /// <summary>
        /// Returns every Store_ShopAdDetail row with the fieldSql columns. There is no filter on
        /// EnabledMark or DeleteMark and no paging.
        /// </summary>
        public IEnumerable<ShopAdDetailEntity> GetList(string queryJson)
        {
            try
            {
                var strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_ShopAdDetail t ");
                return this.BaseRepository("WSDBRead").FindList<ShopAdDetailEntity>(strSql.ToString());
            }
            catch (Exception ex)
            {

                // An ExceptionEx raised below is passed on as it is, so it is not wrapped a second
                // time. Any other exception is converted by ThrowServiceException, and the same
                // pattern closes every method in this class.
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
        /// Lists only enabled, non-deleted rows, narrowed by the optional Keyword, ShopAdCategoryId
        /// and ShopAdDetailId fields of queryJson. The repository pages the result from pagination.
        /// </summary>
        public IEnumerable<ShopAdDetailEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                var strSql = new StringBuilder();
                strSql.Append("SELECT ");
                // This column list leaves out CoverPictureUrl, OriginalPictureUrl and Content, so
                // those properties stay unset on the paged results.
                strSql.Append(@"t.ShopAdDetailId,
                t.ShopAdCategoryId,
                t.Title,
                t.SubTitle,
                t.Category,
                t.VP,
                t.IP,
                t.Likes,
                t.Shares,
                t.EnabledMark,
                t.DeleteMark,
                t.SortCode,
                t.CreateDate,
                t.CreateUserId,
                t.CreateUserName,
                t.ModifyDate,
                t.ModifyUserId,
                t.ModifyUserName");
                // WITH(NOLOCK) reads without taking shared locks, so rows still being written can
                // appear. WHERE 1=1 lets each later filter begin with AND.
                strSql.Append(" FROM Store_ShopAdDetail t with(Nolock)  where 1=1  and   t.EnabledMark =1 and  t.DeleteMark=0 ");

                var dp = new DynamicParameters(new { });
                // When queryJson is empty, all filters are skipped and every enabled, non-deleted
                // row is paged.
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();

                    if (queryParam["Keyword"].IsNotEmpty())
                    {
                        // The keyword is wrapped in % for a substring match on Title or SubTitle.
                        // For example, Keyword "sale" becomes "%sale%" and matches the title
                        // "Spring sale".
                        dp.Add("Keyword", "%" + queryParam["Keyword"].ToString() + "%", DbType.String);
                        strSql.Append(" and ( t.Title like @Keyword or t.SubTitle like @Keyword ) ");
                    }
                    // The filters are joined with AND, so giving both a category and an id returns
                    // that row only if it lies in that category.
                    if (queryParam["ShopAdCategoryId"].IsNotEmpty())
                    {
                        dp.Add("ShopAdCategoryId", queryParam["ShopAdCategoryId"].ToString(), DbType.String);
                        strSql.Append(" and t.ShopAdCategoryId=@ShopAdCategoryId ");
                    }
                    if (queryParam["ShopAdDetailId"].IsNotEmpty())
                    {
                        dp.Add("ShopAdDetailId", queryParam["ShopAdDetailId"].ToString(), DbType.String);
                        strSql.Append(" and t.ShopAdDetailId=@ShopAdDetailId ");
                    }
                }
                return this.BaseRepository("WSDBRead").FindList<ShopAdDetailEntity>(strSql.ToString(), dp, pagination);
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
        /// Fetches one enabled, non-deleted row by key, or null through FirstOrDefault when none
        /// matches. Disabled or deleted rows are never returned here.
        /// </summary>
        public ShopAdDetailEntity GetEntity(string keyValue)
        {
            var strSql = new StringBuilder();

            try
            {
                // REPLACE swaps one fixed URL prefix for another in both picture URLs and leaves
                // URLs without that prefix unchanged. CreateDate is returned as ModifyDate when
                // that is set, and otherwise as the stored CreateDate.
                strSql.Append(" SELECT t.ShopAdDetailId,t.ShopAdCategoryId,t.Title,t.SubTitle,t.Category,REPLACE(t.CoverPictureUrl,'http://media-bucket.example/','https://img.example/' ) CoverPictureUrl," +
                    "REPLACE(t.OriginalPictureUrl,'http://media-bucket.example/','https://img.example/' ) OriginalPictureUrl,t.Content,t.VP,t.IP,t.Likes,t.Shares,t.EnabledMark,t.DeleteMark,t.SortCode,ISNULL(t.ModifyDate,t.CreateDate) CreateDate,t.CreateUserId,t.CreateUserName," +
                    "t.ModifyDate,t.ModifyUserId,t.ModifyUserName FROM Store_ShopAdDetail t with(Nolock)  where 1=1 and t.EnabledMark=1 and t.DeleteMark=0 ");

                var dp = new DynamicParameters(new { });
                // With an empty keyValue no key filter is added, so the first enabled, non-deleted
                // row in whatever order the database returns is taken.
                if (keyValue.IsNotEmpty())
                {
                    dp.Add("ShopAdDetailId", keyValue, DbType.String);
                    strSql.Append(" and t.ShopAdDetailId=@ShopAdDetailId ");
                }

                return this.BaseRepository("WSDBRead").FindList<ShopAdDetailEntity>(strSql.ToString(), dp).FirstOrDefault();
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
        /// Passes a key-equality predicate to the repository's Delete on WSDataLink. DeleteMark is
        /// not set here.
        /// </summary>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                this.BaseRepository("WSDataLink").Delete<ShopAdDetailEntity>(t => t.ShopAdDetailId == keyValue);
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
        /// A non-empty keyValue means an existing row: the entity's Modify applies that key and
        /// Update writes it. A null or empty key calls the entity's Create and inserts a new row.
        /// </summary>
        public void SaveEntity(string keyValue, ShopAdDetailEntity entity)
        {
            try
            {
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
        /// 互动操作
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool SaveInteraction(String id, ShopAdDetailRedisModel data)
        {
            try
            {
                // GetEntity only finds enabled, non-deleted rows. When none matches, entity is
                // null and reading entity.VP throws, and the catch below hands that to
                // ThrowServiceException. An empty id makes GetEntity return some enabled row, but
                // the UPDATE then matches no row and the method returns false.
                var entity = GetEntity(id);
                if (!entity.VP.HasValue)
                {
                    entity.VP = 0;
                }
                if (!entity.Likes.HasValue)
                {
                    entity.Likes = 0;
                }
                if (!entity.Shares.HasValue)
                {
                    entity.Shares = 0;
                }
                // The counts in data are added to the stored totals. For example, Likes 5 plus
                // LikeCount 2 is saved as 7. This is done in one UPDATE on the write connection, so
                // calls running at the same time each keep their increment.
                var dp = new DynamicParameters(new { });
                dp.Add("ShopAdDetailId", id, DbType.String);
                dp.Add("LikeCount", data.LikeCount);
                dp.Add("SharesCount", data.SharesCount);
                // BrowseCount is added to VP, LikeCount to Likes and SharesCount to Shares. OUTPUT
                // inserted.ShopAdDetailId returns one row per updated row, so Any() is true when
                // the id matched a row and false when none had it.
                dp.Add("BrowseCount", data.BrowseCount);

                // Only the counter columns are written; other stored values stay as they are.
                return this.BaseRepository("WSDataLink").FindList<ShopAdDetailEntity>(" UPDATE Store_ShopAdDetail SET Likes=ISNULL(Likes,0)+@LikeCount, Shares=ISNULL(Shares,0)+@SharesCount, VP=ISNULL(VP,0)+@BrowseCount OUTPUT inserted.ShopAdDetailId WHERE ShopAdDetailId=@ShopAdDetailId ", dp).Any();
               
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

        #region 根据条件查询广告列表
        /// <summary>
        /// Lists enabled, non-deleted rows with the fieldSql columns, filtered by category when
        /// ShopAdCategoryId is non-empty.
        /// </summary>
        public IEnumerable<ShopAdDetailEntity> GetAdDetailList(string ShopAdCategoryId, Pagination pagination)
        {
            try
            {
                var strSql = new StringBuilder();

                strSql.Append(" SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_ShopAdDetail t with(Nolock)  where 1=1 and t.EnabledMark=1 and t.DeleteMark=0 ");

                var dp = new DynamicParameters(new { });
                if (ShopAdCategoryId.IsNotEmpty())
                {
                    dp.Add("ShopAdCategoryId", ShopAdCategoryId, DbType.String);
                    strSql.Append(" and t.ShopAdCategoryId=@ShopAdCategoryId ");
                }

                // A null pagination returns the whole filtered list unpaged; otherwise the
                // repository pages it.
                if (pagination != null)
                {
                    return this.BaseRepository("WSDBRead").FindList<ShopAdDetailEntity>(strSql.ToString(), dp, pagination);
                }
                else
                {
                    return this.BaseRepository("WSDBRead").FindList<ShopAdDetailEntity>(strSql.ToString(), dp);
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

        #region 根据条件获取列表
        /// <summary>
        /// 根据条件获取列表
        /// </summary>
        /// <param name="queryJson"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        public IEnumerable<ResShopAdDetailModel> GetShopAdDetailModelList(string queryJson, Pagination pagination)
        {
            try
            {
                var strSql = new StringBuilder();
                // Uses the same columns and URL rewriting as GetEntity but maps the rows onto
                // ResShopAdDetailModel. Every filter below comes from queryJson, and they are
                // joined with AND.
                strSql.Append(" SELECT t.ShopAdDetailId,t.ShopAdCategoryId,t.Title,t.SubTitle,t.Category,REPLACE(t.CoverPictureUrl,'http://media-bucket.example/','https://img.example/' ) CoverPictureUrl," +
                    "REPLACE(t.OriginalPictureUrl,'http://media-bucket.example/','https://img.example/' ) OriginalPictureUrl,t.Content,t.VP,t.IP,t.Likes,t.Shares,t.EnabledMark,t.DeleteMark,t.SortCode,ISNULL(t.ModifyDate,t.CreateDate) CreateDate,t.CreateUserId,t.CreateUserName," +
                    "t.ModifyDate,t.ModifyUserId,t.ModifyUserName FROM Store_ShopAdDetail t with(Nolock)  where 1=1 and t.EnabledMark=1 and t.DeleteMark=0 ");

                var dp = new DynamicParameters(new { });
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // A row qualifies when its category in Store_ShopAdCategory has the given
                    // ChannelId.
                    if (queryParam["ChannelId"].IsNotEmpty())
                    {
                        dp.Add("ChannelId", queryParam["ChannelId"].ToString(), DbType.String);
                        strSql.Append(" and ShopAdCategoryId in(select ShopAdCategoryId from Store_ShopAdCategory where ChannelId = @ChannelId) ");
                    }
                    // Unlike GetPageList, KeyWords searches only Title, again as a %…% substring
                    // match.
                    if (queryParam["KeyWords"].IsNotEmpty())
                    {
                        dp.Add("KeyWords", "%" + queryParam["KeyWords"].ToString() + "%", DbType.String);
                        strSql.Append(" and t.Title like @KeyWords ");
                    }
                    if (queryParam["ShopAdCategoryId"].IsNotEmpty())
                    {
                        dp.Add("ShopAdCategoryId", queryParam["ShopAdCategoryId"].ToString(), DbType.String);
                        strSql.Append(" and t.ShopAdCategoryId=@ShopAdCategoryId ");
                    }
                    // FuncType 2 keeps rows whose ModifyDate, or CreateDate when never modified,
                    // lies within the last 30 days of server time. For example, a row created 40
                    // days ago and modified 10 days ago is kept. Other numeric values add no date
                    // filter.
                    if (queryParam["FuncType"].IsNotEmpty() && queryParam["FuncType"].ToString().ToInt() == 2)
                    {
                        strSql.Append(" and ISNULL(t.ModifyDate,t.CreateDate)> DATEADD(DAY,-30,GETDATE())  ");
                    }
                }


                if (pagination != null)
                {
                    return this.BaseRepository("WSDBRead").FindList<ResShopAdDetailModel>(strSql.ToString(), dp, pagination);
                }
                else
                {
                    return this.BaseRepository("WSDBRead").FindList<ResShopAdDetailModel>(strSql.ToString(), dp);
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
    #endregion
}
