/*
 * Serves client operations for order weight counts, customer groups and customer contact users.
 * Each operation logs the request when IsLog is "true", builds a result object and passes it the
 * outcome of WcfValidate.ValidateKey through Create, returning at once unless the code is Code.正常.
 * It then runs field checks that end in Code.失败 with a message, calls a business-layer object
 * created per call, and maps entities to response types through conversion extensions. Exceptions
 * raised inside each try become Code.异常 with the text from CommonMethod.GetException and are
 * logged again with that text. Add and edit operations check for a duplicate name before saving,
 * except edits of a group whose IsSys is 1, and edits with DeleteMark 1 remove the record instead.
 */
using ObmeVex.Application.Busines.CustomerManage;
using ObmeVex.Application.Code;
using ObmeVex.Application.Entity.CustomerManage;
using ObmeVex.Application.Entity.PurchaseManage;
using ObmeVex.Application.Entity.SysManage;
using ObmeVex.Application.Entity.WeChatMallManage;
using ObmeVex.Application.WCF.Entity;
using ObmeVex.Application.WCF.Entity.Client;
using ObmeVex.Application.WCF.Entity.ClientUser;
using ObmeVex.Util;
using ObmeVex.Util.WebControl;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;
using EVRADOR.ConvertObject;

namespace ObmeVex.Service
{
    public partial class Client : IClient
    {
        /// <summary>
        /// Returns order weight counts for the caller's customer over a date range, filling in
        /// defaults for missing dates; the whole list comes back unpaged, and recordCount is its
        /// length.
        /// </summary>
        public WcfResultExtendEntity<System.Collections.Generic.List<ObmeVex.Application.WCF.Entity.Client.ResClientCountWeightOrderEntity>> GetCountWeightOrder(ObmeVex.Application.WCF.Entity.Client.ReqClientCountWeightOrderEntity data)
        {
            // Request logging runs before key validation, so rejected requests are logged too;
            // StackTrace frame 0 supplies this method's own name for the log entry.
            if (this.IsLog == "true")
                WcfValidate.GetRequestJson(3, (object)data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson((object)data), (string)null);
            // Create copies the ValidateKey outcome into code and msg, and the test below stops on
            // any code other than Code.正常.
            WcfResultExtendEntity<List<ResClientCountWeightOrderEntity>> entity1 = WcfResultExtendEntity<List<ResClientCountWeightOrderEntity>>.GetEntity();
            ((WcfResultEntity<List<ResClientCountWeightOrderEntity>>)entity1).Create(WcfValidate.ValidateKey((WcfBaseEntity)data, true));
            if (((WcfResultEntity<List<ResClientCountWeightOrderEntity>>)entity1).code != Code.正常)
                return entity1;
            // The default start is one month before tomorrow's date, so the default window covers
            // roughly the last month up to today. The date is formatted with the current culture's
            // short date pattern.
            if (string.IsNullOrWhiteSpace(data.DateStart))
                data.DateStart = DateTime.Now.AddDays(1.0).AddMonths(-1).ToShortDateString();
            // End dates become the last second of a day. With no DateEnd, tomorrow at midnight
            // minus one second gives 23:59:59 today. A supplied value gets one day added and one
            // second removed, so a date-only value ends at 23:59:59 that day, while a value
            // carrying 10:00 ends at 09:59:59 the next day. Parsing uses the current culture, and
            // an unparseable DateEnd throws here, outside the try.
            if (string.IsNullOrWhiteSpace(data.DateEnd))
                data.DateEnd = DateTime.Parse(DateTime.Now.AddDays(1.0).ToShortDateString()).AddSeconds(-1.0).ToString();
            else
                data.DateEnd = DateTime.Parse(data.DateEnd).AddDays(1.0).AddSeconds(-1.0).ToString();
            OrderBLL orderBll = new OrderBLL();
            try
            {
                // The customer record for manageId supplies Layer, which the business layer
                // receives together with the request.
                CustomerEntity entity2 = CommonMethod.GetCustomer(data.manageId);
                IEnumerable<ResClientCountWeightOrderEntity> countWeightOrder = orderBll.GetCountWeightOrder(data, entity2.Layer);
                ((WcfResultEntity<List<ResClientCountWeightOrderEntity>>)entity1).data = countWeightOrder.ToList();
                entity1.recordCount = countWeightOrder.Count();
            }
            catch (Exception ex)
            {
                ((WcfResultEntity<List<ResClientCountWeightOrderEntity>>)entity1).code = Code.异常;
                ((WcfResultEntity<List<ResClientCountWeightOrderEntity>>)entity1).msg = CommonMethod.GetException(ex);
                // Failures are logged whether or not IsLog is set, with the exception text as the
                // last argument.
                WcfValidate.GetRequestJson(3, (object)data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson((object)data), ((WcfResultEntity<List<ResClientCountWeightOrderEntity>>)entity1).msg);
            }
            return entity1;
        }

        /// <summary>
        /// Reports whether a group name is taken: data is true when the business layer finds a
        /// match and false when the name is free, with a matching message either way.
        /// </summary>
        public WcfResultEntity<bool> CheckCustomerGroup(ObmeVex.Application.WCF.Entity.ClientUser.ReqClientAddCustomerGroupEntity data)
        {
            if (this.IsLog == "true")
                WcfValidate.GetRequestJson(3, (object)data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson((object)data), (string)null);
            WcfResultEntity<bool> entity = WcfResultEntity<bool>.GetEntity();
            entity.Create(WcfValidate.ValidateKey((WcfBaseEntity)data, true));
            if (entity.code != Code.正常)
                return entity;
            if (data.CustomerGroup == null)
            {
                entity.code = Code.失败;
                entity.msg = "分组对象不能为空";
                return entity;
            }
            // CommonValid returning true means the value is rejected, and every CommonValid check
            // in this class follows that convention.
            if (ValidateUtil.CommonValid(data.CustomerGroup.GroupName))
            {
                entity.code = Code.失败;
                entity.msg = "分组名称不是有效值";
                return entity;
            }
            CustomerGroupBLL customerGroupBll = new CustomerGroupBLL();
            try
            {
                // Unlike AddCustomerGroup, this method does not copy manageId onto the converted
                // entity before the check, so the lookup sees only what ReqToCustomerGroup fills
                // in.
                bool flag = customerGroupBll.CheckCustomerGroup(data.CustomerGroup.ReqToCustomerGroup());
                entity.data = flag;
                if (flag)
                    entity.msg = "此名称已存在";
                else
                    entity.msg = "此名称可用";
            }
            catch (Exception ex)
            {
                entity.code = Code.异常;
                entity.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(3, (object)data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson((object)data), entity.msg);
            }
            return entity;
        }

        /// <summary>
        /// Creates a customer group with its authorization set, after rejecting a missing group
        /// object, a zero Layer, an invalid name or a name that already exists.
        /// </summary>
        public WcfResultEntity<string> AddCustomerGroup(ObmeVex.Application.WCF.Entity.ClientUser.ReqClientAddCustomerGroupEntity data)
        {
            if (this.IsLog == "true")
                WcfValidate.GetRequestJson(3, (object)data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson((object)data), (string)null);
            WcfResultEntity<string> entity = WcfResultEntity<string>.GetEntity();
            entity.Create(WcfValidate.ValidateKey((WcfBaseEntity)data, true));
            if (entity.code != Code.正常)
                return entity;
            if (data.CustomerGroup == null)
            {
                entity.code = Code.失败;
                entity.msg = "分组对象不能为空";
                return entity;
            }
            // Only zero is rejected, so any other Layer value passes this check even though the
            // message lists three levels.
            if (data.CustomerGroup.Layer == 0)
            {
                entity.code = Code.失败;
                entity.msg = "组别等级不是有效值（1企业 2代理 3终端门店）";
                return entity;
            }
            if (ValidateUtil.CommonValid(data.CustomerGroup.GroupName))
            {
                entity.code = Code.失败;
                entity.msg = "分组名称不是有效值";
                return entity;
            }
            CustomerGroupBLL customerGroupBll = new CustomerGroupBLL();
            try
            {
                CustomerGroupEntity entity1 = data.CustomerGroup.ReqToCustomerGroup();
                // Owner and creator are stamped from the request's manageId and userId before the
                // duplicate check, so the check and the save see the same customer.
                entity1.CustomerId = data.manageId;
                entity1.CreateUserId = data.userId;
                if (customerGroupBll.CheckCustomerGroup(entity1))
                {
                    entity.code = Code.失败;
                    entity.msg = "此名称已存在";
                    return entity;
                }
                // Authorizations already stored under the entity's GroupId are loaded and passed
                // to ReqToCustomerAuthorize. That call returns lists keyed by OperationType, which
                // Save applies together with the group.
                IEnumerable<CustomerAuthorizeEntity> customerAuthorizeLook = new CustomerAuthorizeBLL().GetList(entity1.GroupId);
                Dictionary<OperationType, List<CustomerAuthorizeEntity>> dictionary = EVRADOR.ConvertObject.ClientConvert.ReqToCustomerAuthorize(data.CustomerGroup, customerAuthorizeLook, entity1.GroupId);
                // EditCustomerGroup passes the group id as this first argument; here it is an
                // empty string.
                customerGroupBll.Save("", entity1, dictionary);
                entity.msg = "添加成功";
            }
            catch (Exception ex)
            {
                entity.code = Code.异常;
                entity.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(3, (object)data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson((object)data), entity.msg);
            }
            return entity;
        }

        /// <summary>
        /// Updates or deletes a group. DeleteMark 1 removes the group identified by GroupId and
        /// skips every check on CustomerGroup, which may then be null. Any other DeleteMark
        /// requires a complete, valid group object.
        /// </summary>
        public WcfResultEntity<string> EditCustomerGroup(ObmeVex.Application.WCF.Entity.ClientUser.ReqClientEditCustomerGroupEntity data)
        {
            if (this.IsLog == "true")
                WcfValidate.GetRequestJson(3, (object)data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson((object)data), (string)null);
            WcfResultEntity<string> entity = WcfResultEntity<string>.GetEntity();
            entity.Create(WcfValidate.ValidateKey((WcfBaseEntity)data, true));
            if (entity.code != Code.正常)
                return entity;
            if (ValidateUtil.CommonValid(data.GroupId))
            {
                entity.code = Code.失败;
                entity.msg = "分组Id不是有效值";
                return entity;
            }
            if (data.DeleteMark != 1)
            {
                if (data.CustomerGroup == null)
                {
                    entity.code = Code.失败;
                    entity.msg = "分组对象不能为空";
                    return entity;
                }
                if (data.CustomerGroup.Layer == 0)
                {
                    entity.code = Code.失败;
                    entity.msg = "组别等级不是有效值（1企业 2代理 3终端门店）";
                    return entity;
                }
                if (ValidateUtil.CommonValid(data.CustomerGroup.GroupName))
                {
                    entity.code = Code.失败;
                    entity.msg = "分组名称不是有效值";
                    return entity;
                }
            }
            CustomerGroupBLL customerGroupBll = new CustomerGroupBLL();
            try
            {
                if (data.DeleteMark == 1)
                {
                    customerGroupBll.RemoveForm(data.GroupId);
                    // The delete path sets the same success message as an update.
                    entity.msg = "修改成功";
                    return entity;
                }
                // GroupId from the outer request overrides any id inside CustomerGroup, so the
                // converted entity, the IsSys lookup and Save all use the id that was validated
                // above.
                data.CustomerGroup.GroupId = data.GroupId;
                CustomerGroupEntity entity1 = data.CustomerGroup.ReqToCustomerGroup();
                entity1.CustomerId = data.manageId;
                entity1.ModifyUserId = data.userId;
                // The stored group is loaded to read IsSys, and any exception from this lookup is
                // reported by the catch below.
                int? isSys = customerGroupBll.GetEntity(entity1.GroupId).IsSys;
                int num = 1;
                // The non-short-circuit & with HasValue amounts to IsSys == 1. A group with IsSys
                // 1 skips the duplicate-name check, while IsSys null, 0 or any other value runs
                // it.
                if (!(isSys.GetValueOrDefault() == num & isSys.HasValue) && customerGroupBll.CheckCustomerGroup(entity1))
                {
                    entity.code = Code.失败;
                    entity.msg = "此名称已存在";
                    return entity;
                }
                // Authorizations are rebuilt against the ones stored for this group, then Save
                // writes the group and the OperationType lists under its id.
                IEnumerable<CustomerAuthorizeEntity> customerAuthorizeLook = new CustomerAuthorizeBLL().GetList(entity1.GroupId);
                Dictionary<OperationType, List<CustomerAuthorizeEntity>> dictionary = EVRADOR.ConvertObject.ClientConvert.ReqToCustomerAuthorize(data.CustomerGroup, customerAuthorizeLook, entity1.GroupId);
                customerGroupBll.Save(entity1.GroupId, entity1, dictionary);
                entity.msg = "修改成功";
            }
            catch (Exception ex)
            {
                entity.code = Code.异常;
                entity.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(3, (object)data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson((object)data), entity.msg);
            }
            return entity;
        }

        /// <summary>
        /// Loads one group by GroupId and maps it with ResToGetCustomerGroup; any exception from
        /// the lookup or the mapping becomes Code.异常.
        /// </summary>
        public WcfResultEntity<ResClientGetCustomerGroupEntity> GetCustomerGroup(ObmeVex.Application.WCF.Entity.ClientUser.ReqClientEditCustomerGroupEntity data)
        {
            if (this.IsLog == "true")
                WcfValidate.GetRequestJson(3, (object)data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson((object)data), (string)null);
            WcfResultEntity<ResClientGetCustomerGroupEntity> entity = WcfResultEntity<ResClientGetCustomerGroupEntity>.GetEntity();
            entity.Create(WcfValidate.ValidateKey((WcfBaseEntity)data, true));
            if (entity.code != Code.正常)
                return entity;
            if (ValidateUtil.CommonValid(data.GroupId))
            {
                entity.code = Code.失败;
                entity.msg = "分组Id不是有效值";
                return entity;
            }
            CustomerGroupBLL customerGroupBll = new CustomerGroupBLL();
            try
            {
                entity.data = customerGroupBll.GetEntity(data.GroupId).ResToGetCustomerGroup();
            }
            catch (Exception ex)
            {
                entity.code = Code.异常;
                entity.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(3, (object)data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson((object)data), entity.msg);
            }
            return entity;
        }

        /// <summary>
        /// Lists groups either paged with a record count or, when pagination.rows is 0, unpaged and
        /// scoped to the caller's customer.
        /// </summary>
        public WcfResultExtendEntity<List<ResClientGetListCustomerGroupEntity>> GetListCustomerGroup(ReqClientGetListCustomerGroupEntity data)
        {
            if (this.IsLog == "true")
                WcfValidate.GetRequestJson(3, (object)data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson((object)data), (string)null);
            WcfResultExtendEntity<List<ResClientGetListCustomerGroupEntity>> entity1 = WcfResultExtendEntity<List<ResClientGetListCustomerGroupEntity>>.GetEntity();
            ((WcfResultEntity<List<ResClientGetListCustomerGroupEntity>>)entity1).Create(WcfValidate.ValidateKey((WcfBaseEntity)data, true));
            if (((WcfResultEntity<List<ResClientGetListCustomerGroupEntity>>)entity1).code != Code.正常)
                return entity1;
            // A SearchString longer than 50 as measured by GetStringLength is rejected before any
            // query runs.
            if (data.SearchString.GetStringLength() > 50)
            {
                ((WcfResultEntity<List<ResClientGetListCustomerGroupEntity>>)entity1).code = Code.失败;
                ((WcfResultEntity<List<ResClientGetListCustomerGroupEntity>>)entity1).msg = "查询内容过长";
                return entity1;
            }
            CustomerGroupBLL customerGroupBll = new CustomerGroupBLL();
            try
            {
                // ComparePage returns the Pagination that GetPageList receives, and its records
                // value is read after the query. The rows test below reads the original request
                // object, not this one.
                Pagination pagination = data.pagination.ComparePage();
                IEnumerable<CustomerGroupEntity> pageList = (IEnumerable<CustomerGroupEntity>)null;
                // A rows value of 0 selects the unpaged branch, and recordCount is not assigned
                // there.
                if (data.pagination.rows == 0)
                {
                    CustomerEntity entity2 = new CustomerBLL().GetEntity(data.manageId);
                    // When no customer is found, pageList stays null and is passed as null to
                    // ResToGetListCustomerGroup.
                    if (entity2 != null)
                    {
                        CustomerGroupEntity entity3 = new CustomerGroupEntity();
                        entity3.Layer = entity2.Layer;
                        // The filter's CustomerId is the first comma-separated entry of the
                        // customer's ClassList, so "a,b,c" gives "a"; Layer is the customer's own
                        // level.
                        entity3.CustomerId = entity2.ClassList.Split(',')[0].ToString();
                        pageList = customerGroupBll.GetList(entity3);
                    }
                }
                else
                {
                    pageList = customerGroupBll.GetPageList(pagination, data);
                    // records is read from the same Pagination instance that GetPageList received.
                    entity1.recordCount = pagination.records;
                }
                ((WcfResultEntity<List<ResClientGetListCustomerGroupEntity>>)entity1).data = pageList.ResToGetListCustomerGroup();
            }
            catch (Exception ex)
            {
                ((WcfResultEntity<List<ResClientGetListCustomerGroupEntity>>)entity1).code = Code.异常;
                ((WcfResultEntity<List<ResClientGetListCustomerGroupEntity>>)entity1).msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(3, (object)data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson((object)data), ((WcfResultEntity<List<ResClientGetListCustomerGroupEntity>>)entity1).msg);
            }
            return entity1;
        }

        /// <summary>
        /// Reports whether a user name is taken, once the name passes CommonValid and the
        /// reserved-word test.
        /// </summary>
        public WcfResultEntity<bool> CheckUser(ReqClientUserEntity data)
        {
            if (this.IsLog == "true")
                WcfValidate.GetRequestJson(3, (object)data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson((object)data), (string)null);
            WcfResultEntity<bool> entity = WcfResultEntity<bool>.GetEntity();
            entity.Create(WcfValidate.ValidateKey((WcfBaseEntity)data, true));
            if (entity.code != Code.正常)
                return entity;
            if (ValidateUtil.CommonValid(data.UserName))
            {
                entity.code = Code.失败;
                entity.msg = "账号名称不是有效值";
                return entity;
            }
            // string.Contains is ordinal and case-sensitive, so "admin" or "system" anywhere in
            // the name blocks it, as in "myadmin1", while "Admin" passes.
            if (data.UserName.Contains("admin") || data.UserName.Contains("system"))
            {
                entity.code = Code.失败;
                entity.msg = "账号名称包含敏感词";
                return entity;
            }
            CustomerContactBLL customerContactBll = new CustomerContactBLL();
            try
            {
                bool flag = customerContactBll.UserCheck(data.ReqToCustomerContact());
                entity.data = flag;
                if (flag)
                    entity.msg = "此名称已存在";
                else
                    entity.msg = "此名称可用";
            }
            catch (Exception ex)
            {
                entity.code = Code.异常;
                entity.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(3, (object)data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson((object)data), entity.msg);
            }
            return entity;
        }

        /// <summary>
        /// Creates a customer contact user and returns the string that SaveForm produces as data.
        /// </summary>
        public WcfResultEntity<string> AddUser(ReqClientUserEntity data)
        {
            if (this.IsLog == "true")
                WcfValidate.GetRequestJson(3, (object)data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson((object)data), (string)null);
            WcfResultEntity<string> entity = WcfResultEntity<string>.GetEntity();
            entity.Create(WcfValidate.ValidateKey((WcfBaseEntity)data, true));
            if (entity.code != Code.正常)
                return entity;
            if (ValidateUtil.CommonValid(data.Contact))
            {
                entity.code = Code.失败;
                entity.msg = "用户名称不是有效值";
                return entity;
            }
            if (!ValidateUtil.IsValidPhoneAndMobile(data.Mobile))
            {
                entity.code = Code.失败;
                entity.msg = "请输入正确手机号";
                return entity;
            }
            // UserName gets only a null check here rather than the CommonValid test CheckUser
            // applies, so an empty name goes on to UserCheck and SaveForm.
            if (data.UserName == null)
            {
                entity.code = Code.失败;
                entity.msg = "账号名称不是有效值";
                return entity;
            }
            if (data.UserName.Contains("admin") || data.UserName.Contains("system"))
            {
                entity.code = Code.失败;
                entity.msg = "账号名称包含敏感词";
                return entity;
            }
            CustomerContactBLL customerContactBll = new CustomerContactBLL();
            try
            {
                CustomerContactEntity entity1 = data.ReqToCustomerContact();
                // The duplicate test uses the same converted entity that is then saved.
                if (customerContactBll.UserCheck(entity1))
                {
                    entity.code = Code.失败;
                    entity.msg = "此名称已存在";
                    return entity;
                }
                // An empty id goes to SaveForm here, whereas EditUser passes CustomerContactId in
                // that position.
                string str = customerContactBll.SaveForm("", entity1);
                entity.data = str;
                entity.msg = "添加成功";
            }
            catch (Exception ex)
            {
                entity.code = Code.异常;
                entity.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(3, (object)data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson((object)data), entity.msg);
            }
            return entity;
        }

        /// <summary>
        /// Updates or deletes a contact user. DeleteMark 1 removes CustomerContactId without
        /// validating it or the nested CustomerContact, and msg is left as Create set it.
        /// </summary>
        public WcfResultEntity<string> EditUser(ReqClientEditUserEntity data)
        {
            if (this.IsLog == "true")
                WcfValidate.GetRequestJson(3, (object)data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson((object)data), (string)null);
            WcfResultEntity<string> entity = WcfResultEntity<string>.GetEntity();
            entity.Create(WcfValidate.ValidateKey((WcfBaseEntity)data, true));
            if (entity.code != Code.正常)
                return entity;
            // The business object is created before validation and serves both the delete and the
            // update branches.
            CustomerContactBLL customerContactBll = new CustomerContactBLL();
            if (data.DeleteMark != 1)
            {
                if (data.CustomerContact == null)
                {
                    entity.code = Code.失败;
                    entity.msg = "用户对象不能为空";
                    return entity;
                }
                if (ValidateUtil.CommonValid(data.CustomerContact.Contact))
                {
                    entity.code = Code.失败;
                    entity.msg = "用户名称不是有效值";
                    return entity;
                }
                if (!ValidateUtil.IsValidPhoneAndMobile(data.CustomerContact.Mobile))
                {
                    entity.code = Code.失败;
                    entity.msg = "请输入正确手机号";
                    return entity;
                }
                if (data.CustomerContact.UserName == null)
                {
                    entity.code = Code.失败;
                    entity.msg = "账号名称不是有效值";
                    return entity;
                }
                if (data.CustomerContact.UserName.Contains("admin") || data.CustomerContact.UserName.Contains("system"))
                {
                    entity.code = Code.失败;
                    entity.msg = "账号名称包含敏感词";
                    return entity;
                }
            }
            try
            {
                if (data.DeleteMark == 1)
                {
                    customerContactBll.RemoveForm(data.CustomerContactId);
                }
                else
                {
                    // The outer request is converted, then UserName is taken from the nested
                    // CustomerContact, so the duplicate check and SaveForm see the name validated
                    // above.
                    CustomerContactEntity entity1 = data.ReqToCustomerContact();
                    entity1.UserName = data.CustomerContact.UserName;
                    if (customerContactBll.UserCheck(entity1))
                    {
                        entity.code = Code.失败;
                        entity.msg = "此名称已存在";
                        return entity;
                    }
                    // SaveForm receives the existing CustomerContactId as its key.
                    customerContactBll.SaveForm(data.CustomerContactId, entity1);
                    entity.msg = "修改成功";
                }
            }
            catch (Exception ex)
            {
                entity.code = Code.异常;
                entity.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(3, (object)data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson((object)data), entity.msg);
            }
            return entity;
        }

        /// <summary>
        /// Loads one contact by CustomerContactId and maps it with ResToGetUser, passing the
        /// request's device value into the mapping.
        /// </summary>
        public WcfResultEntity<ResClientGetUserEntity> GetUser(ReqClientEditUserEntity data)
        {
            if (this.IsLog == "true")
                WcfValidate.GetRequestJson(3, (object)data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson((object)data), (string)null);
            WcfResultEntity<ResClientGetUserEntity> entity = WcfResultEntity<ResClientGetUserEntity>.GetEntity();
            entity.Create(WcfValidate.ValidateKey((WcfBaseEntity)data, true));
            if (entity.code != Code.正常)
                return entity;
            // This is the same CommonValid rejection test, called in extension form.
            if (data.CustomerContactId.CommonValid())
            {
                entity.code = Code.失败;
                entity.msg = "客户员工Id不是有效值";
                return entity;
            }
            CustomerContactBLL customerContactBll = new CustomerContactBLL();
            try
            {
                entity.data = customerContactBll.GetEntity(data.CustomerContactId).ResToGetUser(data.device);
            }
            catch (Exception ex)
            {
                entity.code = Code.异常;
                entity.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(3, (object)data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson((object)data), entity.msg);
            }
            return entity;
        }
    }
}
