/*
 * Manages privacy settings for one authorized WeChat account. One method sends the owner's contact
 * details and privacy key/text pairs to WeChat, and the other reads back the privacy items that
 * can be set. Both follow the same chain. First they get a component access token for the
 * configured third-party app: an unexpired row in WX_APPToken is reused, and otherwise a new token
 * is requested with the latest stored component_verify_ticket callback and then saved. Next they
 * exchange the account's stored refresh token for an authorizer access token, save the new token
 * row and refresh token, and call the WeChat service with that token. All database work goes
 * through the "WSDataLink" repository. The setting method also marks initialisation step A as done
 * and records a batch log inside a transaction.
 */
using Dapper;
using TALBEREN.Application.ToolEntity;
using Obmevex.Application.Organization;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Obmevex.DataBase;
using Obmevex.DataBase.SqlSugarRepository;
using WeChatThirdPartyService;
using WeChatThirdPartyService.Model;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    public partial class APPMainService : RepositoryFactory
    {
        /// <summary>
        /// 保存时设置隐私
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public TData<JObject> SetPrivacySetting(string keyValue, SetPrivacySettingModel model)
        {
            // The result starts empty. Failure paths set Tag 0 with a message, and success sets
            // Tag 1. If no WX_APPMain row matches keyValue, the result is returned without either
            // being set here.
            TData<JObject> obj = new TData<JObject>();
            try
            {

                // WXAppId and WXAppSecret identify the third-party component app itself, not the
                // authorized account. The account's own AppId comes from the WX_APPMain row later.
                string authorizerAppId = Obmevex.Util.Config.GetValue("WXAppId");
                string componentAppSecret = Obmevex.Util.Config.GetValue("WXAppSecret");
                List<APPMainEntity> list = new List<APPMainEntity>();
                string component_access_token = "";
                WeChatThirdPartyService.WXService wxService = new WeChatThirdPartyService.WXService();
                // Only the newest token row for the component app is considered. Each refresh
                // inserts a new row rather than updating an old one, so older rows stay in the
                // table.
                List<APPTokenEntity> list2 = this.BaseRepository("WSDataLink").FindList<APPTokenEntity>("select top 1 * from WX_APPToken where AppId=@appId order by CreateDate desc", new { appId = authorizerAppId }).ToList();

                if (list2.Count > 0)
                {
                    // A cached token is reused only if it has an expiry that is still in the
                    // future. A null or past Expiretime falls through to requesting a new token.
                    if (list2[0].Expiretime != null && list2[0].Expiretime.ToDate() > DateTime.Now)
                    {
                        component_access_token = list2[0].Token;
                    }
                    else
                    {
                        // The newest stored component_verify_ticket callback supplies the ticket.
                        // If none has been received yet, no request is made and the token stays
                        // empty, which the check below turns into a failure.
                        List<CallBackComponentEntity> list4 = this.BaseRepository("WSDataLink").FindList<CallBackComponentEntity>("select top 1 * from WX_CallBackComponent where Infotype='component_verify_ticket' order by CreateDate desc").ToList();
                        if (list4.Count > 0)
                        {
                            // The callback's raw PostBody is passed as is, and Data is read back
                            // for its Token and Expiretime fields.
                            TData<JObject> prcComp = wxService.GetComponentAccessToken(authorizerAppId, componentAppSecret, list4[0].PostBody);
                            // Either a Tag of 1 or a non-null Data is taken as success, and Token
                            // and Expiretime are then read from Data.
                            if (prcComp.Tag == 1 || prcComp.Data != null)
                            {
                                // Expiry is stored as an absolute time. If Data["Expiretime"] is
                                // "7200" and it is now 10:00, the row expires at 12:00, so the
                                // check above reuses it until then.
                                APPTokenEntity entity = new APPTokenEntity
                                {
                                    APPTokenId = Guid.NewGuid().ToString(),
                                    CategoryId = 1,
                                    AppId = authorizerAppId.ToString(),
                                    Token = prcComp.Data["Token"].ToString(),
                                    Expiretime = DateTime.Now.AddSeconds(Extensions.ToInt(prcComp.Data["Expiretime"].ToString())),
                                    CreateDate = DateTime.Now,
                                };
                                // The token is used straight away from the response; the inserted
                                // row only serves later calls.
                                component_access_token = prcComp.Data["Token"].ToString();
                                this.BaseRepository("WSDataLink").Insert(entity);
                            }
                            else
                            {
                                // This message does not reach the caller. No token was obtained,
                                // so the empty-token check after this block overwrites it with the
                                // generic third-party token failure.
                                obj.Tag = 0;
                                if (!String.IsNullOrEmpty(prcComp.Message))
                                {
                                    obj.Message = prcComp.Message;
                                }
                                else
                                {
                                    obj.Message = "获取token失败。";
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Same request-and-store sequence as the expired case above, taken when no
                    // token row exists yet for the component app.
                    List<CallBackComponentEntity> list4 = this.BaseRepository("WSDataLink").FindList<CallBackComponentEntity>("select top 1 * from WX_CallBackComponent where Infotype='component_verify_ticket' order by CreateDate desc").ToList();
                    if (list4.Count > 0)
                    {
                        TData<JObject> prcComp = wxService.GetComponentAccessToken(authorizerAppId, componentAppSecret, list4[0].PostBody);
                        if (prcComp.Tag == 1 || prcComp.Data != null)
                        {
                            APPTokenEntity entity = new APPTokenEntity
                            {
                                APPTokenId = Guid.NewGuid().ToString(),
                                CategoryId = 1,
                                AppId = authorizerAppId.ToString(),
                                Token = prcComp.Data["Token"].ToString(),
                                Expiretime = DateTime.Now.AddSeconds(Extensions.ToInt(prcComp.Data["Expiretime"].ToString())),
                                CreateDate = DateTime.Now,
                            };
                            component_access_token = prcComp.Data["Token"].ToString();
                            this.BaseRepository("WSDataLink").Insert(entity);
                        }
                        else
                        {
                            obj.Tag = 0;
                            if (!String.IsNullOrEmpty(prcComp.Message))
                            {
                                obj.Message = prcComp.Message;
                            }
                            else
                            {
                                obj.Message = "获取token失败。";
                            }
                        }
                    }
                }
                // Each path that ends without a component token stops here, before any account row
                // is read or any batch record is created.
                if (String.IsNullOrEmpty(component_access_token))
                {
                    obj.Tag = 0;
                    obj.Message = "获取第三方token失败。";
                    return obj;
                }

                // keyValue is the APPMainId of the authorized account. If no row matches,
                // everything below is skipped and the result is returned untouched.
                List<APPMainEntity> listMain = this.BaseRepository("WSDataLink").FindList<APPMainEntity>("select top 1 * from WX_APPMain where APPMainId=@keyValue", new { keyValue = keyValue }).ToList();
                if (listMain.Count > 0)
                {
                    // The batch lists are filled during the run and saved together at the end. The
                    // main batch row is added at once, so it is saved whatever the WeChat outcome;
                    // a detail row is added only on success.
                    List<BatchMainEntity> batchMainList = new List<BatchMainEntity>(); ;
                    List<BatchSingleDetailEntity> batchSingleList = new List<BatchSingleDetailEntity>();
                    List<BatchMultiDetailEntity> batchMultiList = new List<BatchMultiDetailEntity>();
                    // batchId serves both as the BatchMainId and as the detail row's ParameterNo,
                    // which ties the detail back to this batch.
                    string batchId = Guid.NewGuid().ToString();
                    BatchMainEntity batchMainEntity = new BatchMainEntity();
                    batchMainEntity.Create();
                    batchMainEntity.BatchMainId = batchId;
                    batchMainEntity.BatchNo = Str.GetNew15();
                    batchMainEntity.BatchTitle = "设置隐私";
                    batchMainEntity.CategoryId = 1;
                    batchMainEntity.BusinessCategoryId = "设置隐私";
                    batchMainEntity.OperationCategoryId = "更新";
                    batchMainList.Add(batchMainEntity);

                    // Exchanges the account's stored Refreshtoken for a fresh authorizer access
                    // token, using the component token and component AppId obtained above. No
                    // cached authorizer token is checked first, so a new one is requested on each
                    // call that reaches this point.
                    TData<RefreshAuthorizerTokenResult> refresh = wxService.ApiAuthorizerToken(component_access_token, authorizerAppId, listMain[0].AppId, listMain[0].Refreshtoken);
                    if (refresh.Tag == 1)
                    {
                        string authorizer_access_token = refresh.Data.authorizer_access_token.ToString();
                        string authorizer_refresh_token = refresh.Data.authorizer_refresh_token.ToString();
                        string authorizer_access_token_expires_in = refresh.Data.expires_in.ToString();
                        // When a token comes back, it is logged as a new WX_APPToken row under the
                        // account's AppId, and the new refresh token is written back.
                        if (!String.IsNullOrEmpty(refresh.Data.authorizer_access_token))
                        {
                            APPTokenEntity entity = new APPTokenEntity
                            {
                                APPTokenId = Guid.NewGuid().ToString(),
                                CategoryId = 1,
                                AppId = listMain[0].AppId,
                                Token = refresh.Data.authorizer_access_token.ToString(),
                                Expiretime = DateTime.Now.AddSeconds(Extensions.ToInt(refresh.Data.expires_in.ToString())),
                                CreateDate = DateTime.Now,
                            };
                            this.BaseRepository("WSDataLink").Insert(entity);
                            // Only the Refreshtoken column is written here, so the next call
                            // exchanges the newest refresh token.
                            this.BaseRepository("WSDataLink").ExecuteBySql("update WX_APPMain set Refreshtoken=@refreshToken where APPMainId=@appMainId", new { refreshToken = authorizer_refresh_token, appMainId = listMain[0].APPMainId });
                        }

                        // Owner settings are copied field by field from the request model;
                        // model.media_id is sent as ext_file_media_id.
                        SetPrivacySettingData_OwnerSetting owner = new SetPrivacySettingData_OwnerSetting();

                        owner.contact_email = model.contact_email;
                        owner.contact_phone = model.contact_phone;
                        owner.contact_qq = model.contact_qq;
                        owner.contact_weixin = model.contact_weixin;
                        owner.notice_method = model.notice_method;
                        owner.ext_file_media_id = model.media_id;
                        owner.store_expire_timestamp = model.store_expire_timestamp;

                        // privacy_ver is converted with Extensions.ToInt before being passed to
                        // the service.
                        int privacyVer = Extensions.ToInt(model.privacy_ver);
                        List<SetPrivacySettingData_SettingList> setting_list = new List<SetPrivacySettingData_SettingList>();
                        // Each incoming entry is reduced to its privacy_key and privacy_text,
                        // keeping the request's order.
                        for (int i = 0; i < model.setting_list.Count(); i++)
                        {
                            SetPrivacySettingData_SettingList settingList = new SetPrivacySettingData_SettingList();
                            settingList.privacy_key = model.setting_list[i].privacy_key;
                            settingList.privacy_text = model.setting_list[i].privacy_text;
                            setting_list.Add(settingList);
                        }

                        // Tag reports whether the call itself went through. The WeChat errcode
                        // inside Data is checked separately below.
                        TData<GetWxJsonResult> data = wxService.SetPrivacySetting(authorizer_access_token, owner, setting_list, privacyVer);
                        if (data.Tag == 1)
                        {
                            // Only ReturnCode.请求成功 counts as success. Any other errcode returns
                            // WeChat's errmsg, leaves the account row unchanged and adds no batch
                            // detail.
                            if (data.Data.errcode == Senparc.Weixin.ReturnCode.请求成功)
                            {
                                // The row is read again rather than reusing listMain[0], so the
                                // entity written back holds the Refreshtoken stored by the SQL
                                // update above, not the value loaded before it.
                                List<APPMainEntity> listMain1 = this.BaseRepository("WSDataLink").FindList<APPMainEntity>("select top 1 * from WX_APPMain where APPMainId=@appMainId", new { appMainId = listMain[0].APPMainId }).ToList();
                                APPMainEntity appMainEntity = new APPMainEntity();
                                appMainEntity = listMain1[0];
                                appMainEntity.Modify(appMainEntity.APPMainId);

                                appMainEntity.InitAMark = 1;
                                // InitMark becomes 3 only when all three step marks are 1 and
                                // ParameterA is filled. With InitBMark = 1, InitCMark = 1 and
                                // ParameterA = "x", it is set and InitDate is stamped. If
                                // InitCMark is 0, InitMark keeps its stored value.
                                if (appMainEntity.InitAMark == 1 && appMainEntity.InitBMark == 1 && appMainEntity.InitCMark == 1 && !String.IsNullOrEmpty(appMainEntity.ParameterA))
                                {
                                    appMainEntity.InitMark = 3;
                                    appMainEntity.InitDate = DateTime.Now;
                                }
                                // InitADate is stamped on each success, whether or not the overall
                                // initialisation is complete.
                                appMainEntity.InitADate = DateTime.Now;
                                this.BaseRepository("WSDataLink").Update(appMainEntity);
                                // Success returns Tag 1 and a message only; obj.Data is never
                                // filled by this method.
                                obj.Tag = 1;
                                obj.Message = "设置隐私成功。";

                                // The detail row records which account (ParameterKeyId) the batch
                                // acted on, along with the outcome note.
                                BatchSingleDetailEntity batchSingleEntity1 = new BatchSingleDetailEntity();
                                batchSingleEntity1.BatchSingleDetailId = Guid.NewGuid().ToString();
                                batchSingleEntity1.BatchMainId = batchId;
                                batchSingleEntity1.ParameterModel = 1;
                                batchSingleEntity1.ParameterKeyId = listMain[0].APPMainId;
                                batchSingleEntity1.ParameterNo = batchId;
                                batchSingleEntity1.Note = "设置隐私成功。";
                                batchSingleList.Add(batchSingleEntity1);
                            }
                            else
                            {
                                obj.Tag = 0;
                                obj.Message = data.Data.errmsg;
                            }
                        }
                        else
                        {
                            // A Tag other than 1 means the call did not complete. Its message,
                            // when present, is appended to the failure text.
                            obj.Tag = 0;
                            if (!String.IsNullOrEmpty(data.Message))
                            {
                                obj.Message = "设置隐私失败," + data.Message;
                            }
                            else
                            {
                                obj.Message = "设置隐私失败。";
                            }
                        }
                    }
                    else
                    {
                        // Without a refreshed authorizer token no privacy call is made, but the
                        // batch main row is still saved below.
                        obj.Tag = 0;
                        if (String.IsNullOrEmpty(refresh.Message))
                        {
                            obj.Message = "（刷新）授权令牌token失败。";
                        }
                        else
                        {
                            obj.Message = "（刷新）授权令牌token失败，" + refresh.Message;
                        }
                    }

                    // Batch rows are saved in one transaction. The main rows are inserted and
                    // flushed with SaveChanges before the detail rows that carry their
                    // BatchMainId, and then both commit together.
                    IRepository db = this.BaseRepository("WSDataLink");
                    try
                    {
                        db.BeginTrans();
                        db.Insert(batchMainList);
                        db.SaveChanges();
                        db.Insert(batchSingleList);
                        db.Commit();

                    }
                    catch (Exception ex)
                    {
                        // A failure here rolls back the batch log only and is not reported. obj
                        // keeps the result of the WeChat call, and the token and account-row
                        // writes were made before BeginTrans.
                        db.Rollback();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the token, WeChat or account-row steps becomes a generic
                // server error message, without the exception text.
                obj.Tag = 0;
                obj.Message = "服务器错误。";
            }

            return obj;
        }

        /// <summary>
        /// 获取可设置的隐私项
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public TData<GetPrivacySettingResult> GetPrivacySetting(string keyValue)
        {
            // Reads the privacy items for one authorized account. It shares the token chain of
            // SetPrivacySetting but writes nothing beyond new token rows and the refreshed
            // Refreshtoken, and it keeps no batch log.
            TData<GetPrivacySettingResult> obj = new TData<GetPrivacySettingResult>();
            try
            {

                string authorizerAppId = Obmevex.Util.Config.GetValue("WXAppId");
                string componentAppSecret = Obmevex.Util.Config.GetValue("WXAppSecret");
                List<APPMainEntity> list = new List<APPMainEntity>();
                string component_access_token = "";
                WeChatThirdPartyService.WXService wxService = new WeChatThirdPartyService.WXService();
                // Same lookup of the newest component token row as in SetPrivacySetting. The
                // branches below behave identically, so a change to one method's token handling
                // must be made in both.
                List<APPTokenEntity> list2 = this.BaseRepository("WSDataLink").FindList<APPTokenEntity>("select top 1 * from WX_APPToken where AppId=@appId order by CreateDate desc", new { appId = authorizerAppId }).ToList();

                if (list2.Count > 0)
                {
                    // A cached token is reused only while Expiretime is set and in the future.
                    if (list2[0].Expiretime != null && list2[0].Expiretime.ToDate() > DateTime.Now)
                    {
                        component_access_token = list2[0].Token;
                    }
                    else
                    {
                        // No stored ticket means no request, which leaves the token empty for the
                        // check below.
                        List<CallBackComponentEntity> list4 = this.BaseRepository("WSDataLink").FindList<CallBackComponentEntity>("select top 1 * from WX_CallBackComponent where Infotype='component_verify_ticket' order by CreateDate desc").ToList();
                        if (list4.Count > 0)
                        {
                            TData<JObject> prcComp = wxService.GetComponentAccessToken(authorizerAppId, componentAppSecret, list4[0].PostBody);
                            if (prcComp.Tag == 1 || prcComp.Data != null)
                            {
                                APPTokenEntity entity = new APPTokenEntity
                                {
                                    APPTokenId = Guid.NewGuid().ToString(),
                                    CategoryId = 1,
                                    AppId = authorizerAppId.ToString(),
                                    Token = prcComp.Data["Token"].ToString(),
                                    Expiretime = DateTime.Now.AddSeconds(Extensions.ToInt(prcComp.Data["Expiretime"].ToString())),
                                    CreateDate = DateTime.Now,
                                };
                                component_access_token = prcComp.Data["Token"].ToString();
                                this.BaseRepository("WSDataLink").Insert(entity);
                            }
                            else
                            {
                                // As in SetPrivacySetting, the empty-token check replaces this
                                // message with the generic failure, because no token was obtained.
                                obj.Tag = 0;
                                if (!String.IsNullOrEmpty(prcComp.Message))
                                {
                                    obj.Message = prcComp.Message;
                                }
                                else
                                {
                                    obj.Message = "获取token失败。";
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Taken when no token row exists yet for the component app.
                    List<CallBackComponentEntity> list4 = this.BaseRepository("WSDataLink").FindList<CallBackComponentEntity>("select top 1 * from WX_CallBackComponent where Infotype='component_verify_ticket' order by CreateDate desc").ToList();
                    if (list4.Count > 0)
                    {
                        TData<JObject> prcComp = wxService.GetComponentAccessToken(authorizerAppId, componentAppSecret, list4[0].PostBody);
                        if (prcComp.Tag == 1 || prcComp.Data != null)
                        {
                            APPTokenEntity entity = new APPTokenEntity
                            {
                                APPTokenId = Guid.NewGuid().ToString(),
                                CategoryId = 1,
                                AppId = authorizerAppId.ToString(),
                                Token = prcComp.Data["Token"].ToString(),
                                Expiretime = DateTime.Now.AddSeconds(Extensions.ToInt(prcComp.Data["Expiretime"].ToString())),
                                CreateDate = DateTime.Now,
                            };
                            component_access_token = prcComp.Data["Token"].ToString();
                            this.BaseRepository("WSDataLink").Insert(entity);
                        }
                        else
                        {
                            obj.Tag = 0;
                            if (!String.IsNullOrEmpty(prcComp.Message))
                            {
                                obj.Message = prcComp.Message;
                            }
                            else
                            {
                                obj.Message = "获取token失败。";
                            }
                        }
                    }
                }
                // Stops before touching the account row when no component token could be obtained.
                if (String.IsNullOrEmpty(component_access_token))
                {
                    obj.Tag = 0;
                    obj.Message = "获取第三方token失败。";
                    return obj;
                }

                // If no APPMainId matches, the result is returned with Tag and Data left as
                // constructed.
                List<APPMainEntity> listMain = this.BaseRepository("WSDataLink").FindList<APPMainEntity>("select top 1 * from WX_APPMain where APPMainId=@keyValue", new { keyValue = keyValue }).ToList();
                if (listMain.Count > 0)
                {
                    // A fresh authorizer token is requested on every read as well. Each refresh
                    // that returns a token adds a WX_APPToken row.
                    TData<RefreshAuthorizerTokenResult> refresh = wxService.ApiAuthorizerToken(component_access_token, authorizerAppId, listMain[0].AppId, listMain[0].Refreshtoken);
                    if (refresh.Tag == 1)
                    {
                        string authorizer_access_token = refresh.Data.authorizer_access_token.ToString();
                        string authorizer_refresh_token = refresh.Data.authorizer_refresh_token.ToString();
                        string authorizer_access_token_expires_in = refresh.Data.expires_in.ToString();
                        // Saving the refresh token matters here too: the next call, from either
                        // method, exchanges whatever Refreshtoken the row holds.
                        if (!String.IsNullOrEmpty(refresh.Data.authorizer_access_token))
                        {
                            APPTokenEntity entity = new APPTokenEntity
                            {
                                APPTokenId = Guid.NewGuid().ToString(),
                                CategoryId = 1,
                                AppId = listMain[0].AppId,
                                Token = refresh.Data.authorizer_access_token.ToString(),
                                Expiretime = DateTime.Now.AddSeconds(Extensions.ToInt(refresh.Data.expires_in.ToString())),
                                CreateDate = DateTime.Now,
                            };
                            this.BaseRepository("WSDataLink").Insert(entity);
                            this.BaseRepository("WSDataLink").ExecuteBySql("update WX_APPMain set Refreshtoken=@refreshToken where APPMainId=@appMainId", new { refreshToken = authorizer_refresh_token, appMainId = listMain[0].APPMainId });
                        }

                        // The second argument is passed as the constant 2. On success the
                        // service's result object is returned to the caller unchanged as Data.
                        TData<GetPrivacySettingResult> data = wxService.GetPrivacySetting(authorizer_access_token, 2);
                        if (data.Tag == 1)
                        {
                            // If the call went through but errcode is not success, the result has
                            // Tag 0, WeChat's errmsg and no Data.
                            if (data.Data.errcode == Senparc.Weixin.ReturnCode.请求成功)
                            {
                                obj.Tag = 1;
                                obj.Data = data.Data;
                                obj.Message = "获取设置隐私成功。";
                            }
                            else
                            {
                                obj.Tag = 0;
                                obj.Message = data.Data.errmsg;
                            }
                        }
                        else
                        {
                            // data.Message is appended even when it is empty, which leaves just
                            // the prefix.
                            obj.Tag = 0;
                            obj.Message = "获取设置隐私失败," + data.Message;
                        }
                    }
                    else
                    {
                        obj.Tag = 0;
                        // The refresh message is appended directly after the fixed text, with no
                        // separator.
                        obj.Message = "（刷新）授权令牌token失败。" + refresh.Message;
                    }
                }
            }
            catch (Exception ex)
            {
                // Here the exception's own message is appended, so callers of this method see
                // details that SetPrivacySetting does not return.
                obj.Tag = 0;
                obj.Message = "服务器错误，" + ex.Message.ToString();
            }

            return obj;
        }
    }
}
