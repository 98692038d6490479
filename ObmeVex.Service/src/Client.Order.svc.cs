/*
 * Applies client edits to an order and returns a single order with its entries, each call wrapped
 * in a `WcfResultEntity`. Both methods log the request only when `IsLog` is "true", then pass the
 * key check in `WcfValidate.ValidateKey` before touching data. Any exception becomes a
 * `CatchError` result and is always logged. `EditOrder` handles only the first non-null section of
 * the request, in a fixed order, and writes through `OrderBLL` and `OrderEntryBLL`. In its state
 * section, the order's stored flags decide which single step is allowed, and `SaveState` records
 * the change with a next-state label and an action label.
 */
using ObmeVex.Application.Busines.CustomerManage;
using ObmeVex.Application.Busines.ProductManage;
using ObmeVex.Application.Busines.SystemManage;
using ObmeVex.Application.Entity.CustomerManage;
using ObmeVex.Application.Entity.SystemManage;
using ObmeVex.Application.WCF.Entity;
using ObmeVex.Application.WCF.Entity.Client;
using ObmeVex.Service.CyteVexDataServiceReference;
using ObmeVex.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Web;
using ZBS.ConvertObject;

namespace ObmeVex.Service
{
    public partial class Client : IClient
    {
        #region 订单

        /// <summary>
        /// Only one section is handled per call, tested in this order: `OrderHead`, `Accept`,
        /// `OrderGoods`, `State`, `TraceUserB`, `TraceUserA`. For example, a request carrying both
        /// `State` and `TraceUserA` only goes through the state checks.
        /// </summary>
        public WcfResultEntity<string> EditOrder(ReqClientOrderEntity data)
        {
            // This is an exact string comparison, so "True" or "1" turns request logging off.
            if (IsLog == "true")
            {
                // The current stack frame yields this method's own name, which is passed to the
                // log as the operation label.
                WcfValidate.GetRequestJson(3, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            }

            WcfResultEntity<string> result = WcfResultEntity<string>.GetEntity();
            // `Create` copies the key-validation outcome into the result; any code other than
            // `Success` ends the call before the order id is checked.
            result.Create(WcfValidate.ValidateKey(data, true));
            if (result.code != Code.Success) { return result; }
            // When `CommonValid` flags the `OrderId`, the call stops here with a business error,
            // before any data access.
            if (ValidateUtil.CommonValid(data.OrderId)) { result.code = Code.BusinessError; result.msg = "订单id不能为空"; return result; }
            // One `OrderBLL` instance serves every branch below, both for loading the stored order
            // and for saving it.
            OrderBLL dbOrder = new OrderBLL();
            try
            {



                if (data.OrderHead != null)
                {
                    // The head and accept branches run the identical conversion and save; which
                    // fields reach the order is decided inside `ClientConvert.ReqToOrder`.
                    OrderEntity entity = ClientConvert.ReqToOrder(data);
                    dbOrder.Save(data.OrderId, entity);
                }
                else if (data.Accept != null)
                {
                    OrderEntity entity = ClientConvert.ReqToOrder(data);
                    dbOrder.Save(data.OrderId, entity);
                }
                else if (data.OrderGoods != null)
                {
                    OrderEntryBLL dbOrderEntry = new OrderEntryBLL();
                    // A fresh entry entity is filled with only the id, the description and, for
                    // deletion, the two marks, and is then saved under the entry id.
                    OrderEntryEntity entityEntry = new OrderEntryEntity();
                    entityEntry.OrderEntryId = data.OrderGoods.OrderEntryId;
                    entityEntry.Description = data.OrderGoods.Description;
                    // A `DeleteMark` of 1 sets `DeleteMark` 1 and `EnabledMark` 0 together. Any
                    // other value leaves both marks unset on the entity being saved.
                    if (data.OrderGoods.DeleteMark == 1)
                    {
                        entityEntry.DeleteMark = 1;
                        entityEntry.EnabledMark = 0;
                    }
                    dbOrderEntry.Save(data.OrderGoods.OrderEntryId, entityEntry);
                    if (data.OrderGoods.DeleteMark == 1)
                    {
                        // The entry is read back after the save because the request does not carry
                        // its channel or barcode.
                        OrderEntryEntity oEntity = dbOrderEntry.GetEntity(data.OrderGoods.OrderEntryId);
                        // Only entries in the `Inlay2Id` channel trigger the external status
                        // change, and that call sends just this entry's barcode.
                        if (oEntity.ChannelId == EnumChannel.Inlay2Id)
                        {
                            List<string> list = new List<string>();
                            list.Add(oEntity.Barcode);
                            CyteVexDataClient cl = new CyteVexDataClient();
                            ReqChangeStatus rtemp = new ReqChangeStatus();
                            rtemp.Barcodes = list.ToArray();
                            rtemp.Status = 1;
                            rtemp.UserId = "1002";
                            rtemp.UserName = "珠宝商2.0取消订单";
                            // A non-zero `Code` from `ChangeStatus` returns a business error. The
                            // entry save above has already been made by then.
                            if (cl.ChangeStatus(rtemp).Code != 0)
                            {
                                result.code = Code.BusinessError;
                                result.msg = "取消单个产品失败";
                                return result;
                            }
                        }
                    }

                }
                else if (data.State != null)
                {
                    //获取当前订单当前状态
                    OrderEntity entity = dbOrder.GetEntity(data.OrderId);
                    // The state section needs three records: the stored order, the managing
                    // customer (whose `Layer` gates each step) and the contact, whose `Contact`
                    // name is passed to every `SaveState` call.
                    if (entity == null) { result.code = Code.BusinessError; result.msg = "当前订单不存在，订单Id[" + data.OrderId + "]"; return result; }

                    CustomerEntity customerEntity = CommonMethod.GetCustomer(data.manageId);
                    if (customerEntity == null) { result.code = Code.BusinessError; result.msg = "当前企业不存在，企业Id[" + data.manageId + "]"; return result; }

                    CustomerContactEntity contractEntity = CommonMethod.GetCustomerContact(data.userId);
                    if (contractEntity == null) { result.code = Code.BusinessError; result.msg = "当前用户不存在，用户Id[" + data.userId + "]"; return result; }

                    string message = "";
                    //①接收到客户端取消订单请求，EnabledMark=0
                    if (data.State.EnabledMark == 0)
                    {
                        if (entity.EnabledMark == 0) { result.code = Code.BusinessError; result.msg = "当前订单已取消"; return result; }
                        if (entity.ExpressState == 3) { result.code = Code.BusinessError; result.msg = "当前订单已发货"; return result; }
                        if (entity.CompleteState == 2) { result.code = Code.BusinessError; result.msg = "当前订单已完成"; return result; }
                        OrderEntryBLL dbOrderEntry = new OrderEntryBLL();
                        // Any entry returned by `GetOrderEntryOfPurchase` for this request blocks
                        // the change. A null or empty result lets it proceed.
                        IEnumerable<OrderEntryEntity> query = dbOrderEntry.GetOrderEntryOfPurchase(data);
                        if (query != null && query.Count() > 0)
                        {
                            result.code = Code.BusinessError;
                            result.msg = "当前订单正在配货中，请在配货系统中查看配货情况。";
                            return result;
                        }
                        // Only the mark being changed is set on a fresh entity; the full stored
                        // order is not passed to `SaveState`.
                        OrderEntity realEntity = new OrderEntity();
                        realEntity.EnabledMark = 0;
                        dbOrder.SaveState(data, realEntity, OrderState.取消订单.ToString(), OrderState.取消订单.ToString(), contractEntity.Contact);
                        result.msg = "订单取消成功";
                        // The barcodes are gathered after the save, and all `Inlay2Id` entries go
                        // out in one `ChangeStatus` call. Its return value does not change the
                        // success result, unlike the single-entry branch above.
                        string[] data2 = dbOrderEntry.GetList(data.OrderId).Where(p => p.ChannelId == EnumChannel.Inlay2Id).Select(p => p.Barcode).ToArray();
                        ICyteVexData cl = new CyteVexDataClient();
                        if (data2.Count() > 0)
                        {
                            ReqChangeStatus rtemp = new ReqChangeStatus();
                            rtemp.Barcodes = data2;
                            rtemp.Status = 1;
                            rtemp.UserId = "1002";
                            rtemp.UserName = "珠宝商2.0取消订单";
                            cl.ChangeStatus(rtemp);
                        }
                        return result;
                    }
                    //③接收到客户端修改订单状态请求-DeleteMark删除订单
                    if (data.State.DeleteMark == 1)
                    {
                        if (entity.EnabledMark == 1) { result.code = Code.BusinessError; result.msg = "删除订单前请先取消订单"; return result; }
                        if (entity.DeleteMark == 1) { result.code = Code.BusinessError; result.msg = "当前订单已删除"; return result; }
                        OrderEntryBLL dbOrderEntry = new OrderEntryBLL();
                        IEnumerable<OrderEntryEntity> query = dbOrderEntry.GetOrderEntryOfPurchase(data);
                        if (query != null && query.Count() > 0)
                        {
                            result.code = Code.BusinessError;
                            result.msg = "当前订单正在配货中，请在配货系统中查看配货情况。";
                            return result;
                        }
                        OrderEntity realEntity = new OrderEntity();
                        realEntity.DeleteMark = 1;
                        dbOrder.SaveState(data, realEntity, OrderState.删除订单.ToString(), OrderState.删除订单.ToString(), contractEntity.Contact);
                        result.msg = "订单删除成功";
                        return result;
                    }

                    //⑥终端店完成客户端审核指派
                    if (entity.CheckCState == 1)
                    {
                        if (customerEntity.Layer != 3) { result.code = Code.BusinessError; result.msg = "待审核（终端店），（企业、代理）帐号不能审核"; return result; }
                        if (data.State.CheckCState != 2) { result.code = Code.BusinessError; result.msg = "修改已审核（终端店），CheckCState状态值不正确"; return result; }
                        OrderEntity realEntity = new OrderEntity();
                        realEntity.CheckCState = 2;
                        // The next label depends on the agent review. If `CheckBState` is still 1,
                        // the order stays `待审核`; otherwise it becomes `已审核`.
                        message = entity.CheckBState == 1 ? OrderState.待审核.ToString() : OrderState.已审核.ToString();
                        dbOrder.SaveState(data, realEntity, message, OrderState.审核CState.ToString(), contractEntity.Contact);
                        result.msg = "订单审核（终端店）成功";

                        //实时发短信
                        var list = new CustomerBLL().GetManageList(customerEntity.ClassList).ToList();
                        if (list != null && list.Count > 1)
                        {
                            //发短信
                            CommonMethod.SendOrderSMS(list[1].CustomerId, customerEntity.FullName, entity.OrderCode);
                        }
                        return result;
                    }

                    //⑦代理完成客户端审核指派
                    if (entity.CheckBState == 1)
                    {
                        if (customerEntity.Layer != 2) { result.code = Code.BusinessError; result.msg = "待审核（代理），（企业、终端店）帐号不能审核"; return result; }
                        if (data.State.CheckBState != 2) { result.code = Code.BusinessError; result.msg = "修改已审核（代理），CheckBState状态值不正确"; return result; }

                        OrderEntity realEntity = new OrderEntity();
                        realEntity.CheckBState = 2;
                        message = OrderState.已审核.ToString();
                        dbOrder.SaveState(data, realEntity, message, OrderState.审核BState.ToString(), contractEntity.Contact);
                        result.msg = "订单审核（代理）成功";

                        var list = new CustomerBLL().GetManageList(customerEntity.ClassList).ToList();
                        if (list != null && list.Count > 1)
                        {
                            // Unlike the terminal-store step, this SMS names the order's
                            // `CustomerCId` customer rather than the reviewing agent.
                            var canshu = CommonMethod.GetCustomer(entity.CustomerCId);
                            //发短信
                            CommonMethod.SendOrderSMS(list[1].CustomerId, canshu.FullName, entity.OrderCode);
                        }


                        return result;
                    }

                    //企业完成客户端审核
                    if (entity.CheckAState == 1)
                    {
                        // The error texts pair `Layer` 1 with the enterprise account, 2 with the
                        // agent and 3 with the terminal store.
                        if (customerEntity.Layer != 1) { result.code = Code.BusinessError; result.msg = "待审核（企业），（代理、终端店）帐号不能审核"; return result; }
                        if (data.State.CheckAState != 2) { result.code = Code.BusinessError; result.msg = "修改已审核（企业），CheckAState状态值不正确"; return result; }
                        OrderEntity realEntity = new OrderEntity();

                        realEntity.CheckAState = 2;

                        // The next label follows the first pending stage. `PurchaseState` 1 or 2
                        // gives `待配货`; otherwise `BillState` 1, then `ExpressState` 1, then
                        // `CompleteState` 1 are tried. Example: `PurchaseState` 3, `BillState` 2,
                        // `ExpressState` 1 gives `待发货`. If nothing is pending, the label stays
                        // empty.
                        if (entity.PurchaseState == 1 || entity.PurchaseState == 2)
                            message = OrderState.待配货.ToString();
                        else
                        {
                            if (entity.BillState == 1) message = OrderState.待结算.ToString();
                            else if (entity.ExpressState == 1) message = OrderState.待发货.ToString();
                            else if (entity.CompleteState == 1) message = OrderState.待完成.ToString();
                        }
                        dbOrder.SaveState(data, realEntity, message, OrderState.审核AState.ToString(), contractEntity.Contact);
                        result.msg = "订单审核（企业）成功";

                        return result;
                    }
                    //③企业：配货管理 条件： PurchaseState状态待配货  
                    if (entity.PurchaseState == 1)
                    {
                        if (customerEntity.Layer != 1) { result.code = Code.BusinessError; result.msg = "待配货（企业），（代理、终端店）帐号不能审核"; return result; }
                        if (data.State.PurchaseState != 2) { result.code = Code.BusinessError; result.msg = "修改配货中（企业），PurchaseState状态值不正确"; return result; }

                        OrderEntity realEntity = new OrderEntity();

                        realEntity.PurchaseState = 2;
                        message = OrderState.配货中.ToString();
                        dbOrder.SaveState(data, realEntity, message, OrderState.配货中.ToString(), contractEntity.Contact);
                        result.msg = "订单配货中（企业）成功";
                        return result;
                    }
                    //④企业：配货管理 条件： PurchaseState状态配货中  
                    if (entity.PurchaseState == 2)
                    {
                        if (customerEntity.Layer != 1) { result.code = Code.BusinessError; result.msg = "待配货（企业），（代理、终端店）帐号不能审核"; return result; }
                        if (data.State.PurchaseState != 3) { result.code = Code.BusinessError; result.msg = "修改已配货（企业），PurchaseState状态值不正确"; return result; }
                        OrderEntryBLL dbOrderEntry = new OrderEntryBLL();
                        // The move to 3 is refused while `GetOrderEntryOfPurchase` still returns
                        // entries for this request.
                        IEnumerable<OrderEntryEntity> query = dbOrderEntry.GetOrderEntryOfPurchase(data);
                        if (query != null && query.Count() > 0)
                        {
                            result.code = Code.BusinessError;
                            result.msg = "当前订单正在配货中，请在配货系统中查看配货情况。";
                            return result;
                        }

                        OrderEntity realEntity = new OrderEntity();

                        realEntity.PurchaseState = 3;
                        // The same chain as the enterprise review, without the purchase stage.
                        // With no pending stage, an empty label is saved.
                        if (entity.BillState == 1) message = OrderState.待结算.ToString();
                        else if (entity.ExpressState == 1) message = OrderState.待发货.ToString();
                        else if (entity.CompleteState == 1) message = OrderState.待完成.ToString();
                        dbOrder.SaveState(data, realEntity, message, OrderState.已配货.ToString(), contractEntity.Contact);
                        result.msg = "订单已配货（企业）成功";
                        return result;
                    }
                    //②企业：完成结算 条件： BillState待结算 
                    if (entity.BillState == 1)
                    {
                        if (customerEntity.Layer != 1) { result.code = Code.BusinessError; result.msg = "待结算（企业），（代理、终端店）帐号不能审核"; return result; }
                        if (data.State.BillState != 2) { result.code = Code.BusinessError; result.msg = "修改已结算（企业），BillState状态值不正确"; return result; }

                        OrderEntity realEntity = new OrderEntity();

                        realEntity.BillState = 2;
                        if (entity.ExpressState == 1) message = OrderState.待发货.ToString();
                        else message = OrderState.待完成.ToString();

                        dbOrder.SaveState(data, realEntity, message, OrderState.已结算.ToString(), contractEntity.Contact);
                        result.msg = "订单结算（企业）成功";
                        return result;
                    }

                    //企业完成发货操作 条件： ExpressState待发货
                    if (entity.ExpressState == 1)
                    {
                        if (customerEntity.Layer != 1) { result.code = Code.BusinessError; result.msg = "待发货（企业），（代理、终端店）帐号不能审核"; return result; }
                        if (data.State.ExpressState != 2) { result.code = Code.BusinessError; result.msg = "修改已发货（企业），ExpressState状态值不正确"; return result; }

                        OrderEntity realEntity = new OrderEntity();

                        realEntity.ExpressState = 2;
                        message = OrderState.待完成.ToString();

                        dbOrder.SaveState(data, realEntity, message, OrderState.已发货.ToString(), contractEntity.Contact);
                        result.msg = "订单发货（企业）成功";
                        return result;
                    }

                    //终端店完成收货完成操作 条件： CompleteState待完成
                    if (entity.CompleteState == 1)
                    {
                        if (customerEntity.Layer != 3) { result.code = Code.BusinessError; result.msg = "待完成（终端店），（企业、代理）帐号不能完成"; return result; }
                        if (data.State.CompleteState != 2) { result.code = Code.BusinessError; result.msg = "修改已完成（终端店），CompleteState状态值不正确"; return result; }

                        OrderEntity realEntity = new OrderEntity();

                        realEntity.CompleteState = 2;
                        dbOrder.SaveState(data, realEntity, OrderState.已完成.ToString(), OrderState.已完成.ToString(), contractEntity.Contact);
                        result.msg = "订单完成（终端店）成功";
                        return result;
                    }
                    // Reached when the request neither cancels nor deletes and no stored stage
                    // flag is 1, so there is nothing left to advance.
                    result.code = Code.BusinessError;
                    result.msg = "订单未进行任何修改操作";
                    return result;


                }
                else if (data.TraceUserB != null)
                {
                    // Assigning the agent-side follower needs an existing `Layer` 2 customer, then
                    // saves through the same conversion as the head branch.
                    CustomerEntity customerEntity = CommonMethod.GetCustomer(data.manageId);
                    if (customerEntity == null) { result.code = Code.BusinessError; result.msg = "当前企业不存在，企业Id[" + data.manageId + "]"; return result; }
                    if (customerEntity.Layer != 2) { result.code = Code.BusinessError; result.msg = "待指派（代理），（企业、终端店）不能指派跟进人"; return result; }

                    OrderEntity entity = ClientConvert.ReqToOrder(data);
                    dbOrder.Save(data.OrderId, entity);
                }
                else if (data.TraceUserA != null)
                {
                    // Assigning the enterprise-side follower needs an existing `Layer` 1 customer.
                    CustomerEntity customerEntity = CommonMethod.GetCustomer(data.manageId);
                    if (customerEntity == null) { result.code = Code.BusinessError; result.msg = "当前企业不存在，企业Id[" + data.manageId + "]"; return result; }
                    if (customerEntity.Layer != 1) { result.code = Code.BusinessError; result.msg = "待指派（企业），（代理、终端店）不能指派跟进人"; return result; }

                    OrderEntity entity = ClientConvert.ReqToOrder(data);
                    dbOrder.Save(data.OrderId, entity);
                }
                else
                {
                    // No editable section was present in the request, so nothing is saved.
                    result.code = Code.BusinessError;
                    result.msg = "订单未进行任何修改操作";
                    return result;
                }

                // This success text applies to the head, accept, goods and follower branches. The
                // state section sets its own message and returns earlier.
                result.msg = "修改成功";
            }
            catch (Exception e)
            {
                result.code = Code.CatchError;
                result.msg = CommonMethod.GetException(e);
                // Unlike the entry log above, this call is made whatever `IsLog` holds, and it
                // also passes the exception text.
                WcfValidate.GetRequestJson(3, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }
        /// <summary>
        /// Returns one order with both a grouped and a flat view of its entries, after the same
        /// optional logging and key check as `EditOrder`.
        /// </summary>
        public WcfResultEntity<ResClientGetOrderEntity> GetOrder(ReqClientGetOrderEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            }

            WcfResultEntity<ResClientGetOrderEntity> result = WcfResultEntity<ResClientGetOrderEntity>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data, true));
            if (result.code != Code.Success) { return result; }



            OrderBLL dbOrder = new OrderBLL();
            OrderEntryBLL dbOrderEntry = new OrderEntryBLL();

            try
            {



                OrderEntity orderEntity = dbOrder.GetEntity(data.OrderId);
                // A missing order is a business error, not an exception, so the result's `data`
                // stays unset.
                if (orderEntity == null) { result.code = Code.BusinessError; result.msg = "订单不存在"; return result; }

                List<string> orderIdList = new List<string>();
                // The entry queries take a list of order ids, so the single id is wrapped in a
                // one-element list.
                orderIdList.Add(data.OrderId);
                IEnumerable<CartEntityExt> dataOrder = dbOrderEntry.GetListGroupBy(orderIdList);
                // Flat entries are sorted by `ProductCode`, then passed with the grouped rows, the
                // device and the manage id to `ResToGetOrder`, which builds the response.
                IOrderedEnumerable<OrderEntryEntity> dataEntry = dbOrderEntry.GetList(orderIdList).OrderBy(p => p.ProductCode);

                result.data = ClientConvert.ResToGetOrder(orderEntity, dataOrder, dataEntry, data.device, data.manageId);
            }
            catch (Exception e)
            {
                // Any failure while loading or converting is returned as `CatchError` with the
                // exception text, and the request is logged regardless of `IsLog`.
                result.code = Code.CatchError;
                result.msg = CommonMethod.GetException(e);
                WcfValidate.GetRequestJson(3, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }

            return result;
        }

        #endregion
    }
}
