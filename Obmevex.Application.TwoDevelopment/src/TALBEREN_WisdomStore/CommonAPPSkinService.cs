/*
 * Data access for app skins in Store_CommonAPPSkin, with its store links in
 * Store_CommonAPPSkinLink and details in a separate detail entity, all on the WSDataLink
 * connection. Queries filter on optional keys in a queryJson string and pass values as Dapper
 * parameters. Most queries leave out soft-deleted rows, and the store-specific queries fall back
 * to system skins (SystemMark=1). Writes stamp audit fields through the entities' Create and
 * Modify; DeleteEntityFlag marks rows instead of removing them. SaveAPPSkinModel writes a skin and
 * its details together in one transaction.
 */
using Obmevex.Application.Organization;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using System.Text;

using SqlSugar;
using Newtonsoft.Json;
using Dapper;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
	/// 描 述：Store_CommonAPPSkin服务类
	/// </summary>
    public class CommonAPPSkinService : RepositoryFactory
    {

        #region 变量定义

        /// <summary>
        /// Column list shared by GetList, GetPageList, GetEntity and GetSysAPPSkins; each aliases
        /// the table as t, so every column here must be prefixed t.
        /// </summary>
        private string fieldSql;

        #endregion

        #region 构造函数

        public CommonAPPSkinService()
        {
            fieldSql = @"
                t.APPSkinId,
                t.CategoryId,
                t.UseMode,
                t.SkinName,
                t.SkinLogoUrl,
                t.GlobalColor,
                t.GlobalBackground,
                t.FontName,
                t.FontSize,
                t.FontColor,
                t.Note,
                t.Tag,
                t.SystemMark,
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

        #endregion

        #region 获取数据
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询条件，如name='1'等</param>
        /// <returns></returns>
        public IEnumerable<CommonAPPSkinEntity> GetList(string queryJson)
        {
            try
            {
                // isnull(t.DeleteMark,'') lets rows with a NULL DeleteMark pass as not deleted;
                // only rows with DeleteMark 1 are excluded. The leading 1=1 lets every later
                // filter start with "and".
                string condition = " 1=1 and isnull(t.DeleteMark,'')<>1 ";
                var dp = new DynamicParameters();

                // With an empty queryJson no filter is added, and the method returns every skin
                // that is not soft-deleted.
                if (queryJson.IsNotEmpty())
                {
                    JObject queryParam = queryJson.ToJObject();

                    // Each key adds its filter only if present and non-empty; values are bound as
                    // parameters, not concatenated. For {"SystemMark":"1","EnabledMark":"1"} the
                    // condition gains "and t.SystemMark=@SystemMark and
                    // t.EnabledMark=@EnabledMark".
                    if (queryParam["APPSkinId"].IsNotEmpty())
                    {
                        string APPSkinId = queryParam["APPSkinId"].ToString();
                        dp.Add("APPSkinId", APPSkinId);
                        condition += " and t.APPSkinId=@APPSkinId";
                    }
                    if (queryParam["SystemMark"].IsNotEmpty())
                    {
                        string systemMark = queryParam["SystemMark"].ToString();
                        dp.Add("SystemMark", systemMark);
                        condition += " and t.SystemMark=@SystemMark";
                    }
                    if (queryParam["EnabledMark"].IsNotEmpty())
                    {
                        string EnabledMark = queryParam["EnabledMark"].ToString();
                        dp.Add("EnabledMark", EnabledMark);
                        condition += " and t.EnabledMark=@EnabledMark";
                    }
                }

                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // with(nolock) reads without taking shared locks, so results may include rows from
                // transactions that have not committed yet.
                strSql.Append(" FROM Store_CommonAPPSkin t with(nolock) where " + condition + " ");
                return this.BaseRepository("WSDataLink").FindList<CommonAPPSkinEntity>(strSql.ToString(), dp);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }
        public IEnumerable<object> GetStyleList(string queryJson)
        {
            try
            {
                // Returns every row of Store_APPSkinStyle with all its columns; no filter is
                // applied.
                string sql = "select * from Store_APPSkinStyle";
                var list = this.BaseRepository("WSDataLink").FindList<object>(sql);
                return list;
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }
        public IEnumerable<object> GetStyleColorList(string queryJson)
        {
            try
            {
                // Reads the entries of the config whose ConfigCode is 'ThemeColor', in SortCode
                // order. Because of the left join, a ThemeColor config with no detail rows still
                // yields one row whose three columns are all NULL.
                string sql = @"select a.ParameterCode,a.ParameterName,a.SortCode from Store_CommonConfig t
                            left join Store_CommonConfigDetail a on a.ConfigId = t.ConfigId
                            where t.ConfigCode = 'ThemeColor'	order by SortCode";
                var list = this.BaseRepository("WSDataLink").FindList<object>(sql);
                return list;
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }
        /// <summary>
        /// 获取页面显示列表数据
        /// </summary>
        /// <param name="pagination">分页</param>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        public IEnumerable<CommonAPPSkinEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // Same soft-delete rule as GetList: only rows with DeleteMark 1 are hidden.
                string condition = " 1=1 and isnull(t.DeleteMark,'')<>1 ";
                var dp = new DynamicParameters();

                var queryParam = queryJson.ToJObject();

                // A store filter keeps only skins that have a link row for that store in
                // Store_CommonAPPSkinLink; the link's own DeleteMark and EnabledMark are not
                // checked here.
                if (!queryParam["StoreCustomerId"].IsEmpty())
                {
                    string storeCustomerId = queryParam["StoreCustomerId"].ToString();
                    dp.Add("StoreCustomerId", storeCustomerId);
                    condition += " and t.APPSkinId in (select APPSkinId from Store_CommonAPPSkinLink with(nolock) where StoreCustomerId=@StoreCustomerId) ";
                }

                if (!queryParam["keyword"].IsEmpty())
                {
                    string keyword = queryParam["keyword"].ToString();
                    dp.Add("keyword", keyword);
                    // keyword matches CategoryId exactly or SkinName as a prefix: keyword "Blue"
                    // gives keywordLike "Blue%", matching "BlueSea" but not "DarkBlue".
                    dp.Add("keywordLike", keyword + "%");
                    condition += " and (t.CategoryId=@keyword or t.SkinName like @keywordLike)";
                }

                if (!queryParam["SystemMark"].IsEmpty())
                {
                    string systemMark = queryParam["SystemMark"].ToString();
                    dp.Add("SystemMark", systemMark);
                    condition += " and t.SystemMark=@SystemMark";
                }

                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_CommonAPPSkin t with(nolock) where " + condition);
                // Passing pagination lets the repository page and sort the result; the condition
                // is complete by this point because nothing is appended after it.
                return this.BaseRepository("WSDataLink").FindList<CommonAPPSkinEntity>(strSql.ToString(), dp, pagination);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }

        /// <summary>
        /// 获取CommonAPPSkin表实体数据
        /// </summary>
        /// <param name="KeyValue">主键</param>
        /// <returns></returns>
        public CommonAPPSkinEntity GetEntity(string keyValue)
        {
            try
            {
                // An empty key returns null with no database call. A null key fails at Length, and
                // that exception goes through the catch below.
                if (keyValue.Length == 0)
                {
                    return null;
                }
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_CommonAPPSkin t(nolock) where 1=1 and t.APPSkinId='" + keyValue + "' ");
                return this.BaseRepository("WSDataLink").FindEntity<CommonAPPSkinEntity>(keyValue);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }

        /// <summary>
        /// With a StoreCustomerId, returns the store's enabled linked skins plus, for each category
        /// where the store has none of those, the enabled system skins. Each row also carries the
        /// store's link EnabledMark (0 when no link). With no StoreCustomerId, returns enabled
        /// skins joined to every link row.
        /// </summary>
        public IEnumerable<ResCommonAPPSkin> GetResAPPSkins(string queryJson, Pagination pagination)
        {
            try
            {
                string sql = "";
                string condition = "";
                var dp = new DynamicParameters();
                if (!queryJson.IsEmpty())
                {
                    var queryParam = queryJson.ToJObject();

                    //获取应用门店的模式皮肤
                    if (!queryParam["StoreCustomerId"].IsEmpty())
                    {
                        string storeCustomerId = queryParam["StoreCustomerId"].ToString();
                        dp.Add("StoreCustomerId", storeCustomerId);

                        // Subquery of the skin ids linked to this store whose link is not deleted
                        // (NULL DeleteMark counts as 0); setting condition here also tells the
                        // fallback check below to leave sql alone.
                        condition = @" select APPSkinId from Store_CommonAPPSkinLink a with(nolock) where 1=1 and isnull(a.DeleteMark,0)=0 and a.StoreCustomerId=@StoreCustomerId ";

                        // sysSQL, the store's enabled linked skins, is used twice in the next
                        // statement: once as the first half of the union and once inside NOT
                        // EXISTS, matched on categoryid. A system skin is therefore added only for
                        // categories the store has not covered. Example: the store links a skin in
                        // category A, and system skins exist in A and B; the result is the linked
                        // A skin and the system B skin.
                        var sysSQL = " SELECT * FROM Store_CommonAPPSkin t with(nolock)  where 1=1 and t.EnabledMark=1  " + (!condition.IsEmpty() ? (" and t.APPSkinId in (" + condition + ")") : "") + " ";


                        //查询需求 指定的 + 模式对应系统默认皮肤 条件
                        sql += " " + sysSQL + " union SELECT *  FROM Store_CommonAPPSkin t1 with(nolock) WHERE t1.EnabledMark=1 AND  not EXISTS(" + sysSQL + " AND t1.categoryid=t.categoryid) AND t1.systemMark=1 "; //应用模板

                        // OUTER APPLY keeps every unioned skin even without a link row for this
                        // store, and ISNULL turns the missing link EnabledMark into 0. The
                        // parameter @StoreCustomerId is used both here and inside the union.
                        sql = @" SELECT b.*,ISNULL(c.linkEnabledMark,0) linkEnabledMark  FROM ( " + sql + @") b  outer  APPLY (SELECT  a1.EnabledMark linkEnabledMark FROM dbo.Store_CommonAPPSkinLink a1 with(nolock) WHERE 1=1 AND a1.APPSkinId=b.APPSkinId  and a1.StoreCustomerId=@StoreCustomerId ) c ";
                    }
                }

                // This branch runs when queryJson is empty or has no StoreCustomerId. The left
                // join yields one row per link, so a skin linked to three stores appears three
                // times, and an unlinked skin appears once with a NULL linkEnabledMark.
                if (condition.IsEmpty())
                {
                    sql = @" SELECT t.*,a.EnabledMark linkEnabledMark  FROM [dbo].[Store_CommonAPPSkin] t with(nolock) 
                    LEFT JOIN [dbo].[Store_CommonAPPSkinLink] a with(nolock) ON a.APPSkinId=t.APPSkinId WHERE 1=1 AND t.EnabledMark=1  ";
                }

                // A null pagination returns the full result unpaged; otherwise the repository
                // pages it.
                if (pagination != null)
                {
                    return new RepositoryFactory().BaseRepository("WSDataLink").FindList<ResCommonAPPSkin>(sql.ToString(), dp, pagination);
                }

                return new RepositoryFactory().BaseRepository("WSDataLink").FindList<ResCommonAPPSkin>(sql, dp);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }

        public IEnumerable<ResCommonAPPSkin> GetSysAPPSkins(string queryJson, Pagination pagination)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_CommonAPPSkin t with(nolock) where 1=1 ");
                strSql.Append(" and t.SystemMark=1 ");
                string condition = "";
                if (!queryJson.IsEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // EnabledMark is turned into an int before it is formatted into the SQL, so
                    // only a number is placed in the query text, not the raw JSON string.
                    if (!queryParam["EnabledMark"].IsEmpty())
                    {
                        int EnabledMark = queryParam["EnabledMark"].ToString().ToInt();
                        condition += string.Format(" and t.EnabledMark={0} ", EnabledMark);
                    }
                    strSql.Append(condition);
                }
                if (pagination != null)
                {
                    // The paged branch uses the same WSDataLink connection as the other branch.
                    return new RepositoryFactory().BaseRepository("WSDataLink").FindList<ResCommonAPPSkin>(strSql.ToString(), pagination);
                }
                // Without pagination, every matching system skin is returned.
                return new RepositoryFactory().BaseRepository("WSDataLink").FindList<ResCommonAPPSkin>(strSql.ToString());
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }

        public IEnumerable<ResCommonAPPSkin> GetCustomerAPPSkin(string queryJson)
        {
            try
            {
                string condition = "";
                var dp = new DynamicParameters();
                if (!queryJson.IsEmpty())
                {
                    var queryParam = queryJson.ToJObject();

                    //获取应用门店的模式皮肤
                    if (!queryParam["StoreCustomerId"].IsEmpty())
                    {
                        string storeCustomerId = queryParam["StoreCustomerId"].ToString();
                        dp.Add("StoreCustomerId", storeCustomerId);

                        // Unlike GetResAPPSkins, this link filter requires the link's EnabledMark
                        // to be 1 and does not check the link's DeleteMark.
                        condition = @" select APPSkinId from Store_CommonAPPSkinLink a with(nolock) where 1=1 and a.EnabledMark=1 and a.StoreCustomerId=@StoreCustomerId ";
                    }
                }

                // The skin itself must also be enabled, so a result needs both an enabled skin and
                // an enabled link for the store.
                var sql = " SELECT * FROM Store_CommonAPPSkin t with(nolock)  where 1=1 and t.EnabledMark=1  and t.APPSkinId in (" + condition + ") ";

                return new RepositoryFactory().BaseRepository("WSDataLink").FindList<ResCommonAPPSkin>(sql.ToString(), dp);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }

        public IEnumerable<CommonAPPSkinEntity> GetEntityByField(Expression<Func<CommonAPPSkinEntity, bool>> expression)
        {
            try
            {
                // The filter runs through the repository's IQueryable on the WSDataLink
                // connection; unlike the SQL queries above, soft-deleted rows are not excluded
                // unless the expression excludes them.
                return this.BaseRepository("WSDataLink").IQueryable(expression);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }
        #endregion

        #region 提交数据

        /// <summary>
        /// 删除实体数据
        /// </summary>
        /// <param name="KeyValue">主键</param>
        /// <returns></returns>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Removes the rows whose APPSkinId equals keyValue through the repository Delete,
                // unlike DeleteEntityFlag, which only sets flags; link and detail rows are not
                // touched here.
                this.BaseRepository("WSDataLink").Delete<CommonAPPSkinEntity>(t => t.APPSkinId == keyValue);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }

        /// <summary>
        /// 软删除数据
        /// </summary>
        /// <param name="keyValue"></param>
        public void DeleteEntityFlag(string keyValue)
        {
            try
            {
                UserInfo userInfo = LoginUserInfo.Get();

                // keyValue is a comma-separated id list, for example "a,b,c"; ids with no matching
                // row are skipped, so if c does not exist only two rows are updated. Repeating an
                // id does not update its row twice, because the rows are selected with Contains.
                string[] str = keyValue.Split(',');
                List<string> keyValueList = str.ToList();

                var commonAPPSkin = this.BaseRepository("WSDataLink").FindList<CommonAPPSkinEntity>(t => keyValueList.Contains(t.APPSkinId)).ToList();

                var list = new List<CommonAPPSkinEntity>();
                for (int i = 0; i < commonAPPSkin.Count(); i++)
                {
                    // A new entity carrying only the key, the flags and the modify fields is built
                    // for each found row, rather than changing the loaded row.
                    CommonAPPSkinEntity newCommonAPPSkin = new CommonAPPSkinEntity();
                    newCommonAPPSkin.APPSkinId = commonAPPSkin[i].APPSkinId;
                    newCommonAPPSkin.DeleteMark = 1;
                    newCommonAPPSkin.EnabledMark = 0;
                    newCommonAPPSkin.ModifyDate = DateTime.Now;
                    newCommonAPPSkin.ModifyUserId = userInfo.userId;
                    newCommonAPPSkin.ModifyUserName = userInfo.realName;
                    list.Add(newCommonAPPSkin);
                }
                // All flagged rows go to the repository in one Update call; with no matching ids
                // the list is empty.
                this.BaseRepository("WSDataLink").Update(list);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }
        /// <summary>
        /// 保存实体数据（新增、修改）
        /// </summary>
        /// <param name="KeyValue">主键</param>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        public void SaveEntity(string keyValue, CommonAPPSkinEntity entity)
        {
            try
            {
                // A non-empty keyValue means edit; null or empty means insert. Both branches first
                // make the same CDN rewrite to the two image URLs.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    //配置开启CDN时，替换指定的URL为CDN的URL
                    if (Config.GetValue("CDNUrlFlag").ToUpper() == "Y" && !string.IsNullOrEmpty(entity.SkinLogoUrl))
                    {
                        // When CDNUrlFlag is "Y" in any letter case, every occurrence of the
                        // reqCDNUrl value in the URL is replaced with the CDNUrl value; an empty
                        // URL is left alone.
                        entity.SkinLogoUrl = entity.SkinLogoUrl.Replace(Config.GetValue("reqCDNUrl"), Config.GetValue("CDNUrl"));
                    }
                    //配置开启CDN时，替换指定的URL为CDN的URL
                    if (Config.GetValue("CDNUrlFlag").ToUpper() == "Y" && !string.IsNullOrEmpty(entity.GlobalBackground))
                    {
                        entity.GlobalBackground = entity.GlobalBackground.Replace(Config.GetValue("reqCDNUrl"), Config.GetValue("CDNUrl"));
                    }
                    // Modify is called with the key before Update, so the row updated is the one
                    // named by keyValue.
                    entity.Modify(keyValue);
                    this.BaseRepository("WSDataLink").Update(entity);
                }
                else
                {
                    //配置开启CDN时，替换指定的URL为CDN的URL
                    if (Config.GetValue("CDNUrlFlag").ToUpper() == "Y" && !string.IsNullOrEmpty(entity.SkinLogoUrl))
                    {
                        entity.SkinLogoUrl = entity.SkinLogoUrl.Replace(Config.GetValue("reqCDNUrl"), Config.GetValue("CDNUrl"));
                    }
                    //配置开启CDN时，替换指定的URL为CDN的URL
                    if (Config.GetValue("CDNUrlFlag").ToUpper() == "Y" && !string.IsNullOrEmpty(entity.GlobalBackground))
                    {
                        entity.GlobalBackground = entity.GlobalBackground.Replace(Config.GetValue("reqCDNUrl"), Config.GetValue("CDNUrl"));
                    }
                    // Create is called before Insert so the entity has its key and audit fields
                    // when it is written.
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
                    throw ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }
        /// <summary>
        /// 添加应用皮肤
        /// </summary>
        /// <param name="commonAPPSkin">皮肤实体</param>
        /// <param name="commonAPPSkinDetails">皮肤明细</param>
        /// <param name="saveMark">保存类型0：编辑，1：新增</param>
        public void SaveAPPSkinModel(CommonAPPSkinEntity commonAPPSkin, List<CommonAPPSkinDetailEntity> commonAPPSkinDetails, int saveMark = 0)
        {
            // All writes below go through this one transaction, so the skin and its details are
            // either all committed or all rolled back.
            var db = this.BaseRepository("WSDataLink").BeginTrans();
            try
            {
                var upCommonAPPSkinDetailsList = new List<CommonAPPSkinDetailEntity>();//修改的菜单
                var addCommonAPPSkinDetailsList = new List<CommonAPPSkinDetailEntity>();//新增的菜单
                // saveMark 0 means edit: a detail with an empty APPSkinDetailId is new and gets
                // Create plus the parent's APPSkinId, while a detail that has an id is updated as
                // it is.
                if (saveMark == 0)
                {
                    foreach (var item in commonAPPSkinDetails)
                    {
                        if (item.APPSkinDetailId.IsEmpty())
                        {
                            item.Create();
                            item.APPSkinId = commonAPPSkin.APPSkinId;
                            addCommonAPPSkinDetailsList.Add(item);
                        }
                        else
                        {
                            upCommonAPPSkinDetailsList.Add(item);
                        }
                    }
                    // The parent is updated as passed in; this method stamps no modify fields on
                    // it.
                    db.Update(commonAPPSkin);
                    if (upCommonAPPSkinDetailsList != null && upCommonAPPSkinDetailsList.Count() > 0)
                    {
                        db.Update(upCommonAPPSkinDetailsList);//修
                    }
                    if (addCommonAPPSkinDetailsList != null && addCommonAPPSkinDetailsList.Count() > 0)
                    {
                        db.Insert(addCommonAPPSkinDetailsList);//增
                    }
                }
                else
                {
                    // saveMark other than 0 means insert: every detail is treated as new. Each one
                    // copies commonAPPSkin.APPSkinId as it stands, so the caller must assign the
                    // parent's key before calling.
                    foreach (var item in commonAPPSkinDetails)
                    {
                        item.Create();
                        item.APPSkinId = commonAPPSkin.APPSkinId;
                        addCommonAPPSkinDetailsList.Add(item);
                    }
                    db.Insert(commonAPPSkin);
                    // SaveChanges writes the parent inside the transaction before its details are
                    // inserted.
                    db.SaveChanges();

                    if (addCommonAPPSkinDetailsList != null && addCommonAPPSkinDetailsList.Count() > 0)
                    {
                        db.Insert(addCommonAPPSkinDetailsList);//增
                    }
                }

                db.Commit();
            }
            catch (Exception ex)
            {
                // Rolling back before rethrowing discards the parent and detail writes made so
                // far; the exception is then rethrown or converted exactly as in the other
                // methods.
                db.Rollback();
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }
        #endregion
    }
}
