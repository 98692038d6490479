/*
 * Manages mini-program code templates for a WeChat third-party platform. It mirrors the platform's
 * template list into the local WX_Template table, soft-deletes chosen templates, commits a
 * template's code to each listed authorized mini-program, and fetches a QR code for one of them.
 * GetTemplateList and GetQRCode get the component access token themselves: they reuse the newest
 * unexpired WX_APPToken row, or else exchange the newest stored component_verify_ticket callback
 * for a fresh token. CommitTemplate takes that token from RefreshComponentToken instead. The
 * per-app calls exchange the token and the app's stored refresh token for an authorizer token, and
 * they save the new token row and refresh token before calling the platform. All database work
 * goes through the WSDataLink repository, and each result comes back as TData, with Tag 1 for
 * success and 0 for failure.
 */
using Custom.Weixin.Open;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using WeChatThirdPartyService;
using WeChatThirdPartyService.Model;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    public partial class APPMainService:RepositoryFactory
    {

        /// <summary>
        /// 小程序——刷新代码模板
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public TData<GetTemplateListResultJson> GetTemplateList(string keyValue)
        {
            // Returns the platform's template list and, on success, replaces the local template
            // table with it. Every failure comes back as Tag 0 with a message, and any unexpected
            // exception becomes a generic server error.
            TData<GetTemplateListResultJson> output = new TData<GetTemplateListResultJson>();
            try
            {
                //第三方 APPId=微信公众平台基本配置标识
               string APPId = Config.GetValue("WXAppId");
                //第三方APPSecret=微信公众平台基本配置标识
                string APPSecret = Config.GetValue("WXAppSecret");
                List<APPMainEntity> alllist = new List<APPMainEntity>();
                string token = "";
                WXService wXService = new WXService();
                // Newest token row for the third-party AppId. Ordering by CreateDate desc with top
                // 1 means a row inserted further down is the one picked up on the next call.
                List<APPTokenEntity> tlist = this.BaseRepository("WSDataLink").FindList<APPTokenEntity>("select top 1 * from WX_APPToken where AppId=@AppId order by CreateDate desc", new { AppId = APPId }).ToList();
                if (tlist.Count() > 0)
                {
                    // The cached token is reused only while Expiretime is set and still in the
                    // future. A null or past expiry falls through to fetching a new token.
                    if (tlist[0].Expiretime != null && tlist[0].Expiretime.ToDate() > DateTime.Now)
                    {
                        token = tlist[0].Token;
                    }
                    else
                    {
                        // The component access token comes from the latest component_verify_ticket
                        // callback stored in WX_CallBackComponent. If no such row exists, token
                        // stays empty and the method fails at the empty-token check below.
                        List<CallBackComponentEntity> callbacklist = this.BaseRepository("WSDataLink").FindList<CallBackComponentEntity>("select top 1 * from WX_CallBackComponent where Infotype='component_verify_ticket' order by CreateDate desc").ToList();
                        if (callbacklist.Count() > 0)
                        {
                            // The callback's raw PostBody is passed as is, together with the
                            // third-party AppId and AppSecret read from config.
                            TData<JObject> accessToken = wXService.GetComponentAccessToken(APPId, APPSecret, callbacklist[0].PostBody);
                            // The result counts as usable when Tag is 1 or Data is non-null, and
                            // the token and expiry are then read from Data.
                            if (accessToken.Tag == 1 || accessToken.Data != null)
                            {
                                APPTokenEntity tEntity = new APPTokenEntity();
                                tEntity.APPTokenId = Guid.NewGuid().ToString();
                                tEntity.CategoryId = 1;
                                tEntity.AppId = APPId.ToString();
                                tEntity.Token = accessToken.Data["Token"].ToString();
                                token = accessToken.Data["Token"].ToString();
                                // Expiry is now plus the seconds returned in Expiretime. For
                                // example, "7200" gives a row that expires two hours from now,
                                // which is what the check at the top compares against on later
                                // calls.
                                tEntity.Expiretime = DateTime.Now.AddSeconds(accessToken.Data["Expiretime"].ToString().ToInt());
                                tEntity.CreateDate = DateTime.Now;
                                // Storing the token lets later calls within its lifetime skip the
                                // ticket exchange.
                                this.BaseRepository("WSDataLink").Insert(tEntity);
                            }
                            else
                            {
                                // This message does not reach the caller: token is still empty, so
                                // the empty-token check below replaces it with the generic
                                // third-party token failure.
                                output.Tag = 0;
                                if (!string.IsNullOrEmpty(accessToken.Message))
                                {
                                    output.Message = accessToken.Message;
                                }
                                else
                                {
                                    output.Message = "获取token失败。";
                                }
                            }
                        }
                    }
                }
                else
                {
                    // No token row exists yet for this AppId, so the same ticket exchange as in
                    // the expired branch runs here.
                    List<CallBackComponentEntity> callbacklist = this.BaseRepository("WSDataLink").FindList<CallBackComponentEntity>("select top 1 * from WX_CallBackComponent where Infotype='component_verify_ticket' order by CreateDate desc").ToList();
                    if (callbacklist.Count() > 0)
                    {
                        TData<JObject> accessToken = wXService.GetComponentAccessToken(APPId, APPSecret, callbacklist[0].PostBody);
                        if (accessToken.Tag == 1 || accessToken.Data != null)
                        {
                            APPTokenEntity tEntity = new APPTokenEntity();
                            tEntity.APPTokenId = Guid.NewGuid().ToString();
                            tEntity.CategoryId = 1;
                            tEntity.AppId = APPId.ToString();
                            tEntity.Token = accessToken.Data["Token"].ToString();
                            token = accessToken.Data["Token"].ToString();
                            tEntity.Expiretime = DateTime.Now.AddSeconds(accessToken.Data["Expiretime"].ToString().ToInt());
                            tEntity.CreateDate = DateTime.Now;
                            this.BaseRepository("WSDataLink").Insert(tEntity);
                        }
                        else
                        {
                            output.Tag = 0;
                            if (!string.IsNullOrEmpty(accessToken.Message))
                            {
                                output.Message = accessToken.Message;
                            }
                            else
                            {
                                output.Message = "获取token失败。";
                            }
                        }
                    }
                }
                // Every path that left token empty ends here, including a missing callback row,
                // and the caller gets only this fixed message.
                if (string.IsNullOrEmpty(token))
                {
                    output.Tag = 0;
                    output.Message = "获取第三方token失败。";
                    return output;
                }
                // The template list request needs only the component token.
                TData<GetTemplateListResultJson> list = wXService.GetTemplateList(token);
                if (list.Tag == 1)
                {
                    // Tag 1 means the call completed, and errcode 0 is the platform's own success
                    // code. Both must hold before anything is written locally.
                    if (list.Data.errcode == 0)
                    {
                        List<TemplateEntity> tlist1 = new List<TemplateEntity>();
                        // Each remote template becomes a fresh row with DeleteMark 0 and an empty
                        // DraftId. Its category_list is stored as serialized JSON in
                        // CategoryListJson.
                        for (int i = 0; i < list.Data.template_list.Count(); i++)
                        {
                            TemplateEntity model = new TemplateEntity();
                            model.TemplateId = list.Data.template_list[i].template_id.ToString();
                            model.DraftId = "";
                            model.UserVersion = list.Data.template_list[i].user_version.ToString();
                            model.UserDesc = list.Data.template_list[i].user_desc.ToString();
                            model.TemplateType = list.Data.template_list[i].template_type;
                            model.SourceMiniprogramAppid= list.Data.template_list[i].source_miniprogram_appid.ToString();
                            model.AourceMiniprogram= list.Data.template_list[i].source_miniprogram.ToString();
                            model.CategoryListJson = (list.Data.template_list[i].category_list).ToJson().ToString();
                            model.AuditScene = list.Data.template_list[i].audit_scene;
                            model.AuditStatus = list.Data.template_list[i].audit_status;
                            model.Reason = list.Data.template_list[i].reason;
                            model.DeleteMark = 0;
                            model.CreateDate = DateTime.Now;
                            model.ModifyDate = DateTime.Now;
                            tlist1.Add(model);
                        }
                        // The delete-all and the insert run in one transaction, so the table
                        // mirrors the remote list exactly. An empty remote list empties the table,
                        // rows soft-deleted by DeleteTemplateList return with DeleteMark 0, and a
                        // failure rolls back to the previous rows.
                        IRepository db = this.BaseRepository("WSDataLink").BeginTrans();
                        try
                        {
                            db.Delete<TemplateEntity>(a => 1 == 1);
                            db.Insert(tlist1);
                            db.Commit();
                            output.Tag = 1;
                            // Data is the remote list as received, and it is returned only after
                            // the local save has committed.
                            output.Data = list.Data;
                            output.Message = "获取代码模板列表成功。";
                        }
                        catch (Exception)
                        {
                            // After a rollback the remote list is not returned; the caller gets
                            // Tag 0 and the save-failure message.
                            db.Rollback();
                            output.Tag = 0;
                            output.Message = "保存代码模板列表失败。";
                        }
                    }
                    else
                    {
                        // The platform reported an error through a non-zero errcode; the wrapper's
                        // message is preferred over the fixed text.
                        output.Tag = 0;
                        if (!string.IsNullOrEmpty(list.Message))
                        {
                            output.Message = list.Message;
                        }
                        else
                        {
                            output.Message = "获取代码模板列表失败。";
                        }
                    }
                }
                else
                {
                    output.Tag = 0;
                    if (!string.IsNullOrEmpty(list.Message))
                    {
                        output.Message = list.Message;
                    }
                    else
                    {
                        output.Message = "获取代码模板列表失败。";
                    }
                }
            }
            catch (Exception)
            {
                // Any exception, including from the token exchange or the repository calls,
                // collapses into this generic server error.
                output.Tag = 0;
                output.Message = "服务器错误。";
            }
            return output;
        }
         
        /// <summary>
        /// 小程序——删除代码模板
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public TData DeleteTemplateList(string keyValue)
        {
            // Soft-deletes the templates whose TemplateId appears in the comma-separated keyValue
            // by setting DeleteMark to 1. The rows stay in WX_Template until the next
            // GetTemplateList refresh replaces the whole table.
            TData output = new TData();
            try
            {
                // keyValue is split on commas without dropping empty entries, so "a,,b" yields
                // "a", "" and "b". A null keyValue throws and ends as a server error.
                List<string> keyList = keyValue.Split(',').ToList();
                // Ids with no matching row are ignored, and success is reported even when nothing
                // matched.
                List<TemplateEntity> modellist = this.BaseRepository("WSDataLink").FindList<TemplateEntity>(a=>keyList.Contains(a.TemplateId)).ToList();
                List<TemplateEntity> newmodellist = new List<TemplateEntity>();
                for (int i = 0; i < modellist.Count(); i++)
                {

                    TemplateEntity model = new TemplateEntity();
                    model = modellist[i];
                    // The entry is the loaded row itself. It gets DeleteMark 1 after Modify and is
                    // written back in the single batch Update below.
                    model.Modify(modellist[i].TemplateId);
                    model.DeleteMark = 1;
                    newmodellist.Add(model);
                }
                this.BaseRepository("WSDataLink").Update<TemplateEntity>(newmodellist);
                output.Tag = 1;
                output.Message = "删除成功。";
            }
            catch (Exception)
            {
                output.Tag = 0;
                output.Message = "服务器错误。";
            }
            return output;
        }

        /// <summary>
        /// 小程序——代码上传
        /// </summary>
        /// <param name="APPMainId"></param>
        /// <param name="TemplateId"></param>
        /// <returns></returns>
        public TData<CodeResultJson> CommitTemplate(string APPMainId,string TemplateId)
        {

            // Commits the chosen template's code to each listed mini-program and records the run
            // as a batch. Each app's outcome is appended to strresult as a line ending in <br />
            // and returned as Message. Tag is rewritten for each app, so it reflects the last app
            // processed, and Data keeps the last successful commit result.
            StringBuilder strresult = new StringBuilder();
            TData<CodeResultJson> output = new TData<CodeResultJson>();
            try
            {
                //第三方 APPId=微信公众平台基本配置标识
                string APPId = Config.GetValue("WXAppId");
                //第三方APPSecret=微信公众平台基本配置标识
                string APPSecret = Config.GetValue("WXAppSecret");
                List<APPMainEntity> alllist = new List<APPMainEntity>();
                string token = "";
                WXService wXService = new WXService();

                // Unlike the other methods here, this one takes the component token from
                // RefreshComponentToken, which carries it in Description when Tag is 1.
                TData<JObject> accessToken = RefreshComponentToken();
                if (accessToken.Tag == 1)
                {
                    token = accessToken.Description;
                }
                // Without a component token nothing is attempted and no batch is recorded.
                if (string.IsNullOrEmpty(token))
                {
                    output.Tag = 0;
                    output.Message = "获取第三方token失败。";
                    return output;
                }

                // Empty entries are dropped, so "id1,,id2," gives id1 and id2. APPMainId itself
                // must not be null.
                List<string> APPMainIdList = APPMainId.Split(',').Where(t => t.IsNotEmpty()).ToList();
                List<APPMainEntity> allmodellist = this.BaseRepository("WSDataLink").FindList<APPMainEntity>(t => APPMainIdList.Contains(t.APPMainId)).ToList();
                // Only one template row is used, and its UserVersion and UserDesc are sent with
                // every commit.
                List<TemplateEntity> modellist = this.BaseRepository("WSDataLink").FindList<TemplateEntity>("select top 1 * from WX_Template where TemplateId=@TemplateId", new { TemplateId = TemplateId }).ToList();
                // If no app or no template matched, the loop and the batch save are skipped, and
                // the message falls back to the not-found text at the end.
                if (allmodellist.Count() > 0 && modellist.Count() > 0)
                {

                    List<BatchMainEntity> batchlist = new List<BatchMainEntity>();
                    List<BatchSingleDetailEntity> singlelist = new List<BatchSingleDetailEntity>();
                    List<BatchMultiDetailEntity> multilist = new List<BatchMultiDetailEntity>();
                    // One batch header is created per call and saved even when no app succeeds.
                    // Each successful app adds a detail row that points at it through batchid.
                    string batchid = Guid.NewGuid().ToString();
                    {
                        BatchMainEntity bEntity = new BatchMainEntity();
                        bEntity.Create();
                        bEntity.BatchMainId = batchid;
                        bEntity.BatchNo = Str.GetNew15();
                        bEntity.BatchTitle ="上传小程序模板";
                        bEntity.CategoryId = 1;
                        bEntity.BusinessCategoryId = "上传小程序模板";
                        bEntity.OperationCategoryId = "上传";
                        batchlist.Add(bEntity);
                    }
                    for (int j = 0; j < allmodellist.Count(); j++)
                    {

                        // Skips the app when its version row already targets this exact template
                        // and user version, or when its CheckStatus is any non-null value other
                        // than 2 or 3. Under SQL comparison rules a NULL CheckStatus fails both !=
                        // tests. So a row reset by an earlier commit, which has CheckStatus null,
                        // is skipped only through the first clause, meaning a repeat of the same
                        // template and version.
                        List<APPVersionEntity> vlist = this.BaseRepository("WSDataLink").FindList<APPVersionEntity>("select top 1 * from WX_APPVersion where APPMainId=@APPMainId and ((CheckTemplateId=@TemplateId and CheckUserVersion=@UserVersion) or (CheckStatus!=3 AND CheckStatus!=2)) ", new { APPMainId = allmodellist[j].APPMainId, TemplateId = modellist[0].TemplateId, UserVersion = modellist[0].UserVersion }).ToList();
                        if (vlist.Count() > 0)
                        {
                            output.Tag = 0;
                            // The Tag 0 set here is overwritten by any later app, so Tag alone
                            // does not show that some apps were skipped.
                            strresult.Append("客户名称[" + allmodellist[j].CustomerName + "];模板上传已上传，无需重新上传;<br />");
                            continue;
                        }

                        // Only apps with InitMark 3 proceed; any other app is reported and
                        // skipped.
                        if (allmodellist[j].InitMark!=3)
                        {
                            output.Tag = 0;
                            strresult.Append("客户名称[" + allmodellist[j].CustomerName + "];未初始化完成;<br />");
                            continue;
                        }
                        // ParameterA is sent as the commit's ext json, so an app without it is
                        // reported and skipped.
                        if (string.IsNullOrEmpty(allmodellist[j].ParameterA))
                        {
                            output.Tag = 0;
                            strresult.Append("客户名称[" + allmodellist[j].CustomerName + "];请设置ext_json参数;<br />");
                            continue;
                        }

                        // The authorizer token is refreshed once per app, using the component
                        // token, the third-party AppId, the app's AppId and its stored refresh
                        // token.
                        TData<RefreshAuthorizerTokenResult> TokenData = wXService.ApiAuthorizerToken(token, APPId, allmodellist[j].AppId, allmodellist[j].Refreshtoken);
                        if (TokenData.Tag == 1)
                        {
                            //刷新后的token，refreshtoken
                            string newtoken = TokenData.Data.authorizer_access_token.ToString();
                            string newrefreshtoken = TokenData.Data.authorizer_refresh_token.ToString();
                            TokenData.Data.expires_in.ToString();
                            // The new access token is saved as a WX_APPToken row, and the returned
                            // refresh token replaces the stored one, so the next refresh starts
                            // from the newest refresh token.
                            if (!string.IsNullOrEmpty(TokenData.Data.authorizer_access_token))
                            {
                                APPTokenEntity tEntity = new APPTokenEntity();
                                tEntity.APPTokenId = Guid.NewGuid().ToString();
                                tEntity.CategoryId = 1;
                                tEntity.AppId = allmodellist[j].AppId;
                                tEntity.Token = TokenData.Data.authorizer_access_token.ToString();
                                tEntity.Expiretime = DateTime.Now.AddSeconds(TokenData.Data.expires_in.ToString().ToInt());
                                tEntity.CreateDate = DateTime.Now;
                                this.BaseRepository("WSDataLink").Insert(tEntity);
                                this.BaseRepository("WSDataLink").ExecuteBySql("update WX_APPMain set Refreshtoken=@Refreshtoken where APPMainId=@APPMainId", new { Refreshtoken = newrefreshtoken, APPMainId = allmodellist[j].APPMainId });
                            }

                            List<APPVersionEntity> newlist = new List<APPVersionEntity>();
                            List<APPVersionEntity> list = new List<APPVersionEntity>();
                            // TemplateId is converted to an int for the request, while the version
                            // and description come from the local template row.
                            TData<CodeResultJson> data = wXService.Commit(newtoken, TemplateId.ToInt(), allmodellist[j].ParameterA, modellist[0].UserVersion, modellist[0].UserDesc);
                            if (data.Tag == 1)
                            {
                                if (data.Data.errcode == 0)
                                {
                                    // Only this one version row per app is read here. The first
                                    // successful commit inserts it and later commits update it.
                                    List<APPVersionEntity> newvlist = this.BaseRepository("WSDataLink").FindList<APPVersionEntity>("select top 1 * from WX_APPVersion where APPMainId=@APPMainId ", new { APPMainId = allmodellist[j].APPMainId }).ToList();

                                    if (newvlist.Count() <= 0)
                                    {
                                        // A new row starts with an empty current template and
                                        // version, TestMark 1, and the commit result serialized
                                        // into TestResult. Its check fields point at this template
                                        // and version, with CheckStatus null.
                                        this.BaseRepository("WSDataLink").ExecuteBySql("insert into WX_APPVersion(APPVersionId, APPMainId, CategoryId, AppId, NowTemplateId, NowUserVersion,  TestMark, TestResult, TestExtJson, CheckStatus, CheckResult, CheckTemplateId, CheckUserVersion, DeleteMark, CreateDate ) values(@APPVersionId, @APPMainId, @CategoryId, @AppId, '', '', 1, @TestResult, @TestExtJson, null, null, @CheckTemplateId, @CheckUserVersion, 0, getdate())", new { APPVersionId = Guid.NewGuid().ToString(), APPMainId = allmodellist[j].APPMainId, CategoryId = allmodellist[j].CategoryId.ToString(), AppId = allmodellist[j].AppId, TestResult = data.Data.ToJson(), TestExtJson = allmodellist[j].ParameterA, CheckTemplateId = modellist[0].TemplateId, CheckUserVersion = modellist[0].UserVersion });
                                    }
                                    else
                                    {
                                        // A re-commit clears CheckStatus and CheckResult. That
                                        // leaves the row matched by the skip query above only
                                        // through the same template and version.
                                        this.BaseRepository("WSDataLink").ExecuteBySql("update WX_APPVersion set TestMark='1',AppId=@AppId,TestResult=@TestResult,CheckStatus=null,CheckResult=null,TestExtJson=@TestExtJson,CheckTemplateId=@CheckTemplateId,CheckUserVersion=@CheckUserVersion where  APPVersionId=@APPVersionId", new { AppId = allmodellist[j].AppId, TestResult = (data.Data).ToJson(), TestExtJson = allmodellist[j].ParameterA, CheckTemplateId = modellist[0].TemplateId, CheckUserVersion = modellist[0].UserVersion, APPVersionId = newvlist[0].APPVersionId });
                                    }
                                    output.Tag = 1;
                                    output.Data = data.Data;
                                    strresult.Append("客户名称[" + allmodellist[j].CustomerName + "];上传小程序代码成功，" + data.Data.errmsg + ";<br />");


                                    // Detail row linking this app to the batch; batchid serves as
                                    // both BatchMainId and ParameterNo.
                                    BatchSingleDetailEntity sEntity = new BatchSingleDetailEntity();
                                    sEntity.BatchSingleDetailId = Guid.NewGuid().ToString();
                                    sEntity.BatchMainId = batchid;
                                    sEntity.ParameterModel = 1;
                                    sEntity.ParameterKeyId = allmodellist[j].APPMainId;
                                    sEntity.ParameterNo = batchid;
                                    sEntity.Note = "上传小程序模板。";
                                    singlelist.Add(sEntity);
                                }
                                else
                                {
                                    // errcode is non-zero; the wrapper's message, if any, is added
                                    // to this app's line.
                                    output.Tag = 0;
                                    if (!string.IsNullOrEmpty(data.Message))
                                    {
                                        strresult.Append("客户名称[" + allmodellist[j].CustomerName + "];上传小程序代码失败，" + data.Message + ";<br />");
                                    }
                                    else
                                    {
                                        strresult.Append("客户名称[" + allmodellist[j].CustomerName + "];上传小程序代码失败;<br />");
                                    }
                                }
                            }
                            else
                            {
                                output.Tag = 0;
                                if (!string.IsNullOrEmpty(data.Message))
                                {
                                    strresult.Append("客户名称[" + allmodellist[j].CustomerName + "];上传小程序代码失败，" + data.Message + ";<br />");
                                }
                                else
                                {
                                    strresult.Append("客户名称[" + allmodellist[j].CustomerName + "];上传小程序代码失败;<br />");
                                }
                            }
                        }
                        else
                        {
                            // A failed token refresh skips the commit for this app and leaves its
                            // stored refresh token unchanged.
                            output.Tag = 0;
                            if (!string.IsNullOrEmpty(TokenData.Message))
                            {
                                strresult.Append("客户名称[" + allmodellist[j].CustomerName + "];刷新授权令牌失败，" + TokenData.Message + ";<br />");
                            }
                            else
                            {
                                strresult.Append("客户名称[" + allmodellist[j].CustomerName + "];刷新授权令牌失败;<br />");
                            }
                        }
                    }
                    // The batch header is inserted and flushed with SaveChanges before the detail
                    // rows, all inside one transaction. A failure rolls back both and is not
                    // reported in the output.
                    IRepository db = this.BaseRepository("WSDataLink");
                    try
                    {
                        db.BeginTrans();
                        db.Insert(batchlist);
                        db.SaveChanges();
                        db.Insert(singlelist);
                        db.Commit();
                    }
                    catch (Exception)
                    {
                        db.Rollback();
                    }
                }
            }
            catch (Exception)
            {
                // An exception adds a server-error line but keeps the lines already collected for
                // earlier apps.
                output.Tag = 0;
                strresult.Append("服务器错误;<br />");
            }
            // An empty result means no matching app and template pair was found.
            if (string.IsNullOrEmpty(strresult.ToString()))
            {
                output.Message = "未找到上传代码。";
            }
            else
            {
                output.Message = strresult.ToString();
            }
            return output;
        }


        /// <summary>
        /// 小程序——防小黑屋二维码
        /// </summary>
        /// <param name="APPMainId"></param>
        /// <returns></returns>
        public TData<Stream> GetQRCode(string APPMainId)
        {

            // Obtains a QR code stream for one mini-program. It gets the component token the same
            // way GetTemplateList does, refreshes that app's authorizer token, and passes the new
            // token to WXService.GetQRCode.
            StringBuilder strresult = new StringBuilder();
            TData<Stream> output = new TData<Stream>();
            try
            {
                //第三方 APPId=微信公众平台基本配置标识
                string APPId = Config.GetValue("WXAppId");
                //第三方APPSecret=微信公众平台基本配置标识
                string APPSecret = Config.GetValue("WXAppSecret");
                List<APPMainEntity> alllist = new List<APPMainEntity>();
                string token = "";
                WXService wXService = new WXService();
                // Same cache-or-exchange token steps as in GetTemplateList: reuse the newest
                // unexpired row, otherwise exchange the latest component_verify_ticket callback
                // and store the result.
                List<APPTokenEntity> tlist = this.BaseRepository("WSDataLink").FindList<APPTokenEntity>("select top 1 * from WX_APPToken where AppId=@AppId order by CreateDate desc", new { AppId = APPId }).ToList();
                if (tlist.Count() > 0)
                {
                    if (tlist[0].Expiretime != null && tlist[0].Expiretime.ToDate() > DateTime.Now)
                    {
                        token = tlist[0].Token;
                    }
                    else
                    {
                        List<CallBackComponentEntity> callbacklist = this.BaseRepository("WSDataLink").FindList<CallBackComponentEntity>("select top 1 * from WX_CallBackComponent where Infotype='component_verify_ticket' order by CreateDate desc").ToList();
                        if (callbacklist.Count() > 0)
                        {
                            TData<JObject> accessToken = wXService.GetComponentAccessToken(APPId, APPSecret, callbacklist[0].PostBody);
                            if (accessToken.Tag == 1 || accessToken.Data != null)
                            {
                                APPTokenEntity tEntity = new APPTokenEntity();
                                tEntity.APPTokenId = Guid.NewGuid().ToString();
                                tEntity.CategoryId = 1;
                                tEntity.AppId = APPId.ToString();
                                tEntity.Token = accessToken.Data["Token"].ToString();
                                token = accessToken.Data["Token"].ToString();
                                // Expiry is now plus the returned seconds, the same as in the rows
                                // written by GetTemplateList, so either method can reuse the
                                // other's token.
                                tEntity.Expiretime = DateTime.Now.AddSeconds(accessToken.Data["Expiretime"].ToString().ToInt());
                                tEntity.CreateDate = DateTime.Now;
                                this.BaseRepository("WSDataLink").Insert(tEntity);
                            }
                            else
                            {
                                output.Tag = 0;
                                if (!string.IsNullOrEmpty(accessToken.Message))
                                {
                                    output.Message = accessToken.Message;
                                }
                                else
                                {
                                    output.Message = "获取token失败。";
                                }
                            }
                        }
                    }
                }
                else
                {
                    List<CallBackComponentEntity> callbacklist = this.BaseRepository("WSDataLink").FindList<CallBackComponentEntity>("select top 1 * from WX_CallBackComponent where Infotype='component_verify_ticket' order by CreateDate desc").ToList();
                    if (callbacklist.Count() > 0)
                    {
                        TData<JObject> accessToken = wXService.GetComponentAccessToken(APPId, APPSecret, callbacklist[0].PostBody);
                        if (accessToken.Tag == 1 || accessToken.Data != null)
                        {
                            APPTokenEntity tEntity = new APPTokenEntity();
                            tEntity.APPTokenId = Guid.NewGuid().ToString();
                            tEntity.CategoryId = 1;
                            tEntity.AppId = APPId.ToString();
                            tEntity.Token = accessToken.Data["Token"].ToString();
                            token = accessToken.Data["Token"].ToString();
                            tEntity.Expiretime = DateTime.Now.AddSeconds(accessToken.Data["Expiretime"].ToString().ToInt());
                            tEntity.CreateDate = DateTime.Now;
                            this.BaseRepository("WSDataLink").Insert(tEntity);
                        }
                        else
                        {
                            output.Tag = 0;
                            if (!string.IsNullOrEmpty(accessToken.Message))
                            {
                                output.Message = accessToken.Message;
                            }
                            else
                            {
                                output.Message = "获取token失败。";
                            }
                        }
                    }
                }
                // A missing callback row or a failed exchange both end here with the fixed
                // third-party token message.
                if (string.IsNullOrEmpty(token))
                {
                    output.Tag = 0;
                    output.Message = "获取第三方token失败。";
                    return output;
                }

                // top 1 by APPMainId means the loop below runs at most once. An unknown id returns
                // output as it was first created, with no Tag or Message set here.
                List<APPMainEntity> allmodellist = this.BaseRepository("WSDataLink").FindList<APPMainEntity>("select top 1 * from WX_APPMain where APPMainId=@APPMainId", new { APPMainId = APPMainId }).ToList();
                if (allmodellist.Count() > 0)
                {
                    for (int j = 0; j < allmodellist.Count(); j++)
                    {
                        // The authorizer token is refreshed from the component token and the app's
                        // stored refresh token before the QR code request.
                        TData<RefreshAuthorizerTokenResult> TokenData = wXService.ApiAuthorizerToken(token, APPId, allmodellist[j].AppId, allmodellist[j].Refreshtoken);
                        if (TokenData.Tag == 1)
                        {
                            //刷新后的token，refreshtoken
                            string newtoken = TokenData.Data.authorizer_access_token.ToString();
                            string newrefreshtoken = TokenData.Data.authorizer_refresh_token.ToString();
                            string expires_in= TokenData.Data.expires_in.ToString();
                            if (!string.IsNullOrEmpty(TokenData.Data.authorizer_access_token))
                            {
                                APPTokenEntity tEntity = new APPTokenEntity();
                                tEntity.APPTokenId = Guid.NewGuid().ToString();
                                tEntity.CategoryId = 1;
                                tEntity.AppId = allmodellist[j].AppId;
                                tEntity.Token = TokenData.Data.authorizer_access_token.ToString();
                                tEntity.Expiretime = DateTime.Now.AddSeconds((TokenData.Data.expires_in).ToString().ToInt());
                                tEntity.CreateDate = DateTime.Now;
                                this.BaseRepository("WSDataLink").Insert(tEntity);
                                // Saving the new refresh token means the next refresh, by any
                                // method here, starts from the newest value.
                                this.BaseRepository("WSDataLink").ExecuteBySql("update WX_APPMain set Refreshtoken=@Refreshtoken where APPMainId=@APPMainId", new { Refreshtoken = newrefreshtoken, APPMainId = allmodellist[j].APPMainId });
                            }

                            // GetQRCode receives the new authorizer token and a null stream, and
                            // the stream it returns becomes Data.
                            Stream data = null;
                            output.Tag = 1;
                            output.Data = wXService.GetQRCode(newtoken, data);
                            output.Message = "为授权的小程序帐号上传小程序代码成功。";
                        }
                        else
                        {
                            // On a refresh failure, Tag 0 is returned with the wrapper's message
                            // appended to a fixed prefix, and no QR code.
                            output.Tag = 0;
                            output.Message = "（刷新）授权令牌token失败，" + TokenData.Message;
                        }
                    }

                }
            }
            catch (Exception)
            {
                output.Tag = 0;
                output.Message = "服务器错误。";
            }
            return output;
        }
    }
}
