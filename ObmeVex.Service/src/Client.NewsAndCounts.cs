/*
 * Serves client requests that edit, fetch and page through announcements, list order parameters,
 * count cart items, and report order counts, scores and per-day order volumes. Every method
 * follows the same pattern. It logs the incoming request when IsLog is "true", then copies the key
 * validation outcome into a fresh result and returns early on any non-success code. Next it checks
 * its own fields and calls a business object inside a try block. The catch turns any exception
 * into the system-exception code with a message from CommonMethod.GetException and logs the
 * request together with that message.
 */
using ObmeVex.Application.Busines.CustomerManage;
using ObmeVex.Application.Busines.PublicInfoManage;
using ObmeVex.Application.Code;
using ObmeVex.Application.Entity.CustomerManage;
using ObmeVex.Application.WCF.Entity;
using ObmeVex.Application.WCF.Entity.Client;
using ObmeVex.Application.WCF.Entity.Client.ReqClientUser;
using ObmeVex.Application.WCF.Entity.ClientUser;
using ObmeVex.Application.WCF.Entity.ContractManage;
using ObmeVex.Cache.Factory;
using ObmeVex.ServiceObject;
using ObmeVex.Util;
using ObmeVex.Util.WebControl;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using EVRADOR.Aliyun;
using EVRADOR.ConvertObject;

namespace ObmeVex.Service
{
    /// <summary>
    /// RM_WCF_客户端接口服务
    /// </summary>
    public partial class Client : IClient
    {
        /// <summary>
        /// 修改企业公告
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultEntity<string> EditNews(ReqClientEditNewsEntity data)
        {
            // This is an ordinal string comparison, so a value such as "True" or "1" skips request
            // logging.
            if (IsLog == "true")
            {
                // The logged method name comes from stack frame 0 at runtime, so renaming this
                // method changes what appears in the log.
                WcfValidate.GetRequestJson(3, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data));
            }
            var result = WcfResultEntity<string>.GetEntity();
            // The second argument is true here; GetListNews passes false when the caller has no
            // user id.
            result.Create(WcfValidate.ValidateKey(data, true));
            // A failed key check returns before any field is checked or any data is touched.
            if (result.code != Code.成功)
                return result;
            // CommonValid returning true means the value is rejected, so an id that fails the
            // check ends with the validation-error code.
            if (ValidateUtil.CommonValid(data.NewsId))
            {
                result.code = Code.验证错误;
                result.msg = "企业公告Id不是有效值";
                return result;
            }
            // The News body is required only for a plain edit. For example, DeleteMark 0 with
            // EnabledMark 1 needs News and a valid FullHead, while DeleteMark 1 or EnabledMark 0
            // needs neither.
            if (data.DeleteMark != 1 && data.EnabledMark != 0)
            {
                if (data.News == null)
                {
                    result.code = Code.验证错误;
                    result.msg = "企业公告对象不能为空";
                    return result;
                }
                if (ValidateUtil.CommonValid(data.News.FullHead))
                {
                    result.code = Code.验证错误;
                    result.msg = "公告标题不是有效值";
                    return result;
                }
            }
            var newsBLL = new NewsBLL();
            try
            {
                // For a delete or a disable, the entity carries only the id and that one flag.
                // Delete wins when both flags are set: DeleteMark 1 with EnabledMark 0 copies only
                // DeleteMark.
                var entity = new Application.Entity.PublicInfoManage.NewsEntity();
                if (data.DeleteMark == 1)
                {
                    entity.NewsId = data.NewsId;
                    entity.DeleteMark = data.DeleteMark;
                }
                else if (data.EnabledMark == 0)
                {
                    entity.NewsId = data.NewsId;
                    entity.EnabledMark = data.EnabledMark;
                }
                else
                {
                    // The outer NewsId is written onto the body before conversion, so any id
                    // inside News is replaced. After conversion, CustomerId and ModifyUserId are
                    // taken from the caller's manageId and userId, overriding the body.
                    data.News.NewsId = data.NewsId;
                    entity = data.News.ReqToNews();
                    entity.CustomerId = data.manageId;
                    entity.ModifyUserId = data.userId;
                }
                // The same NewsId is passed as the key for all three cases (delete, disable and
                // full edit).
                newsBLL.SaveForm(data.NewsId, entity);
                result.msg = "修改成功";
            }
            catch (Exception ex)
            {
                // This log call runs even when IsLog is not "true", so failures are always
                // recorded with their message.
                result.code = Code.系统异常;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(3, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data), result.msg);
            }
            return result;
        }
        /// <summary>
        /// 获取企业公告
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultEntity<ResClientGetNewsEntity> GetNews(ReqClientEditNewsEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data));
            }
            var result = WcfResultEntity<ResClientGetNewsEntity>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data, true));
            if (result.code != Code.成功)
                return result;
            if (ValidateUtil.CommonValid(data.NewsId))
            {
                result.code = Code.验证错误;
                result.msg = "企业公告Id不是有效值";
                return result;
            }
            var newsBLL = new NewsBLL();
            try
            {
                // The device value from the request is passed along with the id, and the entity is
                // converted straight into the response shape.
                result.data = newsBLL.GetEntity(data.NewsId,data.device).ResToGetNews();
                
            }
            catch (Exception ex)
            {
                result.code = Code.系统异常;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(3, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data), result.msg);
            }
            return result;
        }
        /// <summary>
        /// 获取企业公告列表
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultExtendEntity<List<ResClientGetListNewsEntity>> GetListNews(ReqClientGetListNewsEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data));
            }
            var result = WcfResultExtendEntity<List<ResClientGetListNewsEntity>>.GetEntity();
            // A userId of "0" or a blank one counts as an anonymous caller and is validated with
            // false instead of true.
            if (data.userId == "0" || string.IsNullOrWhiteSpace(data.userId))
            {
                result.Create(WcfValidate.ValidateKey(data, false));
            }
            else
            {
                result.Create(WcfValidate.ValidateKey(data, true));
            }
            if (result.code != Code.成功)
                return result;
            // Searches longer than 50, as measured by GetStringLength, are rejected before any
            // query runs.
            if (ValidateUtil.GetStringLength(data.SearchString) > 50)
            {
                result.code = Code.验证错误;
                result.msg = "查询内容过长";
                return result;
            }
            // Only TypeId 1 or 2 passes; 0 or 3 gets the validation-error code.
            if (data.TypeId < 1 || data.TypeId > 2)
            {
                result.code = Code.验证错误;
                result.msg = "类别不是有效值";
                return result;
            }
            var newsBLL = new NewsBLL();
            try
            {
                // ManageIdA is overwritten from manageId, so any value the client sent for it is
                // ignored.
                data.ManageIdA = CommonMethod.GetTopCustomerId(data.manageId);
                // recordCount is read from this pagination object after GetPageList, so the total
                // is whatever that call left in records.
                Pagination pagination = data.pagination.ComparePage();
                // A missing EnabledMark defaults to 1, while an explicit 0 passes through
                // unchanged.
                if (data.EnabledMark == null)
                {
                    data.EnabledMark = 1;
                }
                var list = newsBLL.GetPageList(pagination, data);
                result.data = list.ResToGetListNews();
                result.recordCount = pagination.records;
            }
            catch (Exception ex)
            {
                result.code = Code.系统异常;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(3, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data), result.msg); 
            }
            return result;
        }
        /// <summary>
        /// 获取货物相关参数列表
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultEntity<List<ResGetListOrderParametersEntity>> GetListOrderParameters(ReqClientGetListOrderParametersEntryEntity data)
        {
            if (IsLog == "true")
            {
                // This method passes 2 as the first logging argument where the others pass 3; the
                // catch block below matches it.
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data));
            }
            var result = WcfResultEntity<List<ResGetListOrderParametersEntity>>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data, true));
            if (result.code != Code.成功)
                return result;
            // ProductId, FactoryId and ChannelId are each checked in turn, but CategoryId is
            // passed to the query without a check.
            if (ValidateUtil.CommonValid(data.ProductId))
            {
                result.code = Code.验证错误;
                result.msg = "ProductId不是有效值";
                return result;
            }
            if (ValidateUtil.CommonValid(data.FactoryId))
            {
                result.code = Code.验证错误;
                result.msg = "FactoryId不是有效值";
                return result;
            }
            if (ValidateUtil.CommonValid(data.ChannelId))
            {
                result.code = Code.验证错误;
                result.msg = "ChannelId不是有效值";
                return result;
            }
            var orderParametersBLL = new Application.Busines.FactoryManage.OrderParametersBLL();
            var orderParametersEntryBLL = new Application.Busines.FactoryManage.OrderParametersEntryBLL();
            try
            {
                // Parameter definitions are filtered by factory, channel and category, and entries
                // by product. ResToGetListOrderParameters combines the two lists into one
                // response.
                var orderParameters = orderParametersBLL.GetList(data.FactoryId, data.ChannelId, data.CategoryId);
                var orderParametersEntry = orderParametersEntryBLL.GetList(data.ProductId);
                result.data = orderParameters.ResToGetListOrderParameters(orderParametersEntry);
            }
            catch (Exception ex)
            {
                result.code = Code.系统异常;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data), result.msg);
            }
            return result;
        }
        /// <summary>
        /// 获取购物车数量
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultEntity<int> GetCountCartNums(WcfBaseEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data));
            }
            var result = WcfResultEntity<int>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data, true));
            if (result.code != Code.成功)
                return result;
            var cartBLL = new CartBLL();
            try
            {
                // The whole base request is handed over, so the count is scoped by whatever
                // identity fields it carries.
                result.data = cartBLL.GetCountCartNums(data);
            }
            catch (Exception ex)
            {
                result.code = Code.系统异常;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(3, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data), result.msg);
            }
            return result;
        }
        /// <summary>
        /// 后台会员货物待处理量
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultExtendEntity<List<ResClientCountNumsEntity>> GetCountOrderNums(WcfBaseEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data));
            }
            var result = WcfResultExtendEntity<List<ResClientCountNumsEntity>>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data, true));
            if (result.code != Code.成功)
                return result;
            var orderBLL = new OrderBLL();
            try
            {
                // The customer's Layer scopes the counts. If GetCustomer returns null, reading
                // Layer throws, and the catch reports it as a system exception.
                Application.Entity.CustomerManage.CustomerEntity customer = CommonMethod.GetCustomer(data.manageId);

                // ToList materializes the query once, so data and recordCount come from the same
                // list.
                var queryData = orderBLL.GetCountOrderNums(data,customer.Layer).ToList();
                result.data = queryData;
                result.recordCount = queryData.Count;
            }
            catch (Exception ex)
            {
                result.code = Code.系统异常;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(3, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data), result.msg);
            }
            return result;
        }
        /// <summary>
        /// 会员评分列表
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultExtendEntity<List<ResClientCountOrderGoldTypeItemEntity>> GetCountOrderGoldTypeItem(ReqClientCountEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data));
            }
            var result = WcfResultExtendEntity<List<ResClientCountOrderGoldTypeItemEntity>>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data, true));
            if (result.code != Code.成功)
                return result;
            // Both dates are written back onto the request, so the catch logs the adjusted values
            // rather than the ones sent.
            if (string.IsNullOrWhiteSpace(data.DateStart))
            {
                // The default start is tomorrow minus one month as a short date. For example, day
                // 15 becomes day 16 of the previous month.
                data.DateStart = DateTime.Now.AddDays(+1).AddMonths(-1).ToShortDateString();
            }
            if (string.IsNullOrWhiteSpace(data.DateEnd))
            {
                // The default end is midnight starting tomorrow minus one second, which is
                // 23:59:59 today. Getting there round-trips the date through ToShortDateString and
                // Parse in the current culture.
                data.DateEnd = DateTime.Parse(DateTime.Now.AddDays(+1).ToShortDateString()).AddSeconds(-1).ToString();
            }
            else
            {
                // A supplied end is made inclusive: a day 20 date becomes 23:59:59 on day 20. This
                // Parse sits outside the try, so an unparseable DateEnd throws out of the method
                // instead of producing a result code.
                data.DateEnd = DateTime.Parse(data.DateEnd).AddDays(+1).AddSeconds(-1).ToString();
            }
            var orderBLL = new OrderBLL();
            try
            {

                var queryData = orderBLL.GetCountOrderGoldTypeItem(data).ToList();
                result.data = queryData;
                result.recordCount = queryData.Count;
            }
            catch (Exception ex)
            {
                result.code = Code.系统异常;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(3, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data), result.msg);
            }
            return result;
        }
        /// <summary>
        /// 会员出货量列表
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultExtendEntity<List<ResClientCountEntity>> GetCountOrder(ReqClientCountEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data));
            }
            var result = WcfResultExtendEntity<List<ResClientCountEntity>>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data, true));
            if (result.code != Code.成功)
                return result;
            // The start and end are defaulted and widened exactly as in GetCountOrderGoldTypeItem
            // above.
            if (string.IsNullOrWhiteSpace(data.DateStart))
            {
                data.DateStart = DateTime.Now.AddDays(+1).AddMonths(-1).ToShortDateString();
            }
            if (string.IsNullOrWhiteSpace(data.DateEnd))
            {
                data.DateEnd = DateTime.Parse(DateTime.Now.AddDays(+1).ToShortDateString()).AddSeconds(-1).ToString();
            }
            else
            {
                // As above, this Parse runs outside the try, so a bad DateEnd is not converted
                // into a system-exception result.
                data.DateEnd = DateTime.Parse(data.DateEnd).AddDays(+1).AddSeconds(-1).ToString();
            }
            var orderBLL = new OrderBLL();
            try
            {
                // Layer scopes the raw counts, and a null customer surfaces through the catch as a
                // system exception.
                Application.Entity.CustomerManage.CustomerEntity customer =  CommonMethod.GetCustomer(data.manageId);
                var queryData = orderBLL.GetCountOrder(data, customer.Layer);
                // DateStart is parsed only here, inside the try, so a malformed start yields the
                // system-exception code rather than escaping.
                var dtStart = Convert.ToDateTime(data.DateStart);
                var dtEnd = Convert.ToDateTime(data.DateEnd);
                var list = new List<ResClientCountEntity>();
                // The loop emits one entry per calendar day, filling gaps with zeros. For example,
                // a start at day 1 00:00 and an end at day 3 23:59:59 yield days 1, 2 and 3,
                // because day 4 00:00 is not below the end. The do-while always adds at least one
                // entry, even when the start is not before the end.
                do
                {
                    ResClientCountEntity entry = new ResClientCountEntity();
                    // The response date uses the short form, while the lookup below compares
                    // against the full ToString form.
                    entry.Date = dtStart.ToShortDateString();
                    // Matching is exact string equality with dtStart.ToString(), so a row's Date
                    // must use the same culture format, including the time part, or that day
                    // reports zeros.
                    var currEntry = queryData.FirstOrDefault(p => p.Date == dtStart.ToString());
                    if (currEntry != null)
                    {
                        entry.AddOrderNum = currEntry.AddOrderNum; entry.CancelOrderNum = currEntry.CancelOrderNum;
                    }
                    else
                    {
                        entry.AddOrderNum = 0; entry.CancelOrderNum = 0;
                    }
                    list.Add(entry);
                    dtStart = dtStart.AddDays(1);
                } while (dtStart < dtEnd);
                result.data = list;
                result.recordCount = list.Count;
            }
            catch (Exception ex)
            {
                result.code = Code.系统异常;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(3, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data), result.msg);
            }
            return result;
        }
    }
}
