/*
 * Handles the WeChat third-party platform authorization flow for the managed apps stored in the
 * WSDataLink database. GetAuthorizationHrefInfo uses the newest stored component_verify_ticket to
 * get a component access token, then a pre-auth code, and returns the authorization link that the
 * app owner opens. AuthorizationCallback receives the resulting auth_code, exchanges it for the
 * authorizer's tokens and profile, and writes them onto the WX_APPMain row. RefreshAuthorizerToken
 * later keeps each app's access token current from its stored refresh token. Every token obtained
 * is appended to WX_APPToken with an absolute expiry, and each method reports its outcome through
 * TData.Tag (1 or 0) and Message.
 */
using Obmevex.Application.Organization;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using WeChatThirdPartyService;
using WeChatThirdPartyService.Model;
namespace Obmevex.Application.TwoDevelopment.JBH_WeChatManager
{
    public partial class APPMainService : RepositoryFactory
    {
        /// <summary>
        /// 刷新重新授权令牌
        /// </summary>
        public TData RefreshAuthorizerToken(APPMainEntity mainEntity, string componentAccessToken = "")
        {
            // The caller gets Tag 1 with the authorizer access token in Description, or Tag 0 with
            // a reason in Message; every path, including exceptions, returns this object and none
            // throws.
            TData tData = new TData();
            try
            {
                WXService xXService = new WXService();
                // When the caller passes no component token, one is fetched through
                // RefreshComponentToken, whose token comes back in Description only when its Tag
                // is 1.
                if (componentAccessToken.IsEmpty())
                {
                    TData<JObject> obj = RefreshComponentToken();
                    if (obj.Tag == 1)
                    {
                        componentAccessToken = obj.Description;
                    }
                }
                // Checked again after the refresh attempt, so a failed or empty component token
                // stops the method before any call that needs it.
                if (componentAccessToken.IsEmpty())
                {
                    tData.Tag = 0;
                    tData.Message = "获取第三方token失败。";
                    return tData;
                }
                // The platform's own app id from configuration; it is passed to ApiAuthorizerToken
                // as the component app id, while mainEntity.AppId identifies the authorized app.
                string value = Config.GetValue("WXAppId");
                Config.GetValue("WXAppSecret");
                // Only the newest token row for this app is read, by CreateDate descending; older
                // rows stay in the table but are never consulted.
                List<APPTokenEntity> list = this.BaseRepository("WSDataLink").FindList<APPTokenEntity>("select top 1 * from WX_APPToken(nolock) where AppId=@AppId order by CreateDate desc", new { AppId = mainEntity.AppId }).ToList();
                if (list.IsNotEmptyList())
                {
                    APPTokenEntity aPPTokenEntity = list[0];
                    if (aPPTokenEntity.Expiretime.HasValue)
                    {
                        // A cached token is reused only while more than ten minutes remain; e.g.
                        // at 10:00 a row expiring at 10:09 is refreshed, one expiring at 10:15 is
                        // returned as is.
                        if (aPPTokenEntity.Expiretime.ToDate() > DateTime.Now.AddMinutes(10.0))
                        {
                            componentAccessToken = aPPTokenEntity.Token;
                            tData.Description = aPPTokenEntity.Token;
                            tData.Tag = 1;
                            return tData;
                        }
                    }
                    // The stored refresh token of mainEntity is exchanged for a new access token
                    // and a new refresh token.
                    TData<RefreshAuthorizerTokenResult> obj2 = xXService.ApiAuthorizerToken(componentAccessToken, value, mainEntity.AppId, mainEntity.Refreshtoken);
                    if (obj2.Tag == 1)
                    {
                        string value3 = obj2.Data.authorizer_access_token.ToString();
                        string value4 = obj2.Data.authorizer_refresh_token.ToString();
                        string value5 = obj2.Data.expires_in.ToString();
                        // The new token is stored only when both the access token and expires_in
                        // are non-empty, but the method still returns Tag 1 with whatever access
                        // token came back.
                        if (value3.IsNotEmpty() && value5.IsNotEmpty())
                        {
                            // Expiry is made absolute from the response's relative seconds:
                            // expires_in "7200" at 10:00 gives an Expiretime of 12:00, which the
                            // ten-minute check above compares against.
                            this.BaseRepository("WSDataLink").Insert(new APPTokenEntity
                            {
                                APPTokenId = Guid.NewGuid().ToString(),
                                CategoryId = 1,
                                AppId = mainEntity.AppId,
                                Token = value3,
                                Expiretime = DateTime.Now.AddSeconds(value5.ToInt()),
                                CreateDate = DateTime.Now
                            });
                            // The returned refresh token replaces the stored one in WX_APPMain so
                            // the next refresh uses it; the mainEntity object passed in keeps its
                            // old Refreshtoken value.
                            this.BaseRepository("WSDataLink").ExecuteBySql("update WX_APPMain set Refreshtoken=@Refreshtoken where APPMainId=@APPMainId", new { Refreshtoken = value4, APPMainId = mainEntity.APPMainId });
                        }
                        tData.Description = value3;
                        tData.Tag = 1;
                        return tData;
                    }
                    tData.Tag = 0;
                    // The failure text names the customer and ends with an HTML line break, and
                    // carries the service's own message when one was returned.
                    tData.Message = "客户名称[" + mainEntity.CustomerName + "];刷新授权令牌失败，" + obj2?.Message + "<br />";
                    return tData;
                }
                // With no cached row at all the refresh runs directly, with the same storing and
                // result handling as the branch above.
                TData<RefreshAuthorizerTokenResult> obj3 = xXService.ApiAuthorizerToken(componentAccessToken, value, mainEntity.AppId, mainEntity.Refreshtoken);
                if (obj3.Tag == 1)
                {
                    string value6 = obj3.Data.authorizer_access_token.ToString();
                    string value7 = obj3.Data.authorizer_refresh_token.ToString();
                    string value8 = obj3.Data.expires_in.ToString();
                    if (value6.IsNotEmpty() && value8.IsNotEmpty())
                    {
                        this.BaseRepository("WSDataLink").Insert(new APPTokenEntity
                        {
                            APPTokenId = Guid.NewGuid().ToString(),
                            CategoryId = 1,
                            AppId = mainEntity.AppId,
                            Token = value6,
                            Expiretime = DateTime.Now.AddSeconds(value8.ToInt()),
                            CreateDate = DateTime.Now
                        });
                        this.BaseRepository("WSDataLink").ExecuteBySql("update WX_APPMain set Refreshtoken=@Refreshtoken where APPMainId=@APPMainId", new { Refreshtoken = value7, APPMainId = mainEntity.APPMainId });
                    }
                    tData.Description = value6;
                    tData.Tag = 1;
                    return tData;
                }
                tData.Tag = 0;
                tData.Message = "客户名称[" + mainEntity.CustomerName + "];刷新授权令牌失败，" + obj3?.Message + "<br />";
                return tData;
            }
            catch (Exception ex)
            {
                // Any exception, from the database or the service call, becomes Tag 0 with the
                // exception message appended.
                tData.Tag = 0;
                tData.Message = "服务器错误，" + ex.Message.ToString();
                return tData;
            }
        }
        /// <summary>
        /// Builds the authorization link for the WX_APPMain row whose APPMainId is keyValue and
        /// marks that row as link-issued; the result's Data holds the link under "href".
        /// </summary>
        public TData<JObject> GetAuthorizationHrefInfo(string keyValue)
        {
            TData<JObject> tData = new TData<JObject>();
            try
            {
                List<BatchMainEntity> list = new List<BatchMainEntity>();
                List<BatchSingleDetailEntity> list2 = new List<BatchSingleDetailEntity>();
                List<APPMainEntity> list4 = new List<APPMainEntity>();
                // May be empty; it is only indexed after a pre-auth code is obtained, where an
                // empty list throws and the outer catch reports a server error.
                List<APPMainEntity> list5 = this.BaseRepository("WSDataLink").FindList<APPMainEntity>("select top 1 * from WX_APPMain where APPMainId=@APPMainId", new { APPMainId = keyValue }).ToList();
                string value = Config.GetValue("WXAppId");
                string value2 = Config.GetValue("WXAppSecret");
                // Configured callback address, placed as redirect_uri in the link so the
                // authorization result returns to the handler behind AuthorizationCallback.
                string value3 = Config.GetValue("WXAuthorizationCallback");
                string value4 = "";
                string text = "";
                // The newest component_verify_ticket callback is needed to get a component token;
                // if none is stored the method returns with Tag and Message left as TData sets
                // them.
                List<CallBackComponentEntity> list6 = this.BaseRepository("WSDataLink").FindList<CallBackComponentEntity>("select top 1 * from WX_CallBackComponent where Infotype='component_verify_ticket' order by CreateDate desc").ToList();
                if (list6.Count() > 0)
                {
                    WXService xXService = new WXService();
                    // The raw PostBody of that callback is passed as the ticket source together
                    // with the configured app id and secret.
                    TData<JObject> obj = xXService.GetComponentAccessToken(value, value2, list6[0].PostBody);
                    // Either a Tag of 1 or a non-null Data is enough to continue, after which Data
                    // is read for "Token" and "Expiretime".
                    if (obj.Tag == 1 || obj.Data != null)
                    {
                        APPTokenEntity aPPTokenEntity = new APPTokenEntity();
                        aPPTokenEntity.APPTokenId = Guid.NewGuid().ToString();
                        aPPTokenEntity.CategoryId = 1;
                        aPPTokenEntity.AppId = value.ToString();
                        aPPTokenEntity.Token = obj.Data["Token"].ToString();
                        value4 = obj.Data["Token"].ToString();
                        // Expiretime in Data is relative seconds; e.g. "7200" read at 09:00 stores
                        // an expiry of 11:00.
                        aPPTokenEntity.Expiretime = DateTime.Now.AddSeconds(obj.Data["Expiretime"].ToString().ToInt());
                        aPPTokenEntity.CreateDate = DateTime.Now;
                        // This token row is written at once through its own repository call,
                        // outside the transaction at the end, so a later rollback does not remove
                        // it.
                        this.BaseRepository("WSDataLink").Insert(aPPTokenEntity);
                        string text2 = Guid.NewGuid().ToString();
                        // The batch header is queued whether or not the pre-auth code succeeds, so
                        // a failed attempt still leaves a header with no detail rows.
                        BatchMainEntity batchMainEntity = new BatchMainEntity();
                        batchMainEntity.Create();
                        batchMainEntity.BatchMainId = text2;
                        batchMainEntity.BatchNo = Str.GetNew15();
                        batchMainEntity.BatchTitle = "生成授权";
                        batchMainEntity.CategoryId = 1;
                        batchMainEntity.BusinessCategoryId = "生成授权";
                        batchMainEntity.OperationCategoryId = "获取";
                        list.Add(batchMainEntity);
                        // The pre-auth code is requested with the component token just obtained,
                        // not one read from WX_APPToken.
                        TData<JObject> preAuthCode = xXService.GetPreAuthCode(value, value4);
                        if (preAuthCode.Tag == 1 || preAuthCode.Data != null)
                        {
                            text = preAuthCode.Data["pre_auth_code"].ToString();
                            tData.Tag = 1;
                            // The pre-auth code and callback address are concatenated into the
                            // link as they are, with no encoding step.
                            tData.Data = new JObject
                            {
                                ["href"] = "https://open.weixin.qq.com/wxaopen/safe/bindcomponent?action=bindcomponent&no_scan=1&component_appid=YOUR_COMPONENT_APPID&pre_auth_code=" + text + "&auth_type=2&biz_appid=&redirect_uri=" + value3
                            };
                            tData.Message = "获取授权链接成功。";
                            APPMainEntity aPPMainEntity = new APPMainEntity();
                            aPPMainEntity = list5[0];
                            // AuthStatus 1 marks that a link was issued; AuthorizationCallback
                            // later sets 2 on success or 0 on failure.
                            aPPMainEntity.AuthStatus = 1;
                            list4.Add(aPPMainEntity);
                            this.BaseRepository("WSDataLink").Update(list4);
                            // The detail row ties this batch to the WX_APPMain row; its
                            // ParameterNo repeats the batch id.
                            list2.Add(new BatchSingleDetailEntity
                            {
                                BatchSingleDetailId = Guid.NewGuid().ToString(),
                                BatchMainId = text2,
                                ParameterModel = 1,
                                ParameterKeyId = list5[0].APPMainId,
                                ParameterNo = text2,
                                Note = "获取授权连接。"
                            });
                        }
                        else
                        {
                            tData.Tag = 0;
                            tData.Message = (string.IsNullOrEmpty(preAuthCode.Message) ? "获取预授权码失败。" : preAuthCode.Message);
                        }
                        // Batch headers are inserted and saved before the detail rows in one
                        // transaction, so neither set is kept without the other.
                        IRepository repository = this.BaseRepository("WSDataLink");
                        try
                        {
                            repository.BeginTrans();
                            repository.Insert(list);
                            repository.SaveChanges();
                            repository.Insert(list2);
                            repository.Commit();
                            return tData;
                        }
                        catch (Exception)
                        {
                            // A failure writing the batch log only rolls back that log; the link
                            // and status already in tData are still returned.
                            repository.Rollback();
                            return tData;
                        }
                    }
                    // Reached when the component token call yields neither Tag 1 nor Data; the
                    // service's message is used when it has one.
                    tData.Tag = 0;
                    tData.Message = (string.IsNullOrEmpty(obj.Message) ? "获取token失败。" : obj.Message);
                }
                return tData;
            }
            catch (Exception)
            {
                tData.Tag = 0;
                tData.Message = "服务器错误。";
                return tData;
            }
        }
        /// <summary>
        /// Handles the return from the authorization link: exchanges auth_code for the authorizer's
        /// tokens and profile, updates the matching WX_APPMain row and logs a batch; expires_in is
        /// only recorded, not used for any expiry.
        /// </summary>
        public TData AuthorizationCallback(string auth_code, string expires_in)
        {
            TData tData = new TData();
            try
            {
                List<BatchMainEntity> list = new List<BatchMainEntity>();
                List<BatchSingleDetailEntity> list2 = new List<BatchSingleDetailEntity>();
                string newGuid = Guid.NewGuid().ToString();
                // The batch header is built up front and is written at the end on every path that
                // reaches the transaction, whatever the outcome.
                list.Add(new BatchMainEntity
                {
                    CreateDate = DateTime.Now,
                    CreateUserId = "微信回调",
                    BatchMainId = newGuid,
                    BatchNo = Str.GetNew15(),
                    BatchTitle = "授权回调",
                    CategoryId = 1,
                    BusinessCategoryId = "授权回调",
                    OperationCategoryId = "回调"
                });
                string value = Config.GetValue("WXAppId");
                string value2 = Config.GetValue("WXAppSecret");
                List<APPMainEntity> list4 = new List<APPMainEntity>();
                string text = "";
                WXService xXService = new WXService();
                // Looks up the component token stored under the platform's own app id, the same
                // rows GetAuthorizationHrefInfo writes.
                List<APPTokenEntity> list5 = this.BaseRepository("WSDataLink").FindList<APPTokenEntity>("select top 1 * from WX_APPToken where AppId=@AppId order by CreateDate desc", new { AppId = value }).ToList();
                if (list5.Count() > 0)
                {
                    // Reused while its expiry is in the future at all, with no ten-minute margin
                    // like the one RefreshAuthorizerToken applies.
                    if (list5[0].Expiretime.HasValue && list5[0].Expiretime.ToDate() > DateTime.Now)
                    {
                        text = list5[0].Token;
                    }
                    else
                    {
                        // An expired or expiry-less token is replaced from the newest verify
                        // ticket, as in GetAuthorizationHrefInfo, and the new one is stored.
                        List<CallBackComponentEntity> list6 = this.BaseRepository("WSDataLink").FindList<CallBackComponentEntity>("select top 1 * from WX_CallBackComponent where Infotype='component_verify_ticket' order by CreateDate desc").ToList();
                        if (list6.Count() > 0)
                        {
                            TData<JObject> obj = xXService.GetComponentAccessToken(value, value2, list6[0].PostBody);
                            if (obj.Tag == 1 || obj.Data != null)
                            {
                                APPTokenEntity aPPTokenEntity = new APPTokenEntity();
                                aPPTokenEntity.APPTokenId = Guid.NewGuid().ToString();
                                aPPTokenEntity.CategoryId = 1;
                                aPPTokenEntity.AppId = value.ToString();
                                aPPTokenEntity.Token = obj.Data["Token"].ToString();
                                text = obj.Data["Token"].ToString();
                                aPPTokenEntity.Expiretime = DateTime.Now.AddSeconds(obj.Data["Expiretime"].ToString().ToInt());
                                aPPTokenEntity.CreateDate = DateTime.Now;
                                this.BaseRepository("WSDataLink").Insert(aPPTokenEntity);
                            }
                            else
                            {
                                // Since text stays empty here, this message is replaced by the
                                // generic one at the empty-token check below.
                                tData.Tag = 0;
                                tData.Message = (string.IsNullOrEmpty(obj.Message) ? "获取token失败。" : obj.Message);
                            }
                        }
                    }
                }
                else
                {
                    // No stored token row at all: the same ticket-based fetch is used; with no
                    // ticket either, text stays empty.
                    List<CallBackComponentEntity> list7 = this.BaseRepository("WSDataLink").FindList<CallBackComponentEntity>("select top 1 * from WX_CallBackComponent where Infotype='component_verify_ticket' order by CreateDate desc").ToList();
                    if (list7.Count() > 0)
                    {
                        TData<JObject> obj2 = xXService.GetComponentAccessToken(value, value2, list7[0].PostBody);
                        if (obj2.Tag == 1 || obj2.Data != null)
                        {
                            APPTokenEntity aPPTokenEntity3 = new APPTokenEntity();
                            aPPTokenEntity3.APPTokenId = Guid.NewGuid().ToString();
                            aPPTokenEntity3.CategoryId = 1;
                            aPPTokenEntity3.AppId = value.ToString();
                            aPPTokenEntity3.Token = obj2.Data["Token"].ToString();
                            text = obj2.Data["Token"].ToString();
                            aPPTokenEntity3.Expiretime = DateTime.Now.AddSeconds(obj2.Data["Expiretime"].ToString().ToInt());
                            aPPTokenEntity3.CreateDate = DateTime.Now;
                            this.BaseRepository("WSDataLink").Insert(aPPTokenEntity3);
                        }
                        else
                        {
                            tData.Tag = 0;
                            tData.Message = (string.IsNullOrEmpty(obj2.Message) ? "获取token失败。" : obj2.Message);
                        }
                    }
                }
                // Every way of failing to get a component token ends here, before auth_code is
                // used and before any batch log is written.
                if (text.IsEmpty())
                {
                    tData.Tag = 0;
                    tData.Message = "获取第三方token失败。";
                    return tData;
                }
                // Exchanges the one-time auth_code for the authorization info: authorizer app id,
                // access and refresh tokens, expiry and granted function scopes.
                TData<PublicWechatAuthorizerInfo> tData2 = xXService.Query_auth(text, auth_code);
                if (tData2.Tag == 1)
                {
                    CallBackBizEntity callBackBizEntity = new CallBackBizEntity();
                    callBackBizEntity.CallBackBizId = Guid.NewGuid().ToString();
                    callBackBizEntity.Receivetime = DateTime.Now;
                    callBackBizEntity.Tousername = tData2.Data.authorization_info.authorizer_appid;
                    callBackBizEntity.AppId = tData2.Data.authorization_info.authorizer_appid;
                    callBackBizEntity.Msgtype = "授权回调";
                    callBackBizEntity.Event = "授权回调";
                    // The callback parameters are kept as a hand-built JSON-like string, e.g.
                    // {auth_code:'abc',expires_in:'3600'}.
                    callBackBizEntity.PostBody = "{auth_code:'" + auth_code + "',expires_in:'" + expires_in + "'}";
                    callBackBizEntity.CreateDate = DateTime.Now;
                    this.BaseRepository("WSDataLink").Insert(callBackBizEntity);
                    APPMainEntity aPPMainEntity = new APPMainEntity();
                    string authorizer_appid = tData2.Data.authorization_info.authorizer_appid;
                    // The app must already exist in WX_APPMain under the returned app id; if not,
                    // nothing is updated and tData's Tag and Message stay unset.
                    List<APPMainEntity> list8 = this.BaseRepository("WSDataLink").FindList<APPMainEntity>("select top 1 * from WX_APPMain where AppId=@AppId", new { AppId = authorizer_appid }).ToList();
                    if (list8.Count() > 0)
                    {
                        aPPMainEntity = list8[0];
                        // The access token is stored only if one was returned; the refresh token
                        // is written by SQL only together with it.
                        if (!string.IsNullOrEmpty(tData2.Data.authorization_info.authorizer_access_token))
                        {
                            APPTokenEntity aPPTokenEntity5 = new APPTokenEntity();
                            aPPTokenEntity5.APPTokenId = Guid.NewGuid().ToString();
                            aPPTokenEntity5.CategoryId = 1;
                            aPPTokenEntity5.AppId = authorizer_appid.ToString();
                            aPPTokenEntity5.Token = tData2.Data.authorization_info.authorizer_access_token.ToString();
                            aPPTokenEntity5.Expiretime = DateTime.Now.AddSeconds(tData2.Data.authorization_info.expires_in.ToString().ToInt());
                            aPPTokenEntity5.CreateDate = DateTime.Now;
                            this.BaseRepository("WSDataLink").Insert(aPPTokenEntity5);
                            if (!string.IsNullOrEmpty(tData2.Data.authorization_info.authorizer_refresh_token))
                            {
                                this.BaseRepository("WSDataLink").ExecuteBySql("update WX_APPMain set Refreshtoken=@Refreshtoken where APPMainId=@APPMainId", new { Refreshtoken = tData2.Data.authorization_info.authorizer_refresh_token.ToString(), APPMainId = list8[0].APPMainId });
                            }
                        }
                        string text3 = tData2.Data.authorization_info.authorizer_refresh_token.ToString();
                        // The refresh token is also set on the entity, so the Update below writes
                        // it again even when the SQL update above was skipped.
                        aPPMainEntity.Refreshtoken = text3;
                        string text4 = "";
                        // Granted scope ids are joined with a trailing comma; e.g. ids 1 and 15
                        // give "1,15,".
                        for (int i = 0; i < tData2.Data.authorization_info.func_info.Count(); i++)
                        {
                            text4 = text4 + tData2.Data.authorization_info.func_info[i].funcscope_category.id.ToString() + ",";
                        }
                        aPPMainEntity.Funcinfo = text4;
                        // Profile data for the authorizer is fetched with the component token, not
                        // the authorizer's own token.
                        TData<PublicAuthorizerUserInfo> tData3 = xXService.Get_Authorizer_Info(text, authorizer_appid);
                        if (tData3.Tag == 1 || tData3.Data != null)
                        {
                            string value3 = tData3.Data.authorizer_info.nick_name?.ToString();
                            string value4 = tData3.Data.authorizer_info.head_img?.ToString();
                            string value5 = tData3.Data.authorizer_info.user_name?.ToString();
                            string value6 = tData3.Data.authorizer_info.qrcode_url?.ToString();
                            aPPMainEntity.NickName = value3;
                            aPPMainEntity.UserName = value5;
                            aPPMainEntity.Headimg = value4;
                            aPPMainEntity.Qrcodeurl = value6;
                            aPPMainEntity.EnabledMark = 1;
                            // AuthStatus 2 marks a completed authorization, following the 1 set
                            // when the link was issued.
                            aPPMainEntity.AuthStatus = 2;
                            aPPMainEntity.AuthDate = DateTime.Now;
                            string text5 = "";
                            for (int j = 0; j < tData3.Data.authorization_info.func_info.Count(); j++)
                            {
                                text5 = text5 + tData3.Data.authorization_info.func_info[j].funcscope_category.id.ToString() + ",";
                            }
                            // Verifyinfo is overwritten only when the profile reported scopes, so
                            // an empty list keeps the previous value.
                            if (!string.IsNullOrEmpty(text5))
                            {
                                aPPMainEntity.Verifyinfo = text5;
                            }
                            list4.Add(aPPMainEntity);
                            this.BaseRepository("WSDataLink").Update(list4);
                            tData.Tag = 1;
                            tData.Message = "使用授权码换取公众号的授权信息成功。";
                            list2.Add(new BatchSingleDetailEntity
                            {
                                BatchSingleDetailId = Guid.NewGuid().ToString(),
                                BatchMainId = newGuid,
                                ParameterModel = 1,
                                ParameterKeyId = list8[0].APPMainId,
                                ParameterNo = newGuid,
                                Note = "授权信息成功。"
                            });
                        }
                        else
                        {
                            // The profile call failed: the row is still updated with AuthStatus 0
                            // and the modifier recorded, and no detail row is added.
                            aPPMainEntity.ModifyDate = DateTime.Now;
                            aPPMainEntity.ModifyUserId = "System";
                            aPPMainEntity.ModifyUserName = "微信回调";
                            aPPMainEntity.AuthStatus = 0;
                            aPPMainEntity.AuthDate = DateTime.Now;
                            list4.Add(aPPMainEntity);
                            this.BaseRepository("WSDataLink").Update(list4);
                            tData.Tag = 0;
                            tData.Message = (string.IsNullOrEmpty(tData3.Message) ? "使用授权码换取公众号的授权信息失败。" : tData3.Message);
                        }
                    }
                }
                else
                {
                    // auth_code exchange failed; when an authorizer app id is still present, that
                    // app's row is reset to AuthStatus 0.
                    if (!string.IsNullOrEmpty(tData2.Data.authorization_info.authorizer_appid))
                    {
                        APPMainEntity aPPMainEntity2 = new APPMainEntity();
                        string authorizer_appid2 = tData2.Data.authorization_info.authorizer_appid;
                        // Indexing the first result throws when no row matches, which the outer
                        // catch turns into a server error.
                        aPPMainEntity2 = this.BaseRepository("WSDataLink").FindList<APPMainEntity>("select top 1 * from WX_APPMain where AppId=@AppId", new { AppId = authorizer_appid2 }).ToList()[0];
                        aPPMainEntity2.ModifyDate = DateTime.Now;
                        aPPMainEntity2.ModifyUserId = "System";
                        aPPMainEntity2.ModifyUserName = "微信回调";
                        aPPMainEntity2.AuthStatus = 0;
                        aPPMainEntity2.AuthDate = DateTime.Now;
                        list4.Add(aPPMainEntity2);
                        this.BaseRepository("WSDataLink").Update(list4);
                    }
                    tData.Tag = 0;
                    tData.Message = (string.IsNullOrEmpty(tData2.Message) ? "使用授权码换取公众号的授权信息失败。" : tData2.Message);
                }
                // Same batch logging as in GetAuthorizationHrefInfo: headers saved before details
                // in one transaction, and a logging failure leaves tData as it was.
                IRepository repository = this.BaseRepository("WSDataLink");
                try
                {
                    repository.BeginTrans();
                    repository.Insert(list);
                    repository.SaveChanges();
                    repository.Insert(list2);
                    repository.Commit();
                    return tData;
                }
                catch (Exception)
                {
                    repository.Rollback();
                    return tData;
                }
            }
            catch (Exception ex2)
            {
                // Unexpected exceptions become Tag 0 with the exception message; writes made
                // before the failure are not undone.
                tData.Tag = 0;
                tData.Message = "服务器错误。" + ex2.Message.ToString();
                return tData;
            }
        }
    }
}
