/*
 * Implements service operations for a client's shopping cart and orders: editing or deleting cart
 * rows, listing carts, cart barcodes and cart goods, exporting order rows, and placing an order.
 * The operations share one pipeline: key validation through WcfValidate.ValidateKey with an early
 * return on any non-success code, request field checks, then calls into CartBLL, OrderBLL or
 * OrderEntryBLL inside a try block. Some operations first write a request log when IsLog equals
 * "true". Every catch block sets Code.程序异常 with the exception text and logs the request together
 * with that message. Placing an order also calls the CyteVexData service proxy, first to check
 * stock for inlay 2.0 items and later to change their status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using ObmeVex.Application.Busines.CustomerManage;
using ObmeVex.Application.Entity.BaseManage;
using ObmeVex.Application.Entity.CustomerManage;
using ObmeVex.Application.WCF.Entity;
using ObmeVex.Application.WCF.Entity.Client;
using ObmeVex.Util;
using ObmeVex.Service.CyteVexDataServiceReference;
using EVRADOR.ConvertObject;
using System.Diagnostics;

namespace ObmeVex.Service
{
    public partial class Client : IClient
    {
        #region 购物车
        /// <summary>
        /// 编辑购物车
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultEntity<string> EditCart(ReqClientEditCartEntity data)
        {
            // The string must equal "true" exactly, so any other value, including "True", skips
            // the pre-call log. The log entry carries the method name from the current stack frame
            // and the request serialised to JSON.
            if (IsLog == "true")
            {
                //记录施工日志
                int type = 3;
                // StackTrace获得当前执行的方法名
                var method = new StackTrace().GetFrame(0).GetMethod().Name;
                var var = data.ToJson();
                // 保存操作前施工日志
                WcfValidate.GetRequestJson(type,data,method, var);
            }
            //返回模型
            var result = WcfResultEntity<string>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            // Create loads the key validation outcome into result, so a non-success code from the
            // key check is returned unchanged before any request field is read.
            if (result.code != Code.成功) { return result; }
            // A true from CommonValid rejects the request before the delete or update branch is
            // chosen, so both branches can use CartId.
            if (data.CartId.CommonValid())
            {
                result.code = Code.失败;
                result.msg = "购物车id不能为空";
                return result;
            }
            // Cart contents are checked only when not deleting, so a request with DeleteMark 1 may
            // send Cart as null.
            if (data.DeleteMark != 1)
            {
                if (data.Cart == null)
                {
                    result.code = Code.失败;
                    result.msg = "购物车对象不能为空";
                    return result;
                }
                // A quantity of 0 or less is rejected, so 1 is the smallest value accepted.
                if (data.Cart.Quantity < 1)
                {
                    result.code = Code.失败;
                    result.msg = "购物车数量不能少于1";
                    return result;
                }
            }
            CartBLL bll = new CartBLL();
            try
            {
                #region 业务代码

                if (data.DeleteMark == 1)
                    bll.RemoveForm(data.CartId);
                else
                {
                    // A new entity is given the cart id through Modify and then only Quantity and
                    // Message, and it is saved under that id. No other cart field is set on it
                    // here.
                    CartEntity entity = new CartEntity();
                    entity.Modify(data.CartId);
                    entity.Quantity = data.Cart.Quantity;
                    entity.Message = data.Cart.Message;
                    bll.SaveForm(data.CartId, entity);
                    result.msg = "修改成功";
                }

                #endregion
            }
            catch (Exception ex)
            {
                // This catch logs whatever IsLog holds and passes the error text as an extra
                // argument, so failures are recorded even when request logging is off.
                result.code = Code.程序异常;
                result.msg = ex.GetException();
                //记录施工日志
                int type = 3;
                // StackTrace获得当前执行的方法名
                var method = new StackTrace().GetFrame(0).GetMethod().Name;
                var var = data.ToJson();
                // 保存操作前施工日志
                WcfValidate.GetRequestJson(type, data, method, var, result.msg);
            }
            return result;
        }

        /// <summary>
        /// 编辑购物车批量
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultEntity<string> EditListCart(ReqClientEditListCutEntity data)
        {
            if (IsLog == "true")
            {
                //记录施工日志
                int type = 3;
                // StackTrace获得当前执行的方法名
                var method = new StackTrace().GetFrame(0).GetMethod().Name;
                var var = data.ToJson();
                // 保存操作前施工日志
                WcfValidate.GetRequestJson(type,data,method, var);
            }
            //返回模型
            var result = WcfResultEntity<string>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != Code.成功) { return result; }
            // Only a null list is rejected here. An empty list still reaches the store call.
            if (data.CartIds == null)
            {
                result.code = Code.失败;
                result.msg = "购物车id集合参数不能为空";
                return result;
            }
            CartBLL bll = new CartBLL();
            try
            {
                #region 业务代码
                var ids = data.CartIds.ToArray();
                // Rows are removed only when DeleteMark is 1. The ids are copied to an array first
                // because Delete takes one.
                if (data.DeleteMark == 1)
                    bll.Delete(ids);
                result.msg = "修改成功";
                #endregion
            }
            catch (Exception ex)
            {
                result.code = Code.程序异常;
                result.msg = ex.GetException();
                //记录施工日志
                int type = 3;
                // StackTrace获得当前执行的方法名
                var method = new StackTrace().GetFrame(0).GetMethod().Name;
                var var = data.ToJson();
                // 保存操作前施工日志
                WcfValidate.GetRequestJson(type, data, method, var, result.msg);
            }
            return result;
        }

        /// <summary>
        /// 获取购物车列表
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultExtendEntity<List<ResClientGetListCartEntity>> GetListCart(ReqClientEditListCutEntity data)
        {
            if (IsLog == "true")
            {
                //记录施工日志
                int type = 3;
                // StackTrace获得当前执行的方法名
                var method = new StackTrace().GetFrame(0).GetMethod().Name;
                var var = data.ToJson();
                // 保存操作前施工日志
                WcfValidate.GetRequestJson(type,data,method, var);
            }
            //返回模型
            var result = WcfResultExtendEntity<List<ResClientGetListCartEntity>>.GetEntity();
            // Only key validation guards this read, and the whole request is passed to both
            // queries as the filter.
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != Code.成功) { return result; }
            CartBLL bll = new CartBLL();
            try
            {
                #region 业务代码
                // The same filter is read twice: once as a grouped sequence that shapes the
                // response, and once as flat rows that ResToGetListCart combines with it.
                IEnumerable<CartEntityExt> carts = bll.GetListGroupBy(data);
                IEnumerable<FlyCartEntity> flys = bll.GetList(data);

                result.data = carts.ResToGetListCart(flys, data);
                // recordCount comes from the flat sequence, not the grouped one. For example, if
                // GetList returns 5 rows, recordCount is 5 whatever the number of groups.
                result.recordCount = flys.Count();
                #endregion
            }
            catch (Exception ex)
            {
                result.code = Code.程序异常;
                result.msg = ex.GetException();
                //记录施工日志
                int type = 3;
                // StackTrace获得当前执行的方法名
                var method = new StackTrace().GetFrame(0).GetMethod().Name;
                var var = data.ToJson();
                // 保存操作前施工日志
                WcfValidate.GetRequestJson(type, data, method, var, result.msg);
            }
            return result;
        }

        /// <summary>
        /// The result is built with new rather than GetEntity, and no pre-call log is written; only
        /// the catch path logs. The barcodes found for the caller's userId are wrapped in a
        /// ResClientGetBarcodeEntity.
        /// </summary>
        public WcfResultEntity<ResClientGetBarcodeEntity> GetListCartBarcode(WcfBaseEntity data)
        {
            //返回模型
            var result = new WcfResultEntity<ResClientGetBarcodeEntity>();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != Code.成功) { return result; }
            var bll = new CartBLL();
            try
            {
                var res = bll.GetListCartBarcode(data.userId);
                var entity = new ResClientGetBarcodeEntity();
                entity.Barcodes = res;
                result.data = entity;
            }
            catch (Exception ex)
            {
                result.code = Code.程序异常;
                result.msg = ex.GetException();
                //记录施工日志
                int type = 3;
                // StackTrace获得当前执行的方法名
                var method = new StackTrace().GetFrame(0).GetMethod().Name;
                var var = data.ToJson();
                // 保存操作前施工日志
                WcfValidate.GetRequestJson(type, data, method, var, result.msg);
            }
            return result;
        }

        public WcfResultEntity<List<ResClientGetListCartGoodsEntity>> GetListCartGoods(WcfBaseEntity data)
        {
            //返回模型
            var result = new WcfResultEntity<List<ResClientGetListCartGoodsEntity>>();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != Code.成功) { return result; }
            var bll = new CartBLL();
            try
            {
                var res = bll.GetListCartGoods(data.userId);
                // When the sequence is empty, result.data is not assigned and keeps whatever the
                // newly constructed result held.
                if (res.Count() > 0)
                {
                    result.data = res.ToList();
                }
            }
            catch (Exception ex)
            {
                result.code = Code.程序异常;
                result.msg = ex.GetException();
                //记录施工日志
                int type = 3;
                // StackTrace获得当前执行的方法名
                var method = new StackTrace().GetFrame(0).GetMethod().Name;
                var var = data.ToJson();
                // 保存操作前施工日志
                WcfValidate.GetRequestJson(type, data, method, var, result.msg);
            }
            return result;
        }
        #endregion

        /// <summary>
        /// 导出订单表格
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultExtendEntity<List<ResClientGetExportListOrderEntity>> GetExportListOrder(ReqClientGetListOrderEntity data)
        {
            if (IsLog == "true")
            {
                //记录施工日志
                int type = 3;
                // StackTrace获得当前执行的方法名
                var method = new StackTrace().GetFrame(0).GetMethod().Name;
                var var = data.ToJson();
                // 保存操作前施工日志
                WcfValidate.GetRequestJson(type,data,method, var);
            }
            //返回模型
            var result = WcfResultExtendEntity<List<ResClientGetExportListOrderEntity>>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != Code.成功) { return result; }
            // Both business objects are created before the try block. OrderEntryBLL supplies the
            // cart and style rows for each order.
            var bll = new OrderBLL();
            var entryBll = new OrderEntryBLL();
            try
            {
                #region 业务代码

                // Layer from the manage customer and SysMark from the user are written onto the
                // request before GetList, so the order query receives them. Moving these lines
                // after the query would leave both unset for it.
                var manageEntity = data.manageId.GetCustomer();
                data.Layer = manageEntity.Layer;
                data.SysMark = data.userId.GetCustomerSysById();
                //获取所有符合条件的订单
                IEnumerable<OrderEntity> orders = bll.GetList(data);

                //获取所有订单编号
                List<string> orderIds = new List<string>();
                // A null order sequence is treated the same as no orders.
                if (orders != null)
                {
                    foreach (var order in orders)
                    {
                        orderIds.Add(order.OrderId);
                    }
                }

                // With no matching orders, the entry queries are skipped and result.data stays as
                // GetEntity created it.
                if (orderIds.Count > 0)
                {
                    //获取所有购物车信息
                    IEnumerable<CartEntityExt> carts = entryBll.GetListGroupBy(orderIds);
                    //获取所有款式信息
                    IEnumerable<OrderEntryEntity> styles = entryBll.GetList(orderIds);

                    // Orders, grouped cart rows and style entries for the same order ids are
                    // merged into export rows, and data.device is also passed to the conversion.
                    result.data = orders.ResGetExportListOrder(carts, styles, data.device);
                }

                #endregion
            }
            catch (Exception ex)
            {
                result.code = Code.程序异常;
                result.msg = ex.GetException();
                //记录施工日志
                int type = 3;
                // StackTrace获得当前执行的方法名
                var method = new StackTrace().GetFrame(0).GetMethod().Name;
                var var = data.ToJson();
                // 保存操作前施工日志
                WcfValidate.GetRequestJson(type, data, method, var, result.msg);
            }
            return result;
        }

        #region 操作订单
        /// <summary>
        /// 添加订单2019/4/19
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultEntity<List<ResClientAddOrderEntity>> AddOrder(ReqClientOrderEntity data)
        {
            if (IsLog == "true")
            {
                //记录施工日志
                int type = 3;
                // StackTrace获得当前执行的方法名
                var method = new StackTrace().GetFrame(0).GetMethod().Name;
                var var = data.ToJson();
                // 保存操作前施工日志
                WcfValidate.GetRequestJson(type,data,method, var);
            }
            //返回模型
            var result = WcfResultEntity<List<ResClientAddOrderEntity>>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != Code.成功) { return result; }
            #region 数据验证
            // The checks run in order and the first failure returns. OrderHead, Accept and at
            // least one cart id are all required.
            if (data.OrderHead == null)
            {
                result.code = Code.失败;
                result.msg = "订单头部对象不能为空";
                return result;
            }
            if (data.Accept == null)
            {
                result.code = Code.失败;
                result.msg = "订单收货人信息对象不能为空";
                return result;
            }
            if (data.OrderCartIds == null || data.OrderCartIds.Count < 1)
            {
                result.code = Code.失败;
                result.msg = "订单详细商品不能为空";
                return result;
            }
            #region 验证格式
            // A blank or whitespace-only postcode skips the length check. An 11-character postcode
            // is rejected, while a 10-character one passes.
            if (!string.IsNullOrWhiteSpace(data.Accept.AcceptPostCode))
            {
                if (data.Accept.AcceptPostCode.Length > 10)
                {
                    result.code = Code.失败;
                    result.msg = "邮政编码不是有效值";
                    return result;
                }
            }
            if (!string.IsNullOrWhiteSpace(data.Accept.AcceptAddress))
            {
                // The address follows the same rule with a 200-character limit, so 201 characters
                // are rejected.
                if (data.Accept.AcceptAddress.Length > 200)
                {
                    result.code = Code.失败;
                    result.msg = "详细地址不是有效值";
                    return result;
                }
            }
            #endregion
            #endregion
            OrderBLL bll = new OrderBLL();
            try
            {
                #region 业务代码

                #region 获取品牌方以及关注代理商信息
                // The top customer id is stored on the request itself, so it is present in data
                // when the later steps, including ReqToOrder, receive data.
                data.ManageIdA = data.manageId.GetTopCustomerId();
                #endregion

                #region MyRegion 

                var topCustomer = data.ManageIdA.GetCustomer();
                // The daily limit applies only when AuthorizationMark is 1 and AuthorizationAmount
                // is positive. For example, with an amount of 10000, an existing total of 10500
                // for today rejects the order. A total of 10000 or 9000 lets it continue, because
                // the comparison is strictly greater.
                if(topCustomer.AuthorizationMark==1 && topCustomer.AuthorizationAmount > 0)
                {
                    // If there is no row for today there is no total yet, and the order proceeds.
                    var todaySum = new OrderEntryBLL().GetToDaySumEnterprisePrice(data.ManageIdA).FirstOrDefault();
                    if (todaySum != null)
                    {
                        if (todaySum.EnterprisePrice > topCustomer.AuthorizationAmount)
                        {
                            result.code = Code.失败;
                            result.msg = "当前企业总订单已超出当天限额";
                            return result;
                        }
                    }
                }
                #endregion

                OrderEntity entity = data.ReqToOrder();

                #region 添加商品明显
                int styleTotalQuantity = 0;
                decimal totalGoldWeight = 0;
                decimal totalGoldWeightB = 0;
                string verifyMsg = "";
                // ReqToOrderEntry builds the entry rows and adds up the quantity and the two gold
                // weight totals through the ref arguments. Any text it puts in verifyMsg stops the
                // order before stock or storage is touched.
                List<OrderEntryEntity> orderEntriesList = ClientConvert.ReqToOrderEntry(entity, data, ref styleTotalQuantity,
                          ref totalGoldWeight, ref totalGoldWeightB, ref verifyMsg);
                if (!string.IsNullOrWhiteSpace(verifyMsg))
                {
                    result.code = Code.失败;
                    result.msg = verifyMsg;
                    return result;
                }
                #region 珠宝商2.0

                // Only entries on the inlay 2.0 channel are checked against the stock service. An
                // order without such entries makes no remote stock call.
                var zjBarcodes = orderEntriesList.Where(p => p.ChannelId == EnumChannel.Inlay2Id).
                    Select(p => p.Barcode).ToArray();
                //检查商品是否还有库存
                CyteVexDataClient proxyCyteVex = new CyteVexDataClient();
                if (zjBarcodes.Count() > 0)
                {
                    ReqCheckProductStock reqCheckProductStock = new ReqCheckProductStock();
                    reqCheckProductStock.Barcodes = zjBarcodes;
                    var checkRes = proxyCyteVex.CheckProductStock(reqCheckProductStock);
                    // A nonzero Code from the stock check collects each ErrorMsg in Data, one per
                    // line, and rejects the order before it is saved.
                    if (checkRes.Code != 0)
                    {
                        foreach (var errorBarcode in checkRes.Data)
                        {
                            verifyMsg = verifyMsg + errorBarcode.ErrorMsg + "\n";
                        }
                        result.code = Code.失败;
                        result.msg = verifyMsg;
                        return result;
                    }
                }

                #endregion


                // The totals are copied onto the order only after every check has passed, just
                // before saving.
                entity.TotalQuantity = styleTotalQuantity;
                entity.TotalGoldWeight = totalGoldWeight;
                entity.TotalGoldWeightB = totalGoldWeightB;
                #endregion

                // The order, its entries and the cart ids from the request are passed to SaveForm
                // in one call.
                bll.SaveForm("", entity, orderEntriesList, data.OrderCartIds.ToArray());
                List<ResClientAddOrderEntity> resData = new List<ResClientAddOrderEntity>();
                // The response list holds a single entry with the id and code that the saved
                // entity carries.
                ResClientAddOrderEntity resDj = new ResClientAddOrderEntity();
                resDj.OrderId = entity.OrderId;
                resDj.OrderCode = entity.OrderCode;
                resData.Add(resDj);
                //改变珠宝商2.0商品状态
                if (zjBarcodes.Count() > 0)
                {
                    // The barcodes checked earlier are sent to ChangeStatus with status 3 and
                    // fixed user fields. This call sits after SaveForm, so a save that throws
                    // skips it.
                    ReqChangeStatus reqChangeStatus = new ReqChangeStatus();
                    reqChangeStatus.Barcodes = zjBarcodes;
                    reqChangeStatus.Status = 3;
                    reqChangeStatus.UserId = "1002";
                    reqChangeStatus.UserName = "珠宝商2.0创建订单";
                    proxyCyteVex.ChangeStatus(reqChangeStatus);
                }
                result.data = resData;
                result.msg = "添加成功";
                #region 添加预警短信
                // The SMS step runs in its own try block. Any exception there returns the result
                // unchanged, so a failed notification does not turn a stored order into an error
                // response.
                if (result.code == Code.成功)
                {
                    try
                    {
                        //根据当前提交人的classid判断由谁提交
                        var manageBll = new CustomerBLL();
                        var customerEntity = data.manageId.GetCustomer();
                        // The submitter's ClassList selects the manage customers. The message goes
                        // only to the first of them and names the submitter's FullName and the new
                        // order code.
                        var manageList = manageBll.GetManageList(customerEntity.ClassList).ToList();
                        if (manageList != null && manageList.Count > 0)
                        {
                            //给品牌方发短信
                            CommonMethod.SendOrderSMS(manageList[0].CustomerId, customerEntity.FullName, resDj.OrderCode);
                        }

                    }
                    catch (Exception)
                    {
                        return result;
                    }
                }
                #endregion
                #endregion
            }
            catch (Exception ex)
            {
                // This catch is reached by failures in the customer lookup, conversion, the stock
                // calls or SaveForm. The error text replaces the message and is logged with the
                // request.
                result.code = Code.程序异常;
                result.msg = ex.GetException();
                //记录施工日志
                int type = 3;
                // StackTrace获得当前执行的方法名
                var method = new StackTrace().GetFrame(0).GetMethod().Name;
                var var = data.ToJson();
                // 保存操作前施工日志
                WcfValidate.GetRequestJson(type, data, method, var, result.msg);
            }
            return result;
        }
        #endregion

    }
}
