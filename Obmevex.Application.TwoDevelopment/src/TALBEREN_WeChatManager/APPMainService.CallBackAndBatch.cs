/*
 * Handles three app-level operations against the "WSDataLink" repository: recording a code-review
 * callback, and two batch jobs that set privacy settings and upload template code for many
 * mini-program apps. CallBack hands the raw request to CallBackService and reads "userName",
 * "status" and "Result" from the parsed JSON. It writes a CallBackBiz row and updates the matching
 * WX_APPVersion rows. The two batch methods choose WX_APPMain rows from a comma-separated id list
 * or from the BatchMark tag, then run one task per app. Those tasks share a locked StringBuilder
 * of messages and a locked list of detail rows. After every task has finished, each method writes
 * a batch header and its details in one transaction, inserting and saving the header before the
 * details.
 */
using Custom.Weixin.Open;
using Custom.Weixin.Open.Entities;
using Obmevex.Util;
using Obmevex.Application.Organization;
using Obmevex.Cache.Base;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.IO;
using System.Security.Cryptography;
using Obmevex.DataBase.Repository;
using Obmevex.DataBase.Sqlsugar;
using System.Data.SqlClient;
using Obmevex.Application.Base.DataWarehouse;
using Obmevex.Application.Base.SystemModule;
using static Custom.Weixin.Open.Entities.GetPluginUserInfoListEntity;
using Newtonsoft.Json;
using System.Drawing.Imaging;
using WeChatThirdPartyService;
using TALBEREN.Application.ToolEntity;
using WeChatThirdPartyService.Model;
using Newtonsoft.Json.Linq;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    public partial class APPMainService : RepositoryFactory
    {

        /// <summary>
        /// 消息回调接口
        /// </summary>
        /// <param name="inputStream">请求主体</param>
        /// <param name="callBackPostModel">请求时附带的通用的时间戳等</param>
        /// <returns></returns>
        public TData<JObject> CallBack(Stream inputStream, PostModel callBackPostModel)
        {
            // Every branch below sets Tag and Message on this result; the outer catch turns any
            // exception, including a missing JSON key, into Tag 0 with the exception text.
            TData<JObject> res = new TData<JObject>();
            try
            {
                CallBackService callBackService = new CallBackService();
                // The parsed callback arrives as a JObject in getRes.Data; the code below indexes
                // it by "userName", "status" and "Result", so each of those keys must be present.
                TData<JObject> getRes = callBackService.CallBack(inputStream, callBackPostModel);
                List<APPVersionEntity> WX_APPVersion = new List<APPVersionEntity>();

                // Either condition is enough to enter this branch, so the else branch runs only
                // when Tag is not 1 and Data is null.
                if (getRes.Tag == 1 || getRes.Data != null)//如果成功
                {
                    List<BatchMainEntity> batchMainEntitys = new List<BatchMainEntity>();

                    List<BatchSingleDetailEntity> batchSingleDetailEntitys = new List<BatchSingleDetailEntity>();
                    List<BatchMultiDetailEntity> batchMultiDetailEntitys = new List<BatchMultiDetailEntity>();
                    // One id links the header to its detail row; the detail uses it both as
                    // BatchMainId and as ParameterNo.
                    var BatchMainId = Guid.NewGuid().ToString();
                    BatchMainEntity batchMainEntity = new BatchMainEntity();
                    batchMainEntity.EnableMark = 1;
                    batchMainEntity.CreateDate = System.DateTime.Now;
                    batchMainEntity.CreateUserId = "System";
                    batchMainEntity.CreateUserId = "微信回调";
                    batchMainEntity.BatchMainId = BatchMainId;
                    batchMainEntity.BatchNo = Str.GetNew15();
                    batchMainEntity.BatchTitle = $"审核回调";
                    batchMainEntity.CategoryId = 1;
                    batchMainEntity.BusinessCategoryId = $"审核回调";
                    batchMainEntity.OperationCategoryId = $"回调";
                    // The header stores the serialized query model so the batch record keeps the
                    // request's parameters alongside the callback outcome.
                    batchMainEntity.SingleContent = callBackPostModel.ToJson();
                    batchMainEntitys.Add(batchMainEntity);
                    // The subquery takes one AppId from WX_APPMain for the callback's userName
                    // (top 1, no ordering), then loads every version row for that AppId; only the
                    // first row is used below.
                    WX_APPVersion = BaseRepository("WSDataLink").FindList<APPVersionEntity>("select * from WX_APPVersion where AppId in(select top 1 AppId from WX_APPMain where UserName=@UserName)", new { UserName = getRes.Data["userName"].ToString() }).ToList();
                    // With no version row nothing is updated and the result is Tag 0, but the
                    // transaction below still runs and writes the header with an empty detail
                    // list.
                    if (WX_APPVersion.Count() > 0)
                    {
                        // Both Tousername and AppId take the version row's APPMainId; the full
                        // parsed response is kept in PostBody.
                        CallBackBizEntity callBackBizEntity = new CallBackBizEntity();
                        callBackBizEntity.CallBackBizId = Guid.NewGuid().ToString();
                        callBackBizEntity.Receivetime = System.DateTime.Now;
                        callBackBizEntity.Tousername = WX_APPVersion[0].APPMainId;
                        callBackBizEntity.AppId = WX_APPVersion[0].APPMainId;
                        callBackBizEntity.Msgtype = "审核回调";
                        callBackBizEntity.Event = "审核回调";
                        callBackBizEntity.PostBody = getRes.ToJson();
                        callBackBizEntity.CreateDate = System.DateTime.Now;
                        // This insert runs on its own, outside the batch transaction below, so it
                        // stays even if that transaction rolls back.
                        BaseRepository("WSDataLink").Insert(callBackBizEntity);


                        BatchSingleDetailEntity batchSingleDetailEntity = new BatchSingleDetailEntity();
                        batchSingleDetailEntity.BatchSingleDetailId = Guid.NewGuid().ToString();
                        batchSingleDetailEntity.BatchMainId = BatchMainId;
                        batchSingleDetailEntity.ParameterModel = 1;
                        batchSingleDetailEntity.ParameterNo = BatchMainId;
                        batchSingleDetailEntity.ParameterKeyId = WX_APPVersion[0].APPMainId;

                        APPVersionEntity upd_WX_APPVersion_entity = new APPVersionEntity();
                        upd_WX_APPVersion_entity = WX_APPVersion[0];

                        // The string flag becomes "true" only for status 2 and decides which
                        // UPDATE statement runs.
                        var checkTongGuo = "false";
                        // Status 2, 3 and 4 each set CheckStatus to the same number and a matching
                        // note; any other value leaves CheckStatus as loaded and Note unset, yet
                        // the UPDATE still runs with the old status and the new result text.
                        if (getRes.Data["status"].ToString() == "2")
                        {
                            upd_WX_APPVersion_entity.CheckStatus = 2;
                            checkTongGuo = "true";
                            batchSingleDetailEntity.Note = $"消息回调通过。";
                        }
                        if (getRes.Data["status"].ToString() == "3")
                        {
                            upd_WX_APPVersion_entity.CheckStatus = 3;
                            batchSingleDetailEntity.Note = $"消息回调不通过。";
                        }
                        if (getRes.Data["status"].ToString() == "4")
                        {
                            upd_WX_APPVersion_entity.CheckStatus = 4;
                            batchSingleDetailEntity.Note = $"消息回调审核延后。";
                        }

                        batchSingleDetailEntitys.Add(batchSingleDetailEntity);
                        // The literal "<br>" is stripped from the result text, e.g.
                        // "line1<br>line2" is stored as "line1line2".
                        upd_WX_APPVersion_entity.CheckResult = getRes.Data["Result"].ToString().Replace("<br>", "");

                        upd_WX_APPVersion_entity.ModifyDate = System.DateTime.Now;

                        if (checkTongGuo== "true")
                        {
                            // Besides the status and result, the passed case also clears SendMark
                            // and SendDate. The WHERE clause uses APPMainId, so every version row
                            // of that app is updated.
                            BaseRepository("WSDataLink").ExecuteBySql("update WX_APPVersion set CheckStatus='" + upd_WX_APPVersion_entity.CheckStatus.ToString() + "',CheckResult=@CheckResult,ModifyDate=getdate(),SendMark=null,SendDate=null  where APPMainId=@APPMainId", new { CheckResult = upd_WX_APPVersion_entity.CheckResult, APPMainId = upd_WX_APPVersion_entity.APPMainId });

                        }
                        else
                        {
                            BaseRepository("WSDataLink").ExecuteBySql("update WX_APPVersion set CheckStatus='" + upd_WX_APPVersion_entity.CheckStatus.ToString() + "',CheckResult=@CheckResult,ModifyDate=getdate() where APPMainId=@APPMainId", new { CheckResult = upd_WX_APPVersion_entity.CheckResult, APPMainId = upd_WX_APPVersion_entity.APPMainId });
                        }

                        res.Tag = 1;
                        // The success message echoes the raw status, userName and Result values
                        // from the callback.
                        res.Message = "存储成功。审核状态：" + getRes.Data["status"].ToString() + "，userName：" + getRes.Data["userName"].ToString() + "，Result：" + getRes.Data["Result"].ToString();
                    }
                    else
                    {
                        res.Tag = 0;
                        res.Message = "未找到记录。";
                    }





                    // The header is inserted and saved before the detail rows go in, inside one
                    // transaction; an exception rolls back and is swallowed, so res keeps the Tag
                    // and Message already set.
                    IRepository db = BaseRepository("WSDataLink");
                    try
                    {
                        db.BeginTrans();
                        db.Insert(batchMainEntitys);

                        db.SaveChanges();
                        db.Insert(batchSingleDetailEntitys);
                        db.Commit();
                    }
                    catch (Exception ex)
                    {
                        db.Rollback();
                    }
                }
                else
                {
                    if (getRes.Tag == 1)
                    {
                        res.Tag = 0;
                        // This branch needs Tag 1, which the outer condition has already routed
                        // into the first branch.
                        res.Message = "存储到其他。PostBody：" + getRes.Data["Result"].ToString();
                    }
                    else
                    {
                        res.Tag = 0;
                        // Reached when the service returned no data and did not report Tag 1.
                        res.Message = "存储失败。";
                    }
                }
            }
            catch (Exception ex)
            {
                res.Tag = 0;
                // The exception text is appended to the message returned to the caller.
                res.Message = "服务器错误。" + ex.Message;
            }
            return res;
        }

        /// <summary>
        /// 批量设置隐私协议
        /// </summary>
        /// <param name="APPMainId"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public TData<JObject> BatchSetPrivacySetting(string APPMainId, SetPrivacySettingModel model)
        {

            var getRes = new TData<JObject>();
            StringBuilder ResMessage = new StringBuilder();
            try
            {
                List<APPMainEntity> WX_APPMain = new List<APPMainEntity>();

                Custom.Weixin.Open.WXMessageService mService = new Custom.Weixin.Open.WXMessageService();

                // Empty pieces are dropped, e.g. "a,,b," gives ["a","b"]; an empty result switches
                // the query below to tag-based selection.
                List<string> APPMainIdList = APPMainId.Split(',').Where(t => t.IsNotEmpty()).ToList();

                // Only enabled apps whose customer row is enabled and not deleted are chosen.
                // Explicit ids limit the set to those apps; otherwise every app whose Tags contain
                // "BatchMark" is used. Str.GetWhereIds builds the IN list from the ids.
                WX_APPMain = BaseRepository("WSDataLink").FindList<APPMainEntity>(@" SELECT * FROM WX_APPMain t WITH(NOLOCK) WHERE 1=1  and t.EnabledMark=1
                    AND EXISTS (SELECT * FROM dbo.Client_CustomerMain a WITH(NOLOCK) WHERE 1=1 AND a.EnabledMark=1 AND a.DeleteMark=0 AND a.CustomerId=t.CustomerId )                    
                    " + (APPMainIdList.IsNotEmptyList() ? " AND APPMainId in (" + Str.GetWhereIds(APPMainIdList) + ")" : $" AND t.Tags like '%BatchMark%'") + " ").ToList();


                // The owner settings, setting list and version are built once and read by every
                // task; nothing in the tasks writes to them.
                var setPrivacySettingData_OwnerSetting = new WeChatThirdPartyService.Model.SetPrivacySettingData_OwnerSetting();
                setPrivacySettingData_OwnerSetting.contact_email = model.contact_email;
                setPrivacySettingData_OwnerSetting.contact_phone = model.contact_phone;
                setPrivacySettingData_OwnerSetting.contact_qq = model.contact_qq;
                setPrivacySettingData_OwnerSetting.contact_weixin = model.contact_weixin;
                setPrivacySettingData_OwnerSetting.notice_method = model.notice_method;
                setPrivacySettingData_OwnerSetting.ext_file_media_id = model.media_id;
                setPrivacySettingData_OwnerSetting.store_expire_timestamp = model.store_expire_timestamp;

                var privacy_ver = model.privacy_ver.ToInt();

                List<WeChatThirdPartyService.Model.SetPrivacySettingData_SettingList> settingList = new List<WeChatThirdPartyService.Model.SetPrivacySettingData_SettingList>();
                // Each key/text pair from the request is copied into the service model in order.
                for (var i = 0; i < model.setting_list.Count(); i++)
                {
                    var t = new WeChatThirdPartyService.Model.SetPrivacySettingData_SettingList();
                    t.privacy_key = model.setting_list[i].privacy_key;
                    t.privacy_text = model.setting_list[i].privacy_text;
                    settingList.Add(t);
                }

                List<BatchMainEntity> batchMainEntitys = new List<BatchMainEntity>();
                List<BatchSingleDetailEntity> batchSingleDetailEntitys = new List<BatchSingleDetailEntity>();
                var BatchMainId = Guid.NewGuid().ToString();
                BatchMainEntity batchMainEntity = new BatchMainEntity();
                batchMainEntity.Create();
                batchMainEntity.BatchMainId = BatchMainId;
                batchMainEntity.BatchNo = Str.GetNew15();
                batchMainEntity.BatchTitle = $"隐私协议权限";
                batchMainEntity.CategoryId = 1;
                batchMainEntity.Note = $"批量编辑；";
                batchMainEntity.BusinessCategoryId = $"维护隐私协议权限";
                batchMainEntity.OperationCategoryId = $"编辑";
                batchMainEntitys.Add(batchMainEntity);

                // The lambda runs once per app on pool threads. It reports through the shared
                // ResMessage and batchSingleDetailEntitys, both locked on every write; its
                // StringBuilder return value is ignored by the caller.
                System.Func<APPMainEntity, StringBuilder> action = mainEntity =>
                {
                    try
                    {
                        string authorizerAccessToken = "";

                        // An empty component token is passed here; the authorizer token comes back
                        // in Description, and either Tag 0 or an empty Description stops this app
                        // with the returned message.
                        var refreshAuthorizerTokenRes = RefreshAuthorizerToken(mainEntity, "");
                        if (refreshAuthorizerTokenRes.Tag == 0 || refreshAuthorizerTokenRes.Description.IsEmpty())
                        {
                            lock (ResMessage) ResMessage.Append("；" + refreshAuthorizerTokenRes.Message);
                            return ResMessage;
                        }
                        else
                        {
                            authorizerAccessToken = refreshAuthorizerTokenRes.Description;
                        }

                        // Tag 1 only means the call completed; the WeChat errcode then decides
                        // whether the setting was accepted.
                        var res = mService.SetPrivacySetting(authorizerAccessToken, setPrivacySettingData_OwnerSetting, settingList, privacy_ver);
                        if (res.Tag == 1)//获取成功
                        {
                            if (res.Data.errcode == Senparc.Weixin.ReturnCode.请求成功)
                            {
                                // InitMark moves to 3 only when the A, B and C marks are all 1 and
                                // ParameterA is set; e.g. InitBMark 1 with InitCMark 0 leaves
                                // InitMark unchanged. The app row is written right away, outside
                                // the final transaction.
                                mainEntity.InitAMark = 1;
                                if (mainEntity.InitAMark == 1 && mainEntity.InitBMark == 1 && mainEntity.InitCMark == 1 && mainEntity.ParameterA.IsNotEmpty())
                                {
                                    mainEntity.InitMark = 3;
                                    mainEntity.InitDate = System.DateTime.Now;
                                }
                                mainEntity.InitADate = System.DateTime.Now;
                                BaseRepository("WSDataLink").Update(mainEntity);
                                lock (ResMessage) ResMessage.Append(mainEntity.CustomerName + " 设置隐私成功；");

                                // A detail row is recorded only for apps whose setting succeeded,
                                // so the detail list doubles as the success list.
                                BatchSingleDetailEntity batchSingleDetailEntity = new BatchSingleDetailEntity();
                                batchSingleDetailEntity.BatchSingleDetailId = Guid.NewGuid().ToString();
                                batchSingleDetailEntity.BatchMainId = BatchMainId;
                                batchSingleDetailEntity.ParameterModel = 1;
                                batchSingleDetailEntity.ParameterKeyId = mainEntity.APPMainId;
                                batchSingleDetailEntity.ParameterNo = BatchMainId;
                                batchSingleDetailEntity.Note = $"设置隐私成功。";

                                lock (batchSingleDetailEntitys) batchSingleDetailEntitys.Add(batchSingleDetailEntity);

                            }
                            else
                            {
                                lock (ResMessage) ResMessage.Append(res.Data.errmsg);
                            }
                        }
                        else
                        {
                            // This clears the overall Tag, but the final step sets Tag 1 again
                            // whenever at least one app succeeded.
                            getRes.Tag = 0;
                            if (res.Message.IsNotEmpty())
                            {
                                lock (ResMessage) ResMessage.Append($"设置隐私失败,{res.Message}。");
                            }
                            else
                            {
                                lock (ResMessage) ResMessage.Append($"设置隐私失败。");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure in one app is caught here, recorded with the customer name,
                        // and does not stop the other tasks.
                        lock (ResMessage) ResMessage.Append($"客户名称[{mainEntity.CustomerName}];异步执行失败，{ex.Message}<br />");
                    }
                    return ResMessage;
                };

                List<Task> tasks = new List<Task>();

                // Parallel.For only starts one Task.Run per app and collects the task under a
                // lock; it returns after every task has been added, though the tasks may still be
                // running and the list order is arbitrary.
                Parallel.For(0, WX_APPMain.Count, i =>
                {
                    var task = Task.Run(() =>
                    {
                        action(WX_APPMain[i]);
                    });
                    lock (tasks)
                    {
                        tasks.Add(task);
                    }
                });

                // Tasks are awaited in chunks of 50, e.g. 120 tasks are awaited as 0–49, 50–99 and
                // 100–119, so all work is done before the results are saved.
                int count = 50;//每50个取一次
                for (int i = 0; i < tasks.Count; i += count)
                {
                    Task.WaitAll(tasks.Skip(i).Take(count).ToArray().Where(t => t != null).ToArray());
                }


                IRepository db = BaseRepository("WSDataLink");
                try
                {
                    // The message holds every per-app note, both successes and failures, whatever
                    // the outcome below.
                    getRes.Message = ResMessage.ToString();
                    // The transaction opens only when some app was selected. Header and details
                    // are written, and Tag set to 1, only when at least one app succeeded;
                    // otherwise the commit is empty.
                    if (WX_APPMain.Count() > 0)
                    {
                        db.BeginTrans();
                        if (batchSingleDetailEntitys.IsNotEmptyList())
                        {
                            db.Insert(batchMainEntitys);
                            db.SaveChanges();
                            db.Insert(batchSingleDetailEntitys);
                            getRes.Tag = 1;
                        }
                        db.Commit();

                    }
                }
                catch (Exception ex)
                {
                    // A database failure rolls back and is swallowed, so getRes keeps its message
                    // and the Tag set earlier.
                    db.Rollback();
                }

            }
            catch (Exception ex)
            {

                // Any exception outside the tasks gives Tag 0 and a fixed message that does not
                // include the exception text.
                getRes.Tag = 0;
                getRes.Message = "服务器错误。";
            }
            return getRes;
        }

        /// <summary>
        /// 上传小程序代码
        /// </summary>
        /// <returns></returns>
        public TData<CodeResultJson> BatchCommitTemplate(string TemplateId, string APPMainId)
        {
            StringBuilder ResMessage = new StringBuilder();
            var getRes = new TData<CodeResultJson>();
            try
            {
                var config_WXAppId = Config.GetValue("WXAppId");
                var config_WXAppSecret = Config.GetValue("WXAppSecret");

                List<APPMainEntity> WX_APPMain = new List<APPMainEntity>();

                var componentAccessToken = "";
                // The component token is fetched first; if it is missing, the method returns
                // before any database query.
                TData<JObject>  componentAccessTokenRes = RefreshComponentToken();
                if (componentAccessTokenRes.Tag == 1)
                {
                    componentAccessToken = componentAccessTokenRes.Description;
                }

                if (componentAccessToken.IsEmpty())
                {
                    getRes.Tag = 0;
                    getRes.Message = "获取第三方token失败。请重试";
                    return getRes;
                }

                var wXService = new WXService();
                // The template row supplies UserVersion and UserDesc for the upload; without it
                // the method stops with Tag 0.
                var TemplateEntity = BaseRepository("WSDataLink").FindList<TemplateEntity>(@" select top 1 * from WX_Template where TemplateId=@TemplateId", new { TemplateId }).ToList().FirstOrDefault();
                if (TemplateEntity.IsEmpty())
                {
                    getRes.Tag = 0;
                    getRes.Message = "模板异常，请重试！";
                    return getRes;
                }


                List<string> APPMainIdList = APPMainId.Split(',').Where(t => t.IsNotEmpty()).ToList();

                // Apps are skipped if a version row already has this template and user version, as
                // either the current or the checked one, or has CheckStatus 1. The BatchMark tag
                // is required even when explicit ids are given, e.g. a listed app without that tag
                // is left out.
                WX_APPMain = BaseRepository("WSDataLink").FindList<APPMainEntity>(@" SELECT * FROM WX_APPMain t WITH(NOLOCK) WHERE 1=1  and t.EnabledMark=1
                    AND EXISTS (SELECT * FROM dbo.Client_CustomerMain a WITH(NOLOCK) WHERE 1=1 AND a.EnabledMark=1 AND a.DeleteMark=0 AND a.CustomerId=t.CustomerId )
                    AND NOT EXISTS (SELECT 1 FROM dbo.WX_APPVersion a WITH(NOLOCK) WHERE 1=1 and  t.AppId=a.AppId AND ((NowTemplateId=@TemplateId and NowUserVersion=@UserVersion) or (CheckTemplateId=@TemplateId and CheckUserVersion=@UserVersion) or isnull(a.CheckStatus,0)=1))
                    " + (APPMainIdList.IsNotEmptyList() ? " AND APPMainId in (" + Str.GetWhereIds(APPMainIdList) + ")" : "") + @"
                    AND t.Tags like '%BatchMark%' ", new { TemplateId = TemplateEntity.TemplateId, UserVersion = TemplateEntity.UserVersion }).ToList();


                // With no matching app, getRes is returned unchanged, with no message.
                if (WX_APPMain.IsNotEmptyList() && TemplateEntity.IsNotEmpty())
                {

                    List<BatchMainEntity> batchMainEntitys = new List<BatchMainEntity>();
                    List<BatchSingleDetailEntity> batchSingleDetailEntitys = new List<BatchSingleDetailEntity>();
                    List<BatchMultiDetailEntity> batchMultiDetailEntitys = new List<BatchMultiDetailEntity>();
                    var BatchMainId = Guid.NewGuid().ToString();
                    BatchMainEntity batchMainEntity = new BatchMainEntity();
                    batchMainEntity.Create();
                    batchMainEntity.BatchMainId = BatchMainId;
                    batchMainEntity.BatchNo = Str.GetNew15();
                    batchMainEntity.BatchTitle = $"上传小程序模板";
                    batchMainEntity.CategoryId = 1;
                    // The header note carries the template's user version so the batch can be
                    // traced to the release.
                    batchMainEntity.Note = $"批量发版；版本编号:{TemplateEntity.UserVersion}；";
                    batchMainEntity.BusinessCategoryId = $"上传小程序模板";
                    batchMainEntity.OperationCategoryId = $"上传";
                    batchMainEntitys.Add(batchMainEntity);

                    // Version rows already on this template and user version are loaded once; the
                    // loop below matches one to each app by APPMainId, and a match makes that
                    // app's task skip the upload.
                    List<APPVersionEntity> WX_APPVersion = BaseRepository("WSDataLink").FindList<APPVersionEntity>("select  * from WX_APPVersion where 1=1 and ((NowTemplateId=@TemplateId and NowUserVersion=@UserVersion) or (CheckTemplateId=@TemplateId and CheckUserVersion=@UserVersion)) ", new { TemplateId = TemplateEntity.TemplateId, UserVersion = TemplateEntity.UserVersion }).ToList();


                    List<Task> tasks = new List<Task>();

                    BatchSingleDetailEntity batchSingleDetailEntity = new BatchSingleDetailEntity();

                    // Checks run in this order for each app: an existing matching version,
                    // InitMark equal to 3, a non-empty ParameterA, and a valid authorizer token.
                    // Each failed check adds a message and ends the task.
                    System.Func<APPMainEntity, APPVersionEntity, StringBuilder> action = (mainEntity, APPVersion) =>
                    {
                        try
                        {
                            if (APPVersion.IsNotEmpty())
                            {
                                lock (ResMessage) ResMessage.Append($"客户名称[{mainEntity.CustomerName}];模板上传已上传，无需重新上传;<br />");
                                return ResMessage;
                            }

                            if (mainEntity.InitMark != 3)
                            {
                                lock (ResMessage) ResMessage.Append($"客户名称[{mainEntity.CustomerName}];未初始化完成;<br />");
                                return ResMessage;
                            }
                            if (mainEntity.ParameterA.IsEmpty())
                            {
                                lock (ResMessage) ResMessage.Append($"客户名称[{mainEntity.CustomerName}];请设置ext_json参数;<br />");
                                return ResMessage;
                            }


                            string authorizerAccessToken = "";

                            // Unlike the privacy batch, this call passes the freshly obtained
                            // component token.
                            var refreshAuthorizerTokenRes = RefreshAuthorizerToken(mainEntity, componentAccessToken);
                            if (refreshAuthorizerTokenRes.Tag == 0 || refreshAuthorizerTokenRes.Description.IsEmpty())
                            {
                                lock (ResMessage) ResMessage.Append(refreshAuthorizerTokenRes.Message + $";<br />");
                                return ResMessage;
                            }
                            else
                            {
                                authorizerAccessToken = refreshAuthorizerTokenRes.Description;
                            }

                            // The template id comes from the method argument converted with ToInt,
                            // the ext JSON from ParameterA, and the version and description from
                            // the template row.
                            var res = wXService.Commit(authorizerAccessToken, TemplateId.ToInt(), mainEntity.ParameterA, TemplateEntity.UserVersion, TemplateEntity.UserDesc);
                            if (res.Tag == 1)//获取成功
                            {
                                if (res.Data.errcode == Custom.Weixin.Open.ReturnCode.请求成功)
                                {
                                    // An app with no version row gets a new one with empty current
                                    // template fields, TestMark 1 and null check status. Otherwise
                                    // its first row gets the new check template and version, and
                                    // its check status and result are cleared.
                                    List<APPVersionEntity> versionEntity = BaseRepository("WSDataLink").FindList<APPVersionEntity>("select top 1 * from WX_APPVersion where APPMainId=@APPMainId ", new { APPMainId = mainEntity.APPMainId }).ToList();
                                    if (versionEntity.Count() <= 0)
                                    {
                                        string sql = "insert into WX_APPVersion(APPVersionId, APPMainId, CategoryId, AppId, NowTemplateId, NowUserVersion, TestMark, TestResult, TestExtJson, CheckStatus, CheckResult, CheckTemplateId, CheckUserVersion, DeleteMark, CreateDate ) VALUES(@APPVersionId, @APPMainId, @CategoryId, @AppId, '', '',1, @TestResult, @TestExtJson, null, null, @CheckTemplateId, @CheckUserVersion, 0, getdate())";
                                        BaseRepository("WSDataLink").ExecuteBySql(sql, new { APPVersionId = Guid.NewGuid().ToString(), APPMainId = mainEntity.APPMainId, CategoryId = mainEntity.CategoryId, AppId = mainEntity.AppId, TestResult = res.Data.ToJson(), TestExtJson = mainEntity.ParameterA, CheckTemplateId = TemplateEntity.TemplateId, CheckUserVersion = TemplateEntity.UserVersion });
                                    }
                                    else
                                    {
                                        string updateAppVersion = "update WX_APPVersion set  TestMark='1',AppId=@AppId,TestResult=@TestResult,CheckStatus=null,CheckResult=null,TestExtJson=@TestExtJson,CheckTemplateId=@CheckTemplateId,CheckUserVersion=@CheckUserVersion WHERE APPVersionId=@APPVersionId ";
                                        BaseRepository("WSDataLink").ExecuteBySql(updateAppVersion, new { AppId = mainEntity.AppId, TestResult = res.Data.ToJson(), TestExtJson = mainEntity.ParameterA, CheckTemplateId = TemplateEntity.TemplateId, CheckUserVersion = TemplateEntity.UserVersion, APPVersionId = versionEntity[0].APPVersionId });
                                    }

                                    // The detail row is built and added under the list lock
                                    // because several tasks reach this point concurrently.
                                    lock (batchSingleDetailEntitys)
                                    {
                                        batchSingleDetailEntity = new BatchSingleDetailEntity();
                                        batchSingleDetailEntity.BatchSingleDetailId = Guid.NewGuid().ToString();
                                        batchSingleDetailEntity.BatchMainId = BatchMainId;
                                        batchSingleDetailEntity.ParameterModel = 1;
                                        batchSingleDetailEntity.ParameterKeyId = mainEntity.APPMainId;
                                        batchSingleDetailEntity.ParameterNo = BatchMainId;
                                        batchSingleDetailEntity.Note = $"上传小程序模板。";
                                        batchSingleDetailEntitys.Add(batchSingleDetailEntity);
                                    }
                                }
                                else
                                {
                                    // The two failure messages tell a rejected request (non-zero
                                    // errcode) apart from a call that did not return Tag 1.
                                    lock (ResMessage) ResMessage.Append($"客户名称[{mainEntity.CustomerName}];上传小程序代码失败，errcode不为0，{res.Message};<br />");
                                }
                            }
                            else
                            {
                                lock (ResMessage) ResMessage.Append($"客户名称[{mainEntity.CustomerName}];上传小程序代码失败，Tag不为1，{res.Message};<br />");
                            }
                        }
                        catch (Exception ex)
                        {
                            lock (ResMessage) ResMessage.Append($"客户名称[{mainEntity.CustomerName}];异步执行失败，{ex.Message}<br />");
                        }
                        return ResMessage;
                    };


                    Parallel.For(0, WX_APPMain.Count, (int i) =>
                    {
                        // The version lookup runs on the loop thread before the task starts;
                        // WX_APPVersion is only read here.
                        APPVersionEntity version = WX_APPVersion.FirstOrDefault(t => t.APPMainId == WX_APPMain[i].APPMainId);
                        var task = Task.Run(() =>
                        {
                            action(WX_APPMain[i], version);
                        });
                        lock (tasks)
                        {
                            tasks.Add(task);
                        }
                    });

                    // Same 50-task chunked wait as the privacy batch; all uploads finish before
                    // the batch rows are written.
                    int count = 50;//每50个取一次
                    for (int i = 0; i < tasks.Count; i += count)
                    {
                        Task.WaitAll(tasks.Skip(i).Take(count).ToArray().Where(t => t != null).ToArray());
                    }


                    {
                        IRepository db = BaseRepository("WSDataLink");
                        try
                        {
                            db.BeginTrans();

                            // The header list always holds one entry here, so the header is
                            // written even when no upload succeeded. Tag becomes 1, and the
                            // message is filled in, only when some detail rows exist.
                            if (batchMainEntitys.IsNotEmptyList())
                            {
                                db.Insert(batchMainEntitys);
                                db.SaveChanges();
                            }

                            if (batchSingleDetailEntitys.IsNotEmptyList())
                            {
                                db.Insert(batchSingleDetailEntitys);

                                getRes.Tag = 1;
                                getRes.Message = ResMessage.ToString();
                                if (ResMessage.IsNotEmpty())
                                {
                                    Utils.Info("BatchCommitTemplate", "部分失败；" + ResMessage?.ToString());
                                }
                            }
                            db.Commit();
                            // When some uploads succeeded and others failed, the messages are
                            // logged twice: once with the partial-failure prefix and once here.
                            if (ResMessage.IsNotEmpty())
                            {
                                Utils.Info("BatchCommitTemplate", ResMessage.ToString());
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failed batch write rolls back and is swallowed; per-app version
                            // rows written by the tasks are not undone.
                            db.Rollback();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The outer catch sets Tag 0 and logs the collected messages, but leaves
                // getRes.Message unset.
                getRes.Tag = 0;
                ResMessage.Append($"服务器错误;<br />");
                if (ResMessage.IsNotEmpty())
                {
                    Utils.Info("BatchCommitTemplate", "部分失败；" + ResMessage?.ToString());
                }
            }
            return getRes;
        }



    }
}
