/*
 * Customer and factory-product endpoints of the Client service: paging temporary customers,
 * reading and saving customer rates, listing brands, looking up a customer by domain, and adding,
 * editing and reading factory product records. Each method follows the same pipeline: log the
 * request when IsLog is "true", create a result envelope, and copy key validation into it with an
 * early return on failure. It then runs any field checks, which return Code.Error with a message,
 * and finally makes BLL calls inside a try block whose output is mapped by ClientConvert. Any
 * exception becomes Code.ThrowException with the text from CommonMethod.GetException and is logged
 * whatever IsLog holds. Paged methods normalise the client pagination through
 * CommonMethod.ComparePage and return pagination.records as recordCount once the query has run.
 */
using ObmeVex.Application.Busines.BaseManage;
using ObmeVex.Application.Busines.CustomerManage;
using ObmeVex.Application.Busines.PublicInfoManage;
using ObmeVex.Application.Busines.SystemManage;
using ObmeVex.Application.Entity.BaseManage;
using ObmeVex.Application.WCF.Entity;
using ObmeVex.Cache.Factory;
using ObmeVex.Util;
using ObmeVex.Util.WebControl;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Diagnostics;
using EVRADOR.Key;
using ObmeVex.Application.WCF.Entity.Client;
using ObmeVex.Application.WCF.Entity.BaseUser;
using ObmeVex.Application.WCF.Entity.ClientUser;
using EVRADOR.ConvertObject;
using ObmeVex.Application.Entity.CustomerManage;
using ObmeVex.Application.Busines.OrganizationManage;

namespace ObmeVex.Service
{
    /// <summary>
    /// 描述：平台客户端服务类
    /// </summary>
    public partial class Client : IClient
    {
        #region 企业管理

        /// <summary>
        /// Returns one page of temporary customer records filtered by the request, with the total
        /// record count alongside the mapped rows.
        /// </summary>
        public WcfResultExtendEntity<List<ResClientGetListCustomerTemEntity>> GetListTemCustomer(ReqClientGetListCustomerTemEntity data)
        {
            // IsLog is compared as a string, so only the exact value "true" turns on request
            // logging; the catch block makes the same call with the error text instead of null,
            // and does so even when IsLog is off.
            if (IsLog == "true")
            {
                // new StackTrace().GetFrame(0) is the frame of the running method, so each copy of
                // this line logs its own method name without hard-coding it.
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);
            }

            WcfResultExtendEntity<List<ResClientGetListCustomerTemEntity>> result = WcfResultExtendEntity<List<ResClientGetListCustomerTemEntity>>.GetEntity();

            // Create copies the validation outcome into the envelope. Any code other than Success
            // ends the call here, before any length check or data access.
            result.Create(WcfValidate.ValidateKey(data, true));
            if (result.code != Code.Success)
            {
                return result;
            }

            // Length is measured by ValidateUtil.GetStringLength rather than string.Length.
            // Anything over 50 by that measure is rejected with "query content too long".
            if (ValidateUtil.GetStringLength(data.SearchString) > 50)
            {
                result.code = Code.Error;
                result.msg = "查询内容过长";
                return result;
            }

            CustomerTemBLL customerTemBLL = new CustomerTemBLL();
            try
            {
                // The normalised Pagination object is handed to GetPageList, and records is read
                // from that same object afterwards. recordCount therefore depends on the query
                // filling it in, and must be read after the call, not before.
                Pagination pagination = CommonMethod.ComparePage(data.pagination);
                var list = customerTemBLL.GetPageList(pagination, data);

                result.data = ClientConvert.ResToGetListCustomerTem(list);
                result.recordCount = pagination.records;
            }
            catch (Exception ex)
            {
                // On failure result.data keeps whatever was assigned before the throw, and the
                // error is logged with the message that is also returned to the caller.
                result.code = Code.ThrowException;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }

            return result;
        }

        /// <summary>
        /// Returns the rate settings of one customer; a null, empty or whitespace-only CustomerId
        /// is rejected before CustomerRateBLL is created.
        /// </summary>
        public WcfResultEntity<ResClientGetCustomerRateEntity> GetCustomerRate(ReqClientEditCustomerEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);
            }

            WcfResultEntity<ResClientGetCustomerRateEntity> result = WcfResultEntity<ResClientGetCustomerRateEntity>.GetEntity();

            result.Create(WcfValidate.ValidateKey(data, true));
            if (result.code != Code.Success)
            {
                return result;
            }

            if (string.IsNullOrWhiteSpace(data.CustomerId))
            {
                result.code = Code.Error;
                result.msg = "企业Id不是有效值";
                return result;
            }

            CustomerRateBLL customerRateBLL = new CustomerRateBLL();
            try
            {
                var ob = customerRateBLL.GetList(data.CustomerId);
                result.data = ClientConvert.ResToGetCustomerRate(ob);
            }
            catch (Exception ex)
            {
                result.code = Code.ThrowException;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }

            return result;
        }

        /// <summary>
        /// Saves rates either for a list of customers or for a customer layer. The request is
        /// refused only when both targets are missing. For example, CustomerIds empty with Layer 2
        /// passes, while CustomerIds null with Layer 0 fails.
        /// </summary>
        public WcfResultEntity<string> EditListCustomerRate(ReqClientEditListCustomerRateEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);
            }

            WcfResultEntity<string> result = WcfResultEntity<string>.GetEntity();

            result.Create(WcfValidate.ValidateKey(data, true));
            if (result.code != Code.Success)
            {
                return result;
            }

            if (data.CustomerIds == null || data.CustomerIds.Count == 0)
            {
                if (data.Layer == 0)
                {
                    result.code = Code.Error;
                    result.msg = "请求参数企业Id或企业层级必须有一个值";
                    return result;
                }
            }

            // The Rate object is required whichever target was given; on success the message stays
            // as GetEntity created it.
            if (data.Rate == null)
            {
                result.code = Code.Error;
                result.msg = "倍率对象不能为空";
                return result;
            }

            CustomerRateBLL customerRateBLL = new CustomerRateBLL();
            try
            {
                // The whole request goes to Save, so the choice between CustomerIds and Layer is
                // made inside CustomerRateBLL, not here.
                customerRateBLL.Save(data);
            }
            catch (Exception ex)
            {
                result.code = Code.ThrowException;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }

            return result;
        }

        /// <summary>
        /// Lists brands for the caller's manageId; the plain WcfBaseEntity request carries no other
        /// filter, so only key validation precedes the query.
        /// </summary>
        public WcfResultEntity<List<ResClientGetListCustomerBrandsEntity>> GetListCustomerBrands(WcfBaseEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);
            }

            WcfResultEntity<List<ResClientGetListCustomerBrandsEntity>> result = WcfResultEntity<List<ResClientGetListCustomerBrandsEntity>>.GetEntity();

            result.Create(WcfValidate.ValidateKey(data, true));
            if (result.code != Code.Success)
            {
                return result;
            }

            CustomerBrandsBLL customerBrandsBLL = new CustomerBrandsBLL();
            try
            {
                var ob = customerBrandsBLL.GetListById(data.manageId);
                result.data = ClientConvert.ResToGetListCustomerBrands(ob);
            }
            catch (Exception ex)
            {
                result.code = Code.ThrowException;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }

            return result;
        }

        /// <summary>
        /// Looks up a customer by domain and returns the mapped first match.
        /// </summary>
        public WcfResultEntity<ResClientGetCustomerDomainEntity> GetCustomerDomain(ReqClientEditCustomerEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);
            }

            WcfResultEntity<ResClientGetCustomerDomainEntity> result = WcfResultEntity<ResClientGetCustomerDomainEntity>.GetEntity();

            // Requests with Mark equal to 1 are validated with false as the second argument; every
            // other Mark value uses true, as in the rest of this file.
            if (data.Mark == 1)
            {
                result.Create(WcfValidate.ValidateKey(data, false));
            }
            else
            {
                result.Create(WcfValidate.ValidateKey(data, true));
            }
            if (result.code != Code.Success)
            {
                return result;
            }

            // A true result from CommonValid is treated as an invalid value here, and the same
            // convention applies to FullName, FactoryId and FactoryContactId below.
            if (data.Domain.CommonValid())
            {
                result.code = Code.Error;
                result.msg = "企业域名不是有效值";
                return result;
            }

            CustomerBLL customerBLL = new CustomerBLL();
            try
            {
                // GetList receives the whole request. Only the first element is mapped; when
                // nothing matches, data is left unset and the code stays Success.
                var list = customerBLL.GetList(data);
                if (list.Count() > 0)
                {
                    result.data = ClientConvert.ResToGetCustomerDomain(list.ToList()[0]);
                }
            }
            catch (Exception ex)
            {
                result.code = Code.ThrowException;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }

            return result;
        }

        #endregion 企业管理

        #region 工厂管理

        /// <summary>
        /// Adds a factory product record. FactoryData must be present and its FullName must pass
        /// CommonValid before CommonMethod.ClientSaveFactoryProduct is called.
        /// </summary>
        public WcfResultEntity<string> AddFactoryProduct(ReqClientFactoryProductEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);
            }

            WcfResultEntity<string> result = WcfResultEntity<string>.GetEntity();

            result.Create(WcfValidate.ValidateKey(data, true));
            if (result.code != Code.Success)
            {
                return result;
            }

            if (data.FactoryData == null)
            {
                result.code = Code.Error;
                result.msg = "工厂数据对象不能为空";
                return result;
            }

            if (data.FactoryData.FullName.CommonValid())
            {
                result.code = Code.Error;
                result.msg = "名称不是有效值";
                return result;
            }

            try
            {
                // The string returned by ClientSaveFactoryProduct is replaced on the next line, so
                // on success the caller always sees the fixed "added successfully" text.
                result.msg = CommonMethod.ClientSaveFactoryProduct(data);

                result.msg = "添加成功";
            }
            catch (Exception ex)
            {
                result.code = Code.ThrowException;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }

            return result;
        }

        /// <summary>
        /// Edits factory product data in one of two ways. When Update is 1, DifferenceUpdate runs
        /// for the caller's manageId and FactoryData.FactoryId. Any other Update value goes through
        /// ClientSaveFactoryProduct, and DeleteMark is passed along inside the request. After
        /// either path, cache entries tied to the caller are evicted.
        /// </summary>
        public WcfResultEntity<string> EditFactoryProduct(ReqClientFactoryProductEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);
            }

            WcfResultEntity<string> result = WcfResultEntity<string>.GetEntity();

            result.Create(WcfValidate.ValidateKey(data, true));
            if (result.code != Code.Success)
            {
                return result;
            }

            // FactoryData and FactoryId are checked only when DeleteMark and Update are both 0.
            // For example, DeleteMark 1 with Update 0 skips both checks and goes straight to
            // ClientSaveFactoryProduct.
            if (data.DeleteMark == 0 && data.Update == 0)
            {
                if (data.FactoryData == null)
                {
                    result.code = Code.Error;
                    result.msg = "工厂数据对象不能为空";
                    return result;
                }

                if (data.FactoryData.FactoryId.CommonValid())
                {
                    result.code = Code.Error;
                    result.msg = "工厂Id不是有效值";
                    return result;
                }
            }

            FactoryContactBLL factoryContactBLL = new FactoryContactBLL();

            try
            {
                if (data.Update == 1)
                {
                    factoryContactBLL.DifferenceUpdate(data.manageId, data.FactoryData.FactoryId);
                    result.msg = "更新成功";
                }
                else
                {
                    result.msg = CommonMethod.ClientSaveFactoryProduct(data);
                    result.msg = "修改成功";
                }

                // Every cache key containing the caller's manageId between pipe characters is
                // removed. For example, manageId "abc" matches a key "x|abc|y" but not "x|abcd|y".
                // This runs inside the try block, so a cache failure turns an already-saved edit
                // into a ThrowException result and overwrites the success message.
                var cacheKeyAll = CacheFactory.Cache().GetAllKeys();
                if (cacheKeyAll != null && cacheKeyAll.Count > 0)
                {
                    foreach (var item in cacheKeyAll)
                    {
                        if (item.Contains($"|{data.manageId}|"))
                        {
                            CacheFactory.Cache().RemoveCache(item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                result.code = Code.ThrowException;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }

            return result;
        }

        /// <summary>
        /// Builds one factory product view from four sources: the factory contact chosen by
        /// FactoryContactId, the caller's channel list, the caller's gold-type items, and the
        /// diamond settings for that factory.
        /// </summary>
        public WcfResultEntity<ResClientFactoryProductEntity> GetFactoryProduct(ReqClientFactoryProductEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);
            }

            WcfResultEntity<ResClientFactoryProductEntity> result = WcfResultEntity<ResClientFactoryProductEntity>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data, true));
            if (result.code != Code.Success)
            {
                return result;
            }

            if (data.FactoryContactId.CommonValid())
            {
                result.code = Code.Error;
                result.msg = "工厂数据Id不是有效值";
                return result;
            }

            FactoryContactBLL factoryContactBLL = new FactoryContactBLL();
            FactoryProductChannelBLL factoryProductChannelBLL = new FactoryProductChannelBLL();
            FactoryProductGoldTypeItemBLL factoryProductGoldTypeItemBLL = new FactoryProductGoldTypeItemBLL();
            FactoryProductDiamondBLL factoryProductDiamondBLL = new FactoryProductDiamondBLL();
            try
            {
                // The contact must be loaded first, because its FactoryId narrows the diamond
                // query; the channel and gold-type lists are fetched with null as the second
                // argument.
                var ob = factoryContactBLL.GetEntity(data.FactoryContactId);
                var list1 = factoryProductChannelBLL.GetList(data.manageId, null);
                var list2 = factoryProductGoldTypeItemBLL.GetList(data.manageId, null);
                var list3 = factoryProductDiamondBLL.GetList(data.manageId, ob.FactoryId);
                result.data = ClientConvert.ResToGetFactoryProduct(ob, list1, list2, list3);
            }
            catch (Exception ex)
            {
                result.code = Code.ThrowException;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }

            return result;
        }

        /// <summary>
        /// Returns one page of the caller's factory contacts, each mapped together with the
        /// caller's channel and gold-type lists. SearchString is limited to 50 as in the customer
        /// search.
        /// </summary>
        public WcfResultExtendEntity<List<ResClientFactoryProductEntity>> GetListFactoryProduct(ReqClientGetListFactoryProductEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);
            }

            WcfResultExtendEntity<List<ResClientFactoryProductEntity>> result = WcfResultExtendEntity<List<ResClientFactoryProductEntity>>.GetEntity();

            result.Create(WcfValidate.ValidateKey(data, true));
            if (result.code != Code.Success)
            {
                return result;
            }

            if (ValidateUtil.GetStringLength(data.SearchString) > 50)
            {
                result.code = Code.Error;
                result.msg = "查询内容过长";
                return result;
            }

            FactoryContactBLL factoryContactBLL = new FactoryContactBLL();
            FactoryProductChannelBLL factoryProductChannelBLL = new FactoryProductChannelBLL();
            FactoryProductGoldTypeItemBLL factoryProductGoldTypeItemBLL = new FactoryProductGoldTypeItemBLL();
            try
            {
                Pagination pagination = CommonMethod.ComparePage(data.pagination);
                var list = factoryContactBLL.GetPageList(pagination, data);
                var list1 = factoryProductChannelBLL.GetList(data.manageId, null);
                var list2 = factoryProductGoldTypeItemBLL.GetList(data.manageId, null);
                result.data = ClientConvert.ResToGetListFactoryProduct(list, list1, list2);
                result.recordCount = pagination.records;
            }
            catch (Exception ex)
            {
                result.code = Code.ThrowException;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }

            return result;
        }

        /// <summary>
        /// Same envelope and mapping as GetListFactoryProduct, but it draws on a different source
        /// for each list.
        /// </summary>
        public WcfResultExtendEntity<List<ResClientFactoryProductEntity>> GetListAllFactoryProduct(ReqClientGetListFactoryProductEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);
            }

            WcfResultExtendEntity<List<ResClientFactoryProductEntity>> result = WcfResultExtendEntity<List<ResClientFactoryProductEntity>>.GetEntity();

            result.Create(WcfValidate.ValidateKey(data, true));
            if (result.code != Code.Success)
            {
                return result;
            }

            if (ValidateUtil.GetStringLength(data.SearchString) > 50)
            {
                result.code = Code.Error;
                result.msg = "查询内容过长";
                return result;
            }

            FactoryContactBLL factoryContactBLL = new FactoryContactBLL();
            FactoryProductChannelBLL factoryProductChannelBLL = new FactoryProductChannelBLL();
            FactoryProductGoldTypeItemBLL factoryProductGoldTypeItemBLL = new FactoryProductGoldTypeItemBLL();
            try
            {
                Pagination pagination = CommonMethod.ComparePage(data.pagination);
                // Factories are paged through GetPageListFactory, scoped by
                // data.manageId.GetTopCustomerId() as well as the request.
                var list = factoryContactBLL.GetPageListFactory(pagination, data, data.manageId.GetTopCustomerId());
                // The channel and gold-type lists are fetched with an empty string rather than the
                // caller's manageId, so they do not follow the per-caller lists used in
                // GetListFactoryProduct.
                var list1 = factoryProductChannelBLL.GetListChannel("");
                var list2 = factoryProductGoldTypeItemBLL.GetListGoldTypeItem("");
                result.data = ClientConvert.ResToGetListFactoryProduct(list, list1, list2);
                result.recordCount = pagination.records;
            }
            catch (Exception ex)
            {
                result.code = Code.ThrowException;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }

            return result;
        }

        #endregion 工厂管理
    }
}
