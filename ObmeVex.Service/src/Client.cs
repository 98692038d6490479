/*
 * Implements the client-facing WCF service operations for account login and editing, brand lookup
 * and shipping-address management. Each public operation follows the same sequence. It optionally
 * logs the request and builds a result envelope. It copies the outcome of WcfValidate.ValidateKey
 * into that envelope and returns early unless the code is Success. It then runs any field checks
 * and calls business-layer classes inside a try block, whose catch marks the result as
 * BusinessException and logs the failure. Requests that carry user credentials are serialized for
 * logs through GetLogJson so the password is masked; the others are serialized directly with
 * Json.ToJson.
 */
using ObmeVex.Application.Busines.BasisManage;
using ObmeVex.Application.Busines.Client;
using ObmeVex.Application.Busines.CommodityManage;
using ObmeVex.Application.Busines.CustomerManage;
using ObmeVex.Application.Busines.GoodsGoldManage;
using ObmeVex.Application.Busines.LogData;
using ObmeVex.Application.Busines.OrderManage;
using ObmeVex.Application.Busines.PublicInfoManage;
using ObmeVex.Application.Busines.SystemManage;
using ObmeVex.Application.Busines.SystemOrganize;
using ObmeVex.Application.Code;
using ObmeVex.Application.Entity.BasisManage;
using ObmeVex.Application.Entity.CommodityManage;
using ObmeVex.Application.Entity.CustomerManage;
using ObmeVex.Application.Entity.GoodsGoldManage;
using ObmeVex.Application.Entity.LogData;
using ObmeVex.Application.Entity.OrderManage;
using ObmeVex.Application.Entity.PublicInfoManage;
using ObmeVex.Application.Entity.SystemManage;
using ObmeVex.Application.Entity.SystemOrganize;
using ObmeVex.Application.WCF.Entity;
using ObmeVex.Application.WCF.Entity.Client;
using ObmeVex.Application.WCF.Entity.ClientUser;
using ObmeVex.Util;
using ObmeVex.Util.Bimface;
using ObmeVex.Util.Excel;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Mail;
using System.Reflection;
using System.ServiceModel;
using EVRADOR.ConvertObject;
using EVRADOR.Key;

namespace ObmeVex.Service
{
    /// <summary>
    /// 类名：Client
    /// 主要功能：用户对外接口
    /// 创建时间：2020.5.15
    /// </summary>  
    [ServiceBehavior(IncludeExceptionDetailInFaults = true)]
    [WcfExceptionBehaviour(typeof(WcfExceptionHandler))]
    public partial class Client : IClient
    {
        /// <summary>
        /// 模块名称：用户
        /// 功能描述：用户登录
        /// 创建时间：2020.5.15
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultEntity<ResClientUserEntity> UserLogin(ReqClientUserEntity data)
        {
            #region 输出日志
            // Request logging on entry happens only when IsLog holds the exact string "true";
            // failures are logged in the catch block whatever this setting is.
            if (IsLog == "true")
            {
                // The request is written through GetLogJson so the password appears masked, and
                // the method name comes from the current stack frame, so the entry reports
                // UserLogin.
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, GetLogJson(data), null);
            }
            #endregion
            WcfResultEntity<ResClientUserEntity> resultEntity = WcfResultEntity<ResClientUserEntity>.GetEntity();
            // Create copies the key validation outcome into the envelope; any code other than
            // Success is returned as is, so no business call runs for a request that fails this
            // check.
            resultEntity.Create(WcfValidate.ValidateKey(data, true));
            if (resultEntity.code != Code.Success)
            {
                return resultEntity;
            }
            // A true result from CommonValid is treated as an invalid value, so a rejected user
            // name stops the login before the database is queried.
            if (ValidateUtil.CommonValid(data.UserName))
            {
                resultEntity.code = Code.Error;
                resultEntity.msg = "登陆名称不是有效值";
                return resultEntity;
            }
            if (ValidateUtil.CommonValid(data.UserPassword))
            {
                resultEntity.code = Code.Error;
                resultEntity.msg = "登陆密码不是有效值";
                return resultEntity;
            }
            CustomerContactBLL customercontactbll = new CustomerContactBLL();
            try
            {
                CustomerContactEntity customercontactentity = new CustomerContactEntity();
                customercontactentity.UserName = data.UserName;
                customercontactentity.UserPassword = data.UserPassword;
                // The lookup yields the matching contact or null; null falls through to the shared
                // wrong-account-or-password message at the end.
                customercontactentity = customercontactbll.UserLogin(customercontactentity);
                if (customercontactentity != null)
                {
                    // Account checks run before company checks: EnabledMark 0 means disabled and
                    // DeleteMark 1 means closed, and each case returns its own message so the
                    // client can show the exact reason.
                    if (customercontactentity.EnabledMark == 0)
                    {
                        resultEntity.code = Code.Error;
                        resultEntity.msg = "此帐号被禁用";
                        return resultEntity;
                    }
                    if (customercontactentity.DeleteMark == 1)
                    {
                        resultEntity.code = Code.Error;
                        resultEntity.msg = "此帐号已关闭";
                        return resultEntity;
                    }
                    // The owning company is loaded by the contact's CustomerId; a missing company
                    // is reported with that id in the message rather than as a wrong password.
                    var customerEntity = EVRADOR.ConvertObject.CommonMethod.GetCustomer(customercontactentity.CustomerId);
                    if(customerEntity == null)
                    {
                        resultEntity.code = Code.Error;
                        resultEntity.msg = "此帐号的企业【"+ customercontactentity.CustomerId + "】不存在";
                        return resultEntity;
                    }
                    if (customerEntity.EnabledMark == 0)
                    {
                        resultEntity.code = Code.Error;
                        resultEntity.msg = "此帐号所属企业被禁用";
                        return resultEntity;
                    }
                    if (customerEntity.DeleteMark == 1)
                    {
                        resultEntity.code = Code.Error;
                        resultEntity.msg = "此帐号所属企业已关闭";
                        return resultEntity;
                    }
                    // Device gating: any device value below DeputyPC is treated as an app login
                    // and, like Mall, is allowed only when the company layer is Dealer. For
                    // example, a Mall request from a non-Dealer company fails at the second check,
                    // while a device value at or above DeputyPC other than Mall passes both
                    // checks.
                    if (data.device < (int)Device.DeputyPC && customerEntity.Layer != (int)CustomerLayer.Dealer)
                    {
                        resultEntity.code = Code.Error;
                        resultEntity.msg = "此帐号所属企业无app登录权限";
                        return resultEntity;
                    }
                    if (data.device == (int)Device.Mall && customerEntity.Layer != (int)CustomerLayer.Dealer)
                    {
                        resultEntity.code = Code.Error;
                        resultEntity.msg = "此帐号所属企业无WEB钻石批发商城登录权限";
                        return resultEntity;
                    }
                    CustomerGroupBLL bll = new CustomerGroupBLL();
                    // The group is fetched by the GroupId sent in the request, not by a value on
                    // the account, and is passed with the device to the converter that builds the
                    // response.
                    CustomerGroupEntity Group = bll.GetEntity(data.GroupId);
                    var result = ClientConvert.ResToCustomerContact(customercontactentity, Group, data.device);
                    #region 确保传值
                    //暂时按品牌写死
                    if (customerEntity.BrandId == "971ca80a-ca1a-4813-beff-35ad07ee5567")
                    {
                        // NewAuthorizes is assigned on every branch, so any list the converter
                        // produced is replaced; the first brand also gets a ProductGoldType entry
                        // next to the SpotGold fee-hiding values.
                        result.NewAuthorizes = new List<NewAuthorizes> { new NewAuthorizes { ItemKey = "SpotGold", Values = new List<string> { "HideFee", "HideAddFee" } }, new NewAuthorizes { ItemKey = "ProductGoldType", Values = new List<string> { "SpecialGoldTypeItemImgGold999" } } };
                    }
                    else if (customerEntity.BrandId == "43d4cc43-55ae-43f9-90b8-baa09905b4b2")
                    {
                        result.NewAuthorizes = new List<NewAuthorizes> { new NewAuthorizes { ItemKey = "SpotGold", Values = new List<string> { "HideFee", "HideAddFee" } } };
                    }
                    else
                    {
                        // Brands other than the two listed receive only the SpotGold entry.
                        result.NewAuthorizes = new List<NewAuthorizes> { new NewAuthorizes { ItemKey = "SpotGold", Values = new List<string> { "HideFee", "HideAddFee" } } };
                    }

                    // Company-level names, layer and feature marks are written over the converter
                    // output, so the client sees the company's values from the lookup above.
                    result.FullName = customerEntity.FullName;
                    result.ShortName = customerEntity.ShortName;
                    result.Layer = customerEntity.Layer;
                    // Nullable company marks are flattened to 0 when absent, so the client never
                    // receives null. For example, TimeOpenMark null becomes 0 and TimeOpenMark 1
                    // stays 1; AuthorizationAmount is handled the same way as a decimal.
                    result.TimeOpenMark = customerEntity.TimeOpenMark == null ? 0 : (int)customerEntity.TimeOpenMark;
                    result.GoldTagMark = customerEntity.GoldTagMark == null ? 0 : (int)customerEntity.GoldTagMark;
                    result.CertificateMark = customerEntity.CertificateMark == null ? 0 : (int)customerEntity.CertificateMark;
                    result.LetteringMark = customerEntity.LetteringMark == null ? 0 : (int)customerEntity.LetteringMark;
                    result.AuthorizationMark = customerEntity.AuthorizationMark == null ? 0 : (int)customerEntity.AuthorizationMark;
                    result.AuthorizationAmount = customerEntity.AuthorizationAmount == null ? 0 : (decimal)customerEntity.AuthorizationAmount;
                    #endregion

                    // Data and the success message are set before the activation record is
                    // written, so an exception in the activation step still turns the response
                    // into a BusinessException and replaces this message.
                    resultEntity.data = result;
                    resultEntity.msg = "登录成功";
                    //写入用户激活统计
                    var customerActivateEntity = ActivateCountBLL.GetEntityByManageId(result.CustomerId, data.device);
                    // An activation record is written only when none exists for this customer and
                    // device pair, so repeated logins from the same device type add no further
                    // records.
                    if (customerActivateEntity == null)
                    {
                        // The record stores the top-level customer id resolved from the logged-in
                        // customer as CustomerAId, with the customer itself as ManageId.
                        string customerAId = EVRADOR.ConvertObject.CommonMethod.GetTopCustomerId(result.CustomerId);
                        ActivateCountBLL.WriteActivateCount(new ActivateCountEntity() { CustomerAId = customerAId, ManageId = result.CustomerId, Device = data.device });
                    }

                }
                else
                {
                    // An unknown account and a wrong password share this response.
                    resultEntity.code = Code.Error;
                    resultEntity.msg = "账号或密码错误";
                }
            }
            catch (Exception ex)
            {
                // Unhandled failures are reported as BusinessException with the exception text as
                // the message, and the masked request plus that message are logged whether or not
                // IsLog is enabled.
                resultEntity.code = Code.BusinessException;
                resultEntity.msg = EVRADOR.ConvertObject.CommonMethod.GetException(ex);
                #region 输出日志
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, GetLogJson(data), resultEntity.msg);
                #endregion
            }
            return resultEntity;
        }

        /// <summary>
        /// 模块名称：用户
        /// 功能描述：修改用户
        /// 创建时间：2020.5.15
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultEntity<string> UserEdit(ReqClientUserEntity data)
        {
            #region 输出日志
            if (IsLog == "true")
            {
                // As in UserLogin, the request passes through GetLogJson so the password is not
                // written in clear.
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, GetLogJson(data), null);
            }
            #endregion
            WcfResultEntity<string> resultEntity = WcfResultEntity<string>.GetEntity();
            resultEntity.Create(WcfValidate.ValidateKey(data, true));
            if (resultEntity.code != Code.Success)
            {
                return resultEntity;
            }
            // The contact name follows CommonValid's true-means-invalid rule, while the mobile
            // check below uses IsValidPhoneAndMobile with the opposite polarity, hence the
            // negation there.
            if (ValidateUtil.CommonValid(data.Contact))
            {
                resultEntity.code = Code.Error;
                resultEntity.msg = "用户名称不是有效值";
                return resultEntity;
            }
            if (!ValidateUtil.IsValidPhoneAndMobile(data.Mobile))
            {
                resultEntity.code = Code.Error;
                resultEntity.msg = "请输入正确手机号";
                return resultEntity;
            }
            CustomerContactBLL customercontactbll = new CustomerContactBLL();
            try
            {
                // The converted contact is saved under the userId key from the request; the
                // success message is set only if SaveForm returns without throwing.
                customercontactbll.SaveForm(data.userId, ClientConvert.ReqToCustomerContact(data));
                resultEntity.msg = "修改用户成功";
            }
            catch (Exception ex)
            {
                resultEntity.code = Code.BusinessException;
                resultEntity.msg = EVRADOR.ConvertObject.CommonMethod.GetException(ex);
                #region 输出日志
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, GetLogJson(data), resultEntity.msg);
                #endregion
            }
            return resultEntity;
        }
        /// <summary>
        /// 获取品牌
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultEntity<ResClientGetBrandEntity> GetBrand(ReqGetBrandEntity data)
        {
            #region 输出日志
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data), null);
            }
            #endregion
            WcfResultEntity<ResClientGetBrandEntity> resultEntity = WcfResultEntity<ResClientGetBrandEntity>.GetEntity();
            resultEntity.Create(WcfValidate.ValidateKey(data, true));
            if (resultEntity.code != Code.Success)
            {
                return resultEntity;
            }
            CustomerBLL customerbll = new CustomerBLL();
            CustomerBrandBLL brandBLL = new CustomerBrandBLL();
            try
            {
                string BrandId = "";
                // An explicit BrandId in the request takes precedence; only when it is null, empty
                // or whitespace is the brand taken from the company identified by manageId.
                if (!string.IsNullOrWhiteSpace(data.BrandId))
                {
                    BrandId = data.BrandId;
                }
                else
                {
                    CustomerEntity customerEntity = customerbll.GetEntity(data.manageId);
                    // Without a company there is no brand to resolve, so the call ends with an
                    // error instead of querying with an empty BrandId.
                    if (customerEntity == null)
                    {
                        resultEntity.code = Code.Error;
                        resultEntity.msg = "当前所属企业不存在";
                        return resultEntity;
                    }
                    else
                    {
                        BrandId = customerEntity.BrandId;
                    }
                }

                // The brand record and its channel list are both fetched by the resolved BrandId
                // and merged into one response by the converter.
                var customerbrand = brandBLL.GetEntity(BrandId);
                var brandchannel = new CustomerBrandChannelBLL().GetList(BrandId);

                resultEntity.data = ClientConvert.ResToGetBrand(customerbrand, brandchannel);
            }
            catch (Exception ex)
            {
                resultEntity.code = Code.BusinessException;
                resultEntity.msg = EVRADOR.ConvertObject.CommonMethod.GetException(ex);
                #region 输出日志
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data), resultEntity.msg);
                #endregion
            }
            return resultEntity;
        }

        /// <summary>
        /// 模块名称：地址管理
        /// 功能描述：添加地址
        /// 创建时间：2020.6.30
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultEntity<string> AddAddress(ReqClientAddressEntity data)
        {
            #region 输出日志
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data), null);
            }
            #endregion
            WcfResultEntity<string> resultEntity = WcfResultEntity<string>.GetEntity();
            resultEntity.Create(WcfValidate.ValidateKey(data, true));
            if (resultEntity.code != Code.Success)
            {
                return resultEntity;
            }
            // Adding requires the address payload, and its presence is checked first so the field
            // checks below never read from a null object.
            if (data.Address == null)
            {
                resultEntity.code = Code.Error;
                resultEntity.msg = "收货地址对象不能为空";
                return resultEntity;
            }
            if (ValidateUtil.CommonValid(data.Address.Contacts))
            {
                resultEntity.code = Code.Error;
                resultEntity.msg = "收货人姓名不是有效值";
                return resultEntity;
            }
            if (ValidateUtil.CommonValid(data.Address.Mobile))
            {
                resultEntity.code = Code.Error;
                resultEntity.msg = "手机号不是有效值";
                return resultEntity;
            }
            CustomerAddressBLL customeraddressbll = new CustomerAddressBLL();
            try
            {
                // Create prepares the entity as a new record before saving, and CustomerId is then
                // set to manageId, replacing any value sent in the payload, so the address belongs
                // to the caller's company.
                data.Address.Create();
                data.Address.CustomerId = data.manageId;
                // An empty key is passed to SaveForm, unlike EditAddress, which passes the
                // existing AddressId; the AddressId on the entity after saving is returned to the
                // client.
                customeraddressbll.SaveForm("", data.Address);
                resultEntity.data = data.Address.AddressId;
                resultEntity.msg = "添加成功";
            }
            catch (Exception ex)
            {
                resultEntity.code = Code.BusinessException;
                resultEntity.msg = EVRADOR.ConvertObject.CommonMethod.GetException(ex);
                #region 输出日志
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data), resultEntity.msg);
                #endregion
            }
            return resultEntity;
        }
        /// <summary>
        /// 模块名称：地址管理
        /// 功能描述：修改地址
        /// 创建时间：2020.6.30
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultEntity<string> EditAddress(ReqClientAddressEntity data)
        {
            #region 输出日志
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data), null);
            }
            #endregion
            WcfResultEntity<string> resultEntity = WcfResultEntity<string>.GetEntity();
            resultEntity.Create(WcfValidate.ValidateKey(data, true));
            if (resultEntity.code != Code.Success)
            {
                return resultEntity;
            }
            // AddressId identifies the record to change and is required in every edit mode.
            if (ValidateUtil.CommonValid(data.AddressId))
            {
                resultEntity.code = Code.Error;
                resultEntity.msg = "收货地址Id不是有效值";
                return resultEntity;
            }
            // Full validation of the address payload applies only to an ordinary edit, where both
            // DeleteMark and DefaultMark are 0; a request that sets either flag may omit the
            // address object entirely.
            if (data.DeleteMark == 0 && data.DefaultMark == 0)
            {
                if (data.Address == null)
                {
                    resultEntity.code = Code.Error;
                    resultEntity.msg = "收货地址对象不能为空";
                    return resultEntity;
                }
                if (ValidateUtil.CommonValid(data.Address.Contacts))
                {
                    resultEntity.code = Code.Error;
                    resultEntity.msg = "收货人姓名不是有效值";
                    return resultEntity;
                }
                if (ValidateUtil.CommonValid(data.Address.Mobile))
                {
                    resultEntity.code = Code.Error;
                    resultEntity.msg = "手机号不是有效值";
                    return resultEntity;
                }
            }

            CustomerAddressBLL customeraddressbll = new CustomerAddressBLL();
            try
            {
                if (data.Address == null)
                {
                    // For a flag-only request without a payload an empty entity is created, so the
                    // save carries just the key, owner and flag values. Example: DeleteMark 1 with
                    // no Address saves a fresh entity marked deleted under the given AddressId.
                    data.Address = new CustomerAddressEntity();
                }

                // Modify binds the entity to the given AddressId, and CustomerId is again
                // overwritten with manageId.
                data.Address.Modify(data.AddressId);
                data.Address.CustomerId = data.manageId;
                // Only a flag value of 1 is copied onto the entity; a 0 in the request leaves
                // whatever value the payload carried for that flag.
                if (data.DeleteMark == 1)
                {
                    data.Address.DeleteMark = data.DeleteMark;

                }
                if (data.DefaultMark == 1)
                {
                    data.Address.DefaultMark = data.DefaultMark;
                }
                // The save uses the same AddressId that was passed to Modify above.
                customeraddressbll.SaveForm(data.AddressId, data.Address);
                resultEntity.msg = "修改成功";
            }
            catch (Exception ex)
            {
                resultEntity.code = Code.BusinessException;
                resultEntity.msg = EVRADOR.ConvertObject.CommonMethod.GetException(ex);
                #region 输出日志
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data), resultEntity.msg);
                #endregion
            }
            return resultEntity;
        }
        /// <summary>
        /// 模块名称：地址管理
        /// 功能描述：获取列表
        /// 创建时间：2020.6.30
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultExtendEntity<List<ResClientGetListAddressEntity>> GetListAddress(ReqClientAddressEntity data)
        {
            #region 输出日志
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data), null);
            }
            #endregion
            WcfResultExtendEntity<List<ResClientGetListAddressEntity>> resultEntity = WcfResultExtendEntity<List<ResClientGetListAddressEntity>>.GetEntity();
            resultEntity.Create(WcfValidate.ValidateKey(data, true));
            if (resultEntity.code != Code.Success)
            {
                return resultEntity;
            }
            CustomerAddressBLL customeraddressbll = new CustomerAddressBLL();
            try
            {
                // The whole request object is handed to GetList as its filter.
                var customeraddress = customeraddressbll.GetList(data);
                resultEntity.data = ClientConvert.ResToGetListAddress(customeraddress);
                // recordCount counts the rows returned by GetList rather than the converted items.
                resultEntity.recordCount = customeraddress.Count();
            }
            catch (Exception ex)
            {
                resultEntity.code = Code.BusinessException;
                resultEntity.msg = EVRADOR.ConvertObject.CommonMethod.GetException(ex);
                #region 输出日志
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data), resultEntity.msg);
                #endregion
            }
            return resultEntity;
        }

        /// <summary>
        /// 日志用请求内容（隐藏密码）
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private static string GetLogJson(ReqClientUserEntity data)
        {
            // A null request, or one with an empty or null password, is serialized unchanged
            // because there is nothing to mask.
            if (data == null || string.IsNullOrEmpty(data.UserPassword))
            {
                return Json.ToJson(data);
            }
            string password = data.UserPassword;
            try
            {
                // The password is replaced on the caller's request object itself, and only while
                // serialization runs.
                data.UserPassword = "******";
                return Json.ToJson(data);
            }
            finally
            {
                // The finally block restores the original password even if serialization throws,
                // so the caller carries on with the real value.
                data.UserPassword = password;
            }
        }
    }
}
