/*
 * Withdraws submitted mini-program code audits on WeChat and polls the results of pending audits,
 * writing the outcomes back to the WX_APPMain, WX_APPVersion and WX_APPToken tables through the
 * "WSDataLink" repository. Both methods first need a third-party platform access token, then
 * exchange each authorised app's stored refresh token for an app access token and save the rotated
 * refresh token before calling the audit API. The two methods share state through
 * WX_APPVersion.CheckResult: GetWXStatus only polls rows whose CheckResult still holds JSON
 * containing "auditid", and UndoAudit overwrites that column so a withdrawn version drops out of
 * polling. GetWXStatus also writes CheckStatus values that UndoAudit later reads to refuse
 * withdrawing an audit that is already finished. Both methods open a batch header record and save
 * it, with any detail records, in one transaction at the end.
 */
using Custom.Weixin.Open;
using Custom.Weixin.Open.Entities;
using global::WeChatThirdPartyService;
using Obmevex.Application.Base.SystemModule;
using Obmevex.Application.Base.SystemSecurity;
using Obmevex.Application.Organization;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using WeChatThirdPartyService.Model;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    public partial class APPMainService : RepositoryFactory
    {

        /// <summary>
        /// Withdraws the code audit of every app version whose id is in the comma-separated
        /// APPVersionId list. Failures for single customers are gathered as HTML notes in Message
        /// instead of stopping the loop, and data.Tag ends as whatever the last processed app set
        /// it to.
        /// </summary>
        public TData<CodeResultJson> UndoAudit(string APPVersionId)
        {
            // Collects one "<br />"-terminated note per customer that failed or was skipped; it
            // becomes the returned Message at the end.
            StringBuilder sbNote = new StringBuilder();
            TData<CodeResultJson> data = new TData<CodeResultJson>();
            try
            {
                //获取第三方平台org_app_id  org_app_Secret
                string org_app_id = Config.GetValue("WXAppId");
                string org_app_Secret = Config.GetValue("WXAppSecret");
                List<APPMainEntity> APPMainList = new List<APPMainEntity>();
                string org_access_token = "";
                // The platform token comes back in Description, and only when Tag is 1; any other
                // result leaves the token empty and the method returns below.
                TData<JObject> returnToken = RefreshComponentToken();
                if (returnToken.Tag == 1)
                {
                    org_access_token = returnToken.Description;
                }
                // Without a platform token no authorizer token can be exchanged, so the method
                // stops before touching any app.
                if (string.IsNullOrEmpty(org_access_token))
                {
                    data.Tag = 0;
                    data.Message = "获取第三方token失败。请重试";
                    return data;
                }
                WXService wxServiceO = new WXService();
                // Empty entries are dropped, so "a,,b," yields the two ids "a" and "b"; the list
                // is bound as an IN parameter in both queries below.
                List<string> idList = APPVersionId.Split(',').Where(t => t.IsNotEmpty()).ToList();
                // Loads the app records that own any of the requested versions, matched by AppId
                // through WX_APPVersion.
                List<APPMainEntity> WX_APPMain = base.BaseRepository("WSDataLink").FindList<APPMainEntity>("select * from WX_APPMain where AppId in(select AppId from WX_APPVersion where APPVersionId in @APPVersionIds) ", new { APPVersionIds = idList }).ToList();
                // When no app matches, nothing is processed and no batch record is written, so the
                // result carries only the completion text.
                if (WX_APPMain.IsNotEmptyList())
                {

                    //--------------批量生成一条单据数据-------------
                    List<BatchMainEntity> BatchMainEntitys = new List<BatchMainEntity>();
                    List<BatchSingleDetailEntity> BatchSingleDetailEntitys = new List<BatchSingleDetailEntity>();
                    List<BatchMultiDetailEntity> BatchMultiDetailEntitys = new List<BatchMultiDetailEntity>();

                    // The generated id links the batch header to any detail rows saved with it in
                    // the transaction below.
                    string BatchMainId = Guid.NewGuid().ToString();
                    BatchMainEntity BatchMainEntity = new BatchMainEntity();
                    BatchMainEntity.Create();
                    BatchMainEntity.BatchMainId = BatchMainId;
                    BatchMainEntity.BatchNo = Str.GetNew15();
                    BatchMainEntity.BatchTitle = "小程序 撤回代码审核";
                    BatchMainEntity.CategoryId = 1;
                    BatchMainEntity.BusinessCategoryId = "小程序撤回代码审核";
                    BatchMainEntity.OperationCategoryId = "撤回代码审核";

                    BatchMainEntitys.Add(BatchMainEntity);

                    //------------------------------------

                    var APPVersionList = base.BaseRepository("WSDataLink").FindList<APPVersionEntity>(" select  * from WX_APPVersion where 1=1 and APPVersionId in @APPVersionIds ", new { APPVersionIds = idList }).ToList();
                    List<APPVersionEntity> appVersionList = new List<APPVersionEntity>();
                    for (int i = 0; i < WX_APPMain.Count(); i++)
                    {
                        // Pairs the app with the first requested version carrying the same
                        // APPMainId; with two requested versions of one app, only the first found
                        // is handled for it.
                        APPVersionEntity appVersion = APPVersionList.FirstOrDefault(t => t.APPMainId == WX_APPMain[i].APPMainId);
                        // CheckStatus 2 and 3 are the values GetWXStatus writes for a passed and a
                        // failed audit, so a finished audit is not withdrawn and the customer is
                        // told to resubmit instead.
                        if (appVersion.CheckStatus != 2 && appVersion.CheckStatus != 3)
                        {
                            // Exchanges the app's stored refresh token for an authorizer access
                            // token, using the platform token and platform app id.
                            TData<RefreshAuthorizerTokenResult> result = wxServiceO.ApiAuthorizerToken(org_access_token, org_app_id, WX_APPMain[i].AppId, WX_APPMain[i].Refreshtoken);
                            if (result.Tag == 1)
                            {
                                string app_access_token = result.Data.authorizer_access_token.ToString();
                                string refresh_token = result.Data.authorizer_refresh_token.ToString();
                                int expires_in = result.Data.expires_in;
                                expires_in.ToString();
                                // The new token is stored only when one was returned; the audit
                                // call below still runs with whatever app_access_token holds.
                                if (!string.IsNullOrEmpty(result.Data.authorizer_access_token))
                                {
                                    APPTokenEntity APPToken = new APPTokenEntity()
                                    {
                                        APPTokenId = Guid.NewGuid().ToString(),
                                        CategoryId = 1,
                                        AppId = WX_APPMain[i].AppId,
                                        Token = result.Data.authorizer_access_token.ToString(),
                                        Expiretime = DateTime.Now.AddSeconds(result.Data.expires_in.ToString().ToInt()),
                                        CreateDate = DateTime.Now
                                    };
                                    base.BaseRepository("WSDataLink").Insert(APPToken);
                                    // Saves the refresh token just returned so the next exchange
                                    // for this app starts from it rather than from the one used
                                    // above.
                                    base.BaseRepository("WSDataLink").ExecuteBySql("update WX_APPMain set Refreshtoken=@Refreshtoken where APPMainId=@APPMainId", new { Refreshtoken = refresh_token, APPMainId = WX_APPMain[i].APPMainId });
                                }

                                // Both the transport result (Tag) and the API error code (errcode)
                                // are checked below; errcode 0 is the only outcome treated as a
                                // successful withdrawal.
                                var CodeResultJson = wxServiceO.UndoAudit(app_access_token);
                                if (CodeResultJson.Tag == 1)
                                {
                                    if (CodeResultJson.Data.errcode == 0)
                                    {
                                        var DC = CodeResultJson.Data.ToJson().Length <= 225 ? CodeResultJson.Data.ToJson() : CodeResultJson.Data.ToJson().Substring(0, 220);
                                        string sql = "update WX_APPVersion set CheckStatus=null,CheckResult=@CheckResult where APPVersionId=@APPVersionId";
                                        // Clearing CheckStatus and replacing CheckResult with
                                        // "old:" plus the template id removes the "auditid" JSON,
                                        // so GetWXStatus no longer selects this version for
                                        // polling.
                                        base.BaseRepository("WSDataLink").ExecuteBySql(sql, new { CheckResult = "old:" + appVersion.CheckTemplateId, APPVersionId = appVersion.APPVersionId });

                                        // Tag is overwritten per app, so a later failure resets it
                                        // to 0 and a later success sets it back to 1.
                                        data.Tag = 1;

                                    }
                                    else
                                    {
                                        data.Tag = 0;
                                        // The API error message is appended per customer, letting
                                        // one failed app be reported while the remaining apps are
                                        // still processed.
                                        sbNote.Append("客户名称[" + WX_APPMain[i].CustomerName + "];撤销审核失败，" + CodeResultJson.Data.errmsg + "<br />");
                                    }
                                }
                                else
                                {
                                    data.Tag = 0;
                                    // This branch covers a failed call where no API response was
                                    // read, so the service's own Message is reported instead of
                                    // errmsg.
                                    sbNote.Append("客户名称[" + WX_APPMain[i].CustomerName + "];撤销审核失败，" + CodeResultJson.Message + "<br />");
                                }
                            }
                            else
                            {
                                data.Tag = 0;
                                sbNote.Append("客户名称[" + WX_APPMain[i].CustomerName + "];刷新授权令牌失败，" + result.Message + "<br />");
                            }
                        }
                        else
                        {
                            data.Tag = 0;
                            // Reached for versions whose audit already passed or failed; the note
                            // asks for a new submission.
                            sbNote.Append("客户名称[" + WX_APPMain[i].CustomerName + "];已完成审核;请重新提交<br />");
                        }
                    }

                    // The batch header and its details are saved in one transaction after all apps
                    // are handled, so an API failure earlier never leaves a half-written batch.
                    var repository = base.BaseRepository("WSDataLink");
                    try
                    {
                        repository.BeginTrans();
                        repository.Insert(BatchMainEntitys);
                        // SaveChanges runs after the header insert so the header row exists before
                        // the detail rows that point to it.
                        repository.SaveChanges();
                        repository.Insert(BatchSingleDetailEntitys);
                        repository.Commit();
                    }
                    catch (Exception)
                    {
                        // A failed save is rolled back and not reported; the returned Tag and
                        // Message reflect only the API calls.
                        repository.Rollback();
                    }

                }
            }
            catch (Exception ex)
            {
                // Any unexpected exception ends the whole run; the exception text is stored in
                // Message.
                data.Tag = 0;
                data.Message = "服务器错误，" + ex.Message.ToString();
            }
            // The completion text is used only when no note was collected and no message was set;
            // otherwise Message is replaced by the collected customer notes.
            if (string.IsNullOrEmpty(sbNote.ToString()) && string.IsNullOrEmpty(data.Message))
            {
                data.Message = "执行完成";
            }
            else
            {
                data.Message = sbNote.ToString();
            }
            return data;
        }

        /// <summary>
        /// Polls the audit status of every app version whose CheckResult still holds audit JSON and
        /// records the outcome on the version and in a batch log. It reuses a cached platform token
        /// when one is still valid and otherwise requests a new one from the latest verify ticket
        /// before polling.
        /// </summary>
        public TData<GetAuditResultJson> GetWXStatus()
        {
            StringBuilder sbNote = new StringBuilder();
            TData<GetAuditResultJson> data = new TData<GetAuditResultJson>();
            try
            {


                //获取第三方平台org_app_id  org_app_Secret
                string org_app_id = Config.GetValue("WXAppId");
                string org_app_Secret = Config.GetValue("WXAppSecret");
                List<APPMainEntity> APPMainList = new List<APPMainEntity>();
                string org_access_token = "";

                WXService wxServiceO = new WXService();
                // Platform tokens are cached in WX_APPToken under the platform app id; only the
                // newest row by CreateDate is considered.
                List<APPTokenEntity> APPTokenList = base.BaseRepository("WSDataLink").FindList<APPTokenEntity>("select top 1 * from WX_APPToken where AppId=@AppId order by CreateDate desc", new { AppId = org_app_id }).ToList();
                if (APPTokenList.Count() > 0)
                {
                    // A cached token is reused only while its Expiretime is still in the future; a
                    // null or past expiry falls through to requesting a new token.
                    if (APPTokenList[0].Expiretime != null && APPTokenList[0].Expiretime.ToDate() > DateTime.Now)
                    {
                        org_access_token = APPTokenList[0].Token;
                    }
                    else
                    {
                        // The newest component_verify_ticket callback is the input needed to
                        // request a fresh platform token; without any such row the token stays
                        // empty and the method returns below.
                        List<CallBackComponentEntity> CallBackComponentList = base.BaseRepository("WSDataLink").FindList<CallBackComponentEntity>($"select top 1 * from WX_CallBackComponent where Infotype='component_verify_ticket' order by CreateDate desc").ToList();

                        if (CallBackComponentList.Count() > 0)
                        {
                            // The raw callback body is passed as the ticket argument, so the
                            // service is expected to read the ticket out of it.
                            var returnToken = wxServiceO.GetComponentAccessToken(org_app_id, org_app_Secret, CallBackComponentList[0].PostBody);
                            // Either a Tag of 1 or any returned Data is accepted as success, and
                            // the "Token" and "Expiretime" fields are then read from Data.
                            if (returnToken.Tag == 1 || returnToken.Data != null)
                            {
                                APPTokenEntity appToken = new APPTokenEntity();
                                appToken.APPTokenId = System.Guid.NewGuid().ToString();
                                appToken.CategoryId = 1;
                                appToken.AppId = org_app_id.ToString();
                                appToken.Token = returnToken.Data["Token"].ToString();
                                org_access_token = returnToken.Data["Token"].ToString();
                                // Expiretime in the response is a lifetime in seconds, turned into
                                // an absolute time; a value of 7200 makes the cached token valid
                                // for two hours from now.
                                appToken.Expiretime = DateTime.Now.AddSeconds(returnToken.Data["Expiretime"].ToString().ToInt());
                                appToken.CreateDate = DateTime.Now;
                                // Caching the new token lets later runs take the branch above and
                                // skip the ticket lookup until it expires.
                                base.BaseRepository("WSDataLink").Insert(appToken);
                            }
                            else
                            {
                                data.Tag = 0;
                                if (!string.IsNullOrEmpty(returnToken.Message))
                                {
                                    data.Message = returnToken.Message;
                                }
                                else
                                {
                                    data.Message = "获取token失败。";
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Same ticket-based token request as above, used when no cached platform token
                    // exists at all.
                    List<CallBackComponentEntity> CallBackComponentList = base.BaseRepository("WSDataLink").FindList<CallBackComponentEntity>($"select top 1 * from WX_CallBackComponent where Infotype='component_verify_ticket' order by CreateDate desc").ToList();

                    if (CallBackComponentList.Count() > 0)
                    {
                        var returnToken = wxServiceO.GetComponentAccessToken(org_app_id, org_app_Secret, CallBackComponentList[0].PostBody);
                        if (returnToken.Tag == 1 || returnToken.Data != null)
                        {
                            APPTokenEntity appToken = new APPTokenEntity();
                            appToken.APPTokenId = System.Guid.NewGuid().ToString();
                            appToken.CategoryId = 1;
                            appToken.AppId = org_app_id.ToString();
                            appToken.Token = returnToken.Data["Token"].ToString();
                            org_access_token = returnToken.Data["Token"].ToString();
                            appToken.Expiretime = DateTime.Now.AddSeconds(returnToken.Data["Expiretime"].ToString().ToInt());
                            appToken.CreateDate = DateTime.Now;
                            base.BaseRepository("WSDataLink").Insert(appToken);
                        }
                        else
                        {
                            data.Tag = 0;
                            if (!string.IsNullOrEmpty(returnToken.Message))
                            {
                                data.Message = returnToken.Message;
                            }
                            else
                            {
                                data.Message = "获取token失败。";
                            }
                        }
                    }
                }

                // Both the cached and the requested paths leave the token empty on failure, and
                // polling cannot proceed without it.
                if (string.IsNullOrEmpty(org_access_token))
                {
                    data.Tag = 0;
                    data.Message = "获取第三方token失败。";
                    return data;
                }
                // Only versions whose CheckResult contains "auditid" are polled; that column
                // carries the submission JSON, exposed on each app record as VersionCheckResult.
                List<APPMainEntity> appWxList = base.BaseRepository("WSDataLink").FindList<APPMainEntity>($"select m.*,v.CheckResult as VersionCheckResult from WX_APPMain m left join WX_APPVersion v on(m.APPMainId=v.APPMainId) where v.CheckResult like '%auditid%'").ToList();
                // Declared outside the loop, so this list keeps growing across apps and each
                // Update call below passes every version changed so far in this run.
                List<APPVersionEntity> appVersionList = new List<APPVersionEntity>();
                // When no version awaits polling, nothing is written and the final message reports
                // that no record was found.
                if (appWxList.Count() > 0)
                {
                    //--------------批量生成一条单据数据-------------
                    List<BatchMainEntity> BatchMainEntitys = new List<BatchMainEntity>();
                    List<BatchSingleDetailEntity> BatchSingleDetailEntitys = new List<BatchSingleDetailEntity>();
                    List<BatchMultiDetailEntity> BatchMultiDetailEntitys = new List<BatchMultiDetailEntity>();

                    string BatchMainId = Guid.NewGuid().ToString();
                    BatchMainEntity BatchMainEntity = new BatchMainEntity();
                    BatchMainEntity.Create();
                    BatchMainEntity.BatchMainId = BatchMainId;
                    BatchMainEntity.BatchNo = Str.GetNew15();
                    BatchMainEntity.BatchTitle = "定时获取审核状态";
                    BatchMainEntity.CategoryId = 1;
                    BatchMainEntity.BusinessCategoryId = "审核状态";
                    BatchMainEntity.OperationCategoryId = "审核状态";

                    BatchMainEntitys.Add(BatchMainEntity);

                    //------------------------------------

                    for (int i = 0; i < appWxList.Count(); i++)
                    {
                        // Each app needs its own authorizer access token, obtained from its stored
                        // refresh token before its audit status can be read.
                        TData<RefreshAuthorizerTokenResult> result = wxServiceO.ApiAuthorizerToken(org_access_token, org_app_id, appWxList[i].AppId, appWxList[i].Refreshtoken);
                        if (result.Tag == 1)
                        {
                            // Loads the version row whose CheckResult equals the polled JSON, so
                            // the status branches below update exactly the version selected by the
                            // query above.
                            var appVersions = base.BaseRepository("WSDataLink").FindList<APPVersionEntity>("select top 1 * from WX_APPVersion where APPMainId=@APPMainId and CheckResult=@CheckResult", new { APPMainId = appWxList[i].APPMainId, CheckResult = appWxList[i].VersionCheckResult }).ToList();
                            string app_access_token = result.Data.authorizer_access_token.ToString();
                            string refresh_token = result.Data.authorizer_refresh_token.ToString();
                            result.Data.expires_in.ToString();
                            // A returned access token is cached and the rotated refresh token
                            // stored, as in UndoAudit, so the next exchange starts from the new
                            // refresh token.
                            if (!string.IsNullOrEmpty(result.Data.authorizer_access_token))
                            {
                                APPTokenEntity APPToken = new APPTokenEntity()
                                {
                                    APPTokenId = Guid.NewGuid().ToString(),
                                    CategoryId = 1,
                                    AppId = appWxList[i].AppId,
                                    Token = result.Data.authorizer_access_token.ToString(),
                                    Expiretime = DateTime.Now.AddSeconds(result.Data.expires_in.ToString().ToInt()),
                                    CreateDate = DateTime.Now
                                };
                                base.BaseRepository("WSDataLink").Insert(APPToken);
                                base.BaseRepository("WSDataLink").ExecuteBySql("update WX_APPMain set Refreshtoken=@Refreshtoken where APPMainId=@APPMainId", new { Refreshtoken = refresh_token, APPMainId = appWxList[i].APPMainId });
                            }

                            // The stored JSON carries the audit id assigned at submission, which
                            // the status call below requires.
                            string readId = appWxList[i].VersionCheckResult; //VersionCheckResultModel
                            try
                            {
                                // Parsing runs inside this inner try so that malformed JSON only
                                // produces a note for this customer and the loop continues with
                                // the next app.
                                VersionCheckResultModel model = JsonConvert.DeserializeObject<VersionCheckResultModel>(readId);
                                var auditid = model.auditid.ToInt();
                                var status1 = model.status;

                                // Returns the audit state for the given audit id; errcode 0 means
                                // the status field below is valid.
                                var aduit = wxServiceO.GetAuditStatus(app_access_token, auditid);
                                if (aduit.Tag == 1)
                                {
                                    if (aduit.Data.errcode == 0)
                                    {
                                        // Audit status is mapped to CheckStatus as 0 to 2
                                        // (passed), 1 to 3 (failed), 2 to 1 (in review), 3 to 5
                                        // (withdrawn) and 4 to 4 (delayed); any other status
                                        // changes no row and adds no detail.
                                        if (aduit.Data.status == 0)
                                        {
                                            // A passed audit is written by APPMainId, so every
                                            // version row of the app gets CheckStatus 2 and its
                                            // send mark and send date are cleared.
                                            base.BaseRepository("WSDataLink").ExecuteBySql("update WX_APPVersion set CheckStatus='2',CheckResult='审核成功',ModifyDate=getdate(),SendMark=null,SendDate=null where APPMainId=@APPMainId", new { APPMainId = appVersions[0].APPMainId });
                                            // Each handled status adds one detail row pointing at
                                            // the batch header through BatchMainId and at the app
                                            // through ParameterKeyId.
                                            BatchSingleDetailEntity BatchSingleDetailEntity = new BatchSingleDetailEntity();
                                            BatchSingleDetailEntity.BatchSingleDetailId = Guid.NewGuid().ToString();
                                            BatchSingleDetailEntity.BatchMainId = BatchMainId; ;
                                            BatchSingleDetailEntity.ParameterModel = 1;
                                            BatchSingleDetailEntity.ParameterNo = BatchMainId;
                                            BatchSingleDetailEntity.ParameterKeyId = appWxList[i].APPMainId;
                                            BatchSingleDetailEntity.Note = "审核成功。";
                                            BatchSingleDetailEntitys.Add(BatchSingleDetailEntity);
                                        }
                                        else if (aduit.Data.status == 1)
                                        {
                                            APPVersionEntity appVersion = new APPVersionEntity();
                                            appVersion = appVersions[0];
                                            appVersion.CheckStatus = 3;
                                            // The rejection reason from the API is stored with the
                                            // failure text, which also replaces the JSON and ends
                                            // polling for this version.
                                            appVersion.CheckResult = "审核失败," + aduit.Data.reason;
                                            appVersionList.Add(appVersion);
                                            base.BaseRepository("WSDataLink").Update(appVersionList);
                                            BatchSingleDetailEntity BatchSingleDetailEntity = new BatchSingleDetailEntity();
                                            BatchSingleDetailEntity.BatchSingleDetailId = Guid.NewGuid().ToString();
                                            BatchSingleDetailEntity.BatchMainId = BatchMainId; ;
                                            BatchSingleDetailEntity.ParameterModel = 1;
                                            BatchSingleDetailEntity.ParameterNo = BatchMainId;
                                            BatchSingleDetailEntity.ParameterKeyId = appWxList[i].APPMainId;
                                            BatchSingleDetailEntity.Note = "审核失败。";
                                            BatchSingleDetailEntitys.Add(BatchSingleDetailEntity);
                                        }
                                        else if (aduit.Data.status == 2)
                                        {
                                            APPVersionEntity appVersion = new APPVersionEntity();
                                            appVersion = appVersions[0];
                                            appVersion.CheckStatus = 1;
                                            // CheckResult is replaced by plain text here too, so
                                            // after this update the row no longer matches the
                                            // "auditid" filter of the polling query.
                                            appVersion.CheckResult = "审核中。";
                                            appVersionList.Add(appVersion);
                                            base.BaseRepository("WSDataLink").Update(appVersionList);

                                            BatchSingleDetailEntity BatchSingleDetailEntity = new BatchSingleDetailEntity();
                                            BatchSingleDetailEntity.BatchSingleDetailId = Guid.NewGuid().ToString();
                                            BatchSingleDetailEntity.BatchMainId = BatchMainId; ;
                                            BatchSingleDetailEntity.ParameterModel = 1;
                                            BatchSingleDetailEntity.ParameterNo = BatchMainId;
                                            BatchSingleDetailEntity.ParameterKeyId = appWxList[i].APPMainId;
                                            BatchSingleDetailEntity.Note = "审核中。";
                                            BatchSingleDetailEntitys.Add(BatchSingleDetailEntity);
                                        }
                                        else if (aduit.Data.status == 3)
                                        {
                                            APPVersionEntity appVersion = new APPVersionEntity();
                                            appVersion = appVersions[0];
                                            appVersion.CheckStatus = 5;
                                            // Withdrawn audits get CheckStatus 5, a value
                                            // UndoAudit does not block on, so a withdrawn version
                                            // can be withdrawn again.
                                            appVersion.CheckResult = "已撤回。";
                                            appVersionList.Add(appVersion);
                                            base.BaseRepository("WSDataLink").Update(appVersionList);

                                            BatchSingleDetailEntity BatchSingleDetailEntity = new BatchSingleDetailEntity();
                                            BatchSingleDetailEntity.BatchSingleDetailId = Guid.NewGuid().ToString();
                                            BatchSingleDetailEntity.BatchMainId = BatchMainId; ;
                                            BatchSingleDetailEntity.ParameterModel = 1;
                                            BatchSingleDetailEntity.ParameterNo = BatchMainId;
                                            BatchSingleDetailEntity.ParameterKeyId = appWxList[i].APPMainId;
                                            BatchSingleDetailEntity.Note = "已撤回。";
                                            BatchSingleDetailEntitys.Add(BatchSingleDetailEntity);
                                        }
                                        else if (aduit.Data.status == 4)
                                        {
                                            APPVersionEntity appVersion = new APPVersionEntity();
                                            appVersion = appVersions[0];
                                            appVersion.CheckStatus = 4;
                                            // The delay reason from the API is kept alongside the
                                            // text so the customer can see why review was
                                            // postponed.
                                            appVersion.CheckResult = "审核延后," + aduit.Data.reason;
                                            appVersionList.Add(appVersion);
                                            base.BaseRepository("WSDataLink").Update(appVersionList);

                                            BatchSingleDetailEntity BatchSingleDetailEntity = new BatchSingleDetailEntity();
                                            BatchSingleDetailEntity.BatchSingleDetailId = Guid.NewGuid().ToString();
                                            BatchSingleDetailEntity.BatchMainId = BatchMainId; ;
                                            BatchSingleDetailEntity.ParameterModel = 1;
                                            BatchSingleDetailEntity.ParameterNo = BatchMainId;
                                            BatchSingleDetailEntity.ParameterKeyId = appWxList[i].APPMainId;
                                            BatchSingleDetailEntity.Note = "审核延后。";
                                            BatchSingleDetailEntitys.Add(BatchSingleDetailEntity);
                                        }
                                        // Tag and the success note are set for any errcode 0
                                        // response, including statuses outside the five handled
                                        // above.
                                        data.Tag = 1;
                                        sbNote.Append("客户名称[" + appWxList[i].CustomerName + "];获取审核状态成功;<br />");
                                    }
                                    else
                                    {
                                        // A nonzero errcode is reported with the service message
                                        // when one is present, otherwise with a generic failure
                                        // note.
                                        data.Tag = 0;
                                        if (!string.IsNullOrEmpty(aduit.Message))
                                        {
                                            sbNote.Append("客户名称[" + appWxList[i].CustomerName + "];" + aduit.Message + ";<br />");
                                        }
                                        else
                                        {
                                            sbNote.Append("客户名称[" + appWxList[i].CustomerName + "];获取审核状态失败;<br />");
                                        }
                                    }
                                }
                                else
                                {
                                    data.Tag = 0;
                                    if (!string.IsNullOrEmpty(aduit.Message))
                                    {
                                        sbNote.Append("客户名称[" + appWxList[i].CustomerName + "];" + aduit.Message + ";<br />");
                                    }
                                    else
                                    {
                                        sbNote.Append("客户名称[" + appWxList[i].CustomerName + "];获取审核状态失败;<br />");
                                    }
                                }

                            }
                            catch (Exception ex)
                            {
                                data.Tag = 0;
                                // Covers parsing and update errors for this one app; the exception
                                // text is recorded and the loop carries on.
                                sbNote.Append("客户名称[" + appWxList[i].CustomerName + "];定时修改审核状态失败," + ex.Message.ToString() + ";<br />");
                            }

                        }
                        else
                        {
                            // The authorizer token exchange failed, so this app is skipped without
                            // calling the audit API.
                            data.Tag = 0;
                            if (!string.IsNullOrEmpty(result.Message))
                            {
                                sbNote.Append("客户名称[" + appWxList[i].CustomerName + "];" + result.Message + ";<br />");
                            }
                            else
                            {
                                sbNote.Append("客户名称[" + appWxList[i].CustomerName + "];（刷新）授权令牌token失败;<br />");
                            }
                        }
                    }

                    // The batch is saved only when at least one status was recorded, so a run with
                    // only failures leaves no empty batch header.
                    if (BatchSingleDetailEntitys.Count() > 0)
                    {
                        var repository = base.BaseRepository("WSDataLink");
                        try
                        {
                            repository.BeginTrans();
                            if (BatchMainEntitys.IsNotEmptyList())
                            {
                                repository.Insert(BatchMainEntitys);
                                // Saving the header first makes it exist before the detail rows
                                // that reference its BatchMainId are inserted.
                                repository.SaveChanges();
                            }
                            repository.Insert(BatchSingleDetailEntitys);
                            repository.Commit();
                        }
                        catch (Exception)
                        {
                            // A failed save is rolled back silently; the returned Tag and notes
                            // still describe the API results.
                            repository.Rollback();
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                data.Tag = 0;
                // The exception is appended to the notes rather than set directly, because Message
                // is rebuilt from the notes below.
                sbNote.Append("服务器错误，" + ex.Message.ToString());
            }
            // Empty notes mean no version was polled, since every handled app, successful or not,
            // adds a note.
            if (string.IsNullOrEmpty(sbNote.ToString()))
            {
                data.Message = "未找到定时获取审核状态的记录。";
            }
            else
            {
                data.Message = sbNote.ToString();
            }
            return data;
        }


    }
}
