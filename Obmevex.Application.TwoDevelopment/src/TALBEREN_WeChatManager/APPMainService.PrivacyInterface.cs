/*
 * Both public methods get a third-party platform (component) access token, use it to refresh the
 * access token of one authorized account, and then call the privacy-interface endpoints of the
 * WXService wrapper with that refreshed token. The component token comes from the newest
 * WX_APPToken row for the configured platform app id if its expiry is still in the future.
 * Otherwise a new one is requested from the newest component_verify_ticket callback row and stored
 * as a new row. The refresh has to come first: the privacy calls take its access token, and a
 * successful refresh stores a new token row and overwrites the account's stored refresh token.
 * ApplyPrivacyInterface then submits or confirms an application and writes a batch log, while
 * GetPrivacyInterface only returns the status payload as JSON; both report failures through Tag
 * and Message rather than by throwing.
 */
using TALBEREN.Application.ToolEntity.BaseEntity;
using Obmevex.Application.Organization;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Senparc.Weixin;
using Senparc.Weixin.Entities;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using WeChatThirdPartyService;
using WeChatThirdPartyService.Model;

// 安装微信对应的第三方插件 WeChatThirdPartyService 

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    public partial class APPMainService : RepositoryFactory
    {
        /// <summary>
        /// 申请隐私接口
        /// </summary>
        /// <returns></returns>
        public TData<Newtonsoft.Json.Linq.JObject> ApplyPrivacyInterface(string keyValue,ApplyPrivacyInterfaceModel model)
        {
            // Holds the outcome for every path: each failure sets Tag 0 with a Message, and
            // success sets Tag 1, Data and a Message.
            TData<Newtonsoft.Json.Linq.JObject> tdata = new TData<Newtonsoft.Json.Linq.JObject>();
            try
            {
                // The platform's own credentials from configuration; appId is also the key used to
                // look up cached component tokens in WX_APPToken.
                string appId = Config.GetValue("WXAppId");
                string appSecret = Config.GetValue("WXAppSecret");
                List<APPMainEntity> mainModelList = new List<APPMainEntity>();
                // Stays empty unless a cached or freshly fetched component token is found, and the
                // empty-string check after the token block relies on exactly that.
                string componentAccessTocken = "";

                // A single wrapper instance serves every remote call in this method: component
                // token, authorizer refresh, privacy status and privacy application.
                WXService wXService = new WXService();

                //判断token是否过期
                List<APPTokenEntity> tokenModelList = this.BaseRepository("WSDataLink").FindList<APPTokenEntity>("select top 1 * from WX_APPToken where AppId='" + appId + "' order by CreateDate desc").ToList();
                // Three cases follow. With no row, a token is fetched. With a row whose expiry is
                // in the future, it is reused. With a null or past expiry, a token is fetched
                // again.
                if (tokenModelList.Count > 0)
                {
                    // Expiretime is stored as the fetch time plus the returned seconds. Example: a
                    // token fetched at 10:00 with 7200 seconds is reused until 12:00, and a call
                    // at 12:00:01 fetches a new one.
                    if (tokenModelList[0].Expiretime != null && Extensions.ToDate(tokenModelList[0].Expiretime) > DateTime.Now)
                    {
                        componentAccessTocken = tokenModelList[0].Token;//token未过期
                    }
                    else
                    {
                        //需要重新获取新的token
                        List<CallBackComponentEntity> callBackComponentModelList = this.BaseRepository("WSDataLink").FindList<CallBackComponentEntity>("select top 1 * from WX_CallBackComponent where Infotype='component_verify_ticket' order by CreateDate desc").ToList();
                        // Only the newest verify-ticket callback is used. If none exists, no token
                        // is fetched, componentAccessTocken stays empty, and the check below ends
                        // the method.
                        if (callBackComponentModelList.Count > 0)//如果相应符合条件数量大于0
                        {
                            // The raw stored callback body is handed to the wrapper together with
                            // the platform app id and secret.
                            TData<Newtonsoft.Json.Linq.JObject> tokenRes = wXService.GetComponentAccessToken(appId, appSecret, callBackComponentModelList[0].PostBody);
                            //如果获第三方平台访问令牌失败 返回结果信息等会微信将会继续推送的
                            if (tokenRes.Tag == 1 || tokenRes.Data != null)
                            {
                                // A new row is inserted instead of updating the old one, so the
                                // table keeps every token and the lookup above picks the newest by
                                // CreateDate.
                                APPTokenEntity aPPTokenModel = new APPTokenEntity();
                                aPPTokenModel.APPTokenId = Guid.NewGuid().ToString();
                                aPPTokenModel.CategoryId = 1;
                                aPPTokenModel.AppId = appId.ToString();
                                // The wrapper's Data is read by the keys "Token" and "Expiretime",
                                // and both must be present for these lines to succeed.
                                aPPTokenModel.Token = tokenRes.Data["Token"].ToString();
                                componentAccessTocken = tokenRes.Data["Token"].ToString();
                                // Expiretime in the response is a count of seconds. Example:
                                // "7200" goes through ToInt and gives an expiry two hours after
                                // now.
                                aPPTokenModel.Expiretime = DateTime.Now.AddSeconds(Extensions.ToInt(tokenRes.Data["Expiretime"].ToString()));
                                aPPTokenModel.CreateDate = DateTime.Now;
                                this.BaseRepository("WSDataLink").Insert(aPPTokenModel); //保存到数据库
                            }
                            else
                            {
                                // Only the Message is set here and componentAccessTocken stays
                                // empty. The empty-token check below then replaces this Message
                                // with its own text before returning.
                                tdata.Tag = 0;
                                if (!string.IsNullOrEmpty(tokenRes.Message))
                                {
                                    tdata.Message = tokenRes.Message;
                                }
                                else
                                {
                                    tdata.Message = "获取token失败。";
                                }
                            }
                        }
                    }
                }
                else
                {
                    //需要重新获取新的token
                    List<CallBackComponentEntity> callBackComponentModelList = this.BaseRepository("WSDataLink").FindList<CallBackComponentEntity>("select top 1 * from WX_CallBackComponent where Infotype='component_verify_ticket' order by CreateDate desc").ToList();
                    // Same fetch-and-store steps as in the expired-token branch above, for when no
                    // cached row exists at all. A change to one branch should be mirrored in the
                    // other.
                    if (callBackComponentModelList.Count > 0)//如果相应符合条件数量大于0
                    {
                        TData<Newtonsoft.Json.Linq.JObject> tokenRes = wXService.GetComponentAccessToken(appId, appSecret, callBackComponentModelList[0].PostBody);
                        //如果获第三方平台访问令牌失败 返回结果信息等会微信将会继续推送的
                        if (tokenRes.Tag == 1 || tokenRes.Data != null)
                        {
                            APPTokenEntity aPPTokenModel = new APPTokenEntity();
                            aPPTokenModel.APPTokenId = Guid.NewGuid().ToString();
                            aPPTokenModel.CategoryId = 1;
                            aPPTokenModel.AppId = appId.ToString();
                            aPPTokenModel.Token = tokenRes.Data["Token"].ToString();
                            componentAccessTocken = tokenRes.Data["Token"].ToString();
                            aPPTokenModel.Expiretime = DateTime.Now.AddSeconds(Extensions.ToInt(tokenRes.Data["Expiretime"].ToString()));
                            aPPTokenModel.CreateDate = DateTime.Now;
                            this.BaseRepository("WSDataLink").Insert(aPPTokenModel); //保存到数据库
                        }
                        else
                        {
                            tdata.Tag = 0;
                            if (!string.IsNullOrEmpty(tokenRes.Message))
                            {
                                tdata.Message = tokenRes.Message;
                            }
                            else
                            {
                                tdata.Message = "获取token失败。";
                            }
                        }
                    }
                }
                // Reached with an empty token when there is no verify-ticket callback or the fetch
                // failed. The method returns before any account lookup, so no batch log is
                // written.
                if(string.IsNullOrEmpty(componentAccessTocken))
                {
                    tdata.Tag = 0;
                    tdata.Message = "获取第三方token失败。";
                    return tdata;
                }

                // The account is selected by the caller's keyValue as a bound parameter. With no
                // match, the method returns without setting Tag or Message and writes no batch
                // log.
                mainModelList = this.BaseRepository("WSDataLink").FindList<APPMainEntity>("select top 1 * from WX_APPMain where APPMainId=@keyValue", new { keyValue = keyValue }).ToList();
                //写入执行记录
                if (mainModelList.Count > 0)
                {
                    List<BatchMainEntity> batchMainModelList = new List<BatchMainEntity>();
                    List<BatchSingleDetailEntity> batchSingleDetailModelList = new List<BatchSingleDetailEntity>();
                    List<BatchMultiDetailEntity> batchMultiDetailModelList = new List<BatchMultiDetailEntity>();
                    // One id ties the batch main row to its detail row; the detail row also reuses
                    // it as ParameterNo.
                    string batchMainId = Guid.NewGuid().ToString();
                    //批量操作日志主表
                    BatchMainEntity batchMainModel = new BatchMainEntity();
                    // The main log row is built before the refresh, so it is written even when the
                    // refresh or the privacy call fails.
                    batchMainModel.Create();
                    batchMainModel.BatchMainId = batchMainId;
                    batchMainModel.BatchNo = Str.GetNew15();
                    batchMainModel.BatchTitle = "申请隐私接口";
                    batchMainModel.CategoryId = 1;//类型(1.第三方平台操作记录 2.法人回调操作记录)
                    batchMainModel.BusinessCategoryId = "隐私接口";
                    batchMainModel.OperationCategoryId = "更新";
                    batchMainModelList.Add(batchMainModel);

                    //刷新token
                    TData<RefreshAuthorizerTokenResult> refreshModel = wXService.ApiAuthorizerToken(componentAccessTocken, appId, mainModelList[0].AppId, mainModelList[0].Refreshtoken);

                    // The refresh sends the component token, the platform app id, and the
                    // account's own AppId and stored refresh token. On failure, control goes to
                    // the else branch below and only the main log row gets saved.
                    if (refreshModel.Tag == 1)
                    {
                        //刷新成功，保存到数据库
                        string refreshTokenStr = refreshModel.Data.authorizer_access_token.ToString();
                        // The new refresh token returned by the refresh call is kept so it can be
                        // written back to the account row.
                        string refreshRefreshtoken = refreshModel.Data.authorizer_refresh_token.ToString();
                        int expires_in = refreshModel.Data.expires_in; string exp = expires_in.ToString();
                        // The new token row and the refresh-token update are written only when the
                        // refreshed access token is non-empty. refreshTokenStr is still passed to
                        // the privacy calls either way.
                        if (!string.IsNullOrEmpty(refreshModel.Data.authorizer_access_token))
                        {
                            //保存token
                            APPTokenEntity aPPTokenModel = new APPTokenEntity();
                            aPPTokenModel.APPTokenId = Guid.NewGuid().ToString();
                            aPPTokenModel.CategoryId = 1;
                            // The row is stored under the account's AppId, not the platform appId,
                            // so it is kept apart from the component-token lookup, which filters
                            // on the platform id.
                            aPPTokenModel.AppId = mainModelList[0].AppId;
                            aPPTokenModel.Token = refreshModel.Data.authorizer_access_token.ToString();
                            aPPTokenModel.Expiretime = DateTime.Now.AddSeconds(Extensions.ToInt(refreshModel.Data.expires_in.ToString()));
                            aPPTokenModel.CreateDate = DateTime.Now;
                            this.BaseRepository("WSDataLink").Insert(aPPTokenModel); //保存到数据库

                            // The stored refresh token is replaced so the next call refreshes with
                            // the newest one.
                            this.BaseRepository("WSDataLink").ExecuteBySql("update WX_APPMain set Refreshtoken=@refreshtoken where APPMainId=@appMainId", new { refreshtoken = refreshRefreshtoken, appMainId = mainModelList[0].APPMainId });//保存到数据库
                        }
                        #region  2.配置申请使用的接口 设置返回结果跳转地址及要求用户的提问
                        // url_list, pic_list and video_list come in as semicolon-separated
                        // strings; null or empty gives an empty list. Example: "a.jpg;b.jpg;"
                        // splits into "a.jpg", "b.jpg" and a final empty string, because Split
                        // keeps empty entries.
                        List<string> url_list = new List<string>();
                        if (!string.IsNullOrEmpty(model.url_list))
                        {
                            url_list = model.url_list.Split(';').ToList();
                        }
                        List<string> pic_list = new List<string>();
                        if (!string.IsNullOrEmpty(model.pic_list))
                        {
                            pic_list = model.pic_list.Split(';').ToList();
                        }
                        List<string> video_list = new List<string>();
                        if (!string.IsNullOrEmpty(model.video_list))
                        {
                            video_list = model.video_list.Split(';').ToList();
                        }
                        
                        // The flag becomes "1" only when the current status list already has the
                        // requested api_name with status 5. In that case no new application is
                        // submitted.
                        string application_is_available_flag = "0";//标记接口是否可用,0不可用，1可用
                        // A null api_name or content throws here. The outer catch turns that into
                        // a Tag 0 result with the exception text, and no batch log is written.
                        string api_name = model.api_name.ToString();
                        string content = model.content.ToString();

                        // The status query runs before any application, using the access token
                        // from the refresh above.
                        TData<GetPrivacyInterfaceJsonResult> applyPrivacyInterfaceStatusModel = wXService.GetPrivacyInterface(refreshTokenStr);

                        //判断是不是可用
                        if (applyPrivacyInterfaceStatusModel.Tag == 1 && applyPrivacyInterfaceStatusModel.Data.errcode == ReturnCode.请求成功)
                        {
                            // Every entry is checked, and each one whose api_name matches and
                            // whose status equals 5 triggers the account update below.
                            for (int n = 0; n < applyPrivacyInterfaceStatusModel.Data.interface_list.Count(); n++)
                            {
                                if (applyPrivacyInterfaceStatusModel.Data.interface_list[n].api_name == api_name && applyPrivacyInterfaceStatusModel.Data.interface_list[n].status == 5)
                                {
                                    // The account row is read again by its id instead of reusing
                                    // mainModelList[0]. If the row is gone, indexing it throws and
                                    // the outer catch reports the error.
                                    List<APPMainEntity> idenModelList = this.BaseRepository("WSDataLink").FindList<APPMainEntity>("select top 1 * from WX_APPMain where APPMainId='" + mainModelList[0].APPMainId + "'").ToList();
                                    APPMainEntity idenModel = new APPMainEntity();
                                    idenModel = idenModelList[0];
                                    idenModel.Modify(idenModel.APPMainId);
                                    idenModel.InitBMark = 1;//1可用,2不可用
                                    // InitMark changes only when all three marks are 1 and
                                    // ParameterA is non-empty. Example: InitAMark 1, InitCMark 1
                                    // and ParameterA "x" give InitMark 3 with InitDate set. With
                                    // InitCMark 0, only InitBMark and InitBDate are saved.
                                    if (idenModel.InitAMark == 1 && idenModel.InitBMark == 1 && idenModel.InitCMark == 1)
                                    {
                                        if (!string.IsNullOrEmpty(idenModel.ParameterA))//如果敏感信息其中有一项为非法字符,状态为3
                                        {
                                            idenModel.InitMark = 3;//初始化服务器配置状态(0未处理 1配置中 2成功 3失败)
                                            idenModel.InitDate = DateTime.Now;
                                        }
                                    }
                                    idenModel.InitBDate = DateTime.Now;
                                    this.BaseRepository("WSDataLink").Update(idenModel);//保存到数据库
                                    application_is_available_flag = "1";
                                }
                            }
                        }

                        // On this path nothing was submitted, so Data is an empty JObject with no
                        // audit_id, while the Message is the same as for a new submission.
                        if (application_is_available_flag == "1")
                        {
                            tdata.Tag = 1;
                            Newtonsoft.Json.Linq.JObject joabj = new Newtonsoft.Json.Linq.JObject();
                            tdata.Data = joabj;
                            tdata.Message = "提交申请隐私接口成功。";
                            //批量操作日志子表（单条）
                            BatchSingleDetailEntity singleModel1 = new BatchSingleDetailEntity();
                            // The detail row points to the batch through batchMainId and to the
                            // account through ParameterKeyId; it is saved only on the two success
                            // paths.
                            singleModel1.BatchSingleDetailId = Guid.NewGuid().ToString();
                            singleModel1.BatchMainId = batchMainId;
                            singleModel1.ParameterModel = 1;//类型(1.第三方平台主体 2授权账号)
                            singleModel1.ParameterKeyId = mainModelList[0].APPMainId;//参数主键Id
                            singleModel1.ParameterNo = batchMainId;//参数编号
                            singleModel1.Note = "申请隐私接口成功。";//备注内容
                            batchSingleDetailModelList.Add(singleModel1);
                        }
                        else
                        {
                            //2.2配置申请使用的接口 设置返回结果跳转地址及要求用户的提问
                            TData<ApplyPrivacyInterfaceJsonResult> applyPrivacyInterfaceModel = wXService.ApplyPrivacyInterface(refreshTokenStr, api_name, content, url_list, pic_list, video_list);

                            // Tag 1 means the wrapper call itself completed. Whether the
                            // application was accepted is decided by errcode below.
                            if (applyPrivacyInterfaceModel.Tag == 1)
                            {
                                //成功
                                if (applyPrivacyInterfaceModel.Data.errcode == ReturnCode.请求成功)
                                {
                                    // Same account update as in the status branch above, applied
                                    // after the application is accepted.
                                    List<APPMainEntity> idenModelList = this.BaseRepository("WSDataLink").FindList<APPMainEntity>("select top 1 * from WX_APPMain where APPMainId='" + mainModelList[0].APPMainId + "'").ToList();
                                    APPMainEntity idenModel = new APPMainEntity();
                                    idenModel = idenModelList[0];
                                    idenModel.Modify(idenModel.APPMainId);
                                    idenModel.InitBMark = 1;//1可用,2不可用
                                    if (idenModel.InitAMark == 1 && idenModel.InitBMark == 1 && idenModel.InitCMark == 1)
                                    {
                                        if (!string.IsNullOrEmpty(idenModel.ParameterA))//如果敏感信息其中有一项为非法字符,状态为3
                                        {
                                            idenModel.InitMark = 3;//初始化服务器配置状态(0未处理 1配置中 2成功 3失败)
                                            idenModel.InitDate = DateTime.Now;
                                        }
                                    }
                                    idenModel.InitBDate = DateTime.Now;
                                    this.BaseRepository("WSDataLink").Update(idenModel);//保存到数据库
                                    tdata.Tag = 1;
                                    Newtonsoft.Json.Linq.JObject joabj = new Newtonsoft.Json.Linq.JObject();
                                    // The audit_id from the application response is the only field
                                    // returned to the caller.
                                    joabj["audit_id"] = applyPrivacyInterfaceModel.Data.audit_id;
                                    tdata.Data = joabj;
                                    tdata.Message = "提交申请隐私接口成功。";
                                    //批量操作日志子表（单条）
                                    BatchSingleDetailEntity singleModel1 = new BatchSingleDetailEntity();
                                    singleModel1.BatchSingleDetailId = Guid.NewGuid().ToString();
                                    singleModel1.BatchMainId = batchMainId;
                                    singleModel1.ParameterModel = 1;//类型(1.第三方平台主体 2授权账号)
                                    singleModel1.ParameterKeyId = mainModelList[0].APPMainId;//参数主键Id
                                    singleModel1.ParameterNo = batchMainId;//参数编号
                                    singleModel1.Note = "申请隐私接口成功。";//备注内容
                                    batchSingleDetailModelList.Add(singleModel1);
                                }
                                else
                                {
                                    // When errcode is not success, the Message is taken from the
                                    // wrapper's Message, not from Data, with a fixed fallback
                                    // text.
                                    tdata.Tag = 0;
                                    if (!string.IsNullOrEmpty(applyPrivacyInterfaceModel.Message))
                                    {
                                        tdata.Message = applyPrivacyInterfaceModel.Message;
                                    }
                                    else
                                    {
                                        tdata.Message = "申请隐私接口失败。";
                                    }
                                }
                            }
                            else
                            {
                                //失败
                                tdata.Tag = 0;
                                if (!string.IsNullOrEmpty(applyPrivacyInterfaceModel.Message))
                                {
                                    tdata.Message = applyPrivacyInterfaceModel.Message;
                                }
                                else
                                {
                                    tdata.Message = "申请隐私接口失败。";
                                }
                            }
                        }
                        #endregion
                    }
                    else
                    {
                        // Refresh failure: no privacy call is made, and the wrapper's Message or a
                        // fixed text is returned.
                        tdata.Tag = 0;
                        if (!string.IsNullOrEmpty(refreshModel.Message))
                        {
                            tdata.Message = refreshModel.Message;
                        }
                        else
                        {
                            tdata.Message = "（刷新）授权令牌token失败。";
                        }
                    }

                    // The batch log is written in its own transaction after all remote calls and
                    // account updates, which have already been saved on their own. The main row is
                    // always included; the detail list is empty on failure paths.
                    var transactionInns = this.BaseRepository("WSDataLink");
                    try
                    {
                        transactionInns.BeginTrans();
                        transactionInns.Insert(batchMainModelList);//保存批量操作日志主表
                        transactionInns.SaveChanges();
                        transactionInns.Insert(batchSingleDetailModelList);//保存批量操作日志子表（单条）
                        transactionInns.Commit();
                    }
                    catch (Exception)
                    {
                        // A failure while writing the log is rolled back and swallowed, so the
                        // returned result still reflects the remote outcome.
                        transactionInns.Rollback();
                    }

                }
            }
            catch (Exception ex)
            {
                // Any exception in the steps above, including database or null-reference errors,
                // becomes Tag 0 with the exception message added to a fixed prefix.
                tdata.Tag = 0;
                tdata.Message = "服务器错误，" + ex.Message.ToString();
            }
            return tdata;
        }

        /// <summary>
        /// 获取提交隐私接口
        /// </summary>
        /// <returns></returns>
        public TData<Newtonsoft.Json.Linq.JObject> GetPrivacyInterface(string keyValue)
        {
            // Follows the same token and refresh steps as ApplyPrivacyInterface but makes only a
            // read-only status call and writes no batch log.
            TData<Newtonsoft.Json.Linq.JObject> tdata = new TData<Newtonsoft.Json.Linq.JObject>();
            try
            {
                // The component-token acquisition below is identical to the one in
                // ApplyPrivacyInterface, including reuse by expiry and storing a new row.
                string appId = Config.GetValue("WXAppId");
                string appSecret = Config.GetValue("WXAppSecret");
                List<APPMainEntity> mainModelList = new List<APPMainEntity>();
                string componentAccessTocken = "";

                // One wrapper instance serves the component token, refresh and status calls.
                WXService wXService = new WXService();

                //判断token是否过期
                List<APPTokenEntity> tokenModelList = this.BaseRepository("WSDataLink").FindList<APPTokenEntity>("select top 1 * from WX_APPToken where AppId='" + appId + "' order by CreateDate desc").ToList();
                // With no cached row, or with a null or past expiry, a new token is requested from
                // the newest verify-ticket callback.
                if (tokenModelList.Count > 0)
                {
                    if (tokenModelList[0].Expiretime != null && Extensions.ToDate(tokenModelList[0].Expiretime) > DateTime.Now)
                    {
                        componentAccessTocken = tokenModelList[0].Token;//token未过期
                    }
                    else
                    {
                        //需要重新获取新的token
                        List<CallBackComponentEntity> callBackComponentModelList = this.BaseRepository("WSDataLink").FindList<CallBackComponentEntity>("select top 1 * from WX_CallBackComponent where Infotype='component_verify_ticket' order by CreateDate desc").ToList();
                        if (callBackComponentModelList.Count > 0)//如果相应符合条件数量大于0
                        {
                            // A successful fetch is stored as a new WX_APPToken row with expiry
                            // now plus the returned seconds, so later calls reuse it.
                            TData<Newtonsoft.Json.Linq.JObject> tokenRes = wXService.GetComponentAccessToken(appId, appSecret, callBackComponentModelList[0].PostBody);
                            //如果获第三方平台访问令牌失败 返回结果信息等会微信将会继续推送的
                            if (tokenRes.Tag == 1 || tokenRes.Data != null)
                            {
                                APPTokenEntity aPPTokenModel = new APPTokenEntity();
                                aPPTokenModel.APPTokenId = Guid.NewGuid().ToString();
                                aPPTokenModel.CategoryId = 1;
                                aPPTokenModel.AppId = appId.ToString();
                                aPPTokenModel.Token = tokenRes.Data["Token"].ToString();
                                componentAccessTocken = tokenRes.Data["Token"].ToString();
                                aPPTokenModel.Expiretime = DateTime.Now.AddSeconds(Extensions.ToInt(tokenRes.Data["Expiretime"].ToString()));
                                aPPTokenModel.CreateDate = DateTime.Now;
                                this.BaseRepository("WSDataLink").Insert(aPPTokenModel); //保存到数据库
                            }
                            else
                            {
                                // The Message set here is replaced by the empty-token check below,
                                // because componentAccessTocken stays empty on this path.
                                tdata.Tag = 0;
                                if (!string.IsNullOrEmpty(tokenRes.Message))
                                {
                                    tdata.Message = tokenRes.Message;
                                }
                                else
                                {
                                    tdata.Message = "获取token失败。";
                                }
                            }
                        }
                    }
                }
                else
                {
                    //需要重新获取新的token
                    List<CallBackComponentEntity> callBackComponentModelList = this.BaseRepository("WSDataLink").FindList<CallBackComponentEntity>("select top 1 * from WX_CallBackComponent where Infotype='component_verify_ticket' order by CreateDate desc").ToList();
                    if (callBackComponentModelList.Count > 0)//如果相应符合条件数量大于0
                    {
                        // Same fetch as the expired branch, used when the platform app id has no
                        // token row yet.
                        TData<Newtonsoft.Json.Linq.JObject> tokenRes = wXService.GetComponentAccessToken(appId, appSecret, callBackComponentModelList[0].PostBody);
                        //如果获第三方平台访问令牌失败 返回结果信息等会微信将会继续推送的
                        if (tokenRes.Tag == 1 || tokenRes.Data != null)
                        {
                            APPTokenEntity aPPTokenModel = new APPTokenEntity();
                            aPPTokenModel.APPTokenId = Guid.NewGuid().ToString();
                            aPPTokenModel.CategoryId = 1;
                            aPPTokenModel.AppId = appId.ToString();
                            aPPTokenModel.Token = tokenRes.Data["Token"].ToString();
                            componentAccessTocken = tokenRes.Data["Token"].ToString();
                            aPPTokenModel.Expiretime = DateTime.Now.AddSeconds(Extensions.ToInt(tokenRes.Data["Expiretime"].ToString()));
                            aPPTokenModel.CreateDate = DateTime.Now;
                            this.BaseRepository("WSDataLink").Insert(aPPTokenModel); //保存到数据库
                        }
                        else
                        {
                            tdata.Tag = 0;
                            if (!string.IsNullOrEmpty(tokenRes.Message))
                            {
                                tdata.Message = tokenRes.Message;
                            }
                            else
                            {
                                tdata.Message = "获取token失败。";
                            }
                        }
                    }
                }
                // With no component token, the method returns before the account lookup.
                if (string.IsNullOrEmpty(componentAccessTocken))
                {
                    tdata.Tag = 0;
                    tdata.Message = "获取第三方token失败。";
                    return tdata;
                }


                // The account is selected by keyValue as a bound parameter. With no match, the
                // method returns without setting Tag or Message.
                mainModelList = this.BaseRepository("WSDataLink").FindList<APPMainEntity>("select top 1 * from WX_APPMain where APPMainId=@keyValue", new { keyValue = keyValue }).ToList();
                if (mainModelList.Count > 0)
                {
                    //刷新token
                    TData<RefreshAuthorizerTokenResult> refreshModel = wXService.ApiAuthorizerToken(componentAccessTocken, appId, mainModelList[0].AppId, mainModelList[0].Refreshtoken);
                    // The account's stored refresh token is exchanged for a new access token,
                    // which the status query needs.
                    if (refreshModel.Tag == 1)
                    {
                        //刷新成功，保存到数据库
                        string refreshTokenStr = refreshModel.Data.authorizer_access_token.ToString();
                        string refreshRefreshtoken = refreshModel.Data.authorizer_refresh_token.ToString();
                        int expires_in = refreshModel.Data.expires_in; string exp = expires_in.ToString();
                        // The token row and refresh-token update are stored only when the
                        // refreshed access token is non-empty.
                        if (!string.IsNullOrEmpty(refreshModel.Data.authorizer_access_token))
                        {
                            //保存token
                            APPTokenEntity aPPTokenModel = new APPTokenEntity();
                            aPPTokenModel.APPTokenId = Guid.NewGuid().ToString();
                            aPPTokenModel.CategoryId = 1;
                            aPPTokenModel.AppId = mainModelList[0].AppId;
                            aPPTokenModel.Token = refreshModel.Data.authorizer_access_token.ToString();
                            aPPTokenModel.Expiretime = DateTime.Now.AddSeconds(Extensions.ToInt(refreshModel.Data.expires_in.ToString()));
                            aPPTokenModel.CreateDate = DateTime.Now;
                            this.BaseRepository("WSDataLink").Insert(aPPTokenModel); //保存到数据库

                            // The stored refresh token is overwritten so later calls, including
                            // ApplyPrivacyInterface, refresh with the newest one.
                            this.BaseRepository("WSDataLink").ExecuteBySql("update WX_APPMain set Refreshtoken=@refreshtoken where APPMainId=@appMainId", new { refreshtoken = refreshRefreshtoken, appMainId = mainModelList[0].APPMainId });//保存到数据库
                        }

                        //1.获取隐私接口检测状态
                        TData<GetPrivacyInterfaceJsonResult> applyPrivacyInterfaceStatusModel = wXService.GetPrivacyInterface(refreshTokenStr);
                        
                        // Tag 1 means the wrapper call completed. errcode then separates a
                        // successful query from an error the API reported.
                        if (applyPrivacyInterfaceStatusModel.Tag == 1)
                        {
                            if (applyPrivacyInterfaceStatusModel.Data.errcode == ReturnCode.请求成功)
                            {
                                tdata.Tag = 1;
                                // Serializing the typed result and parsing it back as a JObject
                                // passes the whole status payload, including interface_list, to
                                // the caller without mapping each field.
                                tdata.Data= Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(Newtonsoft.Json.JsonConvert.SerializeObject(applyPrivacyInterfaceStatusModel.Data));
                                tdata.Message = "获取隐私接口成功。";
                            }
                            else
                            {
                                tdata.Tag = 0;
                                // Here the API's own errmsg from Data is returned, unlike the
                                // transport-failure branch below, which uses the wrapper's
                                // Message.
                                tdata.Message = applyPrivacyInterfaceStatusModel.Data.errmsg;
                            }
                        }
                        else
                        {
                            tdata.Tag = 0;
                            if (!string.IsNullOrEmpty(applyPrivacyInterfaceStatusModel.Message))
                            {
                                tdata.Message = applyPrivacyInterfaceStatusModel.Message;
                            }
                            else
                            {
                                tdata.Message = "获取隐私接口失败。";
                            }
                        }
                    }
                    else
                    {
                        // Refresh failure: no status query is made, and the wrapper's Message or a
                        // fixed text is returned.
                        tdata.Tag = 0;
                        if (!string.IsNullOrEmpty(refreshModel.Message))
                        {
                            tdata.Message = refreshModel.Message.ToString();
                        }
                        else
                        {
                            tdata.Message = "（刷新）授权令牌token失败。";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception along the way becomes Tag 0 with the exception message after a
                // fixed prefix.
                tdata.Tag = 0;
                tdata.Message = "服务器错误，" + ex.Message.ToString();
            }
            return tdata;
        }
    }
}
