/*
 * Reads, pages, saves and soft-deletes app records in the WX_APPMain table of the "WSDataLink"
 * database, and renews access tokens through WXService. The three read methods share one column
 * list, fieldSql, which the constructor builds. Each adds its WHERE clauses after a fixed "1=1",
 * so every filter can start with "and". refreshToken and RefreshComponentToken first get a
 * component access token: they reuse the newest unexpired WX_APPToken row for the configured
 * WXAppId, or request a new token using the newest component_verify_ticket callback. refreshToken
 * then renews each chosen app's token in parallel and records the run as a batch header plus
 * detail rows. The data methods pass failures other than ExceptionEx through
 * ExceptionEx.ThrowServiceException, while the token methods report failure through Tag and
 * Message instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Dapper;
using System.Text;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using Newtonsoft.Json.Linq;
using WeChatThirdPartyService.Model;
using WeChatThirdPartyService;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    /// <summary>
    /// 描 述：APP管理
    /// </summary>
    public partial class APPMainService : RepositoryFactory
    {
        #region 构造函数和属性

        /// <summary>
        /// Column list shared by GetList, GetPageList and GetEntity. Every column is qualified with
        /// the alias t, so each query that uses it must name WX_APPMain as t.
        /// </summary>
        private string fieldSql;
        public APPMainService()
        {
            // The list starts without "SELECT" and ends without a comma, so callers prepend
            // "SELECT " and GetPageList appends its extra columns starting with a comma.
            fieldSql = @"
                t.APPMainId,
                t.CustomerId,
                t.CustomerName,
                t.CategoryId,
                t.AppId,
                t.AppSecretType,
                t.AppSecret,
                t.KeyId,
                t.NickName,
                t.UserName,
                t.Headimg,
                t.Qrcodeurl,
                t.Principalname,
                t.Refreshtoken,
                t.Funcinfo,
                t.Verifyinfo,
                t.ParameterA,
                t.ParameterB,
                t.Tags,
                t.EnabledMark,
                t.InitMark,
                t.InitDate,
                t.InitAMark,
                t.InitADate,
                t.InitBMark,
                t.InitBDate,
                t.InitCMark,
                t.InitCDate,
                t.SortCode,
                t.CreateDate,
                t.CreateUserId,
                t.CreateUserName,
                t.ModifyDate,
                t.ModifyUserId,
                t.ModifyUserName,
                t.AuthStatus,
                t.AuthDate";
        }

        #endregion

        #region 获取数据

        /// <summary>
        /// Returns unpaged rows from WX_APPMain, optionally limited to a comma-separated id list
        /// and a customer-name substring. It does not filter on EnabledMark, so rows soft-deleted
        /// by DeleteEntity are included.
        /// </summary>
        public IEnumerable<APPMainEntity> GetList(string queryJson)
        {
            try
            {
                #region 条件查询
                // Each condition below starts with " and", which the "where 1=1" in the final
                // query absorbs. With no filters the query returns every row.
                string whereSql = "";             
                JObject queryJsonObj = queryJson.ToJObject();
                DynamicParameters dp = new DynamicParameters(new { });
                // The ids are split on commas, so "a,b" becomes ["a","b"]. Whatever
                // Str.GetWhereIds returns is placed directly inside the IN parentheses rather than
                // bound as a parameter.
                if (!queryJsonObj["APPMainIds"].IsEmpty())
                {
                    List<string> userIds = queryJsonObj["APPMainIds"].ToString().Split(',').ToList();
                    whereSql = whereSql + " and t.APPMainId in(" + Str.GetWhereIds(userIds) + ")";
                }
                // This method reads the lower-case key "keyword", while GetPageList reads
                // "Keyword". JObject lookups are case-sensitive, so each caller must use the
                // matching spelling.
                if (!queryJsonObj["keyword"].IsEmpty())
                {
                    whereSql = whereSql + " and t.CustomerName like @keyword";
                    // The value is wrapped in % on both sides for a substring match: "Shop" is
                    // sent as "%Shop%" through the @keyword parameter.
                    dp.Add("@keyword", "%" + queryJsonObj["keyword"].ToString() + "%");
                }
                #endregion

                // Only fieldSql columns are selected and nothing is joined, so the version,
                // customer-code and BatchMark values that GetPageList fills stay unset here.
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM WX_APPMain t where 1=1 " + whereSql);
                return this.BaseRepository("WSDataLink").FindList<APPMainEntity>(strSql.ToString(), dp);
            }
            catch (Exception ex)
            {
                // ExceptionEx instances are rethrown unchanged with their stack intact; any other
                // exception goes through ExceptionEx.ThrowServiceException and the result is
                // thrown. The same pattern ends GetPageList, GetEntity, DeleteEntity and
                // SaveEntity.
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
        /// Returns one page of enabled apps joined with their version record and customer code. It
        /// filters by the optional queryJson keys Keyword, Status, AuthStatus,
        /// TemplateCommitStatus, VersionCheckStatus, VersionPublishStatus and BatchMark, and
        /// pagination is handed to the repository's FindList.
        /// </summary>
        public IEnumerable<APPMainEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                JObject queryJsonObj = queryJson.ToJObject();
                DynamicParameters dp = new DynamicParameters();
                StringBuilder sbwhere = new StringBuilder();
                // Only rows with EnabledMark=1 are listed, so apps soft-deleted by DeleteEntity
                // (EnabledMark=0) drop out of this page list.
                sbwhere.Append(" and t.EnabledMark=1 ");
                if (!queryJsonObj["Keyword"].IsEmpty())
                {
                    // A single @keyword parameter is matched against four columns. A keyword such
                    // as "abc" finds rows where any of CustomerName, AppId, Principalname or
                    // NickName contains "abc".
                    sbwhere.Append(" AND (t.CustomerName Like @keyword or t.AppId Like @keyword or t.Principalname Like @keyword or t.NickName Like @keyword) ");
                    dp.Add("@keyword", "%" + queryJsonObj["Keyword"].ToString() + "%");
                }          
                // Status "2", "3" and "4" select apps whose InitAMark, InitBMark or InitCMark is
                // not 1; any other value adds no condition. Because SQL compares NULL with <> as
                // unknown, rows where that mark is NULL are left out as well.
                if (!queryJsonObj["Status"].IsEmpty())
                {
                    if (queryJsonObj["Status"].ToString() == "2")
                    {
                        sbwhere.Append(" and t.InitAMark<>1 ");
                    }
                    else if (queryJsonObj["Status"].ToString() == "3")
                    {
                        sbwhere.Append(" and t.InitBMark<>1 ");
                    }
                    else if (queryJsonObj["Status"].ToString() == "4")
                    {
                        sbwhere.Append(" and t.InitCMark<>1 ");
                    }
                }
                // "-1" matches rows that have no AuthStatus yet, and "0", "1" and "2" match that
                // exact value. Any other string adds no condition.
                if (!queryJsonObj["AuthStatus"].IsEmpty())
                {
                    if (queryJsonObj["AuthStatus"].ToString() == "-1")
                    {
                        sbwhere.Append(" and t.AuthStatus is null ");
                    }
                    if (queryJsonObj["AuthStatus"].ToString() == "0")
                    {
                        sbwhere.Append(" and t.AuthStatus=0 ");
                    }
                    else if (queryJsonObj["AuthStatus"].ToString() == "1")
                    {
                        sbwhere.Append(" and t.AuthStatus=1 ");
                    }
                    else if (queryJsonObj["AuthStatus"].ToString() == "2")
                    {
                        sbwhere.Append(" and t.AuthStatus=2 ");
                    }
                }
                // The v alias comes from the LEFT JOIN on WX_APPVersion, so a NULL APPVersionId
                // means the app has no version row. "1" keeps apps that have one and "0" keeps
                // apps that don't.
                if (!queryJsonObj["TemplateCommitStatus"].IsEmpty())
                {
                    if (queryJsonObj["TemplateCommitStatus"].ToString() == "1")
                    {
                        sbwhere.Append(" and v.APPVersionId is not null ");//已提交
                    }
                    else if (queryJsonObj["TemplateCommitStatus"].ToString() == "0")
                    {
                        sbwhere.Append(" and v.APPVersionId is null ");//未提交
                    }
                }
                // Choosing "0" (NULL CheckStatus) also returns apps with no version row at all,
                // because the LEFT JOIN yields NULL for every v column. Values "1" to "4" match
                // CheckStatus 1 to 4.
                if (!queryJsonObj["VersionCheckStatus"].IsEmpty())
                {
                    if (queryJsonObj["VersionCheckStatus"].ToString() == "0")
                    {
                        sbwhere.Append(" and v.CheckStatus is null ");//待审核
                    }
                    else if (queryJsonObj["VersionCheckStatus"].ToString() == "1")
                    {
                        sbwhere.Append(" and v.CheckStatus=1 ");//审核中
                    }
                    else if (queryJsonObj["VersionCheckStatus"].ToString() == "2")
                    {
                        sbwhere.Append(" and v.CheckStatus=2 ");//审核成功
                    }
                    else if (queryJsonObj["VersionCheckStatus"].ToString() == "3")
                    {
                        sbwhere.Append(" and v.CheckStatus=3 ");//审核失败
                    }
                    else if (queryJsonObj["VersionCheckStatus"].ToString() == "4")
                    {
                        sbwhere.Append(" and v.CheckStatus=4 ");//延后审查
                    }
                }
                // As with the check status, "0" selects a NULL SendMark, which includes apps with
                // no version row; "1" and "2" match SendMark 1 and 2.
                if (!queryJsonObj["VersionPublishStatus"].IsEmpty())
                {
                    if (queryJsonObj["VersionPublishStatus"].ToString() == "0")
                    {
                        sbwhere.Append("  and v.SendMark is null ");//待发布
                    }
                    else if (queryJsonObj["VersionPublishStatus"].ToString() == "1")
                    {
                        sbwhere.Append(" and v.SendMark=1 ");//已发布
                    }
                    else if (queryJsonObj["VersionPublishStatus"].ToString() == "2")
                    {
                        sbwhere.Append(" and v.SendMark=2 ");//已撤销
                    }
                }
                // "0" keeps rows whose Tags do not contain the text BatchMark. CHARINDEX gives
                // NULL for NULL Tags and ISNULL turns that into 0, so apps with no tags count as
                // unmarked. "1" uses LIKE, which excludes NULL Tags.
                if (!queryJsonObj["BatchMark"].IsEmpty())
                {
                    if (queryJsonObj["BatchMark"].ToString() == "0")
                    {
                        sbwhere.Append(" AND ISNULL(CHARINDEX('BatchMark',t.Tags),0)=0 ");
                    }
                    else if (queryJsonObj["BatchMark"].ToString() == "1")
                    {
                        sbwhere.Append(" AND t.Tags like '%BatchMark%' ");
                    }
                }

                StringBuilder strSql=new StringBuilder();       
                strSql.Append("SELECT ");
                // The derived columns mirror the filters above. TemplateCommitStatus is 1 when a
                // version row joined. BatchMark is 1 when Tags contains BatchMark and 0 otherwise,
                // including for NULL Tags, since the IIF test is then not true. EnCode comes from
                // the customer table and is NULL when no customer matches.
                strSql.Append(fieldSql + ",v.CheckUserVersion,v.NowUserVersion,CASE WHEN v.APPVersionId IS NULL THEN 0 ELSE 1 end as TemplateCommitStatus,v.CheckStatus as VersionCheckStatus,v.SendMark as TemplatePublishStatus, IIF(CHARINDEX('BatchMark',t.Tags)>0,1,0) BatchMark\r\n                   ,a.EnCode ");
                // Both joins are LEFT JOINs, so an app with no version or customer still appears.
                // An app with several WX_APPVersion rows appears once for each of them.
                strSql.Append(@" FROM WX_APPMain t LEFT JOIN dbo.WX_APPVersion v on(t.APPMainId=v.APPMainId)
                        left join Client_CustomerMain a on a.CustomerId=t.CustomerId
                        where 1=1 " + sbwhere);
                return this.BaseRepository("WSDataLink").FindList<APPMainEntity>(strSql.ToString(), dp, pagination);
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
        /// Loads one app by its APPMainId, or returns null when none matches. EnabledMark is not
        /// checked, so soft-deleted apps are still returned.
        /// </summary>
        public APPMainEntity GetEntity(string keyValue)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // WITH(NOLOCK) lets the read go ahead without waiting on locks held by concurrent
                // writers, so it may see rows from transactions that have not yet committed.
                strSql.Append(" FROM WX_APPMain t WITH(NOLOCK) WHERE 1=1 AND t.APPMainId =@keyValue ");
                return this.BaseRepository("WSDataLink").FindList<APPMainEntity>(strSql.ToString(), new { keyValue = keyValue }).FirstOrDefault();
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
        /// Soft-deletes an app: the row is kept and only EnabledMark is set to 0. That removes it
        /// from GetPageList but not from GetList or GetEntity.
        /// </summary>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                APPMainEntity entity = this.BaseRepository("WSDataLink").FindEntity<APPMainEntity>(t => t.APPMainId == keyValue);
                APPMainEntity aa = new APPMainEntity();
                aa = entity;
                // Modify receives the row's own id, as SaveEntity does on update, before
                // EnabledMark is cleared and the whole entity is written back.
                aa.Modify(aa.APPMainId);
                aa.EnabledMark = 0;
                this.BaseRepository("WSDataLink").Update(aa);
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
        /// A non-empty keyValue updates an existing app, and an empty or null one inserts a new
        /// row. In both branches KeyId is set to the AppSecret being saved.
        /// </summary>
        public void SaveEntity(string keyValue, APPMainEntity entity)
        {
            try
            {
                if (!string.IsNullOrEmpty(keyValue))
                {
                    entity.Modify(keyValue);
                    // An update marks the app fully initialised (InitMark 3, stamped with the
                    // current time) only when all three stage marks are 1 and ParameterA is
                    // filled. Otherwise InitMark and InitDate are written back exactly as
                    // supplied.
                    if (entity.InitAMark == 1 && entity.InitBMark == 1 && entity.InitCMark == 1 && !string.IsNullOrEmpty(entity.ParameterA))
                    {
                        entity.InitMark = 3;
                        entity.InitDate = DateTime.Now;
                    }
                    entity.KeyId = entity.AppSecret;
                    this.BaseRepository("WSDataLink").Update(entity);
                }
                else
                {
                    // New apps start with InitMark 1, and the update branch above moves them to 3
                    // once the A, B and C stages are done.
                    entity.InitMark = 1;
                    // The customer's LoginName from Client_CustomerMain becomes CustomerName; if
                    // no customer matches, the caller's name is kept. CustomerName is the field
                    // that GetList's keyword and GetPageList's Keyword search.
                    List<CustomerMainEntity> partnerinfo= this.BaseRepository("WSDataLink").FindList<CustomerMainEntity>("select * from Client_CustomerMain where CustomerId=@CustomerId", new { CustomerId = entity.CustomerId }).ToList();
                    if (partnerinfo.Count() > 0) {
                        entity.CustomerName = partnerinfo[0].LoginName;
                    }
                    entity.KeyId = entity.AppSecret;
                    entity.ParameterA = entity.ParameterA;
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
        /// keyValue is a comma-separated list of APPMainId values. The method gets a component
        /// access token, renews every matching app's authorizer token in parallel, and saves the
        /// new tokens and refresh tokens as it goes. It then records the run as one batch with a
        /// detail row per stored token. Tag is 1 when at least one app succeeded, and Message holds
        /// one line per app.
        /// </summary>
        public TData<JObject> refreshToken(string keyValue)
        {
            // Collects the per-app result lines from all tasks. Every append is made under a lock
            // because the tasks run at the same time.
            StringBuilder ResMessage = new StringBuilder();
            TData<JObject> getRes = new TData<JObject>();
            try
            {
                List<BatchMainEntity> BatchMainEntitys = new List<BatchMainEntity>();
                List<BatchSingleDetailEntity> BatchSingleDetailEntitys = new List<BatchSingleDetailEntity>();
                string WXAppId = Config.GetValue("WXAppId");
                string appsecret = Config.GetValue("WXAppSecret");
                string componentAccessToken = "";
                WXService wXService = new WXService();
                // The newest WX_APPToken row for the configured WXAppId holds the component token.
                // Per-app tokens inserted further down use each app's own AppId, so this filter
                // keeps the two kinds apart.
                List<APPTokenEntity> components = this.BaseRepository("WSDataLink").FindList<APPTokenEntity>("select top 1 * from WX_APPToken where AppId='" + WXAppId + "' order by CreateDate desc").ToList();
                if (components.Count() > 0)
                {
                    // The cached token is reused only while Expiretime is set and still in the
                    // future; otherwise a new one is requested.
                    if (components[0].Expiretime.HasValue && components[0].Expiretime.ToDate() > DateTime.Now)
                    {
                        componentAccessToken = components[0].Token;
                    }
                    else
                    {
                        // The newest component_verify_ticket callback supplies the PostBody that
                        // WXService.GetComponentAccessToken needs. If no such callback exists, no
                        // token is requested and componentAccessToken stays empty.
                        List<CallBackComponentEntity> callBacks = this.BaseRepository("WSDataLink").FindList<CallBackComponentEntity>("select top 1 * from WX_CallBackComponent where Infotype='component_verify_ticket' order by CreateDate desc").ToList();
                        if (callBacks.Count() > 0)
                        {
                            TData<JObject> result = wXService.GetComponentAccessToken(WXAppId, appsecret, callBacks[0].PostBody);
                            if (result.Tag == 1 && result.Data != null)
                            {
                                APPTokenEntity newComponentEntity = new APPTokenEntity();
                                newComponentEntity.APPTokenId = Guid.NewGuid().ToString();
                                newComponentEntity.CategoryId = 1;
                                newComponentEntity.AppId = WXAppId.ToString();
                                newComponentEntity.Token = result.Data["Token"].ToString();
                                componentAccessToken = result.Data["Token"].ToString();
                                // Expiretime in the response is a number of seconds. A value of
                                // 7200 stored at 10:00 expires at 12:00, and the cached row is
                                // reused until then.
                                newComponentEntity.Expiretime = DateTime.Now.AddSeconds(result.Data["Expiretime"].ToString().ToInt());
                                newComponentEntity.CreateDate = DateTime.Now;
                                this.BaseRepository("WSDataLink").Insert(newComponentEntity);
                            }
                            else
                            {
                                getRes.Tag = 0;
                                if (!string.IsNullOrEmpty(result.Message))
                                {
                                    getRes.Message = result.Message;
                                    Utils.Info(new StackTrace().GetFrame(0).GetMethod().Name, result.Message);
                                }
                                else
                                {
                                    getRes.Message = "获取token失败。";
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Same request as the expired-token branch, used when WXAppId has no token row
                    // yet. Unlike that branch, it does not log the failure message through
                    // Utils.Info.
                    List<CallBackComponentEntity> callBacks = this.BaseRepository("WSDataLink").FindList<CallBackComponentEntity>("select top 1 * from WX_CallBackComponent where Infotype='component_verify_ticket' order by CreateDate desc").ToList();
                    if (callBacks.Count() > 0)
                    {
                        TData<JObject> result = wXService.GetComponentAccessToken(WXAppId, appsecret, callBacks[0].PostBody);
                        if (result.Tag == 1 && result.Data != null)
                        {
                            APPTokenEntity newComponentEntity = new APPTokenEntity();
                            newComponentEntity.APPTokenId = Guid.NewGuid().ToString();
                            newComponentEntity.CategoryId = 1;
                            newComponentEntity.AppId = WXAppId.ToString();
                            newComponentEntity.Token = result.Data["Token"].ToString();
                            componentAccessToken = result.Data["Token"].ToString();
                            newComponentEntity.Expiretime = DateTime.Now.AddSeconds(result.Data["Expiretime"].ToString().ToInt());
                            newComponentEntity.CreateDate = DateTime.Now;
                            this.BaseRepository("WSDataLink").Insert(newComponentEntity);
                        }
                        else
                        {
                            getRes.Tag = 0;
                            if (!string.IsNullOrEmpty(result.Message))
                            {
                                getRes.Message = result.Message;
                            }
                            else
                            {
                                getRes.Message = "获取token失败。";
                            }
                        }
                    }
                }
                // Stops before touching any app when no component token could be found or
                // obtained. An earlier error message from the token request is kept; otherwise a
                // generic one is set.
                if (string.IsNullOrEmpty(componentAccessToken))
                {
                    getRes.Tag = 0;
                    if (getRes.Message.IsEmpty())
                    {
                        getRes.Message = "获取第三方token失败。";
                    }
                    return getRes;
                }

                List<string> APPMainIds = new List<string>();
                // A null or empty keyValue leaves the id list empty. The ids reach the IN clause
                // through Str.GetWhereIds rather than as bound parameters.
                if(!string.IsNullOrEmpty(keyValue))
                {
                    APPMainIds = keyValue.Split(',').ToList();
                }
                List<APPMainEntity> APPMains = this.BaseRepository("WSDataLink").FindList<APPMainEntity>("select * from WX_APPMain where APPMainId in("+ Str.GetWhereIds(APPMainIds) + ") ").ToList();
                // The batch header is created once per call. Every detail row shares it through
                // BatchMainId, which also serves as each detail's ParameterNo.
                if (APPMains.Count > 0)
                {
                    string BatchMainId = Guid.NewGuid().ToString();
                    BatchMainEntity BatchMainEntity = new BatchMainEntity();
                    BatchMainEntity.Create();
                    BatchMainEntity.BatchMainId = BatchMainId;
                    BatchMainEntity.BatchNo = Str.GetNew15();
                    BatchMainEntity.BatchTitle = "刷新Token";
                    BatchMainEntity.CategoryId = 1;
                    BatchMainEntity.BusinessCategoryId = "Token";
                    BatchMainEntity.OperationCategoryId = "更新";
                    BatchMainEntitys.Add(BatchMainEntity);

                    // One Task per app runs on the thread pool. Each captures its own item from
                    // the foreach, and all share wXService, componentAccessToken and the
                    // collections guarded by the locks below.
                    var Tasks = new List<Task>();
                    int successCount = 0;
                    foreach (var item in APPMains)
                    {
                        Tasks.Add(Task.Run(() =>
                        {
                            try
                            {
                                // Uses the component token to exchange the app's stored
                                // Refreshtoken for a new access token and a new refresh token.
                                TData<RefreshAuthorizerTokenResult> result = wXService.ApiAuthorizerToken(componentAccessToken, WXAppId, item.AppId, item.Refreshtoken);
                                if (result.Tag == 1)
                                {
                                    string authorizer_access_token = result.Data.authorizer_access_token.ToString();
                                    string authorizer_refresh_token = result.Data.authorizer_refresh_token.ToString();
                                    string expires_in = result.Data.expires_in.ToString();
                                    // A new token row and a Refreshtoken update are written only
                                    // when the access token is non-empty. These writes happen
                                    // outside the transaction below and remain even if that
                                    // transaction rolls back.
                                    if (!string.IsNullOrEmpty(result.Data.authorizer_access_token))
                                    {
                                        APPTokenEntity aTTokenEntity = new APPTokenEntity();
                                        aTTokenEntity.APPTokenId = Guid.NewGuid().ToString();
                                        aTTokenEntity.CategoryId = 1;
                                        aTTokenEntity.AppId = item.AppId;
                                        aTTokenEntity.Token = result.Data.authorizer_access_token.ToString();
                                        aTTokenEntity.Expiretime = DateTime.Now.AddSeconds(result.Data.expires_in.ToString().ToInt());
                                        aTTokenEntity.CreateDate = DateTime.Now;
                                        this.BaseRepository("WSDataLink").Insert(aTTokenEntity);
                                        // The returned refresh token replaces the stored one, so
                                        // the next run of this method starts from the newest
                                        // refresh token.
                                        this.BaseRepository("WSDataLink").ExecuteBySql("update WX_APPMain set Refreshtoken=@Refreshtoken where APPMainId=@APPMainId", new { Refreshtoken = authorizer_refresh_token, APPMainId = item.APPMainId });

                                        BatchSingleDetailEntity batchSingleDetailEntity = new BatchSingleDetailEntity();
                                        batchSingleDetailEntity.BatchSingleDetailId = Guid.NewGuid().ToString();
                                        batchSingleDetailEntity.BatchMainId = BatchMainId;
                                        batchSingleDetailEntity.ParameterModel = 1;
                                        batchSingleDetailEntity.ParameterKeyId = item.APPMainId;
                                        batchSingleDetailEntity.ParameterNo = BatchMainId;
                                        batchSingleDetailEntity.Note = "刷新Token成功。";
                                        // Several tasks may add detail rows at the same time, and
                                        // List<T> does not synchronise its own writes, so each Add
                                        // is serialised by this lock.
                                        lock (BatchSingleDetailEntitys)
                                        {
                                            BatchSingleDetailEntitys.Add(batchSingleDetailEntity);
                                        }
                                    }
                                    // Successes are counted atomically. getRes.Tag is set from the
                                    // count once all tasks have finished.
                                    Interlocked.Increment(ref successCount);
                                    lock (ResMessage)
                                    {
                                        ResMessage.Append("客户名称[" + item.CustomerName + "];（刷新）授权令牌token成功;<br />");
                                    }
                                }
                                else
                                {
                                    // A failure lets the other apps' tasks carry on and only adds
                                    // a line to ResMessage. The Tag set here is overwritten once
                                    // all tasks finish.
                                    getRes.Tag = 0;
                                    lock (ResMessage)
                                    {
                                        if (!string.IsNullOrEmpty(result.Message))
                                        {
                                            ResMessage.Append("客户名称[" + item.CustomerName + "];" + result.Message + ";<br />");
                                        }
                                        else
                                        {
                                            ResMessage.Append("客户名称[" + item.CustomerName + "];（刷新）授权令牌token失败;<br />");
                                        }
                                    }
                                }

                            }
                            catch (Exception e)
                            {
                                // An exception in one app's task is caught here, so it neither
                                // stops the other tasks nor reaches Task.WaitAll. It adds a result
                                // line but does not count as a success.
                                lock (ResMessage)
                                {
                                    ResMessage.Append("客户名称[" + item.CustomerName + "];" + e.Message.ToString() + ";<br />");
                                }
                            }
                        }
                        ));
                    }
                    // Blocks until every app has been processed, so successCount and the shared
                    // lists are complete before they are read.
                    Task.WaitAll(Tasks.ToArray());
                    // With three apps where one succeeds and two fail, successCount is 1 and Tag
                    // becomes 1.
                    getRes.Tag = successCount > 0 ? 1 : 0;
                    // The batch header is inserted and saved before the details, all inside one
                    // transaction. Any failure rolls back both, and the caller is not told.
                    var databaseTransaction = this.BaseRepository("WSDataLink");
                    try
                    {
                        //开启事务
                        databaseTransaction.BeginTrans();
                        //这里保存更改的行
                        databaseTransaction.Insert<BatchMainEntity>(BatchMainEntitys);
                        //保存更改
                        databaseTransaction.SaveChanges();
                        //保存结果明细
                        databaseTransaction.Insert<BatchSingleDetailEntity>(BatchSingleDetailEntitys);
                        databaseTransaction.Commit();
                    }
                    catch (Exception)
                    {
                        databaseTransaction.Rollback();
                    }
                }
            }
            catch (Exception e)
            {
                // Errors outside the per-app tasks, such as a failing database query, become Tag 0
                // with the exception text instead of being thrown.
                getRes.Tag = 0;
                getRes.Message = "服务器错误，" + e.Message.ToString();
            }
            // A generic message is set only when no app wrote a line and no message was set
            // earlier. Otherwise Message is replaced by the collected per-app lines.
            if (string.IsNullOrEmpty(ResMessage.ToString())&&string.IsNullOrEmpty(getRes.Message))
            {
                getRes.Message = "获取token失败。";
            }
            else
            {
                getRes.Message = ResMessage.ToString();
            }
            return getRes;
        }
        /// <summary>
        /// 刷新第三方平台
        /// </summary>
        /// <returns></returns>
        public TData<JObject> RefreshComponentToken()
        {
            // Runs the same component-token lookup as refreshToken without touching any app. On
            // success Tag is 1 and the token is returned in Description rather than in Data.
            TData<JObject> res = new TData<JObject>();
            try
            {
                string WXAppId = Obmevex.Util.Config.GetValue("WXAppId");
                string appsecret = Obmevex.Util.Config.GetValue("WXAppSecret");
                string componentAccessToken = "";
                WXService wXService = new WXService();
                // As in refreshToken, the newest row for WXAppId is reused while it is unexpired.
                List<APPTokenEntity> components = this.BaseRepository("WSDataLink").FindList<APPTokenEntity>("select top 1 * from WX_APPToken where AppId='" + WXAppId + "' order by CreateDate desc").ToList();
                if (components.Count() > 0)
                {
                    if (components[0].Expiretime.HasValue && components[0].Expiretime.ToDate() > DateTime.Now)
                    {
                        componentAccessToken = components[0].Token;
                    }
                    else
                    {
                        List<CallBackComponentEntity> callBacks = this.BaseRepository("WSDataLink").FindList<CallBackComponentEntity>("select top 1 * from WX_CallBackComponent where Infotype='component_verify_ticket' order by CreateDate desc").ToList();
                        if (callBacks.Count() > 0)
                        {
                            TData<JObject> result = wXService.GetComponentAccessToken(WXAppId, appsecret, callBacks[0].PostBody);
                            if (result.Tag == 1 && result.Data != null)
                            {
                                APPTokenEntity newComponentEntity = new APPTokenEntity();
                                newComponentEntity.APPTokenId = Guid.NewGuid().ToString();
                                newComponentEntity.CategoryId = 1;
                                newComponentEntity.AppId = WXAppId.ToString();
                                newComponentEntity.Token = result.Data["Token"].ToString();
                                componentAccessToken = result.Data["Token"].ToString();
                                newComponentEntity.Expiretime = DateTime.Now.AddSeconds(result.Data["Expiretime"].ToString().ToInt());
                                newComponentEntity.CreateDate = DateTime.Now;
                                this.BaseRepository("WSDataLink").Insert(newComponentEntity);
                                // This Tag is provisional; the token check below sets the final
                                // Tag.
                                res.Tag = 1;
                            }
                            else
                            {
                                res.Tag = 0;
                                if (!string.IsNullOrEmpty(result.Message))
                                {
                                    res.Message = result.Message;
                                    Utils.Info(new StackTrace().GetFrame(0).GetMethod().Name, result.Message);
                                }
                                else
                                {
                                    res.Message = "获取token失败。";
                                }
                            }
                        }
                    }
                }
                else
                {
                    List<CallBackComponentEntity> callBacks = this.BaseRepository("WSDataLink").FindList<CallBackComponentEntity>("select top 1 * from WX_CallBackComponent where Infotype='component_verify_ticket' order by CreateDate desc").ToList();
                    if (callBacks.Count() > 0)
                    {
                        TData<JObject> result = wXService.GetComponentAccessToken(WXAppId, appsecret, callBacks[0].PostBody);
                        if (result.Tag == 1 && result.Data != null)
                        {
                            APPTokenEntity newComponentEntity = new APPTokenEntity();
                            newComponentEntity.APPTokenId = Guid.NewGuid().ToString();
                            newComponentEntity.CategoryId = 1;
                            newComponentEntity.AppId = WXAppId.ToString();
                            newComponentEntity.Token = result.Data["Token"].ToString();
                            componentAccessToken = result.Data["Token"].ToString();
                            newComponentEntity.Expiretime = DateTime.Now.AddSeconds(result.Data["Expiretime"].ToString().ToInt());
                            newComponentEntity.CreateDate = DateTime.Now;
                            this.BaseRepository("WSDataLink").Insert(newComponentEntity);
                        }
                        else
                        {
                            res.Tag = 0;
                            if (!string.IsNullOrEmpty(result.Message))
                            {
                                res.Message = result.Message;
                            }
                            else
                            {
                                res.Message = "获取token失败。";
                            }
                        }
                    }
                }
                // Unlike refreshToken, this replaces any message from the token request with a
                // fixed one whenever no token was obtained.
                if (string.IsNullOrEmpty(componentAccessToken))
                {
                    res.Tag = 0;
                    res.Message = "获取第三方token失败。";
                    return res;
                }
                res.Tag = 1;
                res.Description = componentAccessToken;
            }
            catch (Exception e)
            {
                // Exceptions, including database errors, are reported as Tag 0 with the exception
                // text, and the method does not throw.
                res.Tag = 0;
                res.Message = "服务器错误，" + e.Message.ToString();
            }
            return res;
        }

#endregion

    }
}
