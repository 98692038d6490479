/*
 * Submits WeChat mini-program versions for audit and releases audited versions in batches, for
 * client accounts stored in WX_APPMain. Both methods take the same path: get a component token,
 * load the template row, the matching clients and their version rows, then start one task per
 * client that gets an authorizer token and calls WXService. The tasks share a StringBuilder of
 * per-client failure lines and lists of records to save, each guarded by a lock. After the tasks
 * finish, a batch header and one detail row per success are written in a transaction, and Tag is
 * set to 1 only when at least one detail row exists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.IO;
using Obmevex.Application.Base.SystemModule;
using Obmevex.Application.Organization;
using Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager;
using Obmevex.Application.Base.LogModule;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using Obmevex.Cache.Base;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WeChatThirdPartyService;
using WeChatThirdPartyService.Model;
using Senparc.Weixin;
using Senparc.Weixin.Entities;
using Obmevex.Application.TwoDevelopment.T_ManagerCenter;
using Obmevex.DataBase.Sqlsugar;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    public partial class APPMainService : RepositoryFactory
    {
        /// <summary>
        /// 提交审核
        /// </summary>
        /// <param name="TemplateId"></param>
        /// <param name="APPMainId"></param>
        /// <param name="getItem_list"></param>
        /// <param name="version_desc"></param>
        /// <param name="feedback_info"></param>
        /// <param name="feedback_stuff"></param>
        /// <returns></returns>
        public TData<GetAuditResultJson> BatchSubmitAudit(string TemplateId, string APPMainId, List<SubmitAuditPageInfo> getItem_list, string version_desc, string feedback_info, string feedback_stuff)
        {
            // Collects one failure line per client, each ending in an HTML line break; tasks
            // append to it concurrently, so every append is done under lock(ResMessage), and its
            // text becomes res.Message.
            StringBuilder ResMessage = new StringBuilder();
            TData<GetAuditResultJson> res = new TData<GetAuditResultJson>();
            try
            {
                //1.获取配置文件中第三方配置
                string appId = Config.GetValue("WXAppId");
                string secret = Config.GetValue("WXAppSecret");
                List<APPMainEntity> WX_APPMain = new List<APPMainEntity>();
                string componentAccessToken = "";

                //2.获取ComponentAccessToken信息
                TData<JObject> WXOpenJSONResult = RefreshComponentToken();
                // The component token comes back in Description when Tag is 1; with any other Tag
                // the string stays empty and the check below ends the call with Tag 0.
                if (WXOpenJSONResult.Tag == 1)
                {
                    componentAccessToken = WXOpenJSONResult.Description;
                }

                //3.提交审核
                WXService serviceAPI = new WXService();
                if (string.IsNullOrEmpty(componentAccessToken))
                {
                    res.Tag = 0;
                    res.Message = "获取第三方token失败。";
                    return res;
                }

                //查询模板
                TemplateEntity TemplateEntity = this.BaseRepository("WSDataLink")
                    .FindList<TemplateEntity>(@" select top 1 * from WX_Template where TemplateId=@TemplateId", new { TemplateId = TemplateId }).FirstOrDefault();
                // Splits the comma list and drops empty entries, so "a,,b," gives [a, b] and an
                // empty string gives an empty list; an empty list switches the client query below
                // from an explicit id list to every client whose Tags contain BatchMark.
                List<string> appMainIdList = APPMainId.Split(',').Where(t => t.IsNotEmpty()).ToList();
                //查询条件
                WX_APPMain = this.BaseRepository("WSDataLink")
                    .FindList<APPMainEntity>($@" select * from WX_APPMain t WITH(NOLOCK) WHERE 1=1 AND EXISTS (SELECT * FROM dbo.WX_APPVersion a WHERE ISNULL(CheckStatus,0) !=2 and ISNULL(CheckStatus,0) !=1 and a.CheckTemplateId=@TemplateId AND t.AppId=a.AppId) 
                  {(appMainIdList.IsNotEmptyList()? $@" AND APPMainId in @APPMainIds":$" AND t.Tags like '%BatchMark%'")} ", new { TemplateId = TemplateEntity.TemplateId, APPMainIds = appMainIdList }).ToList();

                // When no client matches, nothing is saved and res is returned as it was
                // initialized.
                if (WX_APPMain.IsNotEmptyList())
                {
                    List<BatchMainEntity> batchMainEntitys = new List<BatchMainEntity>();
                    List<BatchSingleDetailEntity> BatchSingleDetailEntitys = new List<BatchSingleDetailEntity>();
                    List<BatchMultiDetailEntity> batchMultiDetailEntitys = new List<BatchMultiDetailEntity>();
                    // This one id ties the batch header to every detail row the tasks create, and
                    // is also stored as each detail's ParameterNo.
                    string BatchMainId = Guid.NewGuid().ToString();

                    //批处理指令主表信息
                    BatchMainEntity batchMainEntity = new BatchMainEntity();
                    batchMainEntity.Create();
                    batchMainEntity.BatchMainId = BatchMainId;
                    batchMainEntity.BatchNo = Str.GetNew15();
                    batchMainEntity.BatchTitle = "提交审核模板";
                    batchMainEntity.CategoryId = 1;
                    batchMainEntity.BusinessCategoryId = "提交审核模板";
                    batchMainEntity.OperationCategoryId = "提交";
                    batchMainEntitys.Add(batchMainEntity);

                    // Loads the candidate versions once, before any task starts: rows whose
                    // CheckStatus (null counted as 0) is neither 1 nor 2 and whose current or
                    // pending template and user version both equal the template's; each task then
                    // picks its client's row from this list in memory.
                    List<APPVersionEntity> APPVersions = this.BaseRepository("WSDataLink").FindList<APPVersionEntity>(@" select  * from WX_APPVersion where 1=1 and ISNULL(CheckStatus,0) !=2 and ISNULL(CheckStatus,0) !=1  and ((NowTemplateId=@TemplateId and NowUserVersion=@UserVersion) or (CheckTemplateId=@TemplateId and CheckUserVersion=@UserVersion)) ", new { TemplateId = TemplateEntity.TemplateId, UserVersion = TemplateEntity.UserVersion }).ToList();

                    List<Task> tasks = new List<Task>();
                    var batchSingleDetailEntity = new BatchSingleDetailEntity();
                    // Per-client work run on a pool thread: check the version, get the authorizer
                    // token, read the account's categories, submit the audit, then mark the
                    // version and queue a detail row. Every failure path appends to ResMessage and
                    // returns early, and the catch at the end keeps one client's exception from
                    // stopping the others.
                    Func<APPMainEntity, APPVersionEntity, StringBuilder> action = (APPMainEntity mainEntity, APPVersionEntity APPVersion) =>
                    {

                        try
                        {
                            // The version argument comes from an in-memory lookup and is null when
                            // no loaded row carries this client's APPMainId, for example a client
                            // matched by CheckTemplateId whose UserVersion differs from the
                            // template's.
                            if (APPVersion.IsEmpty())
                            {
                                lock (ResMessage) ResMessage.Append($"客户名称[{mainEntity.CustomerName}];模板未上传或状态不符，无法审核;<br />");
                                return ResMessage;
                            }
                            // Repeats the SQL status filter on the loaded object; 1 is the value a
                            // successful submission writes below, so a client already submitted is
                            // reported instead of sent again.
                            if (APPVersion.CheckStatus == 2 || APPVersion.CheckStatus == 1)
                            {
                                lock (ResMessage) ResMessage.Append($"客户名称[{mainEntity.CustomerName}];审核状态不是待提审;<br />");
                                return ResMessage;
                            }
                            string authorizerAccessToken = "";
                            TData<JObject> authorizerToken = RefreshAuthorizerToken(mainEntity, componentAccessToken);
                            // Each client needs its own authorizer token derived from the shared
                            // component token; a Tag of 0 or an empty Description skips the
                            // client, and the helper's own Message is reported without the
                            // customer name.
                            if (authorizerToken.Tag == 0 || authorizerToken.Description.IsEmpty())
                            {
                                lock (ResMessage) ResMessage.Append(authorizerToken.Message + ";<br />");
                                return ResMessage;
                            }
                            authorizerAccessToken = authorizerToken.Description;
                            TData<GetCategoryResultJson> category = serviceAPI.GetCategory(authorizerAccessToken);
                            if (category.Tag == 1)
                            {
                                // The call can succeed at transport level with Tag 1 and still
                                // carry an API error code, so only the success code leads on to
                                // submission.
                                if (category.Data.errcode == ReturnCode.请求成功)
                                {
                                    List<SubmitAuditPageInfo> item_list = new List<SubmitAuditPageInfo>();
                                    // Copies each of the account's categories, first to third
                                    // level, into the audit item list, so the submission declares
                                    // exactly the categories read from the account; an account
                                    // with no categories gives an empty list.
                                    for (int i = 0; i < category.Data.category_list.Count(); i++)
                                    {
                                        SubmitAuditPageInfo addItem = new SubmitAuditPageInfo();
                                        addItem.first_id = category.Data.category_list[i].first_id;
                                        addItem.first_class = category.Data.category_list[i].first_class;
                                        addItem.second_id = category.Data.category_list[i].second_id;
                                        addItem.second_class = category.Data.category_list[i].second_class;//二级类目名
                                        addItem.third_id = category.Data.category_list[i].third_id;
                                        addItem.third_class = category.Data.category_list[i].third_class;//三级子目录名称
                                        item_list.Add(addItem);
                                    }

                                    // Both objects are sent as created, with no preview or content
                                    // declaration filled in.
                                    SubmitAuditPreviewInfo preview_info = new SubmitAuditPreviewInfo();
                                    SubmitAuditUgcDeclareInfo ugc_declare = new SubmitAuditUgcDeclareInfo();   //声明内容类型（为检索优化而设计，非必填字段）

                                    TData<GetAuditResultJson> request = serviceAPI.SubmitAudit(
                                        authorizerAccessToken, item_list, preview_info, version_desc, feedback_info, feedback_stuff, ugc_declare
                                    );
                                    // Same two-level check as for categories: Tag 1 for the call
                                    // itself, then the API success code.
                                    if (request.Tag == 1)
                                    {
                                        if (request.Data.errcode == ReturnCode.请求成功)
                                        {
                                            // Keeps the stored result short: a 300-character JSON
                                            // is cut to its first 220 characters, while one of 223
                                            // characters is not over 225 and is kept whole.
                                            string CheckResult = request.Data.ToJson().Length > 225 ? request.Data.ToJson().Substring(0, 220) : request.Data.ToJson();
                                            string UpdateMark = "update WX_APPVersion set CheckStatus=1,SendMark=null,CheckResult=@CheckResult where APPVersionId=@APPVersionId";
                                            // Runs through its own repository call inside the task
                                            // as soon as this client succeeds; writing CheckStatus
                                            // 1 also takes the version out of both status filters
                                            // above, so a later batch skips it.
                                            this.BaseRepository("WSDataLink").ExecuteBySql(UpdateMark, new { CheckResult = CheckResult, APPVersionId = APPVersion.APPVersionId });

                                            // Detail row recording this client as a success of the
                                            // batch, with ParameterKeyId holding the client's
                                            // APPMainId.
                                            var singleDetailEntity = new BatchSingleDetailEntity();
                                            singleDetailEntity.BatchSingleDetailId = Guid.NewGuid().ToString();
                                            singleDetailEntity.BatchMainId = BatchMainId;
                                            singleDetailEntity.ParameterModel = 1;
                                            singleDetailEntity.ParameterKeyId = mainEntity.APPMainId;
                                            singleDetailEntity.ParameterNo = BatchMainId;
                                            singleDetailEntity.Note = $"成功提交申请审核。";
                                            // List<T> does not support concurrent Add, so the
                                            // shared detail list is locked the same way as
                                            // ResMessage.
                                            lock (BatchSingleDetailEntitys)
                                            {
                                                BatchSingleDetailEntitys.Add(singleDetailEntity);
                                            }


                                        }
                                        else {
                                            // Falls back to the wrapper's Message when Data or its
                                            // errmsg is null.
                                            lock (ResMessage) ResMessage.Append($"客户名称[{mainEntity.CustomerName}];提交审核失败，errcode不为0，{ (request.Data?.errmsg ?? request.Message ) };<br />");
                                        }
                                    }
                                    else
                                    {
                                        lock (ResMessage) ResMessage.Append($"客户名称[{mainEntity.CustomerName}];提交审核失败，Tag不为1，{request.Message};<br />");

                                    }
                                }
                                else
                                {
                                    // Category failures are reported the same way in both
                                    // branches: an API error code uses errmsg, a failed call uses
                                    // Message, and either prints empty when that text is missing.
                                    lock (ResMessage) ResMessage.Append($"客户名称[{mainEntity.CustomerName}];获取审核类目失败，{(category.Data.errmsg.IsNotEmpty() ? category.Data.errmsg : "")};<br />");
                                }
                            }
                            else
                            {
                                lock (ResMessage) ResMessage.Append($"客户名称[{mainEntity.CustomerName}];获取审核类目失败，{(category.Message.IsNotEmpty() ? category.Message : "")};<br />");
                            }
                        }
                        catch (Exception ex)
                        {
                            // Catches anything thrown for this client, including from the token
                            // and API helpers, so the task completes normally and the wait below
                            // does not throw.
                            lock (ResMessage) ResMessage.Append($"客户名称[{mainEntity.CustomerName}];异步执行失败，{ex.Message};<br />");
                        }
                        return ResMessage;
                    };
                    // Parallel.For runs the body on several threads at once, so the shared tasks
                    // list is locked around Add. Each body gets its own i, which the closure
                    // passed to Task.Run captures, so every task works on the client it was
                    // created for. Task.Run starts each task at once, so submissions run while
                    // others are still being queued.
                    Parallel.For(0, WX_APPMain.Count, i =>
                       {
                           // Takes the first loaded version with this client's APPMainId, or null
                           // when there is none.
                           var version = APPVersions.FirstOrDefault(t => t.APPMainId == WX_APPMain[i].APPMainId);
                           lock (tasks)
                           {
                               tasks.Add(Task.Run(() => action(WX_APPMain[i], version)));//异步提交，可选相应的委托方法（如：获取用户基础信息等）
                           }
                       });
                    // Waits on the tasks in slices of 50: 120 tasks give slices 0–49, 50–99 and
                    // 100–119. All tasks were started already, so this only blocks until every one
                    // has finished and does not limit how many run at once.
                    int batchSize = 50; // 每批处理的任务数量
                    for (int i = 0; i < tasks.Count; i += batchSize)
                    {
                        Task.WaitAll(tasks.Skip(i).Take(batchSize).ToArray().Where(t => t != null).ToArray());
                    }

                    var dbTrans = this.BaseRepository("WSDataLink");
                    try
                    {
                        // The header, its SaveChanges and the detail rows are written under one
                        // BeginTrans and Commit on this repository instance.
                        dbTrans.BeginTrans();
                        // The header list always holds one entry here, so the header is inserted
                        // even when every client failed.
                        if (batchMainEntitys.IsNotEmptyList())
                        {
                            dbTrans.Insert<BatchMainEntity>(batchMainEntitys);
                            dbTrans.SaveChanges();
                        }
                        // Failure lines are reported whether or not any client succeeded.
                        res.Message = ResMessage.ToString();
                        // Detail rows exist only for clients whose submission returned the success
                        // code; with none, Tag stays as initialized although the header is
                        // committed.
                        if (BatchSingleDetailEntitys.IsNotEmptyList())
                        {
                            dbTrans.Insert<BatchSingleDetailEntity>(BatchSingleDetailEntitys);
                            // Tag 1 means at least one client succeeded; ResMessage may still list
                            // others that failed, and those are also written to the log.
                            res.Tag = 1; //部分成功
                            res.Message = ResMessage.ToString();
                            if (ResMessage.IsNotEmpty())
                            {
                                Utils.Info("BatchSubmitAudit", $"部分失败；{ResMessage?.ToString()}");
                            }
                        }
                        // Commit covers the header and details; if it or an insert throws, the
                        // catch rolls back and reports Tag 0.
                        dbTrans.Commit();
                    }
                    catch (Exception ex)
                    {
                        // The exception is not rethrown; res reports the save failure instead.
                        // The version updates made inside the tasks
                        // are not part of this transaction and stay in place.
                        dbTrans.Rollback();
                        res.Tag = 0;
                        // The failure lines gathered from the tasks follow the save error, so the
                        // caller still sees which clients failed.
                        res.Message = "保存批处理记录失败，" + ex.Message + ";<br />" + ResMessage.ToString();
                        Utils.Info("BatchSubmitAudit", $"保存批处理记录失败；{ResMessage?.ToString()}；ErrMsg:{ex.Message}");
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached for errors outside the per-client tasks, such as the template or client
                // queries; the exception text is appended to the failure lines and logged with
                // them.
                res.Tag = 0;
                ResMessage.Append("服务器错误。Message:" + ex.Message);
                if (ResMessage.IsNotEmpty())
                {
                    Utils.Info("BatchSubmitAudit", $"部分失败；{ResMessage?.ToString()}");
                }
            }
            return res;
        }

        /// <summary>
        /// 批量发布小程序
        /// </summary>
        /// <param name="TemplateId"></param>
        /// <param name="APPMainId"></param>
        /// <returns></returns>
        public TData<CodeResultJson> BatchRelease(string TemplateId, string APPMainId)
        {
            // Same shared failure buffer as in the audit batch, appended under lock by the release
            // tasks.
            StringBuilder ResMessage = new StringBuilder();
            TData<CodeResultJson> res = new TData<CodeResultJson>();
            try
            {
                //1.获取配置文件中第三方配置
                string appId = Config.GetValue("WXAppId");
                string secret = Config.GetValue("WXAppSecret");
                List<APPMainEntity> WX_APPMain = new List<APPMainEntity>();
                string componentAccessToken = "";

                //2.获取ComponentAccessToken信息
                TData<JObject> WXOpenJSONResult = RefreshComponentToken();
                if (WXOpenJSONResult.Tag == 1)
                {
                    componentAccessToken = WXOpenJSONResult.Description;
                }

                //3.小程序发布
                WXService serviceAPI = new WXService();
                // Without a component token no client can get an authorizer token, so the batch
                // stops before any query.
                if (string.IsNullOrEmpty(componentAccessToken))
                {
                    res.Tag = 0;
                    res.Message = "获取第三方token失败。";
                    return res;
                }

                //查询模板
             TemplateEntity   TemplateEntity = this.BaseRepository("WSDataLink")
                    .FindList<TemplateEntity>(@" select top 1 * from WX_Template where TemplateId=@TemplateId", new { TemplateId = TemplateId }).FirstOrDefault();
                // Empty entries are dropped as in the audit batch, but here an empty list only
                // removes the id filter: the query below always requires BatchMark in Tags, so an
                // empty APPMainId selects every tagged client with a CheckStatus 2 version whose
                // SendMark is null.
                System.Collections.Generic.List<string> appMainIdList = APPMainId.Split(',').Where(t => t.IsNotEmpty()).ToList();
                //查询条件
                WX_APPMain = this.BaseRepository("WSDataLink")
                    .FindList<APPMainEntity>($@" select * from WX_APPMain t WITH(NOLOCK) WHERE 1=1 AND EXISTS (SELECT * FROM dbo.WX_APPVersion a WHERE a.CheckStatus = 2 AND a.SendMark is null and  a.CheckTemplateId=@TemplateId AND t.AppId=a.AppId)  
                  {(appMainIdList.IsNotEmptyList()? $@" AND APPMainId in @APPMainIds":"")} 
                   AND t.Tags like '%BatchMark%' ", new { TemplateId = TemplateEntity.TemplateId, APPMainIds = appMainIdList }).ToList();

                // No matching client means no header, no version updates and res returned as
                // initialized.
                if (WX_APPMain.IsNotEmptyList())
                {
                    List<BatchMainEntity> batchMainEntitys = new List<BatchMainEntity>();
                    List<BatchSingleDetailEntity> BatchSingleDetailEntitys = new List<BatchSingleDetailEntity>();
                    List<BatchMultiDetailEntity> batchMultiDetailEntitys = new List<BatchMultiDetailEntity>();
                    string BatchMainId = Guid.NewGuid().ToString();

                    //批处理指令主表信息
                    BatchMainEntity batchMainEntity = new BatchMainEntity();
                    batchMainEntity.Create();
                    batchMainEntity.BatchMainId = BatchMainId;
                    batchMainEntity.BatchNo = Str.GetNew15();
                    batchMainEntity.BatchTitle = "小程序发布";
                    batchMainEntity.CategoryId = 1;
                    batchMainEntity.BusinessCategoryId = "小程序发布";
                    batchMainEntity.OperationCategoryId = "发布";
                    batchMainEntitys.Add(batchMainEntity);

                    // Candidate versions need CheckStatus 2 and a null SendMark, with the template
                    // and user version matching either the current or the pending pair.
                    List<APPVersionEntity> APPVersions = this.BaseRepository("WSDataLink").FindList<APPVersionEntity>(@"select  * from WX_APPVersion where 1=1 and CheckStatus = 2 AND SendMark is null and ((NowTemplateId=@TemplateId and NowUserVersion=@UserVersion) or (CheckTemplateId=@TemplateId and CheckUserVersion=@UserVersion)) ", new { TemplateId = TemplateEntity.TemplateId, UserVersion = TemplateEntity.UserVersion }).ToList();

                    List<Task> tasks = new List<Task>();
                    var batchSingleDetailEntity = new BatchSingleDetailEntity();
                    var APPVersionEntity = new APPVersionEntity();
                    // Versions to update in the final transaction; unlike the audit batch, the
                    // release tasks do not write to the database themselves.
                    List<APPVersionEntity> EditAPPVersionEntitys = new List<APPVersionEntity>();
                    // Per-client release: validate the version, get the authorizer token, call
                    // Release, then queue the version change and a detail row. Failures append to
                    // ResMessage, and the catch keeps one client's exception from ending the
                    // others.
                    Func<APPMainEntity, APPVersionEntity, StringBuilder> action = (APPMainEntity mainEntity, APPVersionEntity APPVersion) =>
                    {

                        try
                        {
                            if (APPVersion.IsEmpty())
                            {
                                lock (ResMessage) ResMessage.Append($"客户名称[{mainEntity.CustomerName}];模板未上传或状态不符，无法发布;<br />");
                                return ResMessage;
                            }
                            // SendMark 1 is what a successful release sets below, so a version
                            // already sent is reported instead of released again.
                            if (APPVersion.SendMark == 1)
                            {
                                lock (ResMessage) ResMessage.Append($"客户名称[{mainEntity.CustomerName}];发布状态已通过;<br />");
                                return ResMessage;
                            }
                            // Release goes ahead only for CheckStatus 2, the same status the SQL
                            // filters for.
                            if (APPVersion.CheckStatus != 2)
                            {
                                lock (ResMessage) ResMessage.Append($"客户名称[{mainEntity.CustomerName}];审核未通过;<br />");
                                return ResMessage;
                            }
                            string authorizerAccessToken = "";
                            TData<JObject> authorizerToken = RefreshAuthorizerToken(mainEntity, componentAccessToken);
                            if (authorizerToken.Tag == 0 || authorizerToken.Description.IsEmpty())
                            {
                                lock (ResMessage) ResMessage.Append(authorizerToken.Message + ";<br />");
                                return ResMessage;
                            }
                            authorizerAccessToken = authorizerToken.Description;
                            // Release takes only the authorizer token; no template or version is
                            // passed, and the version row is changed only from the response.
                            TData<CodeResultJson> request = serviceAPI.Release(authorizerAccessToken);
                            if (request.Tag == 1)
                            {
                                // An errcode of 0 counts as success here, compared as a number
                                // rather than through ReturnCode.
                                if (request.Data.errcode == 0)
                                {
                                    var editVersionEntity = new APPVersionEntity();
                                    // The assignment makes editVersionEntity refer to the loaded
                                    // APPVersion itself, so these changes are made on the object
                                    // held in APPVersions: the pending template and user version
                                    // become the current ones, the pending pair is cleared, and
                                    // SendMark 1 with the send time marks it sent.
                                    editVersionEntity = APPVersion;
                                    editVersionEntity.NowTemplateId = APPVersion.CheckTemplateId;
                                    editVersionEntity.NowUserVersion = APPVersion.CheckUserVersion;
                                    editVersionEntity.CheckTemplateId = "";
                                    editVersionEntity.CheckUserVersion = "";
                                    editVersionEntity.SendMark = 1;
                                    editVersionEntity.SendDate = DateTime.Now;
                                    // Shared list, locked because several tasks add to it at once.
                                    lock (EditAPPVersionEntitys)
                                    {
                                        EditAPPVersionEntitys.Add(editVersionEntity);
                                    }

                                    // Only this branch creates a detail row, so only responses
                                    // with errcode 0 count toward Tag 1.
                                    var singleDetailEntity = new BatchSingleDetailEntity();
                                    singleDetailEntity.BatchSingleDetailId = Guid.NewGuid().ToString();
                                    singleDetailEntity.BatchMainId = BatchMainId;
                                    singleDetailEntity.ParameterModel = 1;
                                    singleDetailEntity.ParameterKeyId = mainEntity.APPMainId;
                                    singleDetailEntity.ParameterNo = BatchMainId;
                                    singleDetailEntity.Note = $"成功发布小程序。";
                                    lock (BatchSingleDetailEntitys)
                                    {
                                        BatchSingleDetailEntitys.Add(singleDetailEntity);
                                    }
                                }
                                else
                                {
                                    lock (ResMessage) ResMessage.Append($"客户名称[{mainEntity.CustomerName}];发布失败，{request.Data.errmsg}<br />");
                                }
                            }
                            else
                            {
                                // When the call did not return Tag 1 but its errcode is 85052, the
                                // version is still moved to current and marked sent, with no
                                // detail row and no failure line; any other code is reported with
                                // the wrapper's Message.
                                if ((int)request.Data.errcode == 85052)
                                {
                                    var editVersionEntity = new APPVersionEntity();
                                    editVersionEntity = APPVersion;
                                    editVersionEntity.NowTemplateId = APPVersion.CheckTemplateId;
                                    editVersionEntity.NowUserVersion = APPVersion.CheckUserVersion;
                                    editVersionEntity.CheckTemplateId = "";
                                    editVersionEntity.CheckUserVersion = "";
                                    editVersionEntity.SendMark = 1;
                                    editVersionEntity.SendDate = DateTime.Now;
                                    lock (EditAPPVersionEntitys)
                                    {
                                        EditAPPVersionEntitys.Add(editVersionEntity);
                                    }
                                }
                                else lock (ResMessage) ResMessage.Append($"客户名称[{mainEntity.CustomerName}];发布失败，{request.Message}<br />");
                            }
                        }
                        catch (Exception ex)
                        {
                            // As in the audit batch, catching here lets every task finish so the
                            // wait below does not throw.
                            lock (ResMessage) ResMessage.Append($"客户名称[{mainEntity.CustomerName}];异步执行失败，{ex.Message}<br />");
                        }
                        return ResMessage;
                    };
                    // Same fan-out as the audit batch: each body finds its client's version and
                    // starts a task under lock(tasks).
                    Parallel.For(0, WX_APPMain.Count, i =>
                       {
                           var version = APPVersions.FirstOrDefault(t => t.APPMainId == WX_APPMain[i].APPMainId);
                           lock (tasks)
                           {
                               tasks.Add(Task.Run(() => action(WX_APPMain[i], version)));//异步提交，可选相应的委托方法（如：获取用户基础信息等）
                           }
                       });
                    // Waits for every started task in slices of 50 before saving, since the lists
                    // written below are filled by the tasks.
                    int batchSize = 50; // 每批处理的任务数量
                    for (int i = 0; i < tasks.Count; i += batchSize)
                    {
                        Task.WaitAll(tasks.Skip(i).Take(batchSize).ToArray().Where(t => t != null).ToArray());
                    }
                    // BeginTrans here returns the transaction object used for every write and for
                    // the Commit or Rollback.
                    var dbTrans = this.BaseRepository("WSDataLink").BeginTrans();
                    try
                    {
                        // Version changes go first, in the same transaction as the header and
                        // details, so a failure in any of these writes reaches the Rollback below
                        // together with them.
                        if (EditAPPVersionEntitys.IsNotEmptyList())
                        {
                            dbTrans.Update(EditAPPVersionEntitys);
                        }
                        // The single header is inserted even when no client was released.
                        if (batchMainEntitys.IsNotEmptyList())
                        {
                            dbTrans.Insert<BatchMainEntity>(batchMainEntitys);
                            dbTrans.SaveChanges();
                        }
                        // Tag and Message are set only when at least one release produced a detail
                        // row; versions updated only through the other error-code branch do not
                        // set them.
                        if (BatchSingleDetailEntitys.IsNotEmptyList())
                        {
                            dbTrans.Insert<BatchSingleDetailEntity>(BatchSingleDetailEntitys);
                            res.Tag = 1; //部分成功
                            res.Message = ResMessage.ToString();
                            if (ResMessage.IsNotEmpty())
                            {
                                Utils.Info("BatchRelease", $"部分失败；{ResMessage?.ToString()}");
                            }
                        }
                        // Commits the version updates, header and details together.
                        dbTrans.Commit();
                    }
                    catch (Exception ex)
                    {
                        dbTrans.Rollback();
                        // The log keeps both the per-client failures and the save exception,
                        // and res reports the save failure.
                        Utils.Info("BatchRelease", $"保存运行模板失败；部分失败账号：{ResMessage?.ToString()}；异常原因 ErrMsg:{ex.Message}");
                        res.Tag = 0;
                        res.Message = "保存运行模板失败，" + ex.Message + ";<br />" + ResMessage.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches errors outside the tasks, such as the queries; the failure lines are
                // logged with this message only when some client had already failed.
                res.Tag = 0;
                res.Message = "服务器错误，" + ex.Message.ToString();
                if (ResMessage.IsNotEmpty())
                {
                    Utils.Info("BatchRelease", $"部分失败；{ResMessage?.ToString()};ErrMsg:={res.Message}");
                }
            }
            return res;
        }
    }
}
