/*
 * Gets an access token for the configured third-party platform app, then uses it and the stored
 * refresh token of one WX_APPMain row to obtain an authorizer access token for that authorized
 * app. The platform token is read from the WX_APPToken table, or requested again from WeChat using
 * the newest stored component_verify_ticket callback body. ModifyDomain sends that authorizer
 * token with the caller's domain lists to set the app's server domains, marks the row's third init
 * step done and records a batch. get_domain_directly uses the same token sequence only to read the
 * domains currently set. Both methods store each new token and the rotated refresh token before
 * the domain call, and report outcomes through TData's Tag and Message.
 */
using Dapper;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using WeChatThirdPartyService.Model;
namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    public partial class APPMainService: RepositoryFactory
    {
        // 修改服务器域名
        public TData<JObject> ModifyDomain(string keyValue, ModifyDomainModel model)
        {
            // If no WX_APPMain row matches keyValue, this result is returned as constructed, with
            // no Tag or Message set by this method; every other path sets Tag explicitly, and Tag
            // 1 is set only when WeChat accepts the domain change.
            TData<JObject> result = new TData<JObject>();
            try
            {
                // appid and secret identify the third-party platform itself, not the authorized
                // app; the authorized app's own AppId comes from its WX_APPMain row further down.
                string appid = Config.GetValue("WXAppId");
                string secret = Config.GetValue("WXAppSecret");
                List<APPMainEntity> entity = new List<APPMainEntity>();
                // Token stays empty unless a valid cached or newly fetched platform token is
                // found, and the empty check after the token logic relies on that to stop the call
                // early.
                string Token = "";
                WeChatThirdPartyService.WXService wXService = new WeChatThirdPartyService.WXService();
                // 得到最新token，如果过期就重新生成
                List<APPTokenEntity> data = this.BaseRepository("WSDataLink").FindList<APPTokenEntity>("select top 1 * from WX_APPToken where AppId=@appid order by CreateDate desc", new { appid = appid }).ToList();
                // Only the newest row by CreateDate for the platform AppId is considered, so older
                // rows are ignored even if they have not expired.
                if (data.Count() > 0)
                {
                    // A cached token is reused only when its expiry is set and still in the
                    // future; a row created at 10:00 with 7200 seconds expires at 12:00, and any
                    // call after that goes on to request a new token.
                    if (data[0].Expiretime != null && data[0].Expiretime.ToDate() > DateTime.Now)
                    {
                        Token = data[0].Token;
                    }
                    else
                    {
                        // A new platform token needs the latest component_verify_ticket callback
                        // that WeChat posted, whose raw PostBody is passed on unparsed; if no such
                        // row exists nothing is requested, Token stays empty and the call ends at
                        // the empty-token check.
                        List<CallBackComponentEntity> WXList = this.BaseRepository("WSDataLink").FindList<CallBackComponentEntity>("select top 1 * from WX_CallBackComponent where Infotype='component_verify_ticket' order by CreateDate desc").ToList();
                        if (WXList.Count() > 0)
                        {
                            string PostBody = WXList[0].PostBody;
                            TData<JObject> rdata = wXService.GetComponentAccessToken(appid, secret, PostBody);
                            // The token is stored when either Tag is 1 or Data is non-null, so a
                            // response that carries Data is read for its Token and Expiretime keys
                            // even if its Tag is not 1.
                            if (rdata.Tag == 1 || rdata.Data != null)
                            {
                                APPTokenEntity tokenEntity = new APPTokenEntity();
                                tokenEntity.APPTokenId = Guid.NewGuid().ToString();
                                tokenEntity.CategoryId = 1;
                                tokenEntity.AppId = appid.ToString();
                                tokenEntity.Token = rdata.Data["Token"].ToString();
                                Token = rdata.Data["Token"].ToString();
                                // Expiretime from the response is taken as a number of seconds
                                // added to the current time, so a value of 7200 gives an expiry
                                // two hours from now.
                                tokenEntity.Expiretime = DateTime.Now.AddSeconds(rdata.Data["Expiretime"].ToString().ToInt());
                                // A new row is inserted rather than the old one updated, and the
                                // newest-by-CreateDate query above picks this row on the next
                                // call.
                                tokenEntity.CreateDate = DateTime.Now; this.BaseRepository("WSDataLink").Insert(tokenEntity);
                            }
                            else
                            {
                                // This message does not survive: Token is still empty here, so the
                                // empty-token check below replaces it with its own message.
                                result.Tag = 0;
                                if (!string.IsNullOrEmpty(rdata.Message))
                                    result.Message = rdata.Message;
                                else
                                    result.Message = "获取token失败。";
                            }
                        }

                    }
                }
                else
                {
                    // With no cached row at all, the same ticket-based request as in the expired
                    // branch is made; the two copies must be kept in step when either is changed.
                    List<CallBackComponentEntity> WXList = this.BaseRepository("WSDataLink").FindList<CallBackComponentEntity>("select top 1 * from WX_CallBackComponent where Infotype='component_verify_ticket' order by CreateDate desc").ToList();
                    if (WXList.Count() > 0)
                    {
                        string PostBody = WXList[0].PostBody;
                        TData<JObject> rdata = wXService.GetComponentAccessToken(appid, secret, PostBody);
                        if (rdata.Tag == 1 || rdata.Data != null)
                        {
                            APPTokenEntity tokenEntity = new APPTokenEntity();
                            tokenEntity.APPTokenId = Guid.NewGuid().ToString();
                            tokenEntity.CategoryId = 1;
                            tokenEntity.AppId = appid.ToString();
                            tokenEntity.Token = rdata.Data["Token"].ToString();
                            Token = rdata.Data["Token"].ToString();
                            tokenEntity.Expiretime = DateTime.Now.AddSeconds(rdata.Data["Expiretime"].ToString().ToInt());
                            tokenEntity.CreateDate = DateTime.Now; this.BaseRepository("WSDataLink").Insert(tokenEntity);
                        }
                        else
                        {
                            result.Tag = 0;
                            if (!string.IsNullOrEmpty(rdata.Message))
                                result.Message = rdata.Message;
                            else
                                result.Message = "获取token失败。";
                        }
                    }
                }
                // Every path that produced no token ends here, including a missing verify ticket
                // or a failed request, and this message replaces any message set during the token
                // steps.
                if (string.IsNullOrEmpty(Token))
                {
                    result.Tag = 0;
                    result.Message = "获取第三方token失败。";
                    return result;
                }
                // keyValue is matched against APPMainId; the row supplies the authorized app's
                // AppId and its stored refresh token.
                List<APPMainEntity> appdata = this.BaseRepository("WSDataLink").FindList<APPMainEntity>("select top 1 * from WX_APPMain where APPMainId=@keyValue", new { keyValue = keyValue }).ToList();
                if (appdata.Count() > 0)
                {
                    // 批次记录
                    List<BatchMainEntity> batchMainList = new List<BatchMainEntity>();
                    List<BatchSingleDetailEntity> batchSingleDetailList = new List<BatchSingleDetailEntity>();
                    List<BatchMultiDetailEntity> batchMultiDetailList = new List<BatchMultiDetailEntity>();
                    // 批次
                    string batchId = Guid.NewGuid().ToString();
                    // The batch header is built before any WeChat call and is always added to the
                    // list, so a batch row is saved even when the token refresh or domain change
                    // fails; only the detail row depends on success.
                    BatchMainEntity batchMain = new BatchMainEntity();
                    batchMain.Create();
                    batchMain.BatchMainId = batchId;
                    batchMain.BatchNo = Str.GetNew15();
                    batchMain.BatchTitle = "设置服务器域名";
                    batchMain.CategoryId = 1;
                    batchMain.BusinessCategoryId = "服务器域名";
                    batchMain.OperationCategoryId = "更新";
                    batchMainList.Add(batchMain);

                    // The platform token and the stored refresh token are exchanged for an
                    // authorizer access token for the authorized app; the domain API below is
                    // called with that authorizer token, not with the platform token.
                    TData<WeChatThirdPartyService.Model.RefreshAuthorizerTokenResult> ardata = wXService.ApiAuthorizerToken(Token, appid, appdata[0].AppId, appdata[0].Refreshtoken);
                    if (ardata.Tag == 1)
                    {
                        // These values are read before the empty check below, and
                        // authorizer_access_token is passed to the domain call whether or not that
                        // check passes.
                        string authorizer_access_token = ardata.Data.authorizer_access_token.ToString();
                        string authorizer_refresh_token = ardata.Data.authorizer_refresh_token.ToString();
                        int expires_in = ardata.Data.expires_in;
                        string xtoken = expires_in.ToString();
                        // A returned access token is stored under the authorized app's AppId and
                        // the new refresh token replaces the old one in WX_APPMain. These writes
                        // happen straight away, outside the batch transaction below, so they
                        // remain even if later steps fail.
                        if (!string.IsNullOrEmpty(ardata.Data.authorizer_access_token))
                        {
                            APPTokenEntity tokenEntity = new APPTokenEntity();
                            tokenEntity.APPTokenId = Guid.NewGuid().ToString();
                            tokenEntity.CategoryId = 1;
                            tokenEntity.AppId = appdata[0].AppId;
                            tokenEntity.Token = ardata.Data.authorizer_access_token.ToString();
                            expires_in = ardata.Data.expires_in;
                            tokenEntity.Expiretime = DateTime.Now.AddSeconds(expires_in.ToString().ToInt());
                            tokenEntity.CreateDate = DateTime.Now;
                            this.BaseRepository("WSDataLink").Insert(tokenEntity);
                            this.BaseRepository("WSDataLink").ExecuteBySql("update WX_APPMain set Refreshtoken=@refreshtoken where APPMainId=@appMainId", new { refreshtoken = authorizer_refresh_token, appMainId = appdata[0].APPMainId });
                        }

                        // Each domain list is passed on only when it has at least one entry; a
                        // null or empty list becomes null, so an empty uploaddomain list from the
                        // caller is sent as null rather than as an empty list.
                        List<string> requestdomain = null;
                        if (model.requestdomain != null && model.requestdomain.Count() > 0)
                        {
                            requestdomain = model.requestdomain;
                        }
                        List<string> wsrequestdomain = null;
                        if (model.wsrequestdomain != null && model.wsrequestdomain.Count() > 0)
                        {
                            wsrequestdomain = model.wsrequestdomain;
                        }
                        List<string> uploaddomain = null;
                        if (model.uploaddomain != null && model.uploaddomain.Count() > 0)
                        {
                            uploaddomain = model.uploaddomain;
                        }
                        List<string> downloaddomain = null;
                        if (model.downloaddomain != null && model.downloaddomain.Count() > 0)
                        {
                            downloaddomain = model.downloaddomain;
                        }
                        List<string> udpdomain = null;
                        if (model.udpdomain != null && model.udpdomain.Count() > 0)
                        {
                            udpdomain = model.udpdomain;
                        }
                        List<string> tcpdomain = null;
                        if (model.tcpdomain != null && model.tcpdomain.Count() > 0)
                        {
                            tcpdomain = model.tcpdomain;
                        }
                        // model.action is converted with ToInt, and the six lists are passed by
                        // position in this fixed order, so swapping two arguments would send
                        // domains under the wrong category.
                        TData<WeChatThirdPartyService.Model.ModifyDomainResultJson> jdata = wXService.ModifyDomain(authorizer_access_token, model.action.ToInt(), requestdomain, wsrequestdomain, uploaddomain, downloaddomain, udpdomain, tcpdomain);
                        // Tag 1 only says the service call completed; WeChat's own errcode must
                        // also equal the success code before the step is recorded as done.
                        if (jdata.Tag == 1)
                        {
                            if (jdata.Data.errcode == Senparc.Weixin.ReturnCode.请求成功)
                            {
                                // The row is read again by its key instead of reusing appdata[0],
                                // so the update starts from the row as it stands after the
                                // Refreshtoken update above.
                                List<APPMainEntity> ObList = this.BaseRepository("WSDataLink").FindList<APPMainEntity>("select top 1 * from WX_APPMain where APPMainId=@appMainId", new { appMainId = appdata[0].APPMainId }).ToList();
                                APPMainEntity AppEntity = new APPMainEntity();
                                AppEntity = ObList[0];
                                AppEntity.Modify(AppEntity.APPMainId);
                                // InitCMark 1 marks the domain step done. InitMark becomes 3 only
                                // when InitAMark and InitBMark are also 1 and ParameterA is
                                // non-empty; with InitAMark 1 and InitBMark 0, only InitCMark and
                                // InitCDate change.
                                AppEntity.InitCMark = 1;
                                if (AppEntity.InitAMark == 1 && AppEntity.InitBMark == 1 && AppEntity.InitCMark == 1 && !string.IsNullOrEmpty(AppEntity.ParameterA))
                                {
                                    AppEntity.InitMark = 3;
                                    AppEntity.InitDate = DateTime.Now;
                                }
                                AppEntity.InitCDate = DateTime.Now;
                                this.BaseRepository("WSDataLink").Update(AppEntity);
                                result.Tag = 1;
                                JObject zjobj = new JObject();
                                // The WeChat response is converted with ToJson and stored under
                                // the Data key of a new JObject, rather than returned as the typed
                                // result.
                                zjobj["Data"] = jdata.Data.ToJson();
                                result.Data = zjobj;
                                result.Message = "设置服务器域名成功。";

                                // 批次操作记录
                                BatchSingleDetailEntity batchSingleDetail = new BatchSingleDetailEntity();
                                // The detail row is linked to the batch header through batchId,
                                // which is also used as ParameterNo, and ParameterKeyId points at
                                // the authorized app's row.
                                batchSingleDetail.BatchSingleDetailId = Guid.NewGuid().ToString();
                                batchSingleDetail.BatchMainId = batchId;
                                batchSingleDetail.ParameterModel = 1;
                                batchSingleDetail.ParameterKeyId = appdata[0].APPMainId;
                                batchSingleDetail.ParameterNo = batchId;
                                batchSingleDetail.Note = "设置服务器域名成功。";
                                batchSingleDetailList.Add(batchSingleDetail);
                            }
                            else
                            {
                                // When WeChat returns an error code, its own errmsg becomes the
                                // message and no detail row is added.
                                result.Tag = 0;
                                result.Message = jdata.Data.errmsg;
                            }
                        }
                        else
                        {
                            result.Tag = 0;
                            if (!string.IsNullOrEmpty(jdata.Message))
                                result.Message = jdata.Message;
                            else
                                result.Message = "设置服务器域名失败。";
                        }
                    }
                    else
                    {
                        result.Tag = 0;
                        if (!string.IsNullOrEmpty(ardata.Message))
                            result.Message = ardata.Message;
                        else
                            result.Message = "（刷新）授权令牌token失败。";
                    }

                    #region 批量存储数据
                    // The batch header and any detail rows are written in one transaction, with
                    // SaveChanges called after the header insert and before the details that carry
                    // its BatchMainId. A failure is rolled back and not rethrown, so the returned
                    // result still reflects the domain call and not the save.
                    IRepository repository = this.BaseRepository("WSDataLink");
                    try
                    {
                        repository.BeginTrans();                        
                        repository.Insert(batchMainList);
                        repository.SaveChanges();
                        // batchSingleDetailList is empty on every failure path, so only the header
                        // insert has rows to write then.
                        repository.Insert(batchSingleDetailList);
                        repository.Commit();
                    }
                    catch (Exception)
                    {
                        repository.Rollback();
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Any exception thrown before the batch save ends here, with the exception text
                // appended to a fixed prefix; token rows and the refresh token update written
                // before the exception are not undone.
                result.Tag = 0;
                result.Message = "服务器错误，"+ex.Message.ToString();
            }
            return result;
        }

        // 获取已设置的服务器域名
        public TData<WeChatThirdPartyService.Model.ModifyDomainResultJson> get_domain_directly(string keyValue)
        {
            // Uses the same token sequence as ModifyDomain to read the domains currently set,
            // without writing init marks or batch records; if no row matches keyValue, this result
            // is returned as constructed, with no Tag or Message set here.
            TData<WeChatThirdPartyService.Model.ModifyDomainResultJson> result = new TData<WeChatThirdPartyService.Model.ModifyDomainResultJson>();
            try
            {
                string appid = Config.GetValue("WXAppId");
                string secret = Config.GetValue("WXAppSecret");
                List<APPMainEntity> entity = new List<APPMainEntity>();
                string Token = "";
                WeChatThirdPartyService.WXService wXService = new WeChatThirdPartyService.WXService();
                // 得到最新token，如果过期就重新生成
                List<APPTokenEntity> data = this.BaseRepository("WSDataLink").FindList<APPTokenEntity>("select top 1 * from WX_APPToken where AppId=@appid order by CreateDate desc", new { appid = appid }).ToList();
                // The cached-token check and the ticket-based refresh repeat the code in
                // ModifyDomain, including the Tag-or-Data acceptance test and the seconds-based
                // expiry, so a change in one method has to be made in the other too.
                if (data.Count() > 0)
                {
                    if (data[0].Expiretime != null && data[0].Expiretime.ToDate() > DateTime.Now)
                    {
                        Token = data[0].Token;
                    }
                    else
                    {
                        List<CallBackComponentEntity> WXList = this.BaseRepository("WSDataLink").FindList<CallBackComponentEntity>("select top 1 * from WX_CallBackComponent where Infotype='component_verify_ticket' order by CreateDate desc").ToList();
                        if (WXList.Count() > 0)
                        {
                            string PostBody = WXList[0].PostBody;
                            TData<JObject> rdata = wXService.GetComponentAccessToken(appid, secret, PostBody);
                            if (rdata.Tag == 1 || rdata.Data != null)
                            {
                                APPTokenEntity tokenEntity = new APPTokenEntity();
                                tokenEntity.APPTokenId = Guid.NewGuid().ToString();
                                tokenEntity.CategoryId = 1;
                                tokenEntity.AppId = appid.ToString();
                                tokenEntity.Token = rdata.Data["Token"].ToString();
                                Token = rdata.Data["Token"].ToString();
                                tokenEntity.Expiretime = DateTime.Now.AddSeconds(rdata.Data["Expiretime"].ToString().ToInt());
                                tokenEntity.CreateDate = DateTime.Now; this.BaseRepository("WSDataLink").Insert(tokenEntity);
                            }
                            else
                            {
                                result.Tag = 0;
                                if (!string.IsNullOrEmpty(rdata.Message))
                                    result.Message = rdata.Message;
                                else
                                    result.Message = "获取token失败。";
                            }
                        }

                    }
                }
                else
                {
                    // When no token row exists for the platform AppId, the same ticket request as
                    // in the expired branch is made.
                    List<CallBackComponentEntity> WXList = this.BaseRepository("WSDataLink").FindList<CallBackComponentEntity>("select top 1 * from WX_CallBackComponent where Infotype='component_verify_ticket' order by CreateDate desc").ToList();
                    if (WXList.Count() > 0)
                    {
                        string PostBody = WXList[0].PostBody;
                        TData<JObject> rdata = wXService.GetComponentAccessToken(appid, secret, PostBody);
                        if (rdata.Tag == 1 || rdata.Data != null)
                        {
                            APPTokenEntity tokenEntity = new APPTokenEntity();
                            tokenEntity.APPTokenId = Guid.NewGuid().ToString();
                            tokenEntity.CategoryId = 1;
                            tokenEntity.AppId = appid.ToString();
                            tokenEntity.Token = rdata.Data["Token"].ToString();
                            Token = rdata.Data["Token"].ToString();
                            tokenEntity.Expiretime = DateTime.Now.AddSeconds(rdata.Data["Expiretime"].ToString().ToInt());
                            tokenEntity.CreateDate = DateTime.Now; this.BaseRepository("WSDataLink").Insert(tokenEntity);
                        }
                        else
                        {
                            result.Tag = 0;
                            if (!string.IsNullOrEmpty(rdata.Message))
                                result.Message = rdata.Message;
                            else
                                result.Message = "获取token失败。";
                        }
                    }
                }
                // As in ModifyDomain, an empty Token at this point ends the call and replaces any
                // failure message set during the token steps.
                if (string.IsNullOrEmpty(Token))
                {
                    result.Tag = 0;
                    result.Message = "获取第三方token失败。";
                    return result;
                }
                List<APPMainEntity> appdata = this.BaseRepository("WSDataLink").FindList<APPMainEntity>("select top 1 * from WX_APPMain where APPMainId=@keyValue", new { keyValue = keyValue }).ToList();
                if (appdata.Count() > 0)
                {
                    // This step also rotates and stores the refresh token and inserts a token row,
                    // so even this read-only method writes to WX_APPToken and WX_APPMain.
                    TData<WeChatThirdPartyService.Model.RefreshAuthorizerTokenResult> ardata = wXService.ApiAuthorizerToken(Token, appid, appdata[0].AppId, appdata[0].Refreshtoken);
                    if (ardata.Tag == 1)
                    {
                        string authorizer_access_token = ardata.Data.authorizer_access_token.ToString();
                        string authorizer_refresh_token = ardata.Data.authorizer_refresh_token.ToString();
                        int expires_in = ardata.Data.expires_in;
                        string xtoken = expires_in.ToString();
                        if (!string.IsNullOrEmpty(ardata.Data.authorizer_access_token))
                        {
                            APPTokenEntity tokenEntity = new APPTokenEntity();
                            tokenEntity.APPTokenId = Guid.NewGuid().ToString();
                            tokenEntity.CategoryId = 1;
                            tokenEntity.AppId = appdata[0].AppId;
                            tokenEntity.Token = ardata.Data.authorizer_access_token.ToString();
                            expires_in = ardata.Data.expires_in;
                            tokenEntity.Expiretime = DateTime.Now.AddSeconds(expires_in.ToString().ToInt());
                            tokenEntity.CreateDate = DateTime.Now;
                            this.BaseRepository("WSDataLink").Insert(tokenEntity);
                            this.BaseRepository("WSDataLink").ExecuteBySql("update WX_APPMain set Refreshtoken=@refreshtoken where APPMainId=@appMainId", new { refreshtoken = authorizer_refresh_token, appMainId = appdata[0].APPMainId });
                        }

                        // Only the authorizer access token is needed to read the domain settings;
                        // no domain lists or action are sent.
                        TData<WeChatThirdPartyService.Model.ModifyDomainResultJson> jdata = wXService.get_domain_directly(authorizer_access_token);
                        if (jdata.Tag == 1)
                        {
                            // On success the typed WeChat result is returned directly as Data,
                            // while ModifyDomain wraps its result in a JObject.
                            if (jdata.Data.errcode == Senparc.Weixin.ReturnCode.请求成功)
                            {
                                result.Tag = 1;
                                result.Data = jdata.Data;
                                result.Message = "获取服务器域名列表成功。";
                            }
                            else
                            {
                                // When WeChat returns an error code, the message comes from the
                                // service wrapper's Message or a fixed text, not from the
                                // response's errmsg as in ModifyDomain.
                                result.Tag = 0;
                                if (!string.IsNullOrEmpty(jdata.Message))
                                    result.Message = jdata.Message;
                                else
                                    result.Message = "获取服务器域名列表失败。";
                            }
                        }
                        else
                        {
                            result.Tag = 0;
                            if (!string.IsNullOrEmpty(jdata.Message))
                                result.Message = jdata.Message;
                            else
                                result.Message = "获取服务器域名列表失败。";
                        }
                    }
                    else
                    {
                        result.Tag = 0;
                        if (!string.IsNullOrEmpty(ardata.Message))
                            result.Message = ardata.Message;
                        else
                            result.Message = "（刷新）授权令牌token失败。";
                    }
                }
            }
            catch (Exception)
            {
                // Unlike ModifyDomain, the exception text is dropped and only a fixed message is
                // returned, so the cause is not visible to the caller.
                result.Tag = 0;
                result.Message = "服务器错误。";
            }
            return result;
        }
    }
}
