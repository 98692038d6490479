/*
 * Declares the standard list, page, fetch, delete and save operations on APPMainEntity records,
 * followed by a large set of WeChat third-party platform actions. Most actions take an APPMain key
 * or an APPVersion id and return a Util.TData wrapper. That wrapper is typed with a JObject or a
 * WeChatThirdPartyService.Model result when a payload comes back. The actions cover token refresh
 * and authorization, privacy settings and interfaces, domains, code templates, the QR code, audit,
 * release and rollback, callbacks, batch variants keyed by template id, and Icp filing tasks.
 */
using Newtonsoft.Json.Linq;
using WeChatThirdPartyService.Model;
using System.Collections.Generic;
using System.IO;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    public interface APPMainIBLL
    {
        IEnumerable<APPMainEntity> GetList(string queryJson);

        IEnumerable<APPMainEntity> GetPageList(Util.Pagination pagination, string queryJson);

        APPMainEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, APPMainEntity entity);
        /// <summary>
        /// From here on, results come wrapped in Util.TData rather than as bare values, and the
        /// generic form names the payload type.
        /// </summary>
        Util.TData<JObject> refreshToken(string keyValue);
        Util.TData<JObject> GetAuthorizationHrefInfo(string keyValue);
        Util.TData AuthorizationCallback(string auth_code, string expires_in);
        Util.TData<JObject> SetPrivacySetting(string keyValue, SetPrivacySettingModel model);
        Util.TData<GetPrivacySettingResult> GetPrivacySetting(string keyValue);
        Util.TData<JObject> ApplyPrivacyInterface(string keyValue, ApplyPrivacyInterfaceModel model);
        Util.TData<JObject> GetPrivacyInterface(string keyValue);
        Util.TData<JObject> ModifyDomain(string keyValue, ModifyDomainModel model);
        Util.TData<ModifyDomainResultJson> get_domain_directly(string keyValue);
        Util.TData<GetTemplateListResultJson> GetTemplateList(string keyValue);
        Util.TData DeleteTemplateList(string keyValue);
        /// <summary>
        /// Takes APPMainId first and TemplateId second. BatchCommitTemplate and BatchRelease take
        /// the same two strings in the opposite order, so match arguments by name.
        /// </summary>
        Util.TData<CodeResultJson> CommitTemplate(string APPMainId,string TemplateId);
        Util.TData<Stream> GetQRCode(string APPMainId);
        Util.TData<GetAuditResultJson> SubmitAudit(string APPVersionId,List<SubmitAuditPageInfo> item_list, string version_desc, string feedback_info, string feedback_stuff);
        Util.TData<CodeResultJson> Release(string APPVersionId);
        Util.TData<RevertCodeReleaseModel> BackwardVersion(string APPVersionId);
        Util.TData<JObject> CallBack(Stream inputStream, PostModel callBackPostModel);
        Util.TData<JObject> BatchSetPrivacySetting(string APPMainId, SetPrivacySettingModel model);
        Util.TData<CodeResultJson> BatchCommitTemplate(string TemplateId, string APPMainId);
        Util.TData<GetAuditResultJson> BatchSubmitAudit(string TemplateId, string APPMainId, List<SubmitAuditPageInfo> getItem_list, string version_desc, string feedback_info, string feedback_stuff);
        Util.TData<CodeResultJson> BatchRelease(string TemplateId, string APPMainId);
        Util.TData<CodeResultJson> UndoAudit(string APPVersionId);
        Util.TData<GetAuditResultJson> GetWXStatus();
        Util.TData IcpVerifyTask(string APPMainId);
        Util.TData<ResQueryIcpNrlxTypesResult> QueryIcpNrlxTypes(string APPMainId);
        Util.TData<ResQueryIcpServiceContentTypesResult> QueryIcpServiceContentTypes(string APPMainId);
        Util.TData SaveIcpFilingModel(ApplyIcpFilingSaveModel icpFilingSaveModel);
        Util.TData QueryIcpVerifyTask(string taskId);
        Util.TData<IcpMediaModel> UploadIcpMedia(IcpMediaModel icpMediaModel);
        /// <summary>
        /// The save model defaults to null, so ApplyIcpFiling can be called with the filing model
        /// alone.
        /// </summary>
        Util.TData ApplyIcpFiling(ApplyIcpFilingModel icpFilingModel, ApplyIcpFilingSaveModel icpFilingSaveModel = null);
        Util.TData GetIcpEntranceInfo(string APPMainId);
    }
}
