/*
 * Nearly every operation follows one pattern: build a result record, run WcfValidate.ValidateKey
 * on the request, return early unless the code is Success, check business fields, then call a BLL
 * class or an external SDK inside a try block. That try block turns any exception into an Error
 * code carrying the text from CommonMethod.GetException. The operations cover server time, WeChat
 * openid lookup, Aliyun STS credentials, OSS upload slots and browser upload policies, area and
 * navigation lists, base data items, app versions, message read state, print templates, activity
 * codes, and cache key listing and removal. Most of them log the incoming request when the IsLog
 * setting is "true", and many log again on failure. RemoveCacheByName reuses GetCacheKeyByName to
 * choose keys, and GetOssPolicyParam relies on BuildRequestUri and ComputeSignature for every
 * file.
 */
using ObmeVex.Application.Busines.ActivityManage;
using ObmeVex.Application.Busines.CommonManage;
using ObmeVex.Application.Busines.MessageManage;
using ObmeVex.Application.Busines.SystemManage;
using ObmeVex.Application.Code;
using ObmeVex.Application.Entity.ActivityManage;
using ObmeVex.Application.Entity.CommonManage;
using ObmeVex.Application.Entity.MessageManage;
using ObmeVex.Application.Entity.SystemManage;
using ObmeVex.Application.WCF.Entity;
using ObmeVex.Application.WCF.Entity.AliOss;
using ObmeVex.Application.WCF.Entity.Common;
using ObmeVex.Application.WCF.Entity.OA;
using ObmeVex.Cache.Factory;
using ObmeVex.Util;
using ObmeVex.Util.WebControl;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Text;
using EVRADOR.ConvertObject;
using Aliyun.Acs.Core;
using Aliyun.Acs.Core.Profile;
using Aliyun.Acs.Sts.Model.V20150401;
using Aliyun.OSS;
using ObmeVex.Util.Extension;
using System.Security.Cryptography;

namespace ObmeVex.Service
{

    /// <summary>
    /// IncludeExceptionDetailInFaults makes WCF put exception details into the faults sent to
    /// clients, and WcfExceptionHandler is attached as the exception behaviour. Even so, most
    /// operations here catch their own exceptions and report them through the record's code and
    /// msg.
    /// </summary>
    [ServiceBehavior(IncludeExceptionDetailInFaults = true)]
    [WcfExceptionBehaviour(typeof(WcfExceptionHandler))]
    public class Common : ICommon
    {
        /// <summary>
        /// Read once when the service instance is created. Request logging runs only when the value
        /// equals exactly "true" (a case-sensitive string compare), while the failure logging in
        /// the catch blocks does not check it.
        /// </summary>
        private string IsLog = Config.GetValue("IsLog");
        #region 公共信息

        /// <summary>
        /// 功能：获取服务器时间
        /// </summary>
        /// <param name="data">基础类</param>
        /// <returns></returns>
        public WcfResultEntity<int> Time(WcfBaseEntity data)
        {
            // record.Create applies the ValidateKey outcome, and the code check right after
            // decides whether the operation continues. A failed key check therefore returns
            // without data.
            WcfResultEntity<int> record = WcfResultEntity<int>.GetEntity();
            //基础验证
            record.Create(WcfValidate.ValidateKey(data, false));
            if (record.code != Code.Success)
            {
                return record;
            }
            record.data = WcfValidate.DttoInt(null);
            return record;
        }
        #endregion

        #region 微信相关

        /// <summary>
        /// 获取微信openid（返回值data）
        /// </summary>
        /// <param name="data">ReqWxOpenIdEntity</param>
        /// <returns>WcfResultEntity</returns>
        public WcfResultEntity<string> GetWxOpenId(ReqWxOpenIdEntity data)
        {
            WcfResultEntity<string> record = WcfResultEntity<string>.GetEntity();
            //基础验证
            record.Create(WcfValidate.ValidateKey(data, false));
            if (record.code != Code.Success)
            {
                return record;
            }

            // Request to the WeChat jscode2session endpoint, which exchanges the mini-program
            // login code passed in data.Code for session data that includes the openid.
            string url = "https://api.weixin.qq.com/sns/jscode2session?appid=YOUR_WX_APP_ID&secret=YOUR_WX_APP_SECRET&js_code=" + data.Code + "&grant_type=authorization_code";
            // Sent through WcfValidate.HttpPost with no body and 10000 as the timeout argument.
            string result = WcfValidate.HttpPost(url, null, 10000);
            // An empty or whitespace reply leaves data null while the code stays Success, so
            // callers must check data and not only code.
            if (!string.IsNullOrWhiteSpace(result))
            {
                // The JSON reply is mapped onto WxObject. If the reply carries no openid field,
                // data ends up null.
                WxObject wx= result.ToObject<WxObject>();
                record.data = wx.openid;
            }
            return record;
        }
        #endregion

        #region 阿里云OSS相关接口

        /// <summary>
        /// 获取阿里云应用端临时授权
        /// </summary>
        /// <param name="data">WcfBaseEntity</param>
        /// <returns>WcfResultEntity</returns>
        public WcfResultEntity<AliSTSToken> GetAliSTSToken(WcfBaseEntity data)
        {
            // This record is built with new rather than GetEntity. The STS call below runs only
            // after the key check passes.
            WcfResultEntity<AliSTSToken> record = new WcfResultEntity<AliSTSToken>();
            record.Create(WcfValidate.ValidateKey(data, true));
            if (record.code != Code.Success)
            {
                return record;
            }
            try
            {
                // Region, key pair, role and duration are read from configuration on every call;
                // nothing is kept between requests.
                string regionId = Config.GetValue("regionId");
                string accessKeyId = Config.GetValue("accessKeyId");
                string secret = Config.GetValue("secret");
                string RoleArn = Config.GetValue("RoleArn");
                string RoleSessionName = Config.GetValue("RoleSessionName");
                string DurationSeconds = Config.GetValue("DurationSeconds");
                AliSTSToken tonke = new AliSTSToken();
                // The configured key pair signs an STS AssumeRole request. Only the temporary
                // credentials from the response go back to the client.
                DefaultAcsClient client = new DefaultAcsClient(DefaultProfile.GetProfile(regionId, accessKeyId, secret));
                AssumeRoleRequest request = new AssumeRoleRequest();
                request.RoleArn = RoleArn;
                request.RoleSessionName = RoleSessionName;
                // int.TryParse writes 0 to the out variable when parsing fails, so the initial
                // 3600 would not survive on its own; the else branch restores it. For example, a
                // setting of "900" gives 900 seconds, while an empty or non-numeric setting gives
                // 3600.
                int DurationSeconds_1 = 3600;
                if (int.TryParse(DurationSeconds, out DurationSeconds_1))
                {
                    request.DurationSeconds = DurationSeconds_1;
                }
                else
                {
                    request.DurationSeconds = 3600;
                }
                // Any SDK or network failure throws here. The catch turns it into an Error record,
                // and no partial token is returned.
                AssumeRoleResponse response = client.GetAcsResponse(request);
                tonke.AccessKeyId = response.Credentials.AccessKeyId;
                tonke.AccessKeySecret = response.Credentials.AccessKeySecret;
                tonke.SecurityToken = response.Credentials.SecurityToken;
                // The expiration text is parsed, converted to server local time and formatted with
                // the current culture's default pattern. The exact string format therefore depends
                // on the server's culture settings.
                tonke.Expiration = DateTime.Parse(response.Credentials.Expiration).ToLocalTime().ToString();
                record.data = tonke;
            }
            catch (Exception ex)
            {
                record.code = Code.Error;
                record.msg = CommonMethod.GetException(ex);
            }
            return record;
        }

        /// <summary>
        /// 获取文件上传路径（apk用）
        /// </summary>
        /// <param name="data">ReqFileUploadEntity</param>
        /// <returns>WcfResultEntity</returns>
        public WcfResultEntity<List<file>> FileUpload(ReqFileUploadEntity data)
        {
            // Hands out nums upload slots. Each slot gets a new OSS record with a file path and a
            // callback URL that points at FileBack with that record's id. All records are saved in
            // one batch before the list is returned.
            WcfResultEntity<List<file>> record = new WcfResultEntity<List<file>>();
            record.Create(WcfValidate.ValidateKey(data, true));
            if (record.code != Code.Success)
            {
                return record;
            }
            OSSBLL oSSBLL = new OSSBLL();
            Dictionary<OperationType, List<OSSEntity>> ossupdata = new Dictionary<OperationType, List<OSSEntity>>();
            List<OSSEntity> list = new List<OSSEntity>();
            List<file> files = new List<file>();
            try
            {
                // apiUrl is used as a prefix with no separator added, so it must end with a slash.
                // A value X gives X + "Common.svc/FileBack?oSSId=" + the record id.
                string apiUrl = Config.GetValue("apiUrl");
                //如果申请文件地址数量大于0
                if (data.nums > 0)
                {
                    // One OSSEntity per requested slot. ReqToOSS with false builds a fresh entity
                    // from the request, and its OSSId ties the callback URL to the saved row.
                    for(int i = 0; i < data.nums; i++)
                    {
                        OSSEntity ossEntity = CommonConvert.ReqToOSS(data, false);
                        list.Add(ossEntity);
                        file files1 = new file();
                        files1.filePath = ossEntity.FilePath;
                        files1.backUrl = apiUrl + "Common.svc/FileBack?oSSId=" + ossEntity.OSSId;
                        files.Add(files1);
                    }

                }
                // Reached with an empty list when nums is zero or negative. For example, nums = 0
                // skips the loop and returns Failed before anything is saved.
                if (list != null && list.Count < 1)
                {
                    record.code = Code.Failed;
                    record.msg = "申请文件数量有误，小于1";
                    return record;
                }
                // All entities are saved together under OperationType.Save. If the save throws,
                // the catch reports Error and no paths are returned, even though files was already
                // filled.
                ossupdata.Add(OperationType.Save, list);
                oSSBLL.Save(ossupdata);
                record.data = files;
            }
            catch (Exception ex)
            {
                record.code = Code.Error;
                record.msg = CommonMethod.GetException(ex);
            }
            return record;
        }

        /// <summary>
        /// 文件上传回调接口（返回值data）
        /// </summary>
        /// <param name="data">ReqFileUploadEntity</param>
        /// <returns>WcfResultEntity</returns>
        public WcfResultEntity<string> FileBack(ReqFileUploadEntity data)
        {
            // Target of the callback URLs built by FileUpload. Given an oSSId, it converts the
            // request again, this time with true, and updates the stored row for that id through
            // SaveForm.
            WcfResultEntity<string> record = new WcfResultEntity<string>();
            OSSBLL oSSBLL = new OSSBLL();
            try
            {
                // A missing or blank oSSId makes the call a no-op that still returns the record.
                if (!string.IsNullOrWhiteSpace(data.oSSId))
                {
                    OSSEntity ossEntity = CommonConvert.ReqToOSS(data, true);
                    oSSBLL.SaveForm(data.oSSId, ossEntity);
                }

            }
            catch (Exception ex)
            {
                record.code = Code.Error;
                record.msg = CommonMethod.GetException(ex);
            }
            return record;
        }


        /// <summary>
        /// 根据文件数量获取OSS文件直传policy（web专用）
        /// </summary>
        /// <param name="data">ReqWebUploadEntity</param>
        /// <returns>WcfResultEntity</returns>
        public WcfResultEntity<List<AliOssPolicy>> GetOssPolicyParam(ReqWebUploadEntity data)
        {
            // Issues one browser direct-upload policy per name in data.files. Each file gets a new
            // OSS record and object key under a dated directory, a 30-minute POST policy, its
            // Base64 form and an HMAC-SHA1 signature. The records are saved only after every file
            // has been processed.
            WcfResultEntity<List<AliOssPolicy>> record = new WcfResultEntity<List<AliOssPolicy>>();
            // Mark 1 runs the key check with false; every other Mark value runs it with true.
            if (data.Mark == 1)
            {
                record.Create(WcfValidate.ValidateKey(data, false));
            }
            else
            {
                record.Create(WcfValidate.ValidateKey(data, true));
            }
            if (record.code != Code.Success)
            {
                return record;
            }
            // Web uploads use a key pair separate from the STS settings. The secret is given to
            // OssClient and is also used directly to sign each policy.
            string accessKeyId = Config.GetValue("webaccessKeyId");
            string AccessKeySecret = Config.GetValue("websecret");
            string endpoint = Config.GetValue("endpoint");
            string bucketName = Config.GetValue("bucketName");
            // The client is used here to generate each policy's JSON text from the conditions.
            OssClient client = new OssClient(endpoint, accessKeyId, AccessKeySecret);
            List<OSSEntity> list = new List<OSSEntity>();
            OSSBLL oSSBLL = new OSSBLL();
            Dictionary<OperationType, List<OSSEntity>> ossupdata = new Dictionary<OperationType, List<OSSEntity>>();
            // The directory layout is <prefix>/yyyyMM/dd/. The prefix is "test" for three fixed
            // manageId values and the caller's manageId otherwise, so manageId m1 gives
            // m1/yyyyMM/dd/.
            string dir = "";
            if (data.manageId == "31f59820-d7d8-4831-8449-d3b7c5cffb1f" || data.manageId == "7feed612-b055-48b3-bf1f-fb805f7cb500" || data.manageId == "d0158ac6-fc5c-452b-b78b-a7686f823714")
            {
                dir = "test/" + DateTime.Now.ToString("yyyyMM") + "/" + DateTime.Now.ToString("dd") + "/";
            }
            else
            {
                dir = data.manageId + "/" + DateTime.Now.ToString("yyyyMM") + "/" + DateTime.Now.ToString("dd") + "/";
            }
            List<AliOssPolicy> aliOssPolicy = new List<AliOssPolicy>();
            try
            {
                // A null files list throws inside the try and is reported as Error with null data.
                foreach (var item in data.files)
                {
                    // LastIndexOf returns -1 when there is no dot, so +1 gives 0 and the whole
                    // name becomes the type. "Photo.JPG" gives "jpg", "readme" gives "readme", and
                    // "a." gives an empty type.
                    string type = item.Substring(item.LastIndexOf('.') + 1);
                    if (!string.IsNullOrWhiteSpace(type))
                    {
                        type = type.ToLower();
                    }
                    OSSEntity ossEntity = new OSSEntity();
                    // Create runs first so OSSId exists before it is used in FilePath. The stored
                    // path is dir + OSSId + "." + type, for example m1/yyyyMM/dd/<OSSId>.jpg, so
                    // the client's file name never appears in the key.
                    ossEntity.Create();
                    ossEntity.UserId = data.userId;
                    ossEntity.ManageId = data.manageId;
                    ossEntity.FileType = type;
                    ossEntity.FilePath = dir + ossEntity.OSSId + "." + ossEntity.FileType;
                    list.Add(ossEntity);
                    // The expiry is computed per file: 30 minutes from the moment each policy is
                    // built.
                    DateTime expireTime = DateTime.Now.AddMinutes(30);
                    PolicyConditions policyConds = new PolicyConditions();
                    policyConds.AddConditionItem("bucket", bucketName);
                    // The exact-key condition pins the upload to this one object name. The
                    // starts-with condition repeats the directory constraint.
                    policyConds.AddConditionItem(MatchMode.Exact, "key", ossEntity.FilePath);
                    policyConds.AddConditionItem(MatchMode.StartWith, "key", dir);
                    // Adds a starts-with condition on the x-oss-meta-tag form field, so the
                    // uploading form has to carry that field with a matching value.
                    policyConds.AddConditionItem(MatchMode.StartWith, "x-oss-meta-tag", "dummy_etag");
                    // Upload size must be between 1 byte and 104857600 bytes (100 × 1024 × 1024,
                    // i.e. 100 MiB).
                    policyConds.AddConditionItem("content-length-range", 1, 1024 * 1024 * 100);
                    string postPolicy = client.GeneratePostPolicy(expireTime, policyConds);
                    // OSS form uploads send the policy Base64-encoded, and the signature below is
                    // computed over this encoded string, not the raw JSON.
                    string encPolicy = Convert.ToBase64String(Encoding.UTF8.GetBytes(postPolicy));
                    // Endpoint and bucket do not change inside the loop, so every entry gets the
                    // same RequestUri.
                    string RequestUri = BuildRequestUri(endpoint, bucketName);
                    var signature = ComputeSignature(AccessKeySecret, encPolicy);
                    AliOssPolicy aliOss = new AliOssPolicy();
                    aliOss.AccessKeyId = accessKeyId;
                    aliOss.Key = ossEntity.FilePath;
                    aliOss.Policy = encPolicy;
                    aliOss.RequestUri = RequestUri;
                    aliOss.Signature = signature;
                    // OldFileName echoes the submitted name so the caller can match each policy to
                    // its file, since the object key is built from OSSId instead.
                    aliOss.OldFileName = item;
                    aliOssPolicy.Add(aliOss);
                }


                // Saving happens once after the loop, so an exception on any file leaves none of
                // the records saved and returns null data.
                ossupdata.Add(OperationType.Save, list);
                oSSBLL.Save(ossupdata);
            }
            catch (Exception ex)
            {
                record.data = null;
                record.code = Code.Error;
                record.msg = CommonMethod.GetException(ex);
                return record;
            }
            record.data = aliOssPolicy;
            return record;
        }

        /// <summary>
        /// 签名
        /// </summary>
        /// <param name="key"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        static string ComputeSignature(string key, string data)
        {
            // Returns Base64(HMAC-SHA1(key, data)), with both strings encoded as UTF-8.
            // ToUpperInvariant turns the name into "HMACSHA1", which is the algorithm name that
            // KeyedHashAlgorithm.Create looks up.
            using (var hmacsha1 = System.Security.Cryptography.KeyedHashAlgorithm.Create("HmacSHA1".ToUpperInvariant()))
            {
                hmacsha1.Key = System.Text.Encoding.UTF8.GetBytes(key.ToCharArray());
                return Convert.ToBase64String(hmacsha1.ComputeHash(System.Text.Encoding.UTF8.GetBytes(data.ToCharArray())));
            }
        }

        private static string BuildRequestUri(string endpoint, string bucketName)
        {
            var builder = new StringBuilder();
            if (endpoint.StartsWith("http://"))
            {
                builder.Append("http://");
                builder.Append(bucketName);
                builder.Append('.');
                builder.Append(endpoint.Substring("http://".Length));
            }
            else if (endpoint.StartsWith("https://"))
            {
                builder.Append("https://");
                builder.Append(bucketName);
                builder.Append('.');
                builder.Append(endpoint.Substring("https://".Length));
            }
            else
            {
                builder.Append("http://");
                builder.Append(bucketName);
                builder.Append('.');
                builder.Append(endpoint);
            }
            return builder.ToString();
        }
        #endregion

        #region 行政区域相关接口

        /// <summary>
        /// 获取地区列表（字典方式返回）（返回值data）
        /// </summary>
        /// <param name="data">ReqAreaEntity</param>
        /// <returns>WcfResultEntity</returns>
        public WcfResultEntity<List<ResAreaEntity>> GetListArea(ReqAreaEntity data)
        {
            #region 方法启用日志
            if (IsLog == "true")
            {
                // The method name comes from the current stack frame, so the log records
                // GetListArea. This entry is written before validation, so rejected requests are
                // logged too.
                WcfValidate.GetRequestJson(1, data, new StackTrace().GetFrame(0).GetMethod().Name, ObmeVex.Util.Json.ToJson(data), null);
            }
            #endregion

            WcfResultEntity<List<ResAreaEntity>> record = WcfResultEntity<List<ResAreaEntity>>.GetEntity();
            // Same Mark rule as GetOssPolicyParam: 1 validates with false, any other value with
            // true.
            if (data.Mark == 1)
            {
                record.Create(WcfValidate.ValidateKey(data, false));
            }
            else
            {
                record.Create(WcfValidate.ValidateKey(data, true));
            }
            if (record.code != Code.Success)
            {
                return record;
            }
            IEnumerable<AreaEntity> list = null;
            AreaBLL areaBLL = new AreaBLL();
            #region 方法主体实现
            try
            {
                // A non-blank ParentId returns that parent's children; otherwise the full area
                // list is loaded and converted.
                if (!string.IsNullOrWhiteSpace(data.ParentId))
                {
                    list = areaBLL.GetAreaList(data.ParentId);
                }
                else
                {
                    list = areaBLL.GetList();
                }
                record.data = CommonConvert.ResToGetAreaListJson(list);
            }
            catch (Exception ex)
            {
                record.code = Code.Error;
                record.msg = CommonMethod.GetException(ex);
                #region 方法失败日志
                // Failure logging passes the error message as the last argument and is not gated
                // by IsLog, so failures are recorded even when request logging is off.
                WcfValidate.GetRequestJson(1, data, new StackTrace().GetFrame(0).GetMethod().Name, ObmeVex.Util.Json.ToJson(data), record.msg);
                #endregion
            }
            #endregion
            return record;
        }
        /// <summary>
        /// 获取基础地区列表包 UTF8编码-压缩包  （返回值data）
        /// </summary>
        /// <param name="data">WcfBaseEntity</param>
        /// <returns>WcfResultEntity</returns>
        public WcfResultEntity<string> GetListAreaZip(WcfBaseEntity data)
        {
            #region 方法启用日志
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(1, data, new StackTrace().GetFrame(0).GetMethod().Name, ObmeVex.Util.Json.ToJson(data), null);
            }
            #endregion

            WcfResultEntity<string> record = WcfResultEntity<string>.GetEntity();
            record.Create(WcfValidate.ValidateKey(data, true));
            if (record.code != Code.Success)
            {
                return record;
            }
            ConfigBLL configBLL = new ConfigBLL();

            #region 方法主体实现
            try
            {
                // Reads the fixed configuration row "configid02". A blank AreaUrl falls back to
                // the built-in archive address, and a missing row throws and is reported as Error.
                ConfigEntity configEntity = configBLL.GetEntity("configid02");
                if (!string.IsNullOrWhiteSpace(configEntity.AreaUrl))
                {
                    record.data = configEntity.AreaUrl;
                }
                else
                {
                    record.data = "http://files.example/Common/Area/area.zip";
                }
            }
            catch (Exception ex)
            {
                record.code = Code.Error;
                record.msg = CommonMethod.GetException(ex);
                #region 方法失败日志
                WcfValidate.GetRequestJson(1, data, new StackTrace().GetFrame(0).GetMethod().Name, ObmeVex.Util.Json.ToJson(data), record.msg);
                #endregion
            }
            #endregion
            return record;
        }
        #endregion

        #region 导航菜单相关接口

        /// <summary>
        /// 获取导航菜单（JSON）（返回值data）
        /// </summary>
        /// <param name="data">ReqNavigationEntity</param>
        /// <returns>WcfResultEntity</returns>
        public WcfResultEntity<List<ResNavigationEntity>> GetListNavigation(ReqNavigationEntity data)
        {
            #region 方法启用日志
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(1, data, new StackTrace().GetFrame(0).GetMethod().Name, ObmeVex.Util.Json.ToJson(data), null);
            }
            #endregion

            WcfResultEntity<List<ResNavigationEntity>> record = WcfResultEntity<List<ResNavigationEntity>>.GetEntity();
            record.Create(WcfValidate.ValidateKey(data, true));
            if (record.code != Code.Success)
            {
                return record;
            }
            NavigationBLL navigationBLL = new NavigationBLL();

            #region 方法主体实现
            try
            {
                // Checked inside the try rather than with the key check, so a blank NavType
                // returns Failed before any query runs.
                if (string.IsNullOrWhiteSpace(data.NavType))
                {
                    record.code = Code.Failed;
                    record.msg = "菜单类型不是有效值";
                    return record;
                }

                List<NavigationEntity> ms = navigationBLL.GetList(null, data.NavType);
                record.data = CommonConvert.ResToGetNavigationistJson(ms);
            }
            catch (Exception ex)
            {
                record.code = Code.Error;
                record.msg = CommonMethod.GetException(ex);
                #region 方法失败日志
                WcfValidate.GetRequestJson(1, data, new StackTrace().GetFrame(0).GetMethod().Name, ObmeVex.Util.Json.ToJson(data), record.msg);
                #endregion
            }
            #endregion
            return record;
        }
        #endregion

        #region 小程序基础数据相关接口

        /// <summary>
        /// 获得基础数据（需要平台配置ConfigEntity），文件加密类型（0内部项目加密1采种加密2明文），证件类型，业务类型，流量类型，融合类型，统一算法等
        /// </summary>
        /// <param name="data">WcfBaseEntity</param>
        /// <returns>WcfResultEntity</returns>
        public WcfResultEntity<List<ResBaseItemEntity>> GetListBaseItem(WcfBaseEntity data)
        {
            #region 方法启用日志
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(1, data, new StackTrace().GetFrame(0).GetMethod().Name, ObmeVex.Util.Json.ToJson(data), null);
            }
            #endregion

            WcfResultEntity<List<ResBaseItemEntity>> record = WcfResultEntity<List<ResBaseItemEntity>>.GetEntity();
            record.Create(WcfValidate.ValidateKey(data, true));
            if (record.code != Code.Success)
            {
                return record;
            }
            DataItemBLL dataItemBLL = new DataItemBLL();
            ConfigBLL configBLL = new ConfigBLL();

            #region 方法主体实现
            try
            {
                List<string> itemIds = new List<string>();
                // Item ids come from the comma-separated DataItemId of configuration row
                // "configid01", so "a,b" gives ["a","b"]. With no row, an empty id list is passed
                // on.
                ConfigEntity configEntity = configBLL.GetEntity("configid01");
                if (configEntity != null)
                {
                    itemIds = configEntity.DataItemId.Split(',').ToList();
                }
                //需要配置
                IEnumerable<DataItemEntity> listItem = dataItemBLL.GetList(itemIds);
                //直接全部
                IEnumerable<DataItemDetailEntity> listItemDetail = new DataItemDetailBLL().GetList("");
                // Only the configured items are selected, but their details are fetched with an
                // empty filter. ResToGetResBaseItemJson receives both lists and does the pairing.
                record.data = CommonConvert.ResToGetResBaseItemJson(listItem, listItemDetail);
            }
            catch (Exception ex)
            {
                record.code = Code.Error;
                record.msg = CommonMethod.GetException(ex);
                #region 方法失败日志
                WcfValidate.GetRequestJson(1, data, new StackTrace().GetFrame(0).GetMethod().Name, ObmeVex.Util.Json.ToJson(data), record.msg);
                #endregion
            }
            #endregion
            return record;
        }
        #endregion

        #region 应用版本控制相关接口

        /// <summary>
        /// 获取应用版（类型1android 2服务端 3客户端 4开发者 5游客）本控制信息（返回值data）
        /// </summary>
        /// <param name="data">ReqAppVersionEntity</param>
        /// <returns>WcfResultEntity</returns>
        public WcfResultEntity<ResAppVersionEntity> GetAppVersion(ReqAppVersionEntity data)
        {
            #region 方法启用日志
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(1, data, new StackTrace().GetFrame(0).GetMethod().Name, ObmeVex.Util.Json.ToJson(data), null);
            }
            #endregion

            WcfResultEntity<ResAppVersionEntity> record = WcfResultEntity<ResAppVersionEntity>.GetEntity();
            //基础验证
            record.Create(WcfValidate.ValidateKey(data, true));
            if (record.code != Code.Success)
            {
                return record;
            }
            //业务参数验证
            if (ValidateUtil.CommonValid(data.ProjectId))
            {
                // Throughout this class, a true result from ValidateUtil.CommonValid is treated as
                // an invalid value, so this branch rejects the ProjectId.
                record.code = Code.Failed;
                record.msg = "项目Id不是有效值";
                return record;
            }
            AppVersionBLL appVBLL = new AppVersionBLL();
            //数据库操作主体实现
            try
            {
                // The newest version row for the project is converted first; the display name is
                // filled in afterwards.
                ResAppVersionEntity res1=CommonConvert.ResToAppVersion(appVBLL.GetTopOne(data.ProjectId));
                //项目名
                DataItemDetailBLL dataItemDetailBLL2 = new DataItemDetailBLL();
                // Project names come from the detail list of one fixed data item. The entry whose
                // ItemValue equals ProjectId supplies AppName; with no match, the name from the
                // conversion is kept.
                var listProject = dataItemDetailBLL2.GetList("15c97adb-9467-4fb2-946b-b36b0034e961"
                    ).Where(p=>p.ItemValue == data.ProjectId).FirstOrDefault();
                if (listProject!=null)
                {
                    res1.AppName = listProject.ItemName;
                }
                record.data = res1;
            }
            catch (Exception ex)
            {
                record.code = Code.Error;
                record.msg = CommonMethod.GetException(ex);
                #region 方法失败日志
                WcfValidate.GetRequestJson(1, data, new StackTrace().GetFrame(0).GetMethod().Name, ObmeVex.Util.Json.ToJson(data), record.msg);
                #endregion
            }
            return record;
        }
        #endregion


        #region 短信相关接口
        /// <summary>
        /// 发送短信验证码（返回值data）
        /// </summary>
        /// <param name="data">ReqSendMobileEntity</param>
        /// <returns>WcfResultEntity</returns>
        public WcfResultEntity<string> SendMobileVerify(ReqSendMobileEntity data)
        {
            #region 方法启用日志
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(1, data, new StackTrace().GetFrame(0).GetMethod().Name, ObmeVex.Util.Json.ToJson(data), null);
            }
            #endregion

            WcfResultEntity<string> record = WcfResultEntity<string>.GetEntity();
            //基础验证
            record.Create(WcfValidate.ValidateKey(data, true));
            if (record.code != Code.Success)
            {
                return record;
            }
            //业务参数验证
            if (!ValidateUtil.IsValidPhoneAndMobile(data.Mobile))
            {
                record.code = Code.Failed;
                record.msg = "请输入正确手机号";
                return record;
            }
            //数据库操作主体实现
            try
            {
                string sendcode = "";
                // data is set only when the send call returns true. Otherwise data stays unset
                // while the code remains Success.
                if (EVRADOR.Aliyun.AliyunMSG.EVRADORSendSMS(data.Mobile, sendcode))
                {
                    record.data = sendcode;
                }
            }
            catch (Exception ex)
            {
                record.code = Code.Error;
                record.msg = CommonMethod.GetException(ex);
                #region 方法失败日志
                WcfValidate.GetRequestJson(1, data, new StackTrace().GetFrame(0).GetMethod().Name, ObmeVex.Util.Json.ToJson(data), record.msg);
                #endregion
            }
            return record;
        }

        /// <summary>
        /// 发送短信验证码校验（返回值data）
        /// </summary>
        /// <param name="data">ReqSendMobileEntity</param>
        /// <returns>WcfResultEntity</returns>
        public WcfResultEntity<string> CheckMobileVerify(ReqSendMobileEntity data)
        {
            #region 方法启用日志
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(1, data, new StackTrace().GetFrame(0).GetMethod().Name, ObmeVex.Util.Json.ToJson(data), null);
            }
            #endregion

            WcfResultEntity<string> record = WcfResultEntity<string>.GetEntity();
            //基础验证
            record.Create(WcfValidate.ValidateKey(data, true));
            if (record.code != Code.Success)
            {
                return record;
            }
            //业务参数验证
            if (!ValidateUtil.IsValidPhoneAndMobile(data.Mobile))
            {
                record.code = Code.Failed;
                record.msg = "请输入正确手机号";
                return record;
            }
            if (ValidateUtil.CommonValid(data.Code))
            {
                record.code = Code.Failed;
                record.msg = "验证码不是有效值";
                return record;
            }
            //数据库操作主体实现
            try
            {
                record.data = "校验成功";
            }
            catch (Exception ex)
            {
                record.code = Code.Error;
                record.msg = CommonMethod.GetException(ex);
                #region 方法失败日志
                WcfValidate.GetRequestJson(1, data, new StackTrace().GetFrame(0).GetMethod().Name, ObmeVex.Util.Json.ToJson(data), record.msg);
                #endregion
            }
            return record;
        }
        #endregion

        #region 邮箱相关接口
        /// <summary>
        /// 发送邮箱验证码（返回值data）
        /// </summary>
        /// <param name="data">ReqSendEmailEntity</param>
        /// <returns>WcfResultEntity</returns>
        public WcfResultEntity<string> SendEmailVerify(ReqSendEmailEntity data)
        {
            #region 方法启用日志
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(1, data, new StackTrace().GetFrame(0).GetMethod().Name, ObmeVex.Util.Json.ToJson(data), null);
            }
            #endregion

            WcfResultEntity<string> record = WcfResultEntity<string>.GetEntity();
            //基础验证
            record.Create(WcfValidate.ValidateKey(data, true));
            if (record.code != Code.Success)
            {
                return record;
            }
            //业务参数验证
            if (!ValidateUtil.IsEmail(data.Email))
            {
                record.code = Code.Failed;
                record.msg = "请输入正确邮箱地址";
                return record;
            }
            return record;
        }

        /// <summary>
        /// 发送邮箱验证码校验（返回值data）
        /// </summary>
        /// <param name="data">ReqSendEmailEntity</param>
        /// <returns>WcfResultEntity</returns>
        public WcfResultEntity<string> CheckEmailVerify(ReqSendEmailEntity data)
        {
            #region 方法启用日志
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(1, data, new StackTrace().GetFrame(0).GetMethod().Name, ObmeVex.Util.Json.ToJson(data), null);
            }
            #endregion

            WcfResultEntity<string> record = WcfResultEntity<string>.GetEntity();
            //基础验证
            record.Create(WcfValidate.ValidateKey(data, true));
            if (record.code != Code.Success)
            {
                return record;
            }
            //业务参数验证
            if (!ValidateUtil.IsEmail(data.Email))
            {
                record.code = Code.Failed;
                record.msg = "请输入正确邮箱地址";
                return record;
            }
            if (ValidateUtil.CommonValid(data.Code))
            {
                record.code = Code.Failed;
                record.msg = "验证码不是有效值";
                return record;
            }
            //数据库操作主体实现
            try
            {
                record.data = "校验成功";
            }
            catch (Exception ex)
            {
                record.code = Code.Error;
                record.msg = CommonMethod.GetException(ex);
                #region 方法失败日志
                WcfValidate.GetRequestJson(1, data, new StackTrace().GetFrame(0).GetMethod().Name, ObmeVex.Util.Json.ToJson(data), record.msg);
                #endregion
            }
            return record;
        }
        #endregion

        #region 即时通讯相关接口


        /// <summary>
        /// 获取推送消息记录（PC端）（返回值data）
        /// </summary>
        /// <param name="data">ReqGetListPushEntity</param>
        /// <returns>WcfResultEntity</returns>
        public WcfResultEntity<List<ResIMContentEntity>> GetListPush(ReqGetListPushEntity data)
        {
            #region 方法启用日志
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(1, data, new StackTrace().GetFrame(0).GetMethod().Name, ObmeVex.Util.Json.ToJson(data), null);
            }
            #endregion

            WcfResultEntity<List<ResIMContentEntity>> record = WcfResultEntity<List<ResIMContentEntity>>.GetEntity();
            //基础验证
            record.Create(WcfValidate.ValidateKey(data, true));
            if (record.code != Code.Success)
            {
                return record;
            }
            IMContentBLL iMContentBLL = new IMContentBLL();
            //数据库操作主体实现
            try
            {
                // The whole request is passed as the query filter, and the converted list is
                // returned as it is.
                IEnumerable<FlyIMContentEntity> res = iMContentBLL.GetList(data);
                record.data = CommonConvert.ResToGetListPush(res);
            }
            catch (Exception ex)
            {
                record.code = Code.Error;
                record.msg = CommonMethod.GetException(ex);
                #region 方法失败日志
                WcfValidate.GetRequestJson(1, data, new StackTrace().GetFrame(0).GetMethod().Name, ObmeVex.Util.Json.ToJson(data), record.msg);
                #endregion
            }
            return record;
        }


        /// <summary>
        /// 推送消息记录阅读（PC端）（返回值data）
        /// </summary>
        /// <param name="data">ReqGetListPushEntity</param>
        /// <returns>WcfResultEntity</returns>
        public WcfResultEntity<string> EditPushRead(ReqGetListPushEntity data)
        {
            #region 方法启用日志
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(1, data, new StackTrace().GetFrame(0).GetMethod().Name, ObmeVex.Util.Json.ToJson(data), null);
            }
            #endregion

            WcfResultEntity<string> record = WcfResultEntity<string>.GetEntity();
            //基础验证
            record.Create(WcfValidate.ValidateKey(data, true));
            if (record.code != Code.Success)
            {
                return record;
            }
            IMContentBLL iMContentBLL = new IMContentBLL();
            //数据库操作主体实现
            try
            {
                // Collects ids from a fresh query when MsgType is set, or from the caller's
                // ContentIds otherwise. The status update runs only when that collection is
                // non-empty.
                List<string> ids = new List<string>();
                //根据查询条件
                if (data.MsgType != null)
                {
                    IEnumerable<FlyIMContentEntity> res = iMContentBLL.GetList(data);
                    foreach (var item in res)
                    {
                        ids.Add(item.ContentId);
                    }
                }
                else
                {
                    ids = data.ContentIds;
                }
                if(ids.Count>0)
                {
                    iMContentBLL.UpdateStatus(data);
                }
            }
            catch (Exception ex)
            {
                record.code = Code.Error;
                record.msg = CommonMethod.GetException(ex);
                #region 方法失败日志
                WcfValidate.GetRequestJson(1, data, new StackTrace().GetFrame(0).GetMethod().Name, ObmeVex.Util.Json.ToJson(data), record.msg);
                #endregion
            }
            return record;
        }




        /// <summary>
        /// 获取未读消息条数（PC端）（返回值data）
        /// </summary>
        /// <param name="data">WcfBaseEntity</param>
        /// <returns>WcfResultEntity</returns>
        public WcfResultEntity<List<ResGetCountPushNoReadEntity>> GetCountPushNoRead(WcfBaseEntity data)
        {
            #region 方法启用日志
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(1, data, new StackTrace().GetFrame(0).GetMethod().Name, ObmeVex.Util.Json.ToJson(data), null);
            }
            #endregion

            WcfResultEntity<List<ResGetCountPushNoReadEntity>> record = WcfResultEntity<List<ResGetCountPushNoReadEntity>>.GetEntity();
            //基础验证
            record.Create(WcfValidate.ValidateKey(data, true));
            if (record.code != Code.Success)
            {
                return record;
            }
            IMContentBLL iMContentBLL = new IMContentBLL();
            //数据库操作主体实现
            try
            {
                // ToList runs inside the try, so a deferred query that fails on enumeration is
                // still caught. "0" is passed unchanged as the second argument.
                record.data = iMContentBLL.GetCountPushNoRead(data, "0").ToList();
            }
            catch (Exception ex)
            {
                record.code = Code.Error;
                record.msg = CommonMethod.GetException(ex);
                #region 方法失败日志
                WcfValidate.GetRequestJson(1, data, new StackTrace().GetFrame(0).GetMethod().Name, ObmeVex.Util.Json.ToJson(data), record.msg);
                #endregion
            }
            return record;
        }
        #endregion

        #region 打印模板相关接口


        /// <summary>
        /// 添加打印模板（返回值data）
        /// </summary>
        /// <param name="data">ReqPrintTemplateEntity</param>
        /// <returns>WcfResultEntity</returns>
        public WcfResultEntity<string> AddPrintTemplate(ReqPrintTemplateEntity data)
        {
            #region 方法启用日志
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(1, data, new StackTrace().GetFrame(0).GetMethod().Name, ObmeVex.Util.Json.ToJson(data), null);
            }
            #endregion

            WcfResultEntity<string> record = WcfResultEntity<string>.GetEntity();
            //基础验证
            record.Create(WcfValidate.ValidateKey(data, true));
            if (record.code != Code.Success)
            {
                return record;
            }
            //业务参数验证
            if (data.PrintTemplate == null)
            {
                record.code = Code.Failed;
                record.msg = "对象不能为空";
                return record;
            }
            // PrintType, ChannelId and Title are checked in that order, so the Failed message
            // names the first field that fails.
            if (ValidateUtil.CommonValid(data.PrintTemplate.PrintType))
            {
                record.code = Code.Failed;
                record.msg = "PrintType不是有效值";
                return record;
            }
            if (ValidateUtil.CommonValid(data.PrintTemplate.ChannelId))
            {
                record.code = Code.Failed;
                record.msg = "ChannelId不是有效值";
                return record;
            }
            if (ValidateUtil.CommonValid(data.PrintTemplate.Title))
            {
                record.code = Code.Failed;
                record.msg = "Title不是有效值";
                return record;
            }

            PrintTemplateBLL printTemplateBLL = new PrintTemplateBLL();
            //数据库操作主体实现
            try
            {
                // Create runs before saving so that PrintId is assigned and can be returned in
                // data. CustomerId is always overwritten with the caller's manageId, whatever the
                // client sent.
                data.PrintTemplate.Create();
                data.PrintTemplate.CustomerId = data.manageId;
                // An empty key is passed to SaveForm for the new row, while edits pass an existing
                // PrintId.
                printTemplateBLL.SaveForm("", data.PrintTemplate);
                record.data = data.PrintTemplate.PrintId;
                record.msg = "添加成功";
            }
            catch (Exception ex)
            {
                record.code = Code.Error;
                record.msg = CommonMethod.GetException(ex);
                #region 方法失败日志
                WcfValidate.GetRequestJson(1, data, new StackTrace().GetFrame(0).GetMethod().Name, ObmeVex.Util.Json.ToJson(data), record.msg);
                #endregion
            }
            return record;
        }

        /// <summary>
        /// 修改打印模板（返回值data）
        /// </summary>
        /// <param name="data">ReqPrintTemplateEntity</param>
        /// <returns>WcfResultEntity</returns>
        public WcfResultEntity<string> EditPrintTemplate(ReqPrintTemplateEntity data)
        {
            #region 方法启用日志
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(1, data, new StackTrace().GetFrame(0).GetMethod().Name, ObmeVex.Util.Json.ToJson(data), null);
            }
            #endregion

            WcfResultEntity<string> record = WcfResultEntity<string>.GetEntity();
            //基础验证
            record.Create(WcfValidate.ValidateKey(data, true));
            if (record.code != Code.Success)
            {
                return record;
            }
            //业务参数验证
            if (data.PrintIds == null || data.PrintIds.Count == 0)
            {
                // At least one PrintId is required in both the single-edit and the batch mode.
                record.code = Code.Failed;
                record.msg = "PrintIds不是有效值";
                return record;
            }
            // Template fields are validated only for DeleteMark 0, the single-edit path. Any other
            // value skips straight to the batch update, so PrintTemplate may be null there.
            if (data.DeleteMark == 0)
            {
                if (data.PrintTemplate == null)
                {
                    record.code = Code.Failed;
                    record.msg = "对象不能为空";
                    return record;
                }
                if (ValidateUtil.CommonValid(data.PrintTemplate.PrintType))
                {
                    record.code = Code.Failed;
                    record.msg = "PrintType不是有效值";
                    return record;
                }
                if (ValidateUtil.CommonValid(data.PrintTemplate.ChannelId))
                {
                    record.code = Code.Failed;
                    record.msg = "ChannelId不是有效值";
                    return record;
                }
                if (ValidateUtil.CommonValid(data.PrintTemplate.Title))
                {
                    record.code = Code.Failed;
                    record.msg = "Title不是有效值";
                    return record;
                }
            }
            PrintTemplateBLL printTemplateBLL = new PrintTemplateBLL();
            //数据库操作主体实现
            try
            {
                if (data.DeleteMark == 0)
                {
                    // Only the first id is edited. Modify stamps the template with that id before
                    // it is saved, and any further ids are ignored in this mode.
                    data.PrintTemplate.Modify(data.PrintIds[0]);
                    printTemplateBLL.SaveForm(data.PrintIds[0], data.PrintTemplate);
                }
                else
                {
                    // Every other DeleteMark value hands the whole request, including all
                    // PrintIds, to BatchUpdate.
                    printTemplateBLL.BatchUpdate(data);
                }
                record.msg = "修改成功";
            }
            catch (Exception ex)
            {
                record.code = Code.Error;
                record.msg = CommonMethod.GetException(ex);
                #region 方法失败日志
                WcfValidate.GetRequestJson(1, data, new StackTrace().GetFrame(0).GetMethod().Name, ObmeVex.Util.Json.ToJson(data), record.msg);
                #endregion
            }
            return record;
        }



        /// <summary>
        /// 获取打印模板列表（返回值data）
        /// </summary>
        /// <param name="data">ReqGetListPrintTemplateEntity</param>
        /// <returns>WcfResultEntity</returns>
        public WcfResultExtendEntity<List<ResGetListPrintTemplateEntity>> GetListPrintTemplate(ReqGetListPrintTemplateEntity data)
        {
            #region 方法启用日志
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(1, data, new StackTrace().GetFrame(0).GetMethod().Name, ObmeVex.Util.Json.ToJson(data), null);
            }

            #endregion

            WcfResultExtendEntity<List<ResGetListPrintTemplateEntity>> record = WcfResultExtendEntity<List<ResGetListPrintTemplateEntity>>.GetEntity();
            record.Create(WcfValidate.ValidateKey(data, true));
            if (record.code != Code.Success)
            {
                return record;
            }
            // A SearchString longer than 50, as measured by ValidateUtil.GetStringLength, is
            // rejected before any query.
            if (ValidateUtil.GetStringLength(data.SearchString) > 50)
            {
                record.code = Code.Failed;
                record.msg = "查询内容过长";
                return record;
            }
            PrintTemplateBLL printTemplateBLL = new PrintTemplateBLL();
            //数据库操作主体实现
            try
            {
                // ComparePage returns the pagination object actually used. GetPageList fills its
                // records count, which is why recordCount is read only after the query.
                Pagination pagination = CommonMethod.ComparePage(data.pagination);
                IEnumerable<PrintTemplateEntity> list = printTemplateBLL.GetPageList(pagination, data);
                record.data = CommonConvert.ResToGetListPrintTemplate(list);
                record.recordCount = pagination.records;
            }
            catch (Exception ex)
            {
                record.code = Code.Error;
                record.msg = CommonMethod.GetException(ex);
                #region 方法失败日志
                WcfValidate.GetRequestJson(1, data, new StackTrace().GetFrame(0).GetMethod().Name, ObmeVex.Util.Json.ToJson(data), record.msg);
                #endregion
            }
            return record;
        }



        #endregion

        #region 活动激活码相关接口

        /// <summary>
        /// 获取激活码信息（返回值data）
        /// </summary>
        /// <param name="data">ReqGetCodeNoEntity</param>
        /// <returns>WcfResultEntity</returns>
        public WcfResultEntity<ResActivityCodeEntity> GetCodeNo(ReqGetCodeNoEntity data)
        {
            #region 方法启用日志
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(1, data, new StackTrace().GetFrame(0).GetMethod().Name, ObmeVex.Util.Json.ToJson(data), null);
            }
            #endregion

            WcfResultEntity<ResActivityCodeEntity> record = WcfResultEntity<ResActivityCodeEntity>.GetEntity();
            //基础验证
            record.Create(WcfValidate.ValidateKey(data, true));
            if (record.code != Code.Success)
            {
                return record;
            }
            //业务参数验证
            if (ValidateUtil.CommonValid(data.CodeNo))
            {
                record.code = Code.Failed;
                record.msg = "CodeNo不是有效值";
                return record;
            }
            //去除￥符号
            data.CodeNo = data.CodeNo.Replace("￥", "");
            // Stripping happens after the CommonValid check. "￥AB12" is looked up as "AB12", and a
            // code made only of ￥ signs passes validation yet is queried as an empty string.
            ActivityCodeBLL activityCodeBLL = new ActivityCodeBLL();
            //数据库操作主体实现
            try
            {
                IEnumerable<ActivityCodeEntity> list = activityCodeBLL.GetList(data.CodeNo);
                // All matching rows go to ResToGetCodeNo, which turns them into a single result
                // entity.
                record.data = CommonConvert.ResToGetCodeNo(list);
            }
            catch (Exception ex)
            {
                record.code = Code.Error;
                record.msg = CommonMethod.GetException(ex);
                #region 方法失败日志
                WcfValidate.GetRequestJson(1, data, new StackTrace().GetFrame(0).GetMethod().Name, ObmeVex.Util.Json.ToJson(data), record.msg);
                #endregion
            }
            return record;
        }


        #endregion

        #region Memchache="服务关键节点的缓存移除"

        /// <summary>
        /// 根据项目ID和key获取缓存列表
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultExtendEntity<List<string>> GetCacheKeyByName(ReqCacheEntity data)
        {
            // Lists the cache keys visible to a manageId. Keys are matched on pipe-delimited
            // segments: "|m1|" must appear in the key, and a non-blank KeyName also requires
            // "|name|".
            WcfResultExtendEntity<List<string>> record = WcfResultExtendEntity<List<string>>.GetEntity();
            //基础验证
            record.Create(WcfValidate.ValidateKey(data, false));
            if (record.code != Code.Success)
            {
                return record;
            }
            try
            {
                // Every key in the cache is fetched and filtered in memory on each call.
                List<string> result = CacheFactory.Cache().GetAllKeys();
                // An empty cache is reported as Failed with null data, which RemoveCacheByName
                // treats as nothing to remove.
                if (result == null || result.Count < 1)
                {
                    record.code = Code.Failed;
                    record.msg = "暂无缓存";
                    return record;
                }

                //超级管理员是0（返回全部缓存Key）
                if (data.manageId == "0")
                {
                    // manageId "0" skips all filtering, including KeyName, and returns every key
                    // with its count.
                    record.data = result;
                    record.recordCount = result.Count;
                    return record;
                }
                else
                {
                    List<string> list = new List<string>();
                    //根据项目ID获取缓存
                    foreach (string item in result)
                    {
                        //如果包含项目Id
                        if (item.Contains("|" + data.manageId + "|"))
                        {
                            //缓存KEY名称为空，默认返回（如果不为空，那么works包含缓存key的关键字）
                            if (string.IsNullOrWhiteSpace(data.KeyName))
                            {
                                // For example, key "x|m1|user|" with manageId m1 is kept when
                                // KeyName is blank, kept for KeyName "user" and dropped for
                                // "role". The pipes stop m1 from matching m10.
                                list.Add(item);

                            }
                            else if (item.Contains("|" + data.KeyName + "|"))
                            {
                                list.Add(item);
                            }
                        }
                    }
                    record.data = list;
                    record.recordCount = list.Count;

                }
            }
            catch (Exception ex)
            {
                record.code = Code.Error;
                record.msg = CommonMethod.GetException(ex);
            }
            return record;
        }

        /// <summary>
        /// 用项目ID，key 移除缓存
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultEntity<string> RemoveCacheByName(ReqCacheEntity data)
        {
            WcfResultEntity<string> record = WcfResultEntity<string>.GetEntity();
            //基础验证
            record.Create(WcfValidate.ValidateKey(data, false));
            if (record.code != Code.Success)
            {
                return record;
            }

            try
            {
                //根据查询规则获取缓存对应的资源
                List<string> keys = GetCacheKeyByName(data).data;
                // keys is already filtered by manageId and, when given, by KeyName, because it
                // goes through the same validation and lookup as a direct GetCacheKeyByName call.
                int removeNum = 0;
                //如果清理规则中，根据规则manageId包含缓存，KeyName包含关键词，移除缓存
                if (keys != null && keys.Count > 0)
                {
                    //全部移除
                    if (data.RemoveAll == 1)
                    {
                        // RemoveAll 1 deletes every matched key and takes priority over both
                        // KeyName and the explicit Keys list.
                        foreach (string item in keys)
                        {
                            CacheFactory.Cache().RemoveCache(item);
                            removeNum++;
                        }
                    }
                    //缓存KEY名称 缓存KEY名称为空，默认返回（如果不为空，那么works包含缓存key的关键字）
                    else if (!string.IsNullOrWhiteSpace(data.KeyName))
                    {
                        // The KeyName match repeats the filter the lookup already applied, so each
                        // matched key is removed once.
                        foreach (string item in keys)
                        {
                            if (item.Contains("|" + data.KeyName + "|"))
                            {
                                CacheFactory.Cache().RemoveCache(item);
                                removeNum++;
                            }
                        }
                    }
                    else
                    {
                        //后台有提交
                        if (data.Keys != null && data.Keys.Count > 0)
                        {
                            //直接删除
                            foreach (string item in data.Keys)
                            {
                                // With RemoveAll not 1 and no KeyName, only the caller's Keys are
                                // deleted, exactly as given rather than intersected with the
                                // matched list. This branch still runs only when the lookup found
                                // at least one key.
                                CacheFactory.Cache().RemoveCache(item);
                                removeNum++;
                            }
                        }
                    }
                }
                // The count reports how many removals were issued and reads 0 when the lookup
                // found nothing. The code stays Success in that case.
                record.msg = string.Format("已清理缓存【{0}】条", removeNum.ToString());
                return record;
            }
            catch (Exception ex)
            {
                record.code = Code.Error;
                record.msg = CommonMethod.GetException(ex);
            }
            return record;
        }

        #endregion
    }
}
