/*
 * Runs a mini program's ICP filing through WeChat's third-party platform: it saves the filing
 * materials locally, starts and polls face verification, uploads media, fetches the type lists
 * used to fill in the form, and submits the filing. The remote methods share one pattern. Each
 * loads the APPMainEntity by id and gets an authorizer access token from RefreshAuthorizerToken,
 * which returns it in Description. It then calls the matching WXMessageService method and checks
 * the wrapper's Tag and Data before WeChat's errcode. Results come back as TData with Tag 1 for
 * success and 0 for failure, and Message carries the reason. ApplyIcpFiling runs
 * SaveIcpFilingModel first, and IcpVerifyTask stores the task id that QueryIcpVerifyTask later
 * looks up.
 */
using Custom.Weixin.Open.ReturnCodeExtension;
using WeChatThirdPartyService.Model;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Obmevex.DataBase.Repository;
using Custom.Weixin.Open;
using Obmevex.Util.Common;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    /// <summary>
    /// 微信小程序主体表
    /// </summary>
    public partial class APPMainService : RepositoryFactory
    {
        /// <summary>
        /// 保存ICP备案材料信息
        /// </summary>
        /// <param name="icpFilingSaveModel"></param>
        /// <returns></returns>
        public TData SaveIcpFilingModel(ApplyIcpFilingSaveModel icpFilingSaveModel)
        {
            // Starts optimistic: Tag 1 with the success text stays only if nothing inside the try
            // throws, because the catch overwrites both fields.
            TData data = new TData();
            data.Tag = 1;
            data.Message = "ICP备案资料保存成功";
            // Every insert and update below goes through this one transaction, so the status row
            // and the filing parts are committed together or rolled back together. BeginTrans sits
            // outside the try, so an exception from it is not turned into a Tag 0 result.
            var repositpry = BaseRepository("WSDataLink").BeginTrans();
            try
            {
                WXApplyIcpFilingService wXApplyIcpFilingService = new WXApplyIcpFilingService();
                // The existing filing row is read by APPMainId through a separate service, not
                // through repositpry. One filing row is kept per APPMainId: it is updated if found
                // and inserted if not.
                var applyIcpFilingEntity = wXApplyIcpFilingService.GetEntityByQuery(new { APPMainId = icpFilingSaveModel.APPMainId }.ToJson());
                if(applyIcpFilingEntity.IsNotEmpty())
                {
                    // These statuses let the materials be saved again. Any other stored status
                    // goes to the else branch and aborts the save.
                    if (applyIcpFilingEntity.BeianStatus == 3 || applyIcpFilingEntity.BeianStatus == 5 || applyIcpFilingEntity.BeianStatus == 1 || applyIcpFilingEntity.BeianStatus == 0)
                    {
                        // A re-save puts the existing row back to status 0, while a first save
                        // starts a new row at 1. The change is written only if the later
                        // completeness check and writes succeed, because a throw rolls it back.
                        applyIcpFilingEntity.BeianStatus = 0;
                        applyIcpFilingEntity.ModifyDate = DateTime.Now;
                        repositpry.Update(applyIcpFilingEntity);
                    }
                    else
                    {
                        // Builds the refusal text from the stored status: 2, 4 and 6 get their own
                        // messages, and any other value gives an empty string. The throw lands in
                        // the catch below, which prefixes the text and returns Tag 0.
                        var message = applyIcpFilingEntity.BeianStatus == 2 ? "平台审核中" : applyIcpFilingEntity.BeianStatus == 4 ? "管局审核中" : applyIcpFilingEntity.BeianStatus == 6 ? "已备案" : applyIcpFilingEntity.BeianStatus == 1 ? "已提审" : "";
                        throw new Exception(message);
                    }
                }
                else
                {
                    var icpEntity = new ApplyIcpFilingEntity();
                    icpEntity.Create();
                    icpEntity.APPMainId = icpFilingSaveModel.APPMainId;
                    // A filing saved for the first time is recorded with status 1, which later
                    // re-saves accept and reset to 0.
                    icpEntity.BeianStatus = 1;
                    repositpry.Insert(icpEntity);

                }
                // Only a complete model (subject, organization, at least one principal and the
                // materials) is written. If any part is missing, the else branch throws, so the
                // catch rolls back and reports it.
                if (icpFilingSaveModel.IsNotEmpty() && icpFilingSaveModel.IcpSubjectBaseInfoEntity.IsNotEmpty() && icpFilingSaveModel.OrganizeInfoEntity.IsNotEmpty() && icpFilingSaveModel.PrincipalInfoEntities.IsNotEmptyList() && icpFilingSaveModel.IcpMaterials.IsNotEmpty())
                {

                    // An empty key means the client has never saved this part. Create() prepares a
                    // new row for insert; otherwise the row is updated in place with a fresh
                    // ModifyDate.
                    if (icpFilingSaveModel.IcpSubjectBaseInfoEntity.BaseInfoId.IsEmpty())
                    {
                        IcpSubjectBaseInfoEntity entity = icpFilingSaveModel.IcpSubjectBaseInfoEntity;
                        entity.Create();
                        repositpry.Insert(entity);
                    }
                    else
                    {
                        IcpSubjectBaseInfoEntity entity = icpFilingSaveModel.IcpSubjectBaseInfoEntity;
                        entity.ModifyDate = DateTime.Now;
                        repositpry.Update(entity);
                    }


                    // Same insert-or-update rule as the subject base info, keyed on
                    // OrganizeInfoId.
                    if (icpFilingSaveModel.OrganizeInfoEntity.OrganizeInfoId.IsEmpty())
                    {
                        OrganizeInfoEntity entity = icpFilingSaveModel.OrganizeInfoEntity;
                        entity.Create();
                        repositpry.Insert(entity);
                    }
                    else
                    {
                        OrganizeInfoEntity entity = icpFilingSaveModel.OrganizeInfoEntity;
                        entity.ModifyDate = DateTime.Now;
                        repositpry.Update(entity);
                    }

                    // Principals are split into new and existing rows so each group can be written
                    // in a single Insert or Update call.
                    var addItems = new List<IcpSubjectPrincipalInfoEntity>();
                    var updateItems = new List<IcpSubjectPrincipalInfoEntity>();
                    foreach (var item in icpFilingSaveModel.PrincipalInfoEntities)
                    {
                        // A principal sent without its own APPMainId inherits the filing's. One
                        // that already carries an APPMainId keeps it unchanged.
                        if (item.APPMainId.IsEmpty())
                        {
                            item.APPMainId = icpFilingSaveModel.APPMainId;
                        }
                        // Example: with three principals, two without PrincipalInfoId and one with
                        // it, two are inserted as new rows and one is updated.
                        if (item.PrincipalInfoId.IsEmpty())
                        {
                            item.Create();
                            addItems.Add(item);
                        }
                        else
                        {
                            item.ModifyDate = DateTime.Now;
                            updateItems.Add(item);
                        }
                    }
                    // The emptiness checks skip the repository call when a group has no items. For
                    // example, all principals being new leaves updateItems empty.
                    if (addItems.IsNotEmptyList())
                    {
                        repositpry.Insert(addItems);
                    }
                    if (updateItems.IsNotEmptyList())
                    {
                        repositpry.Update(updateItems);
                    }
                    // The materials follow the same insert-or-update rule, keyed on MaterialId.
                    if (icpFilingSaveModel.IcpMaterials.MaterialId.IsEmpty())
                    {
                        IcpMaterialsEntity entity = icpFilingSaveModel.IcpMaterials;
                        entity.Create();
                        repositpry.Insert(entity);
                    }
                    else
                    {
                        IcpMaterialsEntity entity = icpFilingSaveModel.IcpMaterials;
                        entity.ModifyDate = DateTime.Now;
                        repositpry.Update(entity);
                    }
                    // Commit is reached only after every part has been written. Any exception
                    // before this point rolls everything back, including the status change on the
                    // filing row.
                    repositpry.Commit();
                }
                else
                {
                    throw new Exception("ICP备案资料不完整");
                }

            }
            catch (Exception ex)
            {
                repositpry.Rollback();
                // The failure text is the fixed prefix followed by the exception message. For a
                // status-2 refusal, that message is the "平台审核中" text built above.
                data.Message = "数据保存失败；Errmsg：=" + ex.Message;
                data.Tag = 0;
                return data;
            }
            return data;
        }

        /// <summary>
        /// 发起接口请求，拉起人脸核身	
        /// </summary>
        /// <param name="APPMainId"></param>
        /// <returns></returns>
        public TData IcpVerifyTask(string APPMainId)
        {
            // Face verification is started for the mini program behind APPMainId. The returned
            // task id is stored so QueryIcpVerifyTask can find this mini program again.
            TData httpData = new TData();
            try
            {
                httpData.Tag = 1;
                httpData.Message = "发起人脸核身请求事件成功";
                APPMainEntity mainModel = GetEntity(APPMainId);
                WXMessageService wxMessageService = new WXMessageService();
                string accessToken = "";
                // The empty second argument is passed as-is. On a failed refresh (Tag 0) or an
                // empty token, the refresh result itself is returned, so the caller sees its Tag
                // and Message.
                var refreshTokenRes = RefreshAuthorizerToken(mainModel, "");
                if (refreshTokenRes.Tag == 0 || refreshTokenRes.Description.IsEmpty())
                {
                    return refreshTokenRes;
                }
                else
                {
                    accessToken = refreshTokenRes.Description;
                }
                //发送
                var responseResult = wxMessageService.IcpVerifyTask(accessToken, mainModel.AppId);
                // The block runs only when Tag is 1 and Data is present; the errcode read below
                // depends on Data being set.
                if (responseResult.Tag == 1 && responseResult.Data != null)
                {
                    var responseResultItme = responseResult.Data;
                    // WeChat's errcode decides the outcome even when the transport succeeded. A
                    // non-success code reports errmsg and stores nothing.
                    if (responseResultItme.errcode == ReturnCode.请求成功)
                    {
                        // Each successful start inserts a new task row, so calling this repeatedly
                        // leaves several task rows for the same APPMainId.
                        IcpVerifyTaskEntity entity = new IcpVerifyTaskEntity();
                        entity.Create();
                        entity.TaskId = responseResultItme.task_id;
                        entity.APPMainId = APPMainId;
                        // This insert uses its own BaseRepository call with no explicit
                        // transaction around it.
                        BaseRepository("WSDataLink").Insert(entity);
                        httpData.Tag = 1;
                    }
                    else
                    {
                        httpData.Tag = 0;
                        httpData.Message = "发起人脸核身请求事件失败，" + responseResultItme.errmsg;
                    }
                }
                else
                {
                    httpData.Tag = 0;
                    // When the wrapper fails or has no Data, the service's own Message is passed
                    // through unchanged.
                    httpData.Message = responseResult.Message;
                }
            }
            catch (Exception ex)
            {
                httpData.Tag = 0;
                // Any exception in this method, including one from the WeChat call or the insert,
                // is reported with this same prefix.
                httpData.Message = "刷新token失败，" + ex.Message.ToString();
            }
            return httpData;
        }

        /// <summary>
        /// 查询任务状态	
        /// </summary>
        /// <param name="taskId"></param>
        /// <returns></returns>
        public TData QueryIcpVerifyTask(string taskId)
        {
            // Polls WeChat for a face-verification task by its id and writes the outcome back onto
            // the stored task row.
            TData httpData = new TData();
            try
            {
                string appId = Config.GetValue("WXAppId");
                string appSecret = Config.GetValue("WXAppSecret");
                // Tag starts at 0 here, unlike the other methods. It becomes 1 only when WeChat
                // returns a success errcode below.
                httpData.Tag = 0;
                httpData.Message = "查询人脸核身事件请求成功";
                // The task must first have been stored by IcpVerifyTask. An unknown taskId returns
                // here without contacting WeChat.
                var icpVerifyTaskModel = new WXIcpVerifyTaskService().GetEntityByField(t => t.TaskId == taskId);
                if (icpVerifyTaskModel.IsEmpty())
                {
                    httpData.Tag = 0;
                    httpData.Message = "未发起人脸核身任务请求。";
                    return httpData;
                }
                // Once a non-zero IsFinish has been stored, the task has reached a final state and
                // is not queried again.
                if (icpVerifyTaskModel.IsFinish.IsNotEmpty() && icpVerifyTaskModel.IsFinish != 0)
                {
                    httpData.Tag = 0;
                    httpData.Message = "任务已完成，已到达最终状态";
                    return httpData;
                }
                // The mini program is found through the APPMainId saved on the task row, not
                // through anything the caller passes in.
                APPMainEntity mainModel = GetEntity(icpVerifyTaskModel.APPMainId);
                if (mainModel.IsEmpty())
                {
                    httpData.Tag = 0;
                    httpData.Message = "小程序主体信息异常。";
                    return httpData;
                }
                WXMessageService wxMessageService = new WXMessageService();
                string accessToken = "";
                // On a failed token refresh, the refresh result is returned unchanged, as in
                // IcpVerifyTask.
                var refreshTokenRes = RefreshAuthorizerToken(mainModel, "");
                if (refreshTokenRes.Tag == 0 || refreshTokenRes.Description.IsEmpty())
                {
                    return refreshTokenRes;
                }
                else
                {
                    accessToken = refreshTokenRes.Description;
                }
                //发送
                var httpResult = wxMessageService.QueryIcpVerifyTask(accessToken, taskId);
                if (httpResult.Tag == 1 || httpResult.Data != null)
                {
                    var responseResult = httpResult.Data;
                    // Both branches store is_finish and face_status, so an error response can
                    // still mark the task as finished. Once IsFinish is non-zero, the guard above
                    // stops further queries.
                    if (responseResult.errcode == ReturnCode.请求成功)
                    {
                        // is_finish is converted with ToInt before storing. For example, a
                        // finished task stored as 1 makes the next call return "任务已完成" early.
                        icpVerifyTaskModel.IsFinish = responseResult.is_finish.ToInt();
                        icpVerifyTaskModel.FaceStatus = responseResult.face_status;
                        httpData.Tag = 1;
                        httpData.Message = "查询人脸核身请求成功！";
                    }
                    else
                    {
                        // Only the error branch records errmsg on the row. A later successful
                        // query does not clear it.
                        icpVerifyTaskModel.ErrMsg = responseResult.errmsg;
                        icpVerifyTaskModel.IsFinish = responseResult.is_finish.ToInt();
                        icpVerifyTaskModel.FaceStatus = responseResult.face_status;
                        httpData.Tag = 0;
                        httpData.Message = "查询人脸核身请求失败，" + responseResult.errmsg;
                    }
                    icpVerifyTaskModel.ModifyDate = DateTime.Now;
                    // The row is updated in both branches, with ModifyDate marking the time of the
                    // last poll.
                    BaseRepository("WSDataLink").Update(icpVerifyTaskModel);
                }
            }
            catch (Exception ex)
            {
                httpData.Tag = 0;
                // Exceptions from any step, including the database update, share this message
                // prefix.
                httpData.Message = "刷新token失败，" + ex.Message.ToString();
            }
            return httpData;
        }

        /// <summary>
        /// 上传ICP媒体材料	
        /// </summary>
        /// <param name="icpMediaModel"></param>
        /// <returns></returns>
        public TData<IcpMediaModel> UploadIcpMedia(IcpMediaModel icpMediaModel)
        {
            // Uploads one ICP media file to WeChat and records the returned media_id locally. The
            // caller gets back its own model with MediaId filled in.
            TData<IcpMediaModel> httpData = new TData<IcpMediaModel>();
            httpData.Tag = 1;
            httpData.Message = "上传媒体材料成功";
            try
            {
                APPMainEntity mainModel = GetEntity(icpMediaModel.APPMainId);
                if (mainModel.IsEmpty())
                {
                    httpData.Tag = 0;
                    httpData.Message = "小程序主体信息异常。";
                    return httpData;
                }
                WXMessageService wxMessageService = new WXMessageService();
                string accessToken = "";
                var refreshTokenRes = RefreshAuthorizerToken(mainModel, "");
                // Unlike IcpVerifyTask, a failed refresh is copied into this typed result instead
                // of returning the refresh TData itself, because the return types differ.
                if (refreshTokenRes.Tag != 1 || refreshTokenRes.Description.IsEmpty())
                {
                    httpData.Tag = 0;
                    httpData.Message = refreshTokenRes.Message;
                    return httpData;
                }
                else
                {
                    accessToken = refreshTokenRes.Description;
                }

                // Maps the model onto WeChat's upload request. CertificateType is converted with
                // ToInt, and the file reference prefers FilePath, falling back to FileUrl when
                // FilePath is empty. The MemoryStream is handed over as the stream.
                UploadIcpMedia uploadIcpMedia = new UploadIcpMedia()
                {
                    certificate_type = icpMediaModel.CertificateType.ToInt(),
                    icp_order_field = icpMediaModel.IcpOrderField,
                    type = icpMediaModel.MediaType,
                    media = icpMediaModel.FilePath.IsNotEmpty() ? icpMediaModel.FilePath : icpMediaModel.FileUrl,
                    stream = icpMediaModel.MemoryStream
                };
                //发送

                var responseResult = wxMessageService.UploadIcpMedia(accessToken, uploadIcpMedia);

                if (responseResult.Tag == 1 || responseResult.Data != null)
                {
                    var responseResultItme = responseResult.Data;
                    // Success here is judged with IsSuccess() on errcode, instead of the equality
                    // check against ReturnCode.请求成功 used elsewhere.
                    if (responseResultItme.errcode.IsSuccess())
                    {
                        IcpMediaEntity entity = new IcpMediaEntity();
                        // MediaId is set on the model before mapping, so the copied entity carries
                        // the new media_id.
                        icpMediaModel.MediaId = responseResultItme.media_id;
                        // Mapper copies the model's fields into entity by ref. IcpMediaId
                        // therefore comes from the model: a caller that sends an existing
                        // IcpMediaId updates that row, and one without an IcpMediaId gets a new
                        // row.
                        icpMediaModel.Mapper<IcpMediaEntity, IcpMediaModel>(ref entity);
                        if (entity.IcpMediaId.IsEmpty())
                        {
                            entity.Create();
                            BaseRepository("WSDataLink").Insert(entity);
                        }
                        else
                        {
                            BaseRepository("WSDataLink").Update(entity);
                        }
                        // The model, now holding MediaId, is returned so the caller can use the id
                        // when filling in the filing materials.
                        httpData.Data = icpMediaModel;
                    }
                    else
                    {
                        httpData.Tag = 0;
                        httpData.Message = "上传媒体材料失败，" + responseResultItme.errmsg;
                    }
                }
                else
                {
                    httpData.Tag = 0;
                    httpData.Message = responseResult.Message;
                }
            }
            catch (Exception ex)
            {
                httpData.Tag = 0;
                // Any exception, including one from the stream upload or the database write,
                // produces Tag 0 with this prefix and no Data.
                httpData.Message = "上传媒体材料失败，" + ex.Message.ToString();
            }
            return httpData;
        }

        /// <summary>
        /// 获取ICP备案前置审批项类型	
        /// </summary>
        /// <param name="APPMainId"></param>
        /// <returns></returns>
        public TData<ResQueryIcpNrlxTypesResult> QueryIcpNrlxTypes(string APPMainId)
        {
            // Fetches the list of pre-approval item types for the authorizer. Nothing is stored
            // locally; the WeChat response is passed through as Data.
            TData<ResQueryIcpNrlxTypesResult> httpData = new TData<ResQueryIcpNrlxTypesResult>();
            httpData.Tag = 1;
            httpData.Message = "获取前置审批项类型";
            try
            {
                APPMainEntity mainModel = GetEntity(APPMainId);
                if (mainModel.IsEmpty())
                {
                    httpData.Tag = 0;
                    httpData.Message = "小程序主体信息异常。";
                    return httpData;
                }
                WXMessageService wxMessageService = new WXMessageService();
                string accessToken = "";
                var refreshTokenRes = RefreshAuthorizerToken(mainModel, "");
                if (refreshTokenRes.Tag == 0 || refreshTokenRes.Description.IsEmpty())
                {
                    httpData.Tag = 0;
                    httpData.Message = refreshTokenRes.Message;
                    return httpData;
                }
                else
                {
                    accessToken = refreshTokenRes.Description;
                }
                //发送
                var httpResult = wxMessageService.QueryIcpNrlxTypes(accessToken);
                // Both a successful wrapper and present Data are required here, before errcode is
                // read.
                if (httpResult.Tag == 1 && httpResult.Data != null)
                {
                    var responseResult = httpResult.Data;
                    if (responseResult.errcode == ReturnCode.请求成功)
                    {
                        // Data is set only on an errcode success. Every failure path leaves Data
                        // null with Tag 0.
                        httpData.Data = httpResult.Data;
                    }
                    else
                    {
                        httpData.Tag = 0;
                        httpData.Message = "获取前置审批项类型失败，" + responseResult.errmsg;
                    }
                }
                else
                {
                    httpData.Tag = 0;
                    httpData.Message = httpResult.Message;
                }
            }
            catch (Exception ex)
            {
                httpData.Tag = 0;
                httpData.Message = "获取前置审批项类型失败，" + ex.Message.ToString();
            }
            return httpData;
        }

        /// <summary>
        /// 获取小程序服务内容类型	
        /// </summary>
        /// <param name="APPMainId"></param>
        /// <returns></returns>
        public TData<ResQueryIcpServiceContentTypesResult> QueryIcpServiceContentTypes(string APPMainId)
        {
            // Same flow as QueryIcpNrlxTypes, but it fetches the service content types for the
            // mini program.
            TData<ResQueryIcpServiceContentTypesResult> httpData = new TData<ResQueryIcpServiceContentTypesResult>();
            httpData.Tag = 1;
            httpData.Message = "获取小程序服务内容类型";
            try
            {
                APPMainEntity mainModel = GetEntity(APPMainId);
                if (mainModel.IsEmpty())
                {
                    httpData.Tag = 0;
                    httpData.Message = "小程序主体信息异常。";
                    return httpData;
                }
                WXMessageService wxMessageService = new WXMessageService();
                string accessToken = "";
                var refreshTokenRes = RefreshAuthorizerToken(mainModel, "");
                if (refreshTokenRes.Tag == 0 || refreshTokenRes.Description.IsEmpty())
                {
                    httpData.Tag = 0;
                    httpData.Message = refreshTokenRes.Message;
                    return httpData;
                }
                else
                {
                    accessToken = refreshTokenRes.Description;
                }
                //发送
                var httpResult = wxMessageService.QueryIcpServiceContentTypes(accessToken);
                // Data must be present, as well as Tag 1, before errcode is read.
                if (httpResult.Tag == 1 && httpResult.Data != null)
                {
                    var responseResult = httpResult.Data;
                    if (responseResult.errcode == ReturnCode.请求成功)
                    {
                        // The whole WeChat result is returned as Data, including its errcode and
                        // errmsg fields.
                        httpData.Data = httpResult.Data;
                    }
                    else
                    {
                        httpData.Tag = 0;
                        httpData.Message = "获取小程序服务内容类型失败，" + responseResult.errmsg;
                    }
                }
                else
                {
                    httpData.Tag = 0;
                    httpData.Message = httpResult.Message;
                }
            }
            catch (Exception ex)
            {
                httpData.Tag = 0;
                httpData.Message = "获取小程序服务内容类型失败，" + ex.Message.ToString();
            }
            return httpData;
        }


        /// <summary>
        /// 申请备案接口	
        /// </summary>
        /// <param name="icpFilingModel"></param>
        /// <param name="icpFilingSaveModel"></param>
        /// <returns></returns>
        public TData ApplyIcpFiling(ApplyIcpFilingModel icpFilingModel, ApplyIcpFilingSaveModel icpFilingSaveModel)
        {
            // Submits the ICP filing to WeChat, after first saving the local copy of the materials
            // with SaveIcpFilingModel.
            TData httpData = new TData();
            httpData.Tag = 1;
            httpData.Message = "ICP备案申请成功";

            try
            {
                var mainModel = GetEntity(icpFilingModel.APPMainId);
                if (mainModel.IsEmpty())
                {
                    httpData.Tag = 0;
                    httpData.Message = "小程序主体信息异常。";
                    return httpData;
                }
                // httpData is replaced by the save result. A status refusal or incomplete
                // materials stops here, before any call to WeChat. The save has its own
                // transaction and commits, so the local data and status stay saved even if the
                // WeChat call later fails.
                httpData = SaveIcpFilingModel(icpFilingSaveModel);
                if (httpData.Tag != 1)
                { return httpData; };

                WXMessageService wxMessageService = new WXMessageService();
                string accessToken = "";
                // On a failed refresh (Tag other than 1) or an empty token, the refresh result is
                // returned unchanged.
                var refreshTokenRes = RefreshAuthorizerToken(mainModel, "");
                if (refreshTokenRes.Tag != 1 || refreshTokenRes.Description.IsEmpty())
                {
                    return refreshTokenRes;
                }
                else
                {
                    accessToken = refreshTokenRes.Description;
                }

                ApplyIcpFiling apply = new ApplyIcpFiling();


                icp_subject icp_Subject = new icp_subject();
                icp_subject__base_info icp_Subject_Base_Info = new icp_subject__base_info();
                // personal_info and legal_person_info are attached as new, unfilled objects. Only
                // base info, organization and principal are copied from the model.
                icp_subject__personal_info icp_Subject_Personal_Info = new icp_subject__personal_info();
                organize_info organize_Info = new organize_info();
                legal_person_info legal_Person_Info = new legal_person_info();
                principal_info principal_Info = new principal_info();

                //组装icp_subject
                icpFilingModel.IcpSubject.base_info.MapperV2<icp_subject__base_info, IcpSubjectBaseInfoEntity>(ref icp_Subject_Base_Info, true);
                // MapperV2 copies the fields whose names match. The fields named differently on
                // the entity (SubType, SubName, SubComment, MailingAddress) are then set by hand.
                icp_Subject_Base_Info.type = icpFilingModel.IcpSubject.base_info.SubType;
                icp_Subject_Base_Info.name = icpFilingModel.IcpSubject.base_info.SubName;
                icp_Subject_Base_Info.comment = icpFilingModel.IcpSubject.base_info.SubComment;
                icp_Subject_Base_Info.address = icpFilingModel.IcpSubject.base_info.MailingAddress;

                icpFilingModel.IcpSubject.organize_info.MapperV2<organize_info, OrganizeInfoEntity>(ref organize_Info, true);
                icpFilingModel.IcpSubject.principal_info.MapperV2<principal_info, IcpSubjectPrincipalInfoEntity>(ref principal_Info, true);
                // The principal's name comes from PrincipalName, which MapperV2 does not match to
                // the request field name.
                principal_Info.name = icpFilingModel.IcpSubject.principal_info.PrincipalName;


                icp_Subject.base_info = icp_Subject_Base_Info;
                icp_Subject.personal_info = icp_Subject_Personal_Info;
                icp_Subject.organize_info = organize_Info;
                icp_Subject.principal_info = principal_Info;
                icp_Subject.legal_person_info = legal_Person_Info;


                //组装icp_applets
                icp_applets icp_Applets = new icp_applets();
                icp_applets__base_info icp_Applets_Base_Info = new icp_applets__base_info();
                principal_info icp_PrincipalInfo = new principal_info();

                icpFilingModel.IcpApplets.base_info.Mapper<icp_applets__base_info, IcpAppletsBaseInfo>(ref icp_Applets_Base_Info);

                // service_content_types is assigned directly after the Mapper call, so this list
                // is the one sent.
                icp_Applets_Base_Info.service_content_types = icpFilingModel.IcpApplets.base_info.service_content_types;

                if (icpFilingModel.IcpApplets.base_info.nrlx_details.IsNotEmptyList())
                {
                    List<WeChatThirdPartyService.Model.nrlx_detail> nrlx_Details = new List<WeChatThirdPartyService.Model.nrlx_detail>();
                    // A fresh nrlx_detail is created after each item is added, so each list entry
                    // is its own object. Reusing one instance would leave every entry holding the
                    // last item's values.
                    WeChatThirdPartyService.Model.nrlx_detail nrlx_Detail = new WeChatThirdPartyService.Model.nrlx_detail();
                    foreach (var item in icpFilingModel.IcpApplets.base_info.nrlx_details)
                    {
                        item.MapperV2<WeChatThirdPartyService.Model.nrlx_detail, nrlx_detail>(ref nrlx_Detail, true);
                        nrlx_Details.Add(nrlx_Detail);
                        nrlx_Detail = new WeChatThirdPartyService.Model.nrlx_detail();
                    }
                    // When the source list is empty, nrlx_details is left unset on the request
                    // instead of getting an empty list.
                    if (nrlx_Details.IsNotEmptyList())
                    {
                        icp_Applets_Base_Info.nrlx_details = nrlx_Details;
                    }
                }



                // The applet principal is mapped separately from the subject principal and goes
                // into icp_applets, not icp_subject.
                icpFilingModel.IcpApplets.principal_info.MapperV2<principal_info, IcpSubjectPrincipalInfoEntity>(ref icp_PrincipalInfo, true);
                icp_PrincipalInfo.name = icpFilingModel.IcpApplets.principal_info.PrincipalName;

                //组装icp_materials
                icp_materials icp_Materials = new icp_materials();
                // Each material field holds a single id, wrapped in a one-element list because the
                // request expects a list. Empty fields are left unset and are not sent as empty
                // lists.
                if (icpFilingModel.IcpMaterials.CommitmentLetter.IsNotEmpty())
                {
                    icp_Materials.commitment_letter = new List<string> { icpFilingModel.IcpMaterials.CommitmentLetter };
                }
                if (icpFilingModel.IcpMaterials.BusinessNameChangeLetter.IsNotEmpty())
                {
                    icp_Materials.business_name_change_letter = new List<string> { icpFilingModel.IcpMaterials.BusinessNameChangeLetter };
                }
                if (icpFilingModel.IcpMaterials.PartyBuildingConfirmationLetter.IsNotEmpty())
                {
                    icp_Materials.party_building_confirmation_letter = new List<string> { icpFilingModel.IcpMaterials.PartyBuildingConfirmationLetter };
                }
                if (icpFilingModel.IcpMaterials.PromiseVideo.IsNotEmpty())
                {
                    icp_Materials.promise_video = new List<string> { icpFilingModel.IcpMaterials.PromiseVideo };
                }
                if (icpFilingModel.IcpMaterials.AuthenticityResponsibilityLetter.IsNotEmpty())
                {
                    icp_Materials.authenticity_responsibility_letter = new List<string> { icpFilingModel.IcpMaterials.AuthenticityResponsibilityLetter };
                }
                if (icpFilingModel.IcpMaterials.AuthenticityCommitmentLetter.IsNotEmpty())
                {
                    icp_Materials.authenticity_commitment_letter = new List<string> { icpFilingModel.IcpMaterials.AuthenticityCommitmentLetter };
                }
                if (icpFilingModel.IcpMaterials.WebsiteConstructionProposal.IsNotEmpty())
                {
                    icp_Materials.website_construction_proposal = new List<string> { icpFilingModel.IcpMaterials.WebsiteConstructionProposal };
                }
                if (icpFilingModel.IcpMaterials.SubjectOtherMaterials.IsNotEmpty())
                {
                    icp_Materials.subject_other_materials = new List<string> { icpFilingModel.IcpMaterials.SubjectOtherMaterials };
                }
                if (icpFilingModel.IcpMaterials.AppletsOtherMaterials.IsNotEmpty())
                {
                    icp_Materials.applets_other_materials = new List<string> { icpFilingModel.IcpMaterials.AppletsOtherMaterials };
                }
                if (icpFilingModel.IcpMaterials.HoldingCertificatePhoto.IsNotEmpty())
                {
                    icp_Materials.holding_certificate_photo = new List<string> { icpFilingModel.IcpMaterials.HoldingCertificatePhoto };
                }

                icp_Applets.base_info = icp_Applets_Base_Info;
                icp_Applets.principal_info = icp_PrincipalInfo;
                // Builds the request from three parts: the subject, the applet and the materials.
                apply.icp_subject = icp_Subject;
                apply.icp_applets = icp_Applets;
                apply.icp_materials = icp_Materials;

                //发送

                var responseResult = wxMessageService.ApplyIcpFiling(accessToken, apply);

                if (responseResult.Tag == 1 || responseResult.Data != null)
                {
                    var responseResultItme = responseResult.Data;
                    // Success is checked with IsSuccess() on errcode. On success, the local filing
                    // status is not changed by this method.
                    if (responseResultItme.errcode.IsSuccess())
                    {
                        httpData.Message = "ICP备案申请成功!";
                        httpData.Tag = 1;
                        // GetIcpEntranceInfo is started in the background and not awaited. This
                        // method returns before it finishes, and any exception it throws is not
                        // caught here.
                        Task.Run(() =>
                        {
                            GetIcpEntranceInfo(icpFilingModel.APPMainId);
                        });
                    }
                    else
                    {
                        httpData.Tag = 0;
                        // Each hint becomes "err_field:errmsg". For example, errmsg "invalid" with
                        // hints (a, m1) and (b, m2) gives "ICP备案申请失败，invalid;\na:m1;b:m2". With no
                        // hints, the text ends after ";\n".
                        var hints = responseResultItme.hints.IsNotEmptyList() ? responseResultItme.hints.Select(t => t.err_field + ":" + t.errmsg) : null;
                        httpData.Message = "ICP备案申请失败，" + responseResultItme.errmsg + $";\n" + (hints.IsNotEmptyList() ? string.Join(";", hints) : "");
                    }
                }
                else
                {
                    // When the wrapper fails, the service's response is returned as-is, so its Tag
                    // and Message reach the caller directly.
                    return responseResult;
                }
            }
            catch (Exception ex)
            {
                httpData.Tag = 0;
                // An exception anywhere after the save, including while building the request,
                // produces this message, but the data saved earlier stays in place.
                httpData.Message = "ICP备案申请失败，" + ex.Message.ToString();
            }
            return httpData;
        }

    }
}
