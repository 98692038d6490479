/*
 * Serves the purchase workflow as service operations: app login, assigning orders to pickers,
 * listing and updating picking records, moving picked quantity to another factory, packing records
 * into bags, assigning bags for retrieval, and counts for each stage. Every operation follows the
 * same path: optionally log the request, create a result, let WcfValidate.ValidateKey decide
 * whether to go on, check the request fields, then call one or more BLL classes inside a try block
 * and pass their output through a converter. Failures come back through r.code and r.msg;
 * exceptions inside the try become 发生异常 with the exception text and are logged with the request.
 * The only state kept across calls is the IsLog flag, and each call creates its own BLL instances.
 */
using ObmeVex.Application.Busines.CommonManage;
using ObmeVex.Application.Busines.CustomerManage;
using ObmeVex.Application.Busines.FactoryManage;
using ObmeVex.Application.Code;
using ObmeVex.Application.Entity.CustomerManage;
using ObmeVex.Application.WCF.Entity;
using ObmeVex.Application.WCF.Entity.Client;
using ObmeVex.Application.WCF.Entity.ClientUser;
using ObmeVex.Application.WCF.Entity.Purchase;
using ObmeVex.Util;
using ObmeVex.Util.WebControl;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using EVRADOR.ConvertObject;

namespace ObmeVex.Service
{
    /// <summary>
    /// 描 述：配货伺服
    /// </summary>
    [System.ServiceModel.ServiceBehavior(IncludeExceptionDetailInFaults = true), WcfExceptionBehaviour(typeof(WcfExceptionHandler))]
    public class Purchase : IPurchase
    {

        /// <summary>
        /// Read from configuration once, when the instance is created. Request logging at the start
        /// of each operation runs only when the value is exactly the lowercase string "true";
        /// "True", an empty value or anything else turns it off. The logging inside the catch
        /// blocks does not check this flag.
        /// </summary>
        private string IsLog = ObmeVex.Util.Config.GetValue("IsLog");

        /// <summary>
        /// Produces the object that UserLogin writes to the log. The request is serialised to JSON
        /// and read back with ToObject, and only that result has its UserPassword blanked. Blanking
        /// data itself would break UserLogin, which reads data.UserPassword after logging, both for
        /// its own check and for the login lookup.
        /// </summary>
        private static ReqClientUserEntity WithoutPassword(ReqClientUserEntity data)
        {
            var copy = data.ToJson().ToObject<ReqClientUserEntity>();
            copy.UserPassword = "";
            return copy;
        }

        /// <summary>
        /// 用户登录验证
        /// </summary>
        /// <param name="data">ReqClientUserEntity</param>
        /// <returns>ResClientUserEntity</returns>
        public WcfResultEntity<ResClientUserEntity> UserLogin(ReqClientUserEntity data)
        {
            // Logging runs before the key check, so rejected requests are logged too. Unlike the
            // other operations, both the logged object and its JSON text are the password-blanked
            // version rather than data.
            if (IsLog == "true")
            {
                var logData = WithoutPassword(data);
                WcfValidate.GetRequestJson(4, logData, new StackTrace().GetFrame(0).GetMethod().Name, logData.ToJson(), null);
            }
            var r = WcfResultEntity<ResClientUserEntity>.GetEntity();
            // ValidateKey's result seeds r. Any code other than 成功 ends the call here, returning
            // whatever message Create stored. Later steps only overwrite the code on failure, so a
            // successful login keeps the 成功 set here.
            r.Create((WcfValidate.ValidateKey(data, true)));
            if (r.code != Code.成功) return r;
            // A true result from CommonValid rejects the value. The same convention is used for
            // every string field checked in this class.
            if (data.UserName.CommonValid())
            {
                r.code = Code.失败;
                r.msg = "登陆名称不是有效值";
                return r;
            }
            if (data.UserPassword.CommonValid())
            {
                r.code = Code.失败;
                r.msg = "登陆密码不是有效值";
                return r;
            }
            CustomerContactBLL b = new CustomerContactBLL();
            try
            {
                CustomerContactEntity u;
                // The request is converted to a contact entity, and CustomerContactBLL matches it.
                // A null result goes to the else branch, which gives one message whether the name
                // or the password was wrong.
                u = ClientConvert.ReqToCustomerContact(data);
                u = b.UserLogin(u);
                if (u != null)
                {
                    // The checks run in a fixed order: contact disabled, contact deleted, company
                    // disabled, company deleted, company Layer. The first that fails decides the
                    // message, so a disabled contact in a deleted company is reported as a
                    // disabled contact.
                    if (u.EnabledMark == 0)
                    {
                        r.code = Code.失败;
                        r.msg = "此帐号被禁用";
                        return r;
                    }
                    if (u.DeleteMark == 1)
                    {
                        r.code = Code.失败;
                        r.msg = "此帐号已关闭";
                        return r;
                    }
                    // The company is loaded from the matched contact's CustomerId, not from any
                    // field of the request.
                    CustomerEntity cp = CommonMethod.GetCustomer(u.CustomerId);
                    if (cp.EnabledMark == 0)
                    {
                        r.code = Code.失败;
                        r.msg = "此帐号所属企业被禁用";
                        return r;
                    }
                    if (cp.DeleteMark == 1)
                    {
                        r.code = Code.失败;
                        r.msg = "此帐号所属企业已关闭";
                        return r;
                    }
                    // Only companies whose Layer is 1 may log in here. An enabled, undeleted
                    // company with Layer 2 is still refused.
                    if (cp.Layer != 1)
                    {
                        r.code = Code.失败;
                        r.msg = "此帐号所属企业级别无app登录权限";
                        return r;
                    }
                    //获取当前通讯录客户角色
                    CustomerGroupEntity g = new CustomerGroupBLL().GetEntity(data.GroupId);
                    // The role passed to the converter comes from data.GroupId as sent by the
                    // client, not from the stored contact. The company's FullName and Layer are
                    // then written over the converter's output.
                    ResClientUserEntity p = ClientConvert.ResToCustomerContact(u, g, data.device);
                    p.FullName = cp.FullName;
                    p.Layer = cp.Layer;
                    r.data = p;
                    r.msg = "登录成功";
                }
                else
                {
                    r.code = Code.失败;
                    r.msg = "账号或密码错误";
                }
            }
            catch (Exception ex)
            {
                // Any exception in the lookup or conversion steps ends up here. The error log
                // again uses the password-blanked copy, with r.msg as the error text.
                r.code = Code.发生异常;
                r.msg = ex.GetException();
                var logData = WithoutPassword(data);
                WcfValidate.GetRequestJson(4, logData, new StackTrace().GetFrame(0).GetMethod().Name, logData.ToJson(), r.msg);
            }
            return r;
        }

        /// <summary>
        /// 获取订单条件中交货人（配货员）列表
        /// </summary>
        /// <param name="data">WcfBaseEntity</param>
        /// <returns>List的List</returns>  
        public WcfResultEntity<List<ResGetListUserEntity>> GetListUser(WcfBaseEntity data)
        {
            if (IsLog == "true")
            {
                // Logged before the key check, so rejected calls are logged as well.
                WcfValidate.GetRequestJson(4, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);
            }
            var r = WcfResultEntity<List<ResGetListUserEntity>>.GetEntity();
            r.Create((WcfValidate.ValidateKey(data, true)));
            if (r.code != Code.成功) return r;
            CustomerContactBLL b = new CustomerContactBLL();
            try
            {
                // The contact list is fetched with the whole request as the filter and converted
                // as is; an empty list is returned as success.
                var p = b.GetList(data);
                r.data = PurchaseConvert.ResToGetListUser(p);
            }
            catch (Exception ex)
            {
                r.code = Code.发生异常;
                r.msg = ex.GetException();
                WcfValidate.GetRequestJson(4, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), r.msg);
            }
            return r;
        }

        /// <summary>
        /// 获取订单条件指派挑货头条件列表（生产商和渠道商）
        /// </summary>
        /// <param name="data">获取工厂需要传递供应商id，获取渠道需要传递客户id</param>
        /// <returns>List的List</returns>  
        public WcfResultEntity<ResGetConditionAssignChooseEntity> GetConditionAssignChoose(WcfBaseEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(4, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);
            }
            var r = WcfResultEntity<ResGetConditionAssignChooseEntity>.GetEntity();
            r.Create((WcfValidate.ValidateKey(data, true)));
            if (r.code != Code.成功) return r;
            OrderBLL b = new OrderBLL();
            try
            {
                // Both queries receive the same request. Each result is materialised with ToList
                // before being stored, so the returned entity holds plain lists.
                var p = b.GetConditionAssignChooseFactory(data);
                var c = b.GetConditionAssignChooseChannel(data);
                ResGetConditionAssignChooseEntity j = new ResGetConditionAssignChooseEntity();
                j.Factorys = p.ToList();
                j.Channels = c.ToList();
                r.data = j;
            }
            catch (Exception ex)
            {
                r.code = Code.发生异常;
                r.msg = ex.GetException();
                WcfValidate.GetRequestJson(4, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), r.msg);
            }
            return r;
        }


        /// <summary>
        /// 获取订单指派挑货头列表
        /// </summary>
        /// <param name="data">ReqGetListAssignChooseEntity</param>
        /// <returns>List的List</returns>  
        public WcfResultEntity<List<ResGetListAssignChooseEntity>> GetListAssignChoose(ReqGetListAssignChooseEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(4, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);
            }
            var r = WcfResultEntity<List<ResGetListAssignChooseEntity>>.GetEntity();
            r.Create((WcfValidate.ValidateKey(data, true)));
            if (r.code != Code.成功) return r;
            OrderBLL b = new OrderBLL();
            try
            {
                // Three queries run against the same request and the converter merges them. None
                // of the results is checked for emptiness here.
                var p = b.GetListAssignChoose(data);
                var p2 = b.GetListAssignChooseFactory(data);
                var p3 = b.GetListAssignChooseChannel(data);
                r.data = PurchaseConvert.ResToGetListAssignChoose(p, p2, p3);
            }
            catch (Exception ex)
            {
                r.code = Code.发生异常;
                r.msg = ex.GetException();
                WcfValidate.GetRequestJson(4, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), r.msg);
            }
            return r;
        }

        /// <summary>
        /// 添加指派挑货头
        /// </summary>
        /// <param name="data">ReqAssignChooseEntity</param>
        /// <returns>string</returns>  
        public WcfResultEntity<string> AddAssignChoose(ReqAssignChooseEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(4, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);
            }
            var r = WcfResultEntity<string>.GetEntity();
            r.Create((WcfValidate.ValidateKey(data, true)));
            if (r.code != Code.成功) return r;
            // A null or empty OrderIds list is rejected before any lookup, followed by checks on
            // the picker's id and name.
            if (data.OrderIds == null || data.OrderIds.Count == 0)
            {
                r.code = Code.失败;
                r.msg = "订单数组不能为空";
                return r;
            }
            if (data.ChooseUserId.CommonValid())
            {
                r.code = Code.失败;
                r.msg = "挑货人id不是有效值";
                return r;
            }
            if (data.ChooseUserName.CommonValid())
            {
                r.code = Code.失败;
                r.msg = "挑货人不是有效值";
                return r;
            }
            OrderEntryBLL oe = new OrderEntryBLL();
            OrderPurchaseBLL b = new OrderPurchaseBLL();
            try
            {
                // Order entries are loaded for the requested orders. An empty result stops the
                // call before anything is saved.
                var p = oe.GetList(data);
                if (p == null || p.Count() == 0)
                {
                    r.code = Code.失败;
                    r.msg = "没有查询到当前订单记录";
                    return r;
                }
                var orderpurchase = PurchaseConvert.ReqToOrderPurchase(p, data);
                // Save runs before the push message is prepared. Any later failure, a missing
                // template or an exception from SendMsg, leaves the records saved while the caller
                // receives 失败 or 发生异常.
                b.Save(orderpurchase);
                //发送推送消息
                PushTemplateBLL pb = new PushTemplateBLL();
                string str = "";
                // Only the first template returned for key "Tem-404" is used. A missing template
                // is reported with a message stating that the save already succeeded.
                var et = pb.GetList("Tem-404").FirstOrDefault();
                if (et == null)
                {
                    r.code = Code.失败;
                    r.msg = "保存成功，但发送配货消息模版不存在";
                    return r;
                }
                str = et.Content;
                // The placeholder gets the number of records ReqToOrderPurchase built, not
                // OrderIds.Count. If two orders yielded five records, the message says 5.
                str = str.Replace("{订单笔}", orderpurchase.Count.ToString());
                // The message goes from the requesting user to the assigned picker as a personal
                // message.
                CommonMethod.SendMsg(data.userId, data.ChooseUserId, (int)MessageType.Personal, et.PushName, str);
            }
            catch (Exception ex)
            {
                r.code = Code.发生异常;
                r.msg = ex.GetException();
                WcfValidate.GetRequestJson(4, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), r.msg);
            }
            return r;
        }


        /// <summary>
        /// 获取取配货商品列表
        /// </summary>
        /// <param name="data">ReqGetPurchaseEntity</param>
        /// <returns>List的List</returns>  
        public WcfResultEntity<List<ResGetListPurchaseEntity>> GetListPurchase(ReqGetPurchaseEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(4, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);
            }
            var r = WcfResultEntity<List<ResGetListPurchaseEntity>>.GetEntity();
            r.Create((WcfValidate.ValidateKey(data, true)));
            if (r.code != Code.成功) return r;
            // FactoryId is required because both the purchase-record lookup and the converter are
            // scoped to that one factory.
            if (data.FactoryId.CommonValid())
            {
                r.code = Code.失败;
                r.msg = "工厂id不是有效值";
                return r;
            }
            OrderBLL b = new OrderBLL();
            OrderEntryBLL oe = new OrderEntryBLL();
            OrderPurchaseBLL op = new OrderPurchaseBLL();
            try
            {
                // The requesting user's sys value is passed to the order query together with the
                // request.
                int sys = CommonMethod.GetCustomerSysById(data.userId);
                var p = b.GetListPurchase(data, sys);
                List<string> ids = new List<string>();
                // Order ids are collected in query order. Duplicates are kept as they are.
                foreach (var item in p)
                {
                    ids.Add(item.OrderId);
                }
                // When the order query returns nothing, r.data is never assigned and the call
                // still reports success.
                if (ids.Count > 0)
                {
                    // Purchase records for the collected orders and the requested factory, plus
                    // the grouped order entries, are fetched and combined with the orders by the
                    // converter.
                    var opInfo = op.GetListByCondition(ids, data.FactoryId);
                    var q = oe.GetListGroupBy(ids, data);
                    r.data = PurchaseConvert.ResToGetListPurchase(p, opInfo, q, data.FactoryId);
                }
            }
            catch (Exception ex)
            {
                r.code = Code.发生异常;
                r.msg = ex.GetException();
                WcfValidate.GetRequestJson(4, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), r.msg);
            }
            return r;
        }

        /// <summary>
        /// 获取商品详细
        /// </summary>
        /// <param name="data">ReqGetPurchaseEntity</param>
        /// <returns>WcfResultEntity</returns>  
        public WcfResultEntity<ResGetPurchaseEntity> GetPurchase(ReqGetPurchaseEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(4, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);
            }
            var r = WcfResultEntity<ResGetPurchaseEntity>.GetEntity();
            r.Create((WcfValidate.ValidateKey(data, true)));
            if (r.code != Code.成功) return r;
            if (data.FactoryId.CommonValid())
            {
                r.code = Code.失败;
                r.msg = "工厂id不是有效值";
                return r;
            }
            if (data.OrderId.CommonValid())
            {
                r.code = Code.失败;
                r.msg = "订单id不是有效值";
                return r;
            }
            // The PurchaseState range check applies only when device is 6. With device 6, a state
            // of 1 or 5 is rejected; with any other device value, the same state passes unchecked.
            if (data.device == 6)
            {
                if (data.PurchaseState < 2 || data.PurchaseState > 4)
                {
                    r.code = Code.失败;
                    r.msg = "配货状态不是有效值";
                    return r;
                }
            }
            OrderBLL b = new OrderBLL();
            OrderEntryBLL oe = new OrderEntryBLL();
            try
            {
                // A missing order is reported as a failure before any entries are read.
                var p = b.GetEntity(data.OrderId);
                if (p == null)
                {
                    r.code = Code.失败;
                    r.msg = "没有查询到订单";
                    return r;
                }
                // ids always holds exactly the one OrderId just added, so the branch below always
                // runs.
                List<string> ids = new List<string>();
                ids.Add(p.OrderId);
                if (ids.Count > 0)
                {
                    var q = oe.GetListGroupBy(ids, data);
                    // The combined entry and purchase data is read with the full request. The
                    // converter also receives device, so the shape of the result can depend on it.
                    var fly = oe.GetOrderEntryAndPurchase(data);
                    r.data = PurchaseConvert.ResToGetPurchase(p, q, fly, data.device);
                }
            }
            catch (Exception ex)
            {
                r.code = Code.发生异常;
                r.msg = ex.GetException();
                WcfValidate.GetRequestJson(4, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), r.msg);
            }
            return r;
        }

        /// <summary>
        /// 修改商品配货明细状态为配货中或已完成
        /// </summary>
        /// <param name="data">ReqGetPurchaseEntity</param>
        /// <returns>WcfResultEntity</returns>  
        public WcfResultEntity<string> UpatePurchase(ReqUpatePurchaseEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(4, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);
            }
            var r = WcfResultEntity<string>.GetEntity();
            r.Create((WcfValidate.ValidateKey(data, true)));
            if (r.code != Code.成功) return r;
            // An empty or null list of purchase ids is rejected.
            if (data.OrderPurchaseIds == null || data.OrderPurchaseIds.Count == 0)
            {
                r.code = Code.失败;
                r.msg = "配货商品id数组不能为空";
                return r;
            }
            // Any state from 0 to 4 inclusive is accepted here, wider than the 2 to 4 GetPurchase
            // requires from device 6.
            if (data.PurchaseState < 0 || data.PurchaseState > 4)
            {
                r.code = Code.失败;
                r.msg = "配货状态不是有效值";
                return r;
            }
            OrderPurchaseBLL b = new OrderPurchaseBLL();
            try
            {
                // Only the case where none of the ids is found is rejected. If some ids match, the
                // update goes ahead with the records that were found, and unknown ids are not
                // reported.
                var p = b.GetListByPurchaseId(data.OrderPurchaseIds);
                if (p == null || p.Count() == 0)
                {
                    r.code = Code.失败;
                    r.msg = "当前没有查询到配货数据";
                    return r;
                }
                // The converter applies the request to the loaded records, and BatchUpdate writes
                // them all in one call.
                var res = PurchaseConvert.ReqToUpatePurchase(p, data);
                b.BatchUpdate(res);
            }
            catch (Exception ex)
            {
                r.code = Code.发生异常;
                r.msg = ex.GetException();
                WcfValidate.GetRequestJson(4, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), r.msg);
            }
            return r;
        }


        /// <summary>
        /// 转配商品至其他工厂
        /// </summary>
        /// <param name="data">ReqMovePurchaseEntity</param>
        /// <returns>WcfResultEntity</returns>  
        public WcfResultEntity<string> MovePurchase(ReqMovePurchaseEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(4, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);
            }
            var r = WcfResultEntity<string>.GetEntity();
            r.Create((WcfValidate.ValidateKey(data, true)));
            if (r.code != Code.成功) return r;
            // Source record id, target factory and a quantity of at least 1 are all required
            // before any database access.
            if (data.OrderPurchaseId.CommonValid())
            {
                r.code = Code.失败;
                r.msg = "原配货id不是有效值";
                return r;
            }
            if (data.FactoryId.CommonValid())
            {
                r.code = Code.失败;
                r.msg = "工厂id不是有效值";
                return r;
            }
            if (data.Quantity < 1)
            {
                r.code = Code.失败;
                r.msg = "转配数量不少于1";
                return r;
            }
            // This factory lookup sits outside the try block, so an exception thrown here is not
            // turned into 发生异常 by this method.
            ManufacturersBLL factoryBLL = new ManufacturersBLL();
            var factoryEntity = factoryBLL.GetEntity(data.FactoryId);
            if (factoryEntity == null)
            {
                r.code = Code.失败;
                r.msg = "当前工厂不存在";
                return r;
            }
            OrderPurchaseBLL b = new OrderPurchaseBLL();
            try
            {
                var oldOp = b.GetEntity(data.OrderPurchaseId);
                if (oldOp == null)
                {
                    r.code = Code.失败;
                    r.msg = "当前订单配货对象不存在";
                    return r;
                }
                // Only a quantity larger than the stored one is rejected. Moving 5 out of 5 passes
                // and leaves the original record at 0.
                if (data.Quantity > oldOp.Quantity)
                {
                    r.code = Code.失败;
                    r.msg = "转配数量不能大于等于配货数量";
                    return r;
                }
                // Moving to the factory that already holds the record is refused.
                if (data.FactoryId == oldOp.FactoryId)
                {
                    r.code = Code.失败;
                    r.msg = "转配工厂不能选择当前工厂";
                    return r;
                }
                // Example: 8 stored and 3 moved leaves 5 on the original and 3 on the new record.
                // RealQuantity is reset to 0 on both.
                oldOp.Quantity = oldOp.Quantity - data.Quantity;//原数量减去转配数量
                oldOp.RealQuantity = 0;
                // The copy is taken after the subtraction, so its Quantity must be overwritten
                // below. Every other field is carried over from the original.
                var newOp = oldOp.EntityToJson().ToObject<OrderPurchaseEntity>();
                // Create() is called only on the copy, before its factory and quantity are set.
                // The original keeps its own values apart from the two quantity fields changed
                // above.
                newOp.Create();
                newOp.FactoryId = data.FactoryId;
                newOp.Quantity = data.Quantity;
                newOp.RealQuantity = 0;
                // Both records go to a single BLL call that persists the changed original and the
                // new copy.
                b.MovePurchase(oldOp, newOp);
            }
            catch (Exception ex)
            {
                r.code = Code.发生异常;
                r.msg = ex.GetException();
                WcfValidate.GetRequestJson(4, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), r.msg);
            }
            return r;
        }


        /// <summary>
        /// 获取配货工厂列表
        /// </summary>
        /// <param name="data">WcfBaseEntity</param>
        /// <returns>List</returns>  
        public WcfResultEntity<List<Factorys>> GetListFactoryProduct(WcfBaseEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(4, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);
            }
            var r = WcfResultEntity<List<Factorys>>.GetEntity();
            r.Create((WcfValidate.ValidateKey(data, true)));
            if (r.code != Code.成功) return r;
            FactoryContactBLL b = new FactoryContactBLL();
            try
            {
                // Factories are listed by the request's manageId, not by userId.
                var p = b.GetListByCustomerId(data.manageId);
                r.data = PurchaseConvert.ResToGetListFactoryProduct(p);
            }
            catch (Exception ex)
            {
                r.code = Code.发生异常;
                r.msg = ex.GetException();
                WcfValidate.GetRequestJson(4, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), r.msg);
            }
            return r;
        }


        /// <summary>
        /// 添加包信息
        /// </summary>
        /// <param name="data">ReqAddBagEntity</param>
        /// <returns>WcfResultEntity</returns>  
        public WcfResultEntity<string> AddBag(ReqAddBagEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(4, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);
            }
            var r = WcfResultEntity<string>.GetEntity();
            r.Create((WcfValidate.ValidateKey(data, true)));
            if (r.code != Code.成功) return r;
            // Purchase ids, a counter name, and a quantity and gold weight of at least 1 are
            // required.
            if (data.OrderPurchaseIds == null || data.OrderPurchaseIds.Count == 0)
            {
                r.code = Code.失败;
                r.msg = "配货id数组不能为空";
                return r;
            }
            if (data.CounterName.CommonValid())
            {
                r.code = Code.失败;
                r.msg = "柜台号名称不是有效值";
                return r;
            }
            if (data.BagQuantity < 1)
            {
                r.code = Code.失败;
                r.msg = "包商品数量不少于1";
                return r;
            }
            if (data.BagGoldWeight < 1)
            {
                r.code = Code.失败;
                r.msg = "包总重量不少于1";
                return r;
            }
            OrderBagBLL b = new OrderBagBLL();
            OrderPurchaseBLL opb = new OrderPurchaseBLL();
            try
            {
                // The result is materialised with ToList before the emptiness check.
                var opInfo = opb.GetListByPurchaseId(data.OrderPurchaseIds).ToList();
                if (opInfo == null || opInfo.Count == 0)
                {
                    r.code = Code.失败;
                    r.msg = "当前没有查询到配货数据";
                    return r;
                }
                // The converter builds the bag data from the loaded records and the request. Save
                // also receives the id list from the request, not the ids of the records found.
                var res = PurchaseConvert.ReqToGetListFactoryProduct(opInfo, data);
                b.Save(res, data.OrderPurchaseIds);
            }
            catch (Exception ex)
            {
                r.code = Code.发生异常;
                r.msg = ex.GetException();
                WcfValidate.GetRequestJson(4, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), r.msg);
            }
            return r;
        }

        /// <summary>
        /// 获取指派提货列表（统计当前企业配完未指派提货数量与当前登录账号可指派数量）
        /// </summary>
        /// <param name="data">WcfBaseEntity</param>
        /// <returns></returns>  
        public WcfResultEntity<List<ResGetCountRetrieveEntity>> GetConditionAssignRetrieve(WcfBaseEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(4, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);
            }
            var r = WcfResultEntity<List<ResGetCountRetrieveEntity>>.GetEntity();
            r.Create((WcfValidate.ValidateKey(data, true)));
            if (r.code != Code.成功) return r;
            OrderBagBLL ob = new OrderBagBLL();
            try
            {
                //级别 1 生产商；2 经销商
                int sys = CommonMethod.GetCustomerSysById(data.userId);
                // Same query as GetCountRetrieve, except that this operation passes 1 as the third
                // argument where that one passes 2.
                r.data = ob.GetCountRetrieve(data, sys, 1).ToList();
            }
            catch (Exception ex)
            {
                r.code = Code.发生异常;
                r.msg = ex.GetException();
                WcfValidate.GetRequestJson(4, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), r.msg);
            }
            return r;
        }


        /// <summary>
        /// 获取指派提货列表
        /// </summary>
        /// <param name="data">ReqGetListAssignChooseEntity</param>
        /// <returns>List的List</returns>  
        public WcfResultEntity<List<ResGetListRetrieveEntity>> GetListAssignRetrieve(ReqGetListAssignChooseEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(4, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);
            }
            var r = WcfResultEntity<List<ResGetListRetrieveEntity>>.GetEntity();
            r.Create((WcfValidate.ValidateKey(data, true)));
            if (r.code != Code.成功) return r;
            OrderBLL b = new OrderBLL();
            OrderBagBLL bag = new OrderBagBLL();
            try
            {
                // The user's sys value scopes both the order query and the gold type query below.
                int sys = CommonMethod.GetCustomerSysById(data.userId);
                var p = b.GetListRetrieveChoose(data, sys);
                List<string> ids = new List<string>();
                foreach (var item in p)
                {
                    ids.Add(item.OrderId);
                }
                // When no orders are found, r.data stays unset and the call reports success.
                if (ids.Count > 0)
                {
                    // Bags are filtered by the collected order ids and the factory ids from the
                    // request. Factory and gold type data come from separate queries and are
                    // merged by the converter.
                    var bags = bag.GetListByCondition(ids, data.FactoryIds);
                    var p2 = b.GetListAssignChooseFactory(data);
                    var p3 = b.GetListGoldTypeItem(data, sys);
                    r.data = PurchaseConvert.ResToGetListRetrieve(p, bags, p2, p3);
                }
            }
            catch (Exception ex)
            {
                r.code = Code.发生异常;
                r.msg = ex.GetException();
                WcfValidate.GetRequestJson(4, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), r.msg);
            }
            return r;
        }

        /// <summary>
        /// 添加指派提货头
        /// </summary>
        /// <param name="data">添加指派提货头</param>
        /// <returns>添加指派提货头</returns>  
        public WcfResultEntity<string> AddAssignRetrieve(ReqRetrieveEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(4, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);
            }
            var r = WcfResultEntity<string>.GetEntity();
            r.Create((WcfValidate.ValidateKey(data, true)));
            if (r.code != Code.成功) return r;
            // Bag ids and the retrieving user's id and name are required.
            if (data.OrderBagIds == null || data.OrderBagIds.Count == 0)
            {
                r.code = Code.失败;
                r.msg = "包id数组不能为空";
                return r;
            }
            if (data.RetrieveUserId.CommonValid())
            {
                r.code = Code.失败;
                r.msg = "出货人id不是有效值";
                return r;
            }
            if (data.RetrieveUserName.CommonValid())
            {
                r.code = Code.失败;
                r.msg = "出货人不是有效值";
                return r;
            }
            OrderBagBLL b = new OrderBagBLL();
            try
            {
                // Save receives the request directly; the bags are not loaded or checked first.
                b.Save(data);
                //发送推送消息
                PushTemplateBLL pb = new PushTemplateBLL();
                // As in AddAssignChoose, a missing "Tem-405" template or an exception from SendMsg
                // is reported after the save has already happened.
                var r2 = pb.GetList("Tem-405").FirstOrDefault();
                if (r2 == null)
                {
                    r.code = Code.失败;
                    r.msg = "保存成功，但发送配货消息模版不存在";
                    return r;
                }
                string str = r2.Content;
                // The placeholder is filled with the number of bag ids sent in the request.
                str = str.Replace("{订单笔}", data.OrderBagIds.Count.ToString());
                CommonMethod.SendMsg(data.userId, data.RetrieveUserId, (int)MessageType.Personal, r2.PushName, str);
            }
            catch (Exception ex)
            {
                r.code = Code.发生异常;
                r.msg = ex.GetException();
                WcfValidate.GetRequestJson(4, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), r.msg);
            }
            return r;
        }

        /// <summary>
        /// 根据工厂id获取指派提货列表-工厂端使用
        /// </summary>
        /// <param name="data">根据自己配货工厂id查询指派提货列表</param>
        /// <returns>根据自己配货工厂id查询指派提货列表</returns>  
        public WcfResultEntity<List<ResGetListRetrieveEntity>> GetListRetrieve(ReqGetPurchaseEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(4, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);
            }
            var r = WcfResultEntity<List<ResGetListRetrieveEntity>>.GetEntity();
            r.Create((WcfValidate.ValidateKey(data, true)));
            if (r.code != Code.成功) return r;
            // The factory id is required because every query below is limited to that single
            // factory.
            if (data.FactoryId.CommonValid())
            {
                r.code = Code.失败;
                r.msg = "工厂id不是有效值";
                return r;
            }
            OrderBLL b = new OrderBLL();
            OrderBagBLL bag = new OrderBagBLL();
            try
            {
                //获取所属systype 级别 1 生产商；2 经销商
                int sys = CommonMethod.GetCustomerSysById(data.userId);
                // Orders are listed with the request and the caller's sys value.
                var p = b.GetListRetrieve(data, sys);
                // A second request is built for GetListGoldTypeItem. It copies only manageId and
                // userId, limits factories to the one requested, and fixes PurchaseState at 2.
                ReqGetListAssignChooseEntity r2 = new ReqGetListAssignChooseEntity();
                r2.manageId = data.manageId;
                r2.userId = data.userId;
                List<string> fateories = new List<string>();
                fateories.Add(data.FactoryId);
                r2.FactoryIds = fateories;
                r2.PurchaseState = 2;
                List<string> ids = new List<string>();
                foreach (var item in p)
                {
                    ids.Add(item.OrderId);
                }
                if (ids.Count > 0)
                {
                    var bags = bag.GetListByCondition(ids, fateories);
                    var goldInfo = b.GetListGoldTypeItem(r2, sys);
                    // null is passed where GetListAssignRetrieve passes its factory list, so the
                    // converter receives no factory data on this path.
                    r.data = PurchaseConvert.ResToGetListRetrieve(p, bags, null, goldInfo);
                }
            }
            catch (Exception ex)
            {
                r.code = Code.发生异常;
                r.msg = ex.GetException();
                WcfValidate.GetRequestJson(4, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), r.msg);
            }
            return r;
        }

        /// <summary>
        /// 根据订单明细状态修改提货状态
        /// </summary>
        /// <param name="data">根据订单明细状态修改提货状态</param>
        /// <returns>根据订单明细状态修改提货状态</returns>  
        public WcfResultEntity<string> UpdateRetrieve(ReqRetrieveEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(4, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);
            }
            var r = WcfResultEntity<string>.GetEntity();
            r.Create((WcfValidate.ValidateKey(data, true)));
            if (r.code != Code.成功) return r;
            // Bag ids must be present and the state must lie in 0 to 4 inclusive. The bags are not
            // loaded before the update.
            if (data.OrderBagIds == null || data.OrderBagIds.Count == 0)
            {
                r.code = Code.失败;
                r.msg = "包id数组不能为空";
                return r;
            }
            if (data.PurchaseState < 0 || data.PurchaseState > 4)
            {
                r.code = Code.失败;
                r.msg = "配货状态不是有效值";
                return r;
            }
            OrderBagBLL b = new OrderBagBLL();
            try
            {
                b.Update(data);
            }
            catch (Exception ex)
            {
                r.code = Code.发生异常;
                r.msg = ex.GetException();
                WcfValidate.GetRequestJson(4, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), r.msg);
            }
            return r;
        }


        /// <summary>
        /// 获取指派统计配完和未指派
        /// </summary>
        /// <param name="data">获取指派统计配完和未指派</param>
        /// <returns>获取指派统计配完和未指派</returns>  
        public WcfResultEntity<ResGetCountAssignEntity> GetCountAssign(WcfBaseEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(4, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);
            }
            var r = WcfResultEntity<ResGetCountAssignEntity>.GetEntity();
            r.Create((WcfValidate.ValidateKey(data, true)));
            if (r.code != Code.成功) return r;
            OrderBLL b = new OrderBLL();
            OrderBagBLL bag = new OrderBagBLL();
            try
            {
                // Order counts and bag counts come from two queries on the same request and are
                // merged by the converter.
                var res = b.GetCountAssign(data);
                var bres = bag.GetCountAssign(data);
                r.data = PurchaseConvert.ResToGetCountAssign(res, bres);
            }
            catch (Exception ex)
            {
                r.code = Code.发生异常;
                r.msg = ex.GetException();
                WcfValidate.GetRequestJson(4, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), r.msg);
            }
            return r;
        }

        /// <summary>
        /// 获取挑货统计未完成2与完成3
        /// </summary>
        /// <returns>获取挑货统计未完成2与完成3</returns>  
        public WcfResultEntity<List<ResGetCountChooseEntity>> GetCountChoose(WcfBaseEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(4, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);
            }
            var r = WcfResultEntity<List<ResGetCountChooseEntity>>.GetEntity();
            r.Create((WcfValidate.ValidateKey(data, true)));
            if (r.code != Code.成功) return r;
            OrderPurchaseBLL b = new OrderPurchaseBLL();
            try
            {
                //获取所属systype 级别 1 生产商；2 经销商
                int sys = CommonMethod.GetCustomerSysById(data.userId);
                // Counts are scoped by the caller's sys value and materialised into a list.
                r.data = b.GetCountChoose(data, sys).ToList();
            }
            catch (Exception ex)
            {
                r.code = Code.发生异常;
                r.msg = ex.GetException();
                WcfValidate.GetRequestJson(4, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), r.msg);
            }
            return r;
        }

        /// <summary>
        /// 获取提货统计
        /// </summary>
        /// <returns>获取挑货统计未完成2与完成3</returns>  
        public WcfResultEntity<List<ResGetCountRetrieveEntity>> GetCountRetrieve(WcfBaseEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(4, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);
            }
            var r = WcfResultEntity<List<ResGetCountRetrieveEntity>>.GetEntity();
            r.Create((WcfValidate.ValidateKey(data, true)));
            if (r.code != Code.成功) return r;
            OrderBagBLL b = new OrderBagBLL();
            try
            {
                //获取所属systype 级别 1 生产商；2 经销商
                int sys = CommonMethod.GetCustomerSysById(data.userId);
                // Passes 2 as the third argument, where GetConditionAssignRetrieve passes 1 to the
                // same method.
                r.data = b.GetCountRetrieve(data, sys, 2).ToList();
            }
            catch (Exception ex)
            {
                r.code = Code.发生异常;
                r.msg = ex.GetException();
                WcfValidate.GetRequestJson(4, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), r.msg);
            }
            return r;
        }

        /// <summary>
        /// 统计订单数量
        /// </summary>
        /// <param name="data">WcfBaseEntity</param>
        /// <returns>WcfResultEntity</returns>  
        public WcfResultExtendEntity<List<ResClientCountNumsEntity>> GetCountOrderNums(WcfBaseEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(4, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);
            }
            var r = WcfResultExtendEntity<List<ResClientCountNumsEntity>>.GetEntity();
            r.Create((WcfValidate.ValidateKey(data, true)));
            if (r.code != Code.成功) return r;
            OrderBLL b = new OrderBLL();
            try
            {
                // The Layer comes from the customer named by manageId, not from the sys value of
                // userId used elsewhere in this class.
                var customer = CommonMethod.GetCustomer(data.manageId);
                var res = b.GetCountOrderNums(data, customer.Layer).ToList();
                r.data = res;
                // recordCount always equals the number of items returned in data.
                r.recordCount = res.Count;
            }
            catch (Exception ex)
            {
                r.code = Code.发生异常;
                r.msg = ex.GetException();
                WcfValidate.GetRequestJson(4, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), r.msg);
            }
            return r;
        }
    }
}
