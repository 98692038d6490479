/*
 * Builds and runs the queries and writes for the Store_ActivityContentMain table. The list reads
 * use the "WSDBRead" repository with hand-built SQL over the shared fieldSql column list and
 * Dapper parameters. The single-row read and all writes go through "WSDataLink". Deleting only
 * sets flags. Saving first rewrites a configured CDN prefix in three content fields, then stamps
 * audit data through the entity's Create or Modify before the insert or update. Failures that are
 * not ExceptionEx are wrapped by ExceptionEx.ThrowServiceException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using Dapper;
using Obmevex.DataBase.Repository;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描 述：活动内容主表
    /// </summary>
    public class ActivityContentMainService : RepositoryFactory
    {
        #region 构造函数和属性

        /// <summary>
        /// Column list selected by GetList and GetPageList; the t prefix matches the alias both
        /// FROM clauses give Store_ActivityContentMain.
        /// </summary>
        private string fieldSql;

        public ActivityContentMainService()
        {
			fieldSql=@"
                t.ActivityContentMainId,
                t.ActCodeNo,
                t.StoreCustomerId,
                t.CategoryId,
                t.Title,
                t.SubTitle,
                t.TitleStyle,
                t.CoverPicture,
                t.ActKeywords,
                t.ActDescription,
                t.ContentWidth,
                t.ContentWidthData,
                t.ContentNarrow,
                t.ContentNarrowData,
                t.StartDate,
                t.EndDate,
                t.ToMark,
                t.ToUrl,
                t.EnabledMark,
                t.DeleteMark,
                t.SortCode,
                t.SystemMark,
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
        /// 根据查询条件获取列表
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<ActivityContentMainEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // Soft-deleted rows are left out; "StoreCustomers" in queryJson keeps to one
                // store customer, as in GetPageList.
                strSql.Append(" FROM Store_ActivityContentMain t where COALESCE(t.DeleteMark,0)<>1 ");
                // An empty queryJson skips parsing. Otherwise the string form of the
                // StoreCustomers token is compared for equality with StoreCustomerId, so
                // {"StoreCustomers":"S01"} adds t.StoreCustomerId=@StoreCustomerId with S01 bound.
                var storeCustomers = queryJson.IsEmpty() ? null : queryJson.ToJObject()["StoreCustomers"];
                if (!storeCustomers.IsEmpty())
                {
                    strSql.Append(" and (t.StoreCustomerId=@StoreCustomerId)");
                    dp.Add("StoreCustomerId", storeCustomers.ToString(), DbType.String);
                }
                // No pagination is passed and the SQL has no ORDER BY, so the whole filtered set
                // comes back in the order the database yields.
                return this.BaseRepository("WSDBRead").FindList<ActivityContentMainEntity>(strSql.ToString(), dp);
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
        /// 获取页面显示列表数据
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ActivityContentMainEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                var queryParam = queryJson.ToJObject();
                StringBuilder strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });
                // Soft-deleted rows are left out, and each optional filter starts with " and".
                string sqlWhere = " COALESCE(t.DeleteMark,0)<>1 ";
                if (!queryParam["keyword"].IsEmpty())
                {
                    string keyword = queryParam["keyword"].ToString();
                    // One keyword searches three columns: an exact match on ActCodeNo, or a
                    // substring match on Title or SubTitle. For keyword "sale", @keyword is "sale"
                    // and @keywordLike is "%sale%", so a title "Summer sale" matches but an
                    // ActCodeNo of "sale01" does not.
                    sqlWhere += " and (t.ActCodeNo=@keyword or t.Title like @keywordLike or t.SubTitle like @keywordLike)";
                    dp.Add("keyword", keyword, DbType.String);
                    dp.Add("keywordLike", "%" + keyword + "%", DbType.String);
                }
                // This is the same store customer filter as in GetList; when both filters are
                // present they are joined by and.
                if (!queryParam["StoreCustomers"].IsEmpty())
                {
                    string StoreCustomerId = queryParam["StoreCustomers"].ToString();
                    sqlWhere += " and (t.StoreCustomerId=@StoreCustomerId)";
                    dp.Add("StoreCustomerId", StoreCustomerId, DbType.String);
                }
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_ActivityContentMain t where " + sqlWhere);
                // Paging is left to the repository's FindList overload that takes the pagination
                // object; the SQL itself carries no ORDER BY.
                return this.BaseRepository("WSDBRead").FindList<ActivityContentMainEntity>(strSql.ToString(), dp, pagination);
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
        /// 根据Id实体数据
        /// </summary>
        /// <param name="keyValue">实体主键值</param>
        /// <returns></returns>
        public ActivityContentMainEntity GetEntity(string keyValue)
        {
            try
            {
                // Looks the row up by primary key through "WSDataLink", not the read repository
                // the list queries use, and adds no DeleteMark condition, so a soft-deleted row
                // can still be fetched by key.
                return this.BaseRepository("WSDataLink").FindEntity<ActivityContentMainEntity>(keyValue);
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
        /// <param name="keyValue">实体主键值</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // A null or empty key does nothing and raises no error.
                if (!string.IsNullOrEmpty(keyValue)) {
                    UserInfo userInfo = LoginUserInfo.Get();
                    // Rows are loaded by key first so that only existing keys are updated; if none
                    // match, an empty list goes to Update.
                    var tomanyAt = this.BaseRepository("WSDBRead").FindList<ActivityContentMainEntity>(t=>t.ActivityContentMainId== keyValue).ToList();
                    var tomanyUp = new List<ActivityContentMainEntity>();
                    for(var i = 0;i < tomanyAt.Count; i++)
                    {
                        // A new entity holding only the key, the two flags and the modifier fields
                        // is sent, not the loaded row; its other properties are left null.
                        ActivityContentMainEntity updateEnti = new ActivityContentMainEntity();
                        updateEnti.ActivityContentMainId = tomanyAt[i].ActivityContentMainId;
                        updateEnti.EnabledMark = 0;
                        updateEnti.DeleteMark = 1;
                        updateEnti.ModifyDate = DateTime.Now;
                        updateEnti.ModifyUserId = userInfo.userId;
                        updateEnti.ModifyUserName = userInfo.realName;
                        tomanyUp.Add(updateEnti);
                    }
                    // One Update call takes all the collected rows.
                    this.BaseRepository("WSDataLink").Update<ActivityContentMainEntity>(tomanyUp);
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
        /// <param name="keyValue">实体主键值</param>
        /// <param name="entity">实体数据</param>
        public void SaveEntity(string keyValue, ActivityContentMainEntity entity)
        {
            try
            {
                if (!string.IsNullOrEmpty(keyValue))
                {
                    //替换CDNUrl
                    if (Config.GetValue("CDNUrlFlag").ToUpper() == "Y" && !string.IsNullOrEmpty(entity.CoverPicture)) {
                        // When the CDNUrlFlag setting is "Y" in any letter case, each occurrence
                        // of the reqCDNUrl setting's text is replaced by the CDNUrl setting's
                        // text. With reqCDNUrl set to A and CDNUrl set to B, "A/img.png" becomes
                        // "B/img.png".
                        entity.CoverPicture = entity.CoverPicture.Replace(Config.GetValue("reqCDNUrl"), Config.GetValue("CDNUrl"));
                    }
                    //替换CDNUrl
                    if (Config.GetValue("CDNUrlFlag").ToUpper() == "Y" && !string.IsNullOrEmpty(entity.ContentWidth))
                    {
                        // ContentWidth and ContentNarrow get the same rewrite, which reaches any
                        // reqCDNUrl text inside their content; ContentWidthData and
                        // ContentNarrowData are saved as given.
                        entity.ContentWidth = entity.ContentWidth.Replace(Config.GetValue("reqCDNUrl"), Config.GetValue("CDNUrl"));
                    }
                    //替换CDNUrl
                    if (Config.GetValue("CDNUrlFlag").ToUpper() == "Y" && !string.IsNullOrEmpty(entity.ContentNarrow))
                    {
                        entity.ContentNarrow = entity.ContentNarrow.Replace(Config.GetValue("reqCDNUrl"), Config.GetValue("CDNUrl"));
                    }
                    // Modify sets the key from keyValue, replacing any key on the posted entity,
                    // and stamps ModifyDate and the current user's id and name before the update.
                    entity.Modify(keyValue);
                    this.BaseRepository("WSDataLink").Update<ActivityContentMainEntity>(entity);
                }
                else
                {
                    //替换CDNUrl
                    if (Config.GetValue("CDNUrlFlag").ToUpper() == "Y" && !string.IsNullOrEmpty(entity.CoverPicture))
                    {
                        // New rows get the same three-field CDN rewrite, and it runs before Create
                        // stamps the entity.
                        entity.CoverPicture = entity.CoverPicture.Replace(Config.GetValue("reqCDNUrl"), Config.GetValue("CDNUrl"));
                    }
                    //替换CDNUrl
                    if (Config.GetValue("CDNUrlFlag").ToUpper() == "Y" && !string.IsNullOrEmpty(entity.ContentWidth))
                    {
                        entity.ContentWidth = entity.ContentWidth.Replace(Config.GetValue("reqCDNUrl"), Config.GetValue("CDNUrl"));
                    }
                    //替换CDNUrl
                    if (Config.GetValue("CDNUrlFlag").ToUpper() == "Y" && !string.IsNullOrEmpty(entity.ContentNarrow))
                    {
                        entity.ContentNarrow = entity.ContentNarrow.Replace(Config.GetValue("reqCDNUrl"), Config.GetValue("CDNUrl"));
                    }
                    // Create assigns a new GUID key, CreateDate and the creator's id and name. It
                    // also sets EnabledMark 1, DeleteMark 0 and SortCode 99, replacing whatever
                    // the caller put in those fields.
                    entity.Create();
                    this.BaseRepository("WSDataLink").Insert<ActivityContentMainEntity>(entity);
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
