/*
 * Provides client service operations for reading signed fee orders in a standard and a
 * diamond-member form, for adding and reading order notes, for adding, editing, marking deleted
 * and listing order express records, and for adding enterprise announcements. Each method runs the
 * same sequence. It optionally logs the request when IsLog is "true". It seeds the result from
 * WcfValidate.ValidateKey, then applies field checks that return WcfValidateError with a message.
 * Last comes a business-layer call inside try/catch, where any exception becomes a WcfException
 * result and is logged again with its text. The two order-list methods also normalize the date
 * range and stamp the caller's layer and system mark onto the request before querying.
 */
using ObmeVex.Application.Busines.CustomerManage;
using ObmeVex.Application.Busines.PublicInfoManage;
using ObmeVex.Application.Code;
using ObmeVex.Application.Entity.CustomerManage;
using ObmeVex.Application.Entity.PublicInfoManage;
using ObmeVex.Application.WCF.Entity;
using ObmeVex.Application.WCF.Entity.Client;
using ObmeVex.Application.WCF.Entity.ClientUser;
using ObmeVex.Util;
using ObmeVex.Util.WebControl;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using EVRADOR.ConvertObject;

namespace ObmeVex.Service
{
    public partial class Client : IClient

    {
        /// <summary>
        /// 查询已签收的费用订单，日期可用于分页查询
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultExtendEntity<List<ResClientGetListOrderEntity>> GetListOrder(ReqClientGetListOrderEntity data)
        {
            #region 记录日志
            // The flag is compared as an exact string, so only the lowercase value "true" turns on
            // request logging; the request is logged before any validation, with the method name
            // taken from the current stack frame and a null error slot.
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);
            }
            #endregion

            WcfResultExtendEntity<List<ResClientGetListOrderEntity>> result = WcfResultExtendEntity<List<ResClientGetListOrderEntity>>.GetEntity();
            // The key check's outcome is copied into the result, and any code other than
            // WcfSuccess is returned as-is, so no field checks or queries run for a request that
            // fails it.
            result.Create(WcfValidate.ValidateKey(data, true));
            if (result.code != Code.WcfSuccess)
            {
                return result;
            }
            // The start date is only checked for parsability; the parsed value is discarded and
            // the original string stays on data for the query.
            if (!string.IsNullOrWhiteSpace(data.CreateDateStart))
            {
                DateTime start = DateTime.Now;
                if (!DateTime.TryParse(data.CreateDateStart,out start))
                {
                    result.code = Code.WcfValidateError;
                    result.msg = "CreateDateStart不是有效值";
                    return result;
                }
            }
            // The end date is rewritten to the last second of its day so that the query covers
            // that whole day.
            if (string.IsNullOrWhiteSpace(data.CreateDateEnd))
            {
                // With no end given, tomorrow's date string is parsed back to tomorrow at midnight
                // and one second is subtracted, giving today at 23:59:59, stored as a string in
                // the current culture's format.
                data.CreateDateEnd = DateTime.Parse(DateTime.Now.AddDays(1).ToShortDateString()).AddSeconds(-1).ToString();
            }
            else
            {
                DateTime end = DateTime.Now;
                if (!DateTime.TryParse(data.CreateDateEnd, out end))
                {
                    result.code = Code.WcfValidateError;
                    result.msg = "CreateDateEnd不是有效值";
                    return result;
                }
                // One day is added and one second removed, so a bare date D becomes D 23:59:59,
                // while a value carrying a time such as 10:00 becomes 09:59:59 on the following
                // day.
                data.CreateDateEnd = DateTime.Parse(data.CreateDateEnd).AddDays(1).AddSeconds(-1).ToString();
            }
            OrderBLL bll = new OrderBLL();
            try
            {
                //查询登录人所属层级
                CustomerEntity customer = EVRADOR.ConvertObject.CommonMethod.GetCustomer(data.manageId);
                // Layer and SysMark are written onto the request object itself so that GetPageList
                // receives them with the other filters; if GetCustomer returns null, reading Layer
                // throws and the catch reports a WcfException.
                data.Layer = customer.Layer;
                data.SysMark = EVRADOR.ConvertObject.CommonMethod.GetCustomerSysById(data.userId);
                // ComparePage turns the client's pagination into a Pagination instance that is
                // passed to GetPageList and then read for records, so the total count relies on
                // the query filling it on that same object.
                Pagination page = EVRADOR.ConvertObject.CommonMethod.ComparePage(data.pagination);
                IEnumerable<OrderEntity> list = bll.GetPageList(page, data);
                result.data = ClientConvert.ResToGetListOrder(list);
                result.recordCount = page.records;
            }
            catch (Exception ex)
            {
                // Failures anywhere in the lookup, query or conversion become a WcfException
                // result, and the request is logged again, this time with the error text.
                result.code = Code.WcfException;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }

        /// <summary>
        /// 查询已签收的费用订单(钻石会员专用)，日期可用于分页查询
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultExtendEntity<List<ResClientGetListOrderDiamondEntity>> GetListOrderDiamond(ReqClientGetListOrderEntity data)
        {
            #region 记录日志
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);
            }
            #endregion

            WcfResultExtendEntity<List<ResClientGetListOrderDiamondEntity>> result = WcfResultExtendEntity<List<ResClientGetListOrderDiamondEntity>>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data, true));
            if (result.code != Code.WcfSuccess)
            {
                return result;
            }
            if (!string.IsNullOrWhiteSpace(data.CreateDateStart))
            {
                DateTime start = DateTime.Now;
                if (!DateTime.TryParse(data.CreateDateStart, out start))
                {
                    result.code = Code.WcfValidateError;
                    result.msg = "CreateDateStart不是有效值";
                    return result;
                }
            }
            if (string.IsNullOrWhiteSpace(data.CreateDateEnd))
            {
                data.CreateDateEnd = DateTime.Parse(DateTime.Now.AddDays(1).ToShortDateString()).AddSeconds(-1).ToString();
            }
            else
            {
                DateTime end = DateTime.Now;
                if (!DateTime.TryParse(data.CreateDateEnd, out end))
                {
                    result.code = Code.WcfValidateError;
                    result.msg = "CreateDateEnd不是有效值";
                    return result;
                }
                data.CreateDateEnd = DateTime.Parse(data.CreateDateEnd).AddDays(1).AddSeconds(-1).ToString();
            }
            // Validation and date normalization match GetListOrder, but the query runs against
            // order entries, and the converter also receives the request, so the response mapping
            // can use its fields.
            OrderEntryBLL bll = new OrderEntryBLL();
            try
            {
                //查询登录人所属层级
                CustomerEntity customer = EVRADOR.ConvertObject.CommonMethod.GetCustomer(data.manageId);
                data.Layer = customer.Layer;
                data.SysMark = EVRADOR.ConvertObject.CommonMethod.GetCustomerSysById(data.userId);
                Pagination page = EVRADOR.ConvertObject.CommonMethod.ComparePage(data.pagination);
                IEnumerable<FlyOrderEntryEntity> list = bll.GetPageList(page, data);
                result.data = ClientConvert.ResToGetListOrderDiamond(list, data);
                result.recordCount = page.records;
            }
            catch (Exception ex)
            {
                result.code = Code.WcfException;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }


        /// <summary>
        /// 添加订单备注
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultEntity<string> AddOrderNote(ReqClientOrderNoteEntity data)
        {
            #region 记录日志
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);
            }
            #endregion

            WcfResultEntity<string> result = WcfResultEntity<string>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data, true));
            if (result.code != Code.WcfSuccess)
            {
                return result;
            }
            // A true return from CommonValid marks the id as unusable and rejects the request
            // before any database work.
            if (ValidateUtil.CommonValid(data.OrderId))
            {
                result.code = Code.WcfValidateError;
                result.msg = "订单id不能为空";
                return result;
            }
            OrderNoteBLL bll = new OrderNoteBLL();
            try
            {
                // The caller must resolve to a customer contact; a null lookup returns a
                // validation error from inside the try, so it is not logged as an exception.
                CustomerContactEntity queryer = CommonMethod.GetCustomerContact(data.userId);
                if (queryer==null)
                {
                    result.code = Code.WcfValidateError;
                    result.msg = "当前用户不存在";
                    return result;
                }
                // The note author name comes from the contact's Contact field, whereas the express
                // methods take UserName.
                OrderNoteEntity entity = new OrderNoteEntity();
                entity.Create();
                entity.OrderId = data.OrderId;
                entity.NoteType = data.NoteType;
                entity.Note = data.Note;
                entity.CreateUserId = data.userId;
                entity.CreateUserName = queryer.Contact;
                // An empty key is what each add method here passes to SaveForm, while
                // EditOrderExpress passes the existing express id.
                bll.SaveForm("", entity);
                result.msg = "添加成功";
            }
            catch (Exception ex)
            {
                result.code = Code.WcfException;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }

        /// <summary>
        /// 查询订单的备注集合
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultExtendEntity<List<ResOrderNoteEntity>> GetListOrderNote(ReqClientOrderNoteEntity data)
        {
            #region 记录日志
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);
            }
            #endregion

            WcfResultExtendEntity<List<ResOrderNoteEntity>> result = WcfResultExtendEntity<List<ResOrderNoteEntity>>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data, true));
            if (result.code != Code.WcfSuccess)
            {
                return result;
            }

            if (ValidateUtil.CommonValid(data.OrderId))
            {
                result.code = Code.WcfValidateError;
                result.msg = "订单id不能为空";
                return result;
            }
            OrderNoteBLL bll = new OrderNoteBLL();
            try
            {
                // All notes for the order are returned at once; recordCount is simply the
                // converted list's length, with no paging.
                IEnumerable<OrderNoteEntity> list = bll.GetList(data.OrderId);
                result.data = ClientConvert.ResToGetListOrderNote(list);
                result.recordCount = result.data.Count;
            }
            catch (Exception ex)
            {
                result.code = Code.WcfException;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }

        /// <summary>
        /// 添加订单派件快递信息
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultEntity<string> AddOrderExpress(ReqClientOrderExpressEntity data)
        {
            #region 记录日志
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);
            }
            #endregion

            WcfResultEntity<string> result = WcfResultEntity<string>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data, true));
            if (result.code != Code.WcfSuccess)
            {
                return result;
            }
            if (ValidateUtil.CommonValid(data.OrderId))
            {
                result.code = Code.WcfValidateError;
                result.msg = "订单id不能为空";
                return result;
            }
            // The express payload is checked after the order id, so a request lacking both reports
            // only the missing id.
            if (data.OrderExpress==null)
            {
                result.code = Code.WcfValidateError;
                result.msg = "订单快递对象不能为空";
                return result;
            }
            OrderExpressBLL bll = new OrderExpressBLL();
            try
            {
                CustomerContactEntity queryer = CommonMethod.GetCustomerContact(data.userId);
                if (queryer == null)
                {
                    result.code = Code.WcfValidateError;
                    result.msg = "当前用户不存在";
                    return result;
                }
                // The converter builds the entity from the whole request; the order id and creator
                // fields are then set explicitly from the request and the looked-up contact.
                OrderExpressEntity entity =ClientConvert.ReqToOrderExpress(data); 
                entity.OrderId = data.OrderId;
                entity.CreateUserId = data.userId;
                entity.CreateUserName = queryer.UserName;
                bll.SaveForm("", entity);
                result.msg = "添加成功";
            }
            catch (Exception ex)
            {
                result.code = Code.WcfException;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }


        /// <summary>
        /// 修改订单派件快递信息
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultEntity<string> EditOrderExpress(ReqClientOrderExpressEntity data)
        {
            #region 记录日志
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);
            }
            #endregion

            WcfResultEntity<string> result = WcfResultEntity<string>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data, true));
            if (result.code!=Code.WcfSuccess)
            {
                return result;
            }
            // The express id is required in every mode because it is the key SaveForm writes
            // against.
            if (ValidateUtil.CommonValid(data.OrderExpressId))
            {
                result.code = Code.WcfValidateError;
                result.msg = "快递id不能为空";
                return result;
            }
            // A DeleteMark of 1 asks to mark the record deleted and needs only the express id; any
            // other value is a full edit and also requires the order id and the express payload.
            if (data.DeleteMark!=1)
            {
                if (ValidateUtil.CommonValid(data.OrderId))
                {
                    result.code = Code.WcfValidateError;
                    result.msg = "订单id不能为空";
                    return result;
                }
                if (data.OrderExpress == null)
                {
                    result.code = Code.WcfValidateError;
                    result.msg = "订单快递对象不能为空";
                    return result;
                }
            }
            OrderExpressBLL bll = new OrderExpressBLL();
            try
            {
                if (data.DeleteMark==1)//删除
                {
                    // The delete entity carries only DeleteMark = 1 and is saved under the
                    // existing id; no user lookup or modifier stamp happens on this path.
                    OrderExpressEntity entity = new OrderExpressEntity();
                    entity.DeleteMark = 1;
                    bll.SaveForm(data.OrderExpressId, entity);
                }
                else
                {
                    // For edits the caller must resolve to a contact; the modifier id and name are
                    // stamped, and this method sets no creator fields.
                    CustomerContactEntity queryer = CommonMethod.GetCustomerContact(data.userId);
                    if (queryer == null)
                    {
                        result.code = Code.WcfValidateError;
                        result.msg = "当前用户不存在";
                        return result;
                    }
                    OrderExpressEntity entity = ClientConvert.ReqToOrderExpress(data);
                    entity.OrderId = data.OrderId;
                    entity.ModifyUserId = data.userId;
                    entity.ModifyUserName = queryer.UserName;
                    bll.SaveForm(data.OrderExpressId, entity);
                }
                // Both the delete and the edit path report the same success message.
                result.msg = "修改成功";
            }
            catch (Exception ex)
            {
                result.code = Code.WcfException;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }



        /// <summary>
        /// 查询订单的快递列表
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultExtendEntity<List<ResClientGetListOrderExpressEntity>> GetListOrderExpress(ReqClientOrderExpressEntity data)
        {
            #region 记录日志
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);
            }
            #endregion

            WcfResultExtendEntity<List<ResClientGetListOrderExpressEntity>> result = WcfResultExtendEntity<List<ResClientGetListOrderExpressEntity>>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data, true));
            if (result.code != Code.WcfSuccess)
            {
                return result;
            }

            // Only the order id is validated here; the express payload on the request plays no
            // part in this query.
            if (ValidateUtil.CommonValid(data.OrderId))
            {
                result.code = Code.WcfValidateError;
                result.msg = "订单id不能为空";
                return result;
            }
            OrderExpressBLL bll = new OrderExpressBLL();
            OrderExpressEntryBLL bll2 = new OrderExpressEntryBLL();
            try
            {
                // Expresses are fetched for the order, while entries are fetched with an empty
                // filter and handed to the converter with them, which builds the response from
                // both lists.
                IEnumerable<OrderExpressEntity> list = bll.GetList(data.OrderId);
                IEnumerable<OrderExpressEntryEntity> list2 = bll2.GetList("");
                // Unlike the other list methods, recordCount is not assigned here.
                result.data = ClientConvert.ResToGetListOrderExpress(list, list2);
            }
            catch (Exception ex)
            {
                result.code = Code.WcfException;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }

        /// <summary>
        /// 添加企业公告
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultEntity<string> AddNews(ReqClientAddNewsEntity data)
        {
            #region 记录日志
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), null);
            }
            #endregion

            WcfResultEntity<string> result = WcfResultEntity<string>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data, true));
            if (result.code != Code.WcfSuccess)
            {
                return result;
            }
            // The null check on News has to come before FullHead is read, otherwise a missing
            // object would throw and surface as an exception instead of a validation error.
            if (data.News==null)
            {
                result.code = Code.WcfValidateError;
                result.msg = "企业公告对象不能为空";
                return result;
            }
            if (ValidateUtil.CommonValid(data.News.FullHead))
            {
                result.code = Code.WcfValidateError;
                result.msg = "公告标题不是有效值";
                return result;
            }
            NewsBLL bll = new NewsBLL();
            try
            {
                // The announcement is attached to the manageId customer and the requesting userId;
                // unlike the note and express adds, no contact lookup is made, so no creator name
                // is stamped.
                NewsEntity entity = ClientConvert.ReqToNews(data.News);
                entity.CustomerId = data.manageId;
                entity.CreateUserId = data.userId;
                bll.SaveForm("",entity);
                result.msg = "添加成功";
            }
            catch (Exception ex)
            {
                result.code = Code.WcfException;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }
    }
}
