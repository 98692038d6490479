/*
 * Implements the customer operations of the Client service: listing contact users, checking names,
 * adding, editing, fetching and paging enterprise customers, and the same kinds of calls for
 * temporary customers. Every operation follows one path. It logs the request when IsLog is the
 * string "true", builds an empty result and copies the WcfValidate.ValidateKey outcome into it,
 * stopping on anything but success. It then runs field checks that return Code.fail with a
 * message, and calls a BLL object inside a try block. Any exception becomes Code.exception with
 * the GetException text and is logged again. AddCustomer and AddTemCustomer call CheckCustomer and
 * CheckTemCustomer on the same request before saving, so key validation and entry logging run
 * twice for each add.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Diagnostics;
using ObmeVex.Application.Busines.CustomerManage;
using ObmeVex.Application.Entity.CustomerManage;
using ObmeVex.Application.WCF.Entity;
using ObmeVex.Application.WCF.Entity.ClientUser;
using ObmeVex.Util;
using ObmeVex.Util.WebControl;
using EVRADOR.ConvertObject;

namespace ObmeVex.Service
{
    public partial class Client : IClient
    {
        #region 枚举用户

        /// <summary>
        /// Pages the contact users that match the request and attaches customer group data looked
        /// up from one customer record. The result also carries the total record count.
        /// </summary>
        public WcfResultExtendEntity<List<ResClientGetListUserEntity>> GetListUser(ReqClientGetListUserEntity data)
        {
            // Only the exact text "true" turns on entry logging. Frame 0 of a fresh StackTrace is
            // the current method, so its own name is logged; every operation below repeats this
            // pattern.
            if (IsLog == "true")
                WcfValidate.GetRequestJson((int)LogEnumModule.Other, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);

            WcfResultExtendEntity<List<ResClientGetListUserEntity>> res =
                WcfResultExtendEntity<List<ResClientGetListUserEntity>>.GetEntity();

            // Create copies the key check outcome into res. Any code other than success is
            // returned as is, before the request fields are touched.
            res.Create(WcfValidate.ValidateKey(data));
            if (res.code != Code.success) return res;

            // Search text longer than 50 by GetStringLength is rejected before any BLL object is
            // created.
            if (data.SearchString.GetStringLength() > 50)
            {
                res.code = Code.fail;
                res.msg = "查询内容过长";
                return res;
            }

            CustomerContactBLL customerContactBLL = new CustomerContactBLL();
            try
            {
                Pagination page = data.pagination.ComparePage();

                string customerId = data.manageId;

                // A non-blank ChildId overrides manageId. The chosen id is used only to load the
                // customer for the group lookup, not for the paged query.
                if (!string.IsNullOrWhiteSpace(data.ChildId)) customerId = data.ChildId;

                // The whole request goes to GetPageList, so paging and filtering come from data
                // itself.
                IEnumerable<CustomerContactEntity> resData = customerContactBLL.GetPageList(page, data);

                CustomerGroupBLL customerGroupBLL = new CustomerGroupBLL();
                CustomerEntity entity = new CustomerBLL().GetEntity(customerId);

                // entities stays null when no customer is found for customerId, and that null is
                // what ResToGetUserList receives.
                IEnumerable<CustomerGroupEntity> entities = null;
                if (entity != null)
                {
                    CustomerGroupEntity customerGroupEntity = new CustomerGroupEntity();
                    customerGroupEntity.Layer = entity.Layer;
                    // Only the first comma-separated entry of ClassList is used; for "A,B,C" the
                    // group lookup gets CustomerId "A". A null ClassList throws and lands in the
                    // catch below.
                    customerGroupEntity.CustomerId = entity.ClassList.Split(',')[0]; ;

                    entities = customerGroupBLL.GetList(customerGroupEntity);
                }

                res.data = resData.ResToGetUserList(entities, data.device);
                // page.records is read after GetPageList has run with this page object, so it
                // reflects that call.
                res.recordCount = page.records;
            }
            catch (Exception ex)
            {
                // A failure anywhere in the try, including the group lookup, discards partial data
                // and reports Code.exception.
                res.code = Code.exception;
                res.msg = ex.GetException();
                WcfValidate.GetRequestJson((int)LogEnumModule.Other, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), res.msg);
            }

            return res;
        }

        #endregion

        #region 企业账号管理

        /// <summary>
        /// Checks an enterprise name. data is set to the negation of ExistFullName, and a false
        /// from ExistFullName is reported as the name already existing, so data == true means the
        /// name is taken. AddCustomer depends on this meaning.
        /// </summary>
        public WcfResultEntity<Boolean> CheckCustomer(ReqClientCustomerEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson((int)LogEnumModule.Other, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);

            WcfResultEntity<Boolean> res =
                WcfResultEntity<bool>.GetEntity();
            res.Create(WcfValidate.ValidateKey(data));
            if (res.code != Code.success) return res;

            if (data.Customer == null)
            {
                res.code = Code.fail;
                res.msg = "企业账号不能为空";
                return res;
            }

            // A true result from CommonValid on FullName rejects the request; the same test is
            // used for ids and names throughout.
            if (data.Customer.FullName.CommonValid())
            {
                res.code = Code.fail;
                res.msg = "账号名称不是有效值";
                return res;
            }

            CustomerBLL customerBLL = new CustomerBLL();
            try
            {
                // CustomerId is passed along with the name.
                var resData = customerBLL.ExistFullName(data.Customer.FullName, data.Customer.CustomerId);

                res.data = !resData;
                if (!resData)
                {
                    res.msg = "此账号名称已存在";
                }
                else
                {
                    res.msg = "此账号名称可用";
                }
            }
            catch (Exception ex)
            {
                res.code = Code.exception;
                res.msg = ex.GetException();
                WcfValidate.GetRequestJson((int)LogEnumModule.Other, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), res.msg);
            }

            return res;
        }

        /// <summary>
        /// Saves each customer in the list in turn with an empty key. No per-item field or name
        /// checks are made here.
        /// </summary>
        public WcfResultEntity<string> BatchAddCustomer(ReqClientCustomerListEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson((int)LogEnumModule.Other, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);
            WcfResultEntity<string> res =
                 WcfResultEntity<string>.GetEntity();
            res.Create(WcfValidate.ValidateKey(data));
            if (res.code != Code.success) return res;

            if (data.Customer == null || data.Customer.Count == 0)
            {
                res.code = Code.fail;
                res.msg = "企业不能为空";
                return res;
            }

            CustomerBLL customerBLL = new CustomerBLL();
            try
            {
                // An exception stops the loop. Items saved before it are not undone here, and the
                // whole call reports Code.exception.
                foreach (var item in data.Customer)
                {
                    CustomerEntity entity = new CustomerEntity();
                    // The new instance is replaced at once, so the request item itself is what
                    // gets saved.
                    entity = item;
                    customerBLL.SaveForm("", entity);
                }

                res.msg = "添加成功";
            }
            catch (Exception ex)
            {
                res.code = Code.exception;
                res.msg = ex.GetException();
                WcfValidate.GetRequestJson((int)LogEnumModule.Other, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), res.msg);
            }

            return res;
        }


        /// <summary>
        /// Validates and creates one enterprise customer together with its login user name and
        /// password. If CustomerTemId is given, it then marks that temporary customer with
        /// CheckMark 1.
        /// </summary>
        public WcfResultEntity<string> AddCustomer(ReqClientCustomerEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson((int)LogEnumModule.Other, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);
            WcfResultEntity<string> res =
                WcfResultEntity<string>.GetEntity();
            res.Create(WcfValidate.ValidateKey(data));
            if (res.code != Code.success) return res;

            if (data.Customer == null)
            {
                res.code = Code.fail;
                res.msg = "企业账号不能为空";
                return res;
            }

            if (data.Customer.FullName.CommonValid())
            {
                res.code = Code.fail;
                res.msg = "企业名称不是有效值";
                return res;
            }

            if (data.Customer.Description.GetStringLength() > 200)
            {
                res.code = Code.fail;
                res.msg = "备注长度控制在200字内";
                return res;
            }

            // A Layer 3 customer must name a parent.
            if (data.Customer.Layer == 3 && string.IsNullOrWhiteSpace(data.Customer.ParentId))
            {
                res.code = Code.fail;
                res.msg = "请选择门店父级";
                return res;
            }

            // Runs the full CheckCustomer path, including a second key check and entry log, to
            // find out whether the name is taken.
            var checkRes = CheckCustomer(data);

            if (checkRes.code != Code.success || checkRes.data)
            {
                // A successful check with data true (name taken) becomes Code.fail. A failed check
                // keeps its own code; an exception in the check stays Code.exception, with the
                // check's message in both cases.
                res.code = checkRes.code == Code.success ? Code.fail : checkRes.code;
                res.msg = checkRes.msg;
                return res;
            }

            CustomerBLL customerBLL = new CustomerBLL();
            try
            {
                // The creator is taken from the request's userId, not from the posted customer.
                data.Customer.CreateUserId = data.userId;
                // CustomerUser is dereferenced here; if it is null the exception occurs before
                // SaveForm runs, and nothing is saved.
                customerBLL.SaveForm("", data.Customer, "", data.CustomerUser.UserName, data.CustomerUser.UserPassword);

                // The temporary record is updated only after the customer save succeeds. If this
                // update throws, the customer stays saved but the call reports Code.exception.
                if (!string.IsNullOrWhiteSpace(data.CustomerTemId))
                {
                    CustomerTemBLL customerTemBLL = new CustomerTemBLL();
                    CustomerTemEntity customerTemEntity = new CustomerTemEntity();
                    customerTemEntity.CheckMark = 1;
                    customerTemBLL.SaveForm(data.CustomerTemId, customerTemEntity);
                }

                res.msg = "添加成功";
            }
            catch (Exception ex)
            {
                res.code = Code.exception;
                res.msg = ex.GetException();
                WcfValidate.GetRequestJson((int)LogEnumModule.Other, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), res.msg);
            }

            return res;
        }

        /// <summary>
        /// One entry point for delete, check-mark, enable-state and full edits, chosen by which
        /// request flags are set.
        /// </summary>
        public WcfResultEntity<string> EditCustomer(ReqClientEditCustomerEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson((int)LogEnumModule.Other, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);
            WcfResultEntity<string> res =
                WcfResultEntity<string>.GetEntity();
            res.Create(WcfValidate.ValidateKey(data));
            if (res.code != Code.success) return res;

            // Field validation applies only to a full edit, meaning DeleteMark is not 1 and both
            // CheckMark and EnabledMark are null. Flag-only requests skip it.
            if (data.DeleteMark != 1 && data.CheckMark == null && data.EnabledMark == null)
            {
                if (data.Customer == null)
                {
                    res.code = Code.fail;
                    res.msg = "企业账号不能为空";
                    return res;
                }

                if (data.Customer.FullName.CommonValid())
                {
                    res.code = Code.fail;
                    res.msg = "企业名称不是有效值";
                    return res;
                }

                if (data.Customer.Description.GetStringLength() > 200)
                {
                    res.code = Code.fail;
                    res.msg = "备注长度控制在200字内";
                    return res;
                }

                if (data.Customer.Layer == 3 && string.IsNullOrWhiteSpace(data.Customer.ParentId))
                {
                    res.code = Code.fail;
                    res.msg = "请选择门店父级";
                    return res;
                }
            }

            CustomerBLL customerBLL = new CustomerBLL();
            try
            {
                // Precedence is DeleteMark == 1, then CheckMark, then EnabledMark, then a full
                // edit. For example, a request with both CheckMark and EnabledMark set only
                // updates the check mark.
                if (data.DeleteMark == 1)
                {
                    customerBLL.RemoveForm(data.CustomerId);
                }
                else if (data.CheckMark != null)
                {
                    customerBLL.OpenCheckMark(data.CustomerId, (int)data.CheckMark);
                }
                else if (data.EnabledMark != null)
                {
                    customerBLL.UpdateState(data.CustomerId, (int)data.EnabledMark);
                }
                else
                {
                    // A false from ExistFullName means the name is in use, and the edit is refused
                    // with Code.fail before anything is saved.
                    if (!customerBLL.ExistFullName(data.Customer.FullName, data.CustomerId))
                    {
                        res.code = Code.fail;
                        res.msg = "此账号名称已存在";
                        return res;
                    }

                    // The record key comes from data.CustomerId, not from the posted customer
                    // object.
                    data.Customer.Modify(data.CustomerId);
                    customerBLL.SaveForm(data.CustomerId, data.Customer);
                    res.msg = "修改成功";
                }
            }
            catch (Exception ex)
            {
                res.code = Code.exception;
                res.msg = ex.GetException();
                WcfValidate.GetRequestJson((int)LogEnumModule.Other, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), res.msg);
            }

            return res;
        }

        /// <summary>
        /// Fetches one customer by EnCode or by CustomerId and maps it with ResToGetCustomer.
        /// </summary>
        public WcfResultEntity<ResClientGetCustomerEntity> GetCustomer(ReqClientEditCustomerEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson((int)LogEnumModule.Other, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);
            WcfResultEntity<ResClientGetCustomerEntity> res =
                WcfResultEntity<ResClientGetCustomerEntity>.GetEntity();

            // Mark == 1 passes false as the second ValidateKey argument; all other values use the
            // one-argument form.
            if (data.Mark == 1)
            {
                res.Create(WcfValidate.ValidateKey(data, false));
            }
            else
            {
                res.Create(WcfValidate.ValidateKey(data));
            }

            if (res.code != Code.success) return res;

            CustomerBLL customerBLL = new CustomerBLL();
            try
            {
                // A non-blank EnCode wins, and CustomerId is then ignored.
                if (!string.IsNullOrWhiteSpace(data.EnCode))
                {
                    res.data = customerBLL.GetEntityByEnCode(data.EnCode).ResToGetCustomer();
                }
                else if (!data.CustomerId.CommonValid())
                {
                    res.data = customerBLL.GetEntity(data.CustomerId).ResToGetCustomer();
                }
                else
                {
                    // With neither lookup value usable, the call fails without touching the BLL.
                    res.code = Code.fail;
                    res.msg = "请求参数不能为空";
                    return res;
                }
            }
            catch (Exception ex)
            {
                res.code = Code.exception;
                res.msg = ex.GetException();
                WcfValidate.GetRequestJson((int)LogEnumModule.Other, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), res.msg);

            }

            return res;
        }


        /// <summary>
        /// Pages enterprise customers with the whole request as filter. The same 50-length search
        /// limit applies, and recordCount is read from page after the query.
        /// </summary>
        public WcfResultExtendEntity<List<ResClientGetListCustomerEntity>> GetListCustomer(ReqClientGetListCustomerEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson((int)LogEnumModule.Other, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);

            WcfResultExtendEntity<List<ResClientGetListCustomerEntity>> res =
                WcfResultExtendEntity<List<ResClientGetListCustomerEntity>>.GetEntity();

            res.Create(WcfValidate.ValidateKey(data));
            if (res.code != Code.success) return res;

            if (data.SearchString.GetStringLength() > 50)
            {
                res.code = Code.fail;
                res.msg = "查询内容过长";
                return res;
            }

            CustomerBLL customerBLL = new CustomerBLL();
            try
            {
                Pagination page = data.pagination.ComparePage();

                IEnumerable<CustomerEntity> resData = customerBLL.GetPageList(page, data);
                res.data = resData.ResToGetListCustomer();
                res.recordCount = page.records;
            }
            catch (Exception ex)
            {
                res.code = Code.exception;
                res.msg = ex.GetException();
                WcfValidate.GetRequestJson((int)LogEnumModule.Other, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), res.msg);

            }

            return res;
        }

        #endregion

        #region 临时企业账号管理

        /// <summary>
        /// Checks a temporary customer's name or mobile. As in CheckCustomer, data == true means
        /// the value is already taken.
        /// </summary>
        public WcfResultEntity<Boolean> CheckTemCustomer(ReqClientTemCustomerEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson((int)LogEnumModule.Other, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);

            WcfResultEntity<Boolean> res =
                WcfResultEntity<bool>.GetEntity();
            res.Create(WcfValidate.ValidateKey(data));
            if (res.code != Code.success) return res;

            if (data.TemCustomer == null)
            {
                res.code = Code.fail;
                res.msg = "企业账号不能为空";
                return res;
            }

            CustomerTemBLL customerTemBLL = new CustomerTemBLL();
            try
            {
                // FullName and Mobile are both passed in a single call, so one boolean covers
                // whichever values the request carries.
                var resData = customerTemBLL.ExistTemFullName(data.TemCustomer.FullName, data.TemCustomer.Mobile);

                res.data = !resData;

                // The message follows FullName when it is non-blank, otherwise Mobile. If both are
                // blank, data is still set but msg keeps whatever Create put there.
                if (!string.IsNullOrWhiteSpace(data.TemCustomer.FullName))
                {
                    if (!resData)
                    {
                        res.msg = "此账号名称已存在";
                    }
                    else
                    {
                        res.msg = "此账号名称可用";
                    }
                }
                else if (!string.IsNullOrWhiteSpace(data.TemCustomer.Mobile))
                {
                    if (!resData)
                    {
                        res.msg = "此手机号已存在";
                    }
                    else
                    {
                        res.msg = "此手机号可用";
                    }
                }
            }
            catch (Exception ex)
            {
                res.code = Code.exception;
                res.msg = ex.GetException();
                WcfValidate.GetRequestJson((int)LogEnumModule.Other, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), res.msg);

            }

            return res;
        }

        /// <summary>
        /// Validates and saves a new temporary customer under the requesting user.
        /// </summary>
        public WcfResultEntity<string> AddTemCustomer(ReqClientTemCustomerEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson((int)LogEnumModule.Other, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);
            WcfResultEntity<string> res =
                WcfResultEntity<string>.GetEntity();
            res.Create(WcfValidate.ValidateKey(data));
            if (res.code != Code.success) return res;

            if (data.TemCustomer == null)
            {
                res.code = Code.fail;
                res.msg = "临时客户不能为空";
                return res;
            }

            // The temporary customer must carry a CustomerId that passes CommonValid, as well as a
            // name.
            if (data.TemCustomer.CustomerId.CommonValid())
            {
                res.code = Code.fail;
                res.msg = "企业不是有效值";
                return res;
            }

            if (data.TemCustomer.FullName.CommonValid())
            {
                res.code = Code.fail;
                res.msg = "企业名称不是有效值";
                return res;
            }

            WcfResultEntity<bool> checkRes = CheckTemCustomer(data);
            if (checkRes.code != Code.success || checkRes.data)
            {
                // Unlike AddCustomer, any check outcome that blocks the add is reported as
                // Code.fail, even when the check itself hit an exception.
                res.code = Code.fail;
                res.msg = checkRes.msg;
                return res;
            }

            CustomerTemBLL customerTemBLL = new CustomerTemBLL();
            try
            {
                data.TemCustomer.Create();
                // CreateUserId is assigned after Create(), so the request's userId is the value
                // that gets saved.
                data.TemCustomer.CreateUserId = data.userId;
                customerTemBLL.SaveForm("", data.TemCustomer);

                res.msg = "添加成功";
            }
            catch (Exception ex)
            {
                res.code = Code.exception;
                res.msg = ex.GetException();
                WcfValidate.GetRequestJson((int)LogEnumModule.Other, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), res.msg);

            }

            return res;
        }

        /// <summary>
        /// Updates a temporary customer's delete and enabled marks by id, saving a fresh entity
        /// with only those fields filled.
        /// </summary>
        public WcfResultEntity<string> EditTemCustomer(ReqClientEditCustomerTemEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson((int)LogEnumModule.Other, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);
            WcfResultEntity<string> res =
                WcfResultEntity<string>.GetEntity();
            res.Create(WcfValidate.ValidateKey(data));
            if (res.code != Code.success) return res;

            if (data.CustomerTemId.CommonValid())
            {
                res.code = Code.fail;
                res.msg = "客户Id不是有效值";
                return res;
            }

            CustomerTemBLL customerTemBLL = new CustomerTemBLL();
            try
            {
                CustomerTemEntity customerTemEntity = new CustomerTemEntity();
                // DeleteMark is copied only when it is 1; any other value leaves the new entity's
                // own default.
                if (data.DeleteMark == 1)
                {
                    customerTemEntity.DeleteMark = data.DeleteMark;
                }
                // EnabledMark is copied on every call, whatever value the request holds.
                customerTemEntity.EnabledMark = data.EnabledMark;

                customerTemBLL.SaveForm(data.CustomerTemId, customerTemEntity);

                res.msg = "修改成功";
            }
            catch (Exception ex)
            {
                res.code = Code.exception;
                res.msg = ex.GetException();
                WcfValidate.GetRequestJson((int)LogEnumModule.Other, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), res.msg);

            }

            return res;
        }

        /// <summary>
        /// Loads one temporary customer by CustomerTemId after the same id check EditTemCustomer
        /// uses.
        /// </summary>
        public WcfResultEntity<ResClientGetCustomerTemEntity> GetTemCustomer(ReqClientEditCustomerTemEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson((int)LogEnumModule.Other, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);
            WcfResultEntity<ResClientGetCustomerTemEntity> res =
                WcfResultEntity<ResClientGetCustomerTemEntity>.GetEntity();

            res.Create(WcfValidate.ValidateKey(data));

            if (res.code != Code.success) return res;

            if (data.CustomerTemId.CommonValid())
            {
                res.code = Code.fail;
                res.msg = "客户Id不是有效值";
                return res;
            }

            CustomerTemBLL customerTemBLL = new CustomerTemBLL();
            try
            {
                CustomerTemEntity entity = customerTemBLL.GetEntity(data.CustomerTemId);
                // The loaded entity goes straight to ResToGetCustomerTem without a null check
                // here.
                res.data = entity.ResToGetCustomerTem();
            }
            catch (Exception ex)
            {
                res.code = Code.exception;
                res.msg = ex.GetException();
                WcfValidate.GetRequestJson((int)LogEnumModule.Other, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), res.msg);

            }

            return res;
        }

        #endregion
    }
}
