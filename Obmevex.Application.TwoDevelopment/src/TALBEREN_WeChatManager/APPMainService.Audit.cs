/*
 * Implements three batch operations on WeChat mini-programs managed as a third party: submitting
 * code for audit, releasing audited code, and rolling back to an earlier release. Each method
 * takes comma-separated version ids, looks up the owning app rows, and gets a component token from
 * RefreshComponentToken. For each app it refreshes the authorizer token, stores the new token,
 * calls one WXService operation and adds a line to the HTML message built up for the caller. When
 * any app rows are found, each method also writes one batch header row and one detail row per
 * successful app in a single transaction.
 */
namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    using Obmevex.DataBase.Repository;
    using Obmevex.Util;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Text;
    using WeChatThirdPartyService;
    using WeChatThirdPartyService.Model;
    using Senparc.Weixin;
    using Senparc.Weixin.Entities;
    using Custom.Weixin.Open.Entities;

    public partial class APPMainService : RepositoryFactory
    {
        /// <summary>
        /// Submits code for audit for every app that owns any of the given version ids, using the
        /// categories WeChat returns for that app rather than getItem_list. Tag and Data reflect
        /// the last app that set them, so a later failure sets Tag to 0 even after an earlier
        /// success. Message joins one line per app.
        /// </summary>
        public TData<GetAuditResultJson> SubmitAudit(string APPVersionId,List<SubmitAuditPageInfo> getItem_list, string version_desc, string feedback_info, string feedback_stuff)
        {
            // Gets one line per processed app, each ending in "<br />". An empty builder at the
            // end means no app was processed, which picks the "not found" message below.
            StringBuilder strMsg = new StringBuilder();
            TData<GetAuditResultJson> tdata = new TData<GetAuditResultJson>();
            try
            {
                string strAppId = Config.GetValue("WXAppId");
                string strAppSecret = Config.GetValue("WXAppSecret");
                List<APPMainEntity> list = new List<APPMainEntity>();
                string codeToken = "";
                WXService wxService = new WXService();
                // The component token is taken from Description, not Data, and only when Tag is 1.
                // Any other outcome leaves it empty and ends the call below.
                TData<JObject> tComponentToken = RefreshComponentToken();
                if (tComponentToken.Tag == 1)
                {
                    codeToken = tComponentToken.Description;
                }
                // Returns before any database read, so no batch rows are written when the
                // third-party token is missing.
                if (string.IsNullOrEmpty(codeToken))
                {
                    tdata.Tag = 0;
                    tdata.Message = "获取第三方token失败。";
                    return tdata;
                }
                // A single id such as "v1" gives a one-item list, and "v1,v2" gives two. Ids are
                // not trimmed, so "v1, v2" passes " v2" with its leading space.
                List<string> APPVersionId_list = APPVersionId.Split(',').ToList<string>();
                // The subquery maps version ids to AppIds, so the result holds the WX_APPMain rows
                // of every app owning any listed version. Passing two versions of the same app
                // selects through IN, not once per version.
                List<APPMainEntity> APPMainEntity_list = this.BaseRepository("WSDataLink").FindList<APPMainEntity>(@"select * from WX_APPMain where AppId in(select AppId from WX_APPVersion where APPVersionId in @APPVersionIds)", new { APPVersionIds = APPVersionId_list }).ToList<APPMainEntity>();
                // With no matching app, nothing is written and strMsg stays empty, so the caller
                // gets the "no code found to submit for audit" message.
                if (APPMainEntity_list.Count() > 0)
                {
                    List<BatchMainEntity> BatchMainEntity_list = new List<BatchMainEntity>();
                    List<BatchSingleDetailEntity> BatchSingleDetailEntity_list = new List<BatchSingleDetailEntity>();
                    List<BatchMultiDetailEntity> BatchMultiDetailEntity_list = new List<BatchMultiDetailEntity>();
                    // This id links the batch header to every detail row added in the loop, and it
                    // is also used as each detail's ParameterNo.
                    string batchAuditMainId = Guid.NewGuid().ToString();
                    BatchMainEntity BatchMainEntity = new BatchMainEntity();
                    BatchMainEntity.Create();
                    BatchMainEntity.BatchMainId = batchAuditMainId;
                    BatchMainEntity.BatchNo = Str.GetNew15();
                    BatchMainEntity.BatchTitle = "提交审核模板";
                    BatchMainEntity.CategoryId = 1;
                    BatchMainEntity.BusinessCategoryId = "提交审核模板";
                    BatchMainEntity.OperationCategoryId = "提交";
                    BatchMainEntity_list.Add(BatchMainEntity);
                    for (int j = 0; j < APPMainEntity_list.Count(); j++)
                    {
                        // Reads one WX_APPVersion row by APPMainId only, with no filter on the
                        // requested version ids and no ordering. The success path indexes [0], so
                        // each app needs at least one version row.
                        List<APPVersionEntity> APPVersionEntity_list = this.BaseRepository("WSDataLink").FindList<APPVersionEntity>(@"select top 1 * from WX_APPVersion where APPMainId=@APPMainId", new { APPMainId = APPMainEntity_list[j].APPMainId }).ToList<APPVersionEntity>();
                        // Exchanges the stored refresh token for a new authorizer access token.
                        // The refresh token read here comes from WX_APPMain and is replaced below,
                        // so the next call uses the newest one.
                        TData<RefreshAuthorizerTokenResult> ApiAuthorizerToken = wxService.ApiAuthorizerToken(codeToken, strAppId, APPMainEntity_list[j].AppId, APPMainEntity_list[j].Refreshtoken);
                        if (ApiAuthorizerToken.Tag == 1)
                        {
                            string authorizertoken = ApiAuthorizerToken.Data.authorizer_access_token.ToString();
                            string refreshtoken = ApiAuthorizerToken.Data.authorizer_refresh_token.ToString();
                            string expirestime = ApiAuthorizerToken.Data.expires_in.ToString();
                            // The token is stored only when WeChat returned a non-empty access
                            // token. The later WeChat call still uses authorizertoken whether or
                            // not it was stored.
                            if (!string.IsNullOrEmpty(ApiAuthorizerToken.Data.authorizer_access_token))
                            {
                                // Expiretime is the local time now plus expires_in seconds. For
                                // example, expires_in 7200 at 10:00 gives 12:00. The value passes
                                // through string and ToInt before AddSeconds.
                                APPTokenEntity entity = new APPTokenEntity
                                {
                                    APPTokenId = Guid.NewGuid().ToString(),
                                    CategoryId = 1,
                                    AppId = APPMainEntity_list[j].AppId,
                                    Token = ApiAuthorizerToken.Data.authorizer_access_token.ToString(),
                                    Expiretime = new DateTime?(DateTime.Now.AddSeconds((double)ApiAuthorizerToken.Data.expires_in.ToString().ToInt())),
                                    CreateDate = new DateTime?(DateTime.Now)
                                };
                                this.BaseRepository("WSDataLink").Insert<APPTokenEntity>(entity);
                                // Writes the returned refresh token back to the app row, which
                                // later refresh calls read as their input.
                                this.BaseRepository("WSDataLink").ExecuteBySql("update WX_APPMain set Refreshtoken=@Refreshtoken where APPMainId=@APPMainId", new { Refreshtoken = refreshtoken, APPMainId = APPMainEntity_list[j].APPMainId });
                            }
                            List<APPVersionEntity> list3 = new List<APPVersionEntity>();
                            // Fetches the categories the app may be audited under. Each category
                            // is copied into the submission below.
                            TData<GetCategoryResultJson> Category = wxService.GetCategory(authorizertoken);
                            if (Category.Tag == 1)
                            {
                                if (Category.Data.errcode == ReturnCode.请求成功)
                                {
                                    // Builds one page entry per returned category, copying the
                                    // first, second and third level ids and names field by field.
                                    // An empty category list gives an empty item_list.
                                    List<SubmitAuditPageInfo> item_list = new List<SubmitAuditPageInfo>();
                                    for (int k = 0; k < Category.Data.category_list.Count(); k++)
                                    {
                                        SubmitAuditPageInfo item = new SubmitAuditPageInfo
                                        {
                                            first_id = Category.Data.category_list[k].first_id,
                                            first_class = Category.Data.category_list[k].first_class,
                                            second_id = Category.Data.category_list[k].second_id,
                                            second_class = Category.Data.category_list[k].second_class,
                                            third_id = Category.Data.category_list[k].third_id,
                                            third_class = Category.Data.category_list[k].third_class
                                        };
                                        item_list.Add(item);
                                    }
                                    // Preview and UGC declaration are sent as freshly constructed
                                    // objects with no fields set here.
                                    SubmitAuditPreviewInfo preview_info = new SubmitAuditPreviewInfo();
                                    SubmitAuditUgcDeclareInfo ugc_declare = new SubmitAuditUgcDeclareInfo();
                                    // The audit call takes the caller's version description and
                                    // feedback text unchanged. Only the categories come from
                                    // WeChat.
                                    TData<GetAuditResultJson> tAudit =  wxService.SubmitAudit(authorizertoken, item_list, preview_info, version_desc, feedback_info, feedback_stuff, ugc_declare);
                                    if (tAudit.Tag == 1)
                                    {
                                        if (tAudit.Data != null && tAudit.Data.errcode == ReturnCode.请求成功)
                                        {
                                            // Caps the stored response JSON. A 300-character JSON
                                            // is cut to its first 220 characters, while one of 221
                                            // to 225 characters is kept whole because the test is
                                            // against 225.
                                            string res = tAudit.Data.ToJson().Length > 225 ? tAudit.Data.ToJson().Substring(0, 220) : tAudit.Data.ToJson();
                                            // Marks the version as submitted with CheckStatus 1
                                            // and clears SendMark. Release later requires
                                            // CheckStatus 2, so this value alone does not allow a
                                            // release.
                                            string strAudit = "update WX_APPVersion set CheckStatus=1,SendMark=null,CheckResult=@CheckResult where APPVersionId=@APPVersionId";
                                            this.BaseRepository("WSDataLink").ExecuteBySql(strAudit, new { CheckResult = res, APPVersionId = APPVersionEntity_list[0].APPVersionId });
                                            // Success sets Tag to 1 and Data to this app's
                                            // response. A later app in the loop can still
                                            // overwrite either.
                                            tdata.Tag = 1;
                                            tdata.Data = tAudit.Data;
                                            strMsg.Append("客户名称[" + APPMainEntity_list[j].CustomerName + "];成功提交申请审核，" + tAudit.Data.errmsg + "<br />");
                                            // Only a successful submission adds a detail row.
                                            // Failed apps appear only in the message text.
                                            BatchSingleDetailEntity BatchSingleDetailEntity = new BatchSingleDetailEntity
                                            {
                                                BatchSingleDetailId = Guid.NewGuid().ToString(),
                                                BatchMainId = batchAuditMainId,
                                                ParameterModel = 1,
                                                ParameterKeyId = APPMainEntity_list[j].APPMainId,
                                                ParameterNo = batchAuditMainId,
                                                Note = "成功提交申请审核。"
                                            };
                                            BatchSingleDetailEntity_list.Add(BatchSingleDetailEntity);
                                            continue;
                                        }
                                        // When the service reported Tag 1 but no data, the
                                        // service's own Message is the only text available for the
                                        // failure line.
                                        if ((tAudit.Data == null))
                                        {
                                            tdata.Tag = 0;
                                            strMsg.Append("客户名称[" + APPMainEntity_list[j].CustomerName + "];提交审核失败，" + tAudit.Message.ToString() + "<br />");
                                            continue;
                                        }
                                        // The call returned data whose errcode is not success, so
                                        // WeChat's errmsg explains the failure.
                                        tdata.Tag = 0;
                                        strMsg.Append("客户名称[" + APPMainEntity_list[j].CustomerName + "];提交审核失败，" + tAudit.Data.errmsg + "<br />");
                                        continue;
                                    }
                                    // Same handling as above for a service result whose Tag is not
                                    // 1: Message is used when there is no data, otherwise the
                                    // returned errmsg.
                                    if ((tAudit.Data == null))
                                    {
                                        tdata.Tag = 0;
                                        strMsg.Append("客户名称[" + APPMainEntity_list[j].CustomerName + "];提交审核失败，" + tAudit.Message.ToString() + "<br />");
                                        continue;
                                    }
                                    tdata.Tag = 0;
                                    strMsg.Append("客户名称[" + APPMainEntity_list[j].CustomerName + "];提交审核失败，" + tAudit.Data.errmsg + "<br />");
                                    continue;
                                }
                                // Categories came back with a non-success errcode. WeChat's errmsg
                                // is added when present, otherwise a bare "failed to get audit
                                // categories" line.
                                tdata.Tag = 0;
                                if (!string.IsNullOrEmpty(Category.Data.errmsg))
                                {
                                    strMsg.Append("客户名称[" + APPMainEntity_list[j].CustomerName + "];获取审核类目失败，" + Category.Data.errmsg + "<br />");
                                    continue;
                                }
                                strMsg.Append("客户名称[" + APPMainEntity_list[j].CustomerName + "];获取审核类目失败<br />");
                                continue;
                            }
                            // The category call itself failed (Tag not 1), so the service Message
                            // is reported instead of a WeChat errmsg.
                            tdata.Tag = 0;
                            if (!string.IsNullOrEmpty(Category.Message))
                            {
                                strMsg.Append("客户名称[" + APPMainEntity_list[j].CustomerName + "];获取审核类目失败，" + Category.Message + "<br />");
                                continue;
                            }
                            strMsg.Append("客户名称[" + APPMainEntity_list[j].CustomerName + "];获取审核类目失败<br />");
                            continue;
                        }
                        // Reached only when the token refresh did not return Tag 1. No WeChat
                        // operation is attempted for this app.
                        tdata.Tag = 0;
                        strMsg.Append("客户名称[" + APPMainEntity_list[j].CustomerName + "];刷新授权令牌失败，" + ApiAuthorizerToken.Message + "<br />");
                    }
                    // The batch log is written once after the loop. It always holds one header row
                    // plus one detail per successful app, even when every app failed.
                    IRepository repository = this.BaseRepository("WSDataLink");
                    try
                    {
                        // The header is inserted and saved before the details that reference its
                        // BatchMainId. Commit then makes both visible together.
                        repository.BeginTrans();
                        repository.Insert<BatchMainEntity>(BatchMainEntity_list);
                        repository.SaveChanges();
                        repository.Insert<BatchSingleDetailEntity>(BatchSingleDetailEntity_list);
                        repository.Commit();
                    }
                    catch (Exception exception)
                    {
                        // A failure while writing the log rolls back both inserts. It does not
                        // change tdata's Tag or Message, and the audit status updates written in
                        // the loop stay as they are.
                        repository.Rollback();
                    }
                }
            }
            catch (Exception)
            {
                // An exception anywhere above adds a "server error" line after any per-app lines
                // already built. It is reported through strMsg, so it is not replaced by the "not
                // found" text.
                tdata.Tag = 0;
                strMsg.Append("服务器错误。");
            }
            // Message is either the joined per-app lines or, when none were written, the "no code
            // found to submit for audit" text.
            if (string.IsNullOrEmpty(strMsg.ToString()))
            {
                tdata.Message = "未找到提交审核代码。";
            }
            else
            {
                tdata.Message = strMsg.ToString();
            }
            return tdata;
        }
        /// <summary>
        /// Releases audited code for each app owning any of the given version ids. It skips apps
        /// already released or not yet approved, and records the running version on success. Tag
        /// and Data follow the last app that set them.
        /// </summary>
        public TData<CodeResultJson> Release(string APPVersionId)
        {
            StringBuilder strMsg = new StringBuilder();
            TData<CodeResultJson> tdata = new TData<CodeResultJson>();
            try
            {
                string strAppId = Config.GetValue("WXAppId");
                string strAppSecret = Config.GetValue("WXAppSecret");
                List<APPMainEntity> list = new List<APPMainEntity>();
                string codeToken = "";
                WXService wxService = new WXService();
                TData<JObject> tComponentToken = RefreshComponentToken();
                if (tComponentToken.Tag == 1)
                {
                    codeToken = tComponentToken.Description;
                }
                if (string.IsNullOrEmpty(codeToken))
                {
                    tdata.Tag = 0;
                    tdata.Message = "获取第三方token失败。";
                    return tdata;
                }
                // Same id split and app lookup as SubmitAudit. An empty result skips both the loop
                // and all writes.
                List<string> APPVersionId_list = APPVersionId.Split(',').ToList<string>();
                List<APPMainEntity> APPMainEntity_list = this.BaseRepository("WSDataLink").FindList<APPMainEntity>(@"select * from WX_APPMain where AppId in(select AppId from WX_APPVersion where APPVersionId in @APPVersionIds)", new { APPVersionIds = APPVersionId_list }).ToList<APPMainEntity>();
                if (APPMainEntity_list.Count() > 0)
                {
                    List<BatchMainEntity> BatchMainEntity_list = new List<BatchMainEntity>();
                    List<BatchSingleDetailEntity> BatchSingleDetailEntity_list = new List<BatchSingleDetailEntity>();
                    List<BatchMultiDetailEntity> BatchMultiDetailEntity_list = new List<BatchMultiDetailEntity>();
                    string batchAuditMainId = Guid.NewGuid().ToString();
                    BatchMainEntity BatchMainEntity = new BatchMainEntity();
                    BatchMainEntity.Create();
                    BatchMainEntity.BatchMainId = batchAuditMainId;
                    BatchMainEntity.BatchNo = Str.GetNew15();
                    BatchMainEntity.BatchTitle = "小程序发布";
                    BatchMainEntity.CategoryId = 1;
                    BatchMainEntity.BusinessCategoryId = "小程序发布";
                    BatchMainEntity.OperationCategoryId = "发布";
                    BatchMainEntity_list.Add(BatchMainEntity);
                    // Collects the version rows changed by successful releases. They are written
                    // in one Update after the loop.
                    List<APPVersionEntity> list2 = new List<APPVersionEntity>();
                    for (int j = 0; j < APPMainEntity_list.Count(); j++)
                    {
                        // One version row per app, read by APPMainId only. The guards below index
                        // [0] right away, so an app without a version row raises and lands in the
                        // outer catch.
                        List<APPVersionEntity> APPVersionEntity_list = this.BaseRepository("WSDataLink").FindList<APPVersionEntity>(@"select top 1 * from WX_APPVersion where APPMainId=@APPMainId", new { APPMainId = APPMainEntity_list[j].APPMainId }).ToList<APPVersionEntity>();
                        // SendMark 1 means a release was already recorded for this row. Such apps
                        // are reported and skipped before any token refresh.
                        if (APPVersionEntity_list[0].SendMark == 1)
                        {
                            tdata.Tag = 0;
                            strMsg.Append("客户名称[" + APPMainEntity_list[j].CustomerName + "];发布状态已通过;<br />");
                            continue;
                        }
                        // Only CheckStatus 2 may be released. Any other value, including the 1
                        // that SubmitAudit writes, is reported as "audit not passed".
                        if (APPVersionEntity_list[0].CheckStatus != 2)
                        {
                            tdata.Tag = 0;
                            strMsg.Append("客户名称[" + APPMainEntity_list[j].CustomerName + "];审核未通过;<br />");
                            continue;
                        }
                        // Token refresh and storage work exactly as in SubmitAudit, including the
                        // write of the new refresh token to WX_APPMain.
                        TData<RefreshAuthorizerTokenResult> ApiAuthorizerToken = wxService.ApiAuthorizerToken(codeToken, strAppId, APPMainEntity_list[j].AppId, APPMainEntity_list[j].Refreshtoken);
                        if (ApiAuthorizerToken.Tag == 1)
                        {
                            string authorizertoken = ApiAuthorizerToken.Data.authorizer_access_token.ToString();
                            string refreshtoken = ApiAuthorizerToken.Data.authorizer_refresh_token.ToString();
                            string expirestime = ApiAuthorizerToken.Data.expires_in.ToString();
                            if (!string.IsNullOrEmpty(ApiAuthorizerToken.Data.authorizer_access_token))
                            {
                                APPTokenEntity entity = new APPTokenEntity
                                {
                                    APPTokenId = Guid.NewGuid().ToString(),
                                    CategoryId = 1,
                                    AppId = APPMainEntity_list[j].AppId,
                                    Token = ApiAuthorizerToken.Data.authorizer_access_token.ToString(),
                                    Expiretime = new DateTime?(DateTime.Now.AddSeconds((double)ApiAuthorizerToken.Data.expires_in.ToString().ToInt())),
                                    CreateDate = new DateTime?(DateTime.Now)
                                };
                                this.BaseRepository("WSDataLink").Insert<APPTokenEntity>(entity);
                                this.BaseRepository("WSDataLink").ExecuteBySql("update WX_APPMain set Refreshtoken=@Refreshtoken where APPMainId=@APPMainId", new { Refreshtoken = refreshtoken, APPMainId = APPMainEntity_list[j].APPMainId });
                            }
                            // Publishes the app's currently audited code through the refreshed
                            // authorizer token.
                            TData<CodeResultJson> RProduce = wxService.Release(authorizertoken);
                            if (RProduce.Tag == 1)
                            {
                                if (RProduce.Data.errcode == Custom.Weixin.Open.ReturnCode.请求成功)
                                {
                                    // apv refers to the row read above, so these assignments
                                    // change that entity in place before it is queued for Update.
                                    APPVersionEntity apv = new APPVersionEntity();
                                    apv = APPVersionEntity_list[0];
                                    // The audited template and user version become the running
                                    // ones. For example, CheckUserVersion "1.2.0" moves to
                                    // NowUserVersion, and the Check fields are then cleared to
                                    // empty strings.
                                    apv.NowTemplateId = APPVersionEntity_list[0].CheckTemplateId;
                                    apv.NowUserVersion = APPVersionEntity_list[0].CheckUserVersion;
                                    apv.CheckTemplateId = "";
                                    apv.CheckUserVersion = "";
                                    // Sets SendMark 1, which makes the first guard skip this row
                                    // on any later Release call until something resets it.
                                    apv.SendMark = 1;
                                    apv.SendDate = new DateTime?(DateTime.Now);
                                    list2.Add(apv);
                                    // Success sets Tag 1 and Data to this app's response, and adds
                                    // a detail row tied to the batch id.
                                    tdata.Tag = 1;
                                    tdata.Data = RProduce.Data;
                                    strMsg.Append("客户名称[" + APPMainEntity_list[j].CustomerName + "];成功发布，" + RProduce.Data.errmsg + "<br />");
                                    BatchSingleDetailEntity BatchSingleDetailEntity = new BatchSingleDetailEntity
                                    {
                                        BatchSingleDetailId = Guid.NewGuid().ToString(),
                                        BatchMainId = batchAuditMainId,
                                        ParameterModel = 1,
                                        ParameterKeyId = APPMainEntity_list[j].APPMainId,
                                        ParameterNo = batchAuditMainId,
                                        Note = "成功发布小程序。"
                                    };
                                    BatchSingleDetailEntity_list.Add(BatchSingleDetailEntity);
                                }
                                else
                                {
                                    // WeChat answered with a non-success errcode. Its errmsg goes
                                    // into the message and the version row is left unchanged.
                                    tdata.Tag = 0;
                                    strMsg.Append("客户名称[" + APPMainEntity_list[j].CustomerName + "];发布失败，" + RProduce.Data.errmsg + "<br />");
                                }
                                continue;
                            }
                            // The service call failed (Tag not 1), so its Message is reported and
                            // no row is changed.
                            tdata.Tag = 0;
                            strMsg.Append("客户名称[" + APPMainEntity_list[j].CustomerName + "];发布失败，" + RProduce.Message + "<br />");
                            continue;
                        }
                        tdata.Tag = 0;
                        strMsg.Append("客户名称[" + APPMainEntity_list[j].CustomerName + "];刷新授权令牌失败，" + ApiAuthorizerToken.Message + "<br />");
                    }
                    // Version rows are updated outside the batch transaction and before it starts.
                    // A rollback of the log does not undo these updates.
                    this.BaseRepository("WSDataLink").Update<APPVersionEntity>(list2);
                    IRepository repository = this.BaseRepository("WSDataLink");
                    try
                    {
                        // Header first, then details, then Commit, in the same order as in
                        // SubmitAudit.
                        repository.BeginTrans();
                        repository.Insert<BatchMainEntity>(BatchMainEntity_list);
                        repository.SaveChanges();
                        repository.Insert<BatchSingleDetailEntity>(BatchSingleDetailEntity_list);
                        repository.Commit();
                    }
                    catch (Exception exception)
                    {
                        repository.Rollback();
                    }
                }
            }
            catch (Exception exception2)
            {
                // Unlike SubmitAudit, an exception is reported through tdata.Message with the
                // exception text. The check below keeps this text only when no per-app line was
                // written.
                tdata.Tag = 0;
                tdata.Message = "服务器错误，" + exception2.Message.ToString();
            }
            // When neither per-app lines nor an error message exist, the "no release code found"
            // text is used. Per-app lines, when present, replace any error message.
            if (string.IsNullOrEmpty(strMsg.ToString()) && string.IsNullOrEmpty(tdata.Message))
            {
                tdata.Message = "未找到发布代码。";
            }
            else if (!string.IsNullOrEmpty(strMsg.ToString()))
            {
                tdata.Message = strMsg.ToString();
            }
            return tdata;
        }
        /// <summary>
        /// Rolls each app owning any of the given version ids back to its previous release. It
        /// requires a recorded running version, then sets the running fields from the newest entry
        /// in WeChat's version list. Tag and Data follow the last app that set them.
        /// </summary>
        public TData<RevertCodeReleaseModel> BackwardVersion(string APPVersionId)
        {
            StringBuilder strMsg = new StringBuilder();
            TData<RevertCodeReleaseModel> tdata = new TData<RevertCodeReleaseModel>();
            try
            {
                string strAppId = Config.GetValue("WXAppId");
                string strAppSecret = Config.GetValue("WXAppSecret");
                List<APPMainEntity> list = new List<APPMainEntity>();
                string codeToken = "";
                WXService wxService = new WXService();
                TData<JObject> tComponentToken = RefreshComponentToken();
                if (tComponentToken.Tag == 1)
                {
                    codeToken = tComponentToken.Description;
                }
                if (string.IsNullOrEmpty(codeToken))
                {
                    tdata.Tag = 0;
                    tdata.Message = "获取第三方token失败。";
                    return tdata;
                }
                List<string> APPVersionId_list = APPVersionId.Split(',').ToList<string>();
                // Same lookup as the other two methods. A trailing space in the SQL text does not
                // change the query.
                List<APPMainEntity> APPMainEntity_list = this.BaseRepository("WSDataLink").FindList<APPMainEntity>(@"select * from WX_APPMain where AppId in(select AppId from WX_APPVersion where APPVersionId in @APPVersionIds) ", new { APPVersionIds = APPVersionId_list }).ToList<APPMainEntity>();
                if (APPMainEntity_list.Count() > 0)
                {
                    List<BatchMainEntity> BatchMainEntity_list = new List<BatchMainEntity>();
                    List<BatchSingleDetailEntity> BatchSingleDetailEntity_list = new List<BatchSingleDetailEntity>();
                    List<BatchMultiDetailEntity> BatchMultiDetailEntity_list = new List<BatchMultiDetailEntity>();
                    string batchAuditMainId = Guid.NewGuid().ToString();
                    BatchMainEntity BatchMainEntity = new BatchMainEntity();
                    BatchMainEntity.Create();
                    BatchMainEntity.BatchMainId = batchAuditMainId;
                    BatchMainEntity.BatchNo = Str.GetNew15();
                    BatchMainEntity.BatchTitle = "版本回退";
                    BatchMainEntity.CategoryId = 1;
                    BatchMainEntity.BusinessCategoryId = "版本回退";
                    BatchMainEntity.OperationCategoryId = "回退";
                    BatchMainEntity_list.Add(BatchMainEntity);
                    // Holds version rows whose running template and user version were replaced
                    // from the rollback response.
                    List<APPVersionEntity> list2 = new List<APPVersionEntity>();
                    for (int j = 0; j < APPMainEntity_list.Count(); j++)
                    {
                        // One version row per app by APPMainId, indexed at [0] by the guard that
                        // follows.
                        List<APPVersionEntity> APPVersionEntity_list = this.BaseRepository("WSDataLink").FindList<APPVersionEntity>(@"select top 1 * from WX_APPVersion where APPMainId=@APPMainId", new { APPMainId = APPMainEntity_list[j].APPMainId }).ToList<APPVersionEntity>();
                        // An app whose NowTemplateId or NowUserVersion is null or empty is treated
                        // as having no running version. It is skipped with a "no running version
                        // found" line before any token refresh.
                        if (string.IsNullOrEmpty(APPVersionEntity_list[0].NowTemplateId) || string.IsNullOrEmpty(APPVersionEntity_list[0].NowUserVersion))
                        {
                            tdata.Tag = 0;
                            strMsg.Append("客户名称[" + APPMainEntity_list[j].CustomerName + "];未发现运行版本;<br />");
                            continue;
                        }
                        // Token refresh and storage work exactly as in the other two methods.
                        TData<RefreshAuthorizerTokenResult> ApiAuthorizerToken = wxService.ApiAuthorizerToken(codeToken, strAppId, APPMainEntity_list[j].AppId, APPMainEntity_list[j].Refreshtoken);
                        if (ApiAuthorizerToken.Tag == 1)
                        {
                            string authorizertoken = ApiAuthorizerToken.Data.authorizer_access_token.ToString();
                            string refreshtoken = ApiAuthorizerToken.Data.authorizer_refresh_token.ToString();
                            string expirestime = ApiAuthorizerToken.Data.expires_in.ToString();
                            if (!string.IsNullOrEmpty(ApiAuthorizerToken.Data.authorizer_access_token))
                            {
                                APPTokenEntity entity = new APPTokenEntity
                                {
                                    APPTokenId = Guid.NewGuid().ToString(),
                                    CategoryId = 1,
                                    AppId = APPMainEntity_list[j].AppId,
                                    Token = ApiAuthorizerToken.Data.authorizer_access_token.ToString(),
                                    Expiretime = new DateTime?(DateTime.Now.AddSeconds((double)ApiAuthorizerToken.Data.expires_in.ToString().ToInt())),
                                    CreateDate = new DateTime?(DateTime.Now)
                                };
                                this.BaseRepository("WSDataLink").Insert<APPTokenEntity>(entity);
                                this.BaseRepository("WSDataLink").ExecuteBySql("update WX_APPMain set Refreshtoken=@Refreshtoken where APPMainId=@APPMainId", new { Refreshtoken = refreshtoken, APPMainId = APPMainEntity_list[j].APPMainId });
                            }
                            // Asks WeChat to revert the app's release. The response can carry a
                            // version list used below to record what is now running.
                            TData<RevertCodeReleaseModel> Revert = wxService.RevertCodeRelease(authorizertoken);
                            if (Revert.Tag == 1)
                            {
                                if (Revert.Data.errcode == ReturnCode.请求成功)
                                {
                                    // With an empty version list the call still counts as a
                                    // success, but the stored version row is not updated.
                                    if (Revert.Data.version_list.Count() > 0)
                                    {
                                        // Picks the entry with the largest commit_time. For times
                                        // 100, 250 and 250, MaxCommitTime is 250, both later
                                        // entries match, and Version[0] takes the first of them.
                                        int MaxCommitTime = Revert.Data.version_list.ToList<VersionList>().Max<VersionList>(item => item.commit_time).ToInt();
                                        List<VersionList> Version = Revert.Data.version_list.ToList<VersionList>().Where<VersionList>(item => item.commit_time == MaxCommitTime).ToList<VersionList>();
                                        APPVersionEntity apv = new APPVersionEntity();
                                        apv = APPVersionEntity_list[0];
                                        apv.NowTemplateId = Version[0].app_version.ToString();
                                        apv.NowUserVersion = Version[0].user_version;
                                        apv.ModifyDate = new DateTime?(DateTime.Now);
                                        list2.Add(apv);
                                    }
                                    // Tag 1 and Data are set whether or not the version list was
                                    // empty.
                                    tdata.Tag = 1;
                                    tdata.Data = Revert.Data;
                                    strMsg.Append("客户名称[" + APPMainEntity_list[j].CustomerName + "];版本回退，" + Revert.Data.errmsg + "<br />");
                                    BatchSingleDetailEntity BatchSingleDetailEntity = new BatchSingleDetailEntity
                                    {
                                        BatchSingleDetailId = Guid.NewGuid().ToString(),
                                        BatchMainId = batchAuditMainId,
                                        ParameterModel = 1,
                                        ParameterKeyId = APPMainEntity_list[j].APPMainId,
                                        ParameterNo = batchAuditMainId
                                    };
                                    // Repeats the same newest-entry selection to write the user
                                    // version into the detail note. An empty list gives a plain
                                    // "rollback succeeded" note.
                                    if (Revert.Data.version_list.Count() > 0)
                                    {
                                        int MaxCommitTime = Revert.Data.version_list.ToList<VersionList>().Max<VersionList>(item => item.commit_time).ToInt();
                                        List<VersionList> Version = Revert.Data.version_list.ToList<VersionList>().Where<VersionList>(item => item.commit_time == MaxCommitTime).ToList<VersionList>();
                                        string user_version = Version[0].user_version;
                                        BatchSingleDetailEntity.Note = "版本回退到：" + Version[0].user_version;
                                    }
                                    else
                                    {
                                        BatchSingleDetailEntity.Note = "版本回退成功。";
                                    }
                                    BatchSingleDetailEntity_list.Add(BatchSingleDetailEntity);
                                }
                                else
                                {
                                    // A non-success errcode is reported with WeChat's errmsg, and
                                    // no row or detail is added.
                                    tdata.Tag = 0;
                                    strMsg.Append("客户名称[" + APPMainEntity_list[j].CustomerName + "];版本回退失败，" + Revert.Data.errmsg + "<br />");
                                }
                                continue;
                            }
                            // The revert call itself failed (Tag not 1), so its service Message is
                            // used.
                            tdata.Tag = 0;
                            strMsg.Append("客户名称[" + APPMainEntity_list[j].CustomerName + "];版本回退失败，" + Revert.Message + "<br />");
                            continue;
                        }
                        // Token refresh failed, so no revert is attempted for this app.
                        tdata.Tag = 0;
                        strMsg.Append("客户名称[" + APPMainEntity_list[j].CustomerName + "];刷新授权令牌失败，" + ApiAuthorizerToken?.Message + "<br />");
                    }
                    // As in Release, the version updates are written before and outside the batch
                    // transaction.
                    this.BaseRepository("WSDataLink").Update<APPVersionEntity>(list2);
                    IRepository repository = this.BaseRepository("WSDataLink");
                    try
                    {
                        // Writes the header, then the details, then commits. A failure rolls back
                        // only these batch inserts.
                        repository.BeginTrans();
                        repository.Insert<BatchMainEntity>(BatchMainEntity_list);
                        repository.SaveChanges();
                        repository.Insert<BatchSingleDetailEntity>(BatchSingleDetailEntity_list);
                        repository.Commit();
                    }
                    catch (Exception exception)
                    {
                        repository.Rollback();
                    }
                }
            }
            catch (Exception)
            {
                // The exception text is not included here, only a fixed "server error" message. It
                // survives only when no per-app line was written.
                tdata.Tag = 0;
                tdata.Message = "服务器错误。";
            }
            // Same message selection as Release, including the same "no release code found"
            // fallback text.
            if (string.IsNullOrEmpty(strMsg.ToString()) && string.IsNullOrEmpty(tdata.Message))
            {
                tdata.Message = "未找到发布代码。";
            }
            else if (!string.IsNullOrEmpty(strMsg.ToString()))
            {
                tdata.Message = strMsg.ToString();
            }
            return tdata;
        }
    }
}
