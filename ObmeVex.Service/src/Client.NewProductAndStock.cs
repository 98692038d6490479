/*
 * Serves the client-facing product search, search count, filter and stock endpoints on the partial
 * Client class. Every method follows the same pipeline: optional request logging when IsLog is
 * "true", key validation copied into the result by Create, argument checks that return early with
 * an error code and message, and then a try block that loads the customer and hands off to a
 * cache, a stored query or business classes. Before the request object is passed on, fields such
 * as BrandId, ManageIdA, stringCustomerIds, StockType or customerRateList are written onto it. Any
 * exception becomes a 系统异常 result carrying the exception text, and the request is logged again
 * together with that message.
 */
using ObmeVex.Application.Busines.ProductManage;
using ObmeVex.Application.Cache;
using ObmeVex.Application.Code;
using ObmeVex.Code;
using ObmeVex.Application.Entity;
using ObmeVex.Util;
using ObmeVex.Util.WebControl;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using ObmeVex.Service.WcfValidate;
using ObmeVex.Application.WCF.Entity;
using ObmeVex.Application.WCF.Entity.ClientUser;
using ObmeVex.Application.WCF.Entity.Client;
using System.Diagnostics;
using EVRADOR.ConvertObject;
using ObmeVex.Application.Busines.CustomerManage;

namespace ObmeVex.Service
{
    public partial class Client : IClient
    {
        #region 客户端新版首页商品搜索
        /// <summary>
        /// Returns one page of products for the new home page search. Checks run in a fixed order,
        /// and the first failure is returned: key, channel id, pagination, search length, customer
        /// existence, customer hierarchy, and then whether the top-level customer has the feature
        /// open.
        /// </summary>
        public WcfResultExtendEntity<List<ResClientGetNewProductListEntity>> GetNewProductList(ReqClientGetProductListEntity data)
        {
            //记录没经过返回的请求
            if (IsLog == "true")
            {
                // Logging happens before any validation, so requests that are later rejected are
                // still recorded; the stack frame call supplies the name of the running method as
                // the log label.
                WcfValidate.WcfValidate.GetRequestJson((int)EnumBussinessType.ClientProduct, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            }

            // Create copies the key-validation outcome into res, and any code other than 成功
            // returns that outcome unchanged, message included.
            var res = WcfResultExtendEntity<List<ResClientGetNewProductListEntity>>.GetEntity();
            //秘钥值验证
            res.Create(WcfValidate.WcfValidate.ValidateKey(data));
            if (res.code != Code.成功)
            {
                return res;
            }
            // A true result from CommonValid is treated as an invalid channel id.
            if (ValidateUtil.CommonValid(data.ChannelId))
            {
                res.code = Code.系统内部异常;
                res.msg = "频道Id不是有效值";
                return res;
            }
            // Pagination is required here because ComparePage below builds the paging object from
            // it; the search and count endpoints in this file do not check it.
            if (data.pagination == null)
            {
                res.code = Code.系统内部异常;
                res.msg = "分页对象不能为空";
                return res;
            }
            // Length is measured by GetStringLength, not string.Length; a value it measures at 50
            // passes and one at 51 is rejected.
            if (ValidateUtil.GetStringLength(data.SearchString) > 50)
            {
                res.code = Code.系统内部异常;
                res.msg = "查询内容过长";
                return res;
            }

            try
            {
                #region 验证企业信息
                // A missing customer is reported as a business error rather than left to throw
                // inside the later lookups.
                var customerEntity = CommonMethod.GetCustomer(data.manageId);
                if (customerEntity == null)
                {
                    res.code = Code.系统内部异常;
                    res.msg = "企业不存在";
                    return res;
                }
                data.BrandId = customerEntity.BrandId;
                // ClassList is split on commas and stored on the request for the downstream query.
                data.stringCustomerIds = customerEntity.ClassList.Split(',');
                // Exactly three levels are required: "1,2,3" passes, while "1,2" or "1,2,3,4" is
                // rejected as an incorrect hierarchy.
                if (data.stringCustomerIds.Length != 3)
                {
                    res.code = Code.系统内部异常;
                    res.msg = "企业层级不正确";
                    return res;
                }
                #endregion

                #region 验证顶级企业功能开通
                // The feature check uses the top-level customer resolved from manageId, not the
                // caller's own customer record.
                data.ManageIdA = CommonMethod.GetTopCustomerId(data.manageId);
                var customerAEntity = CommonMethod.GetCustomer(data.ManageIdA);
                // The open check only runs when TimeOpenMark is exactly 1; a null or any other
                // value skips it. When GetCustomerIsNotOpen returns true, its out message becomes
                // msg with code 功能未开通.
                if (customerAEntity.TimeOpenMark != null && customerAEntity.TimeOpenMark == 1)
                {
                    string value = "";
                    if (CommonMethod.GetCustomerIsNotOpen(data.ManageIdA, data.ChannelId, out value))
                    {
                        res.code = Code.功能未开通;
                        res.msg = value;
                        return res;
                    }
                }
                #endregion

                // recordCount is read from this paging object after the page has been fetched, so
                // the total comes from the object rather than from the returned list's length.
                var paginationObj = CommonMethod.ComparePage(data.pagination);

                #region 实现逻辑
                var cache = new ProductMainCache();
                var list = cache.GetNewListPage(paginationObj, data);
                // The converter receives the request as well as the cached list, including the
                // BrandId and hierarchy written onto it above.
                res.data = ClientConvert.ResToGetNewProductList2(list, data);
                res.recordCount = paginationObj.records;
                #endregion
            }

            catch (Exception ex)
            {
                // Failures are logged even when IsLog is not "true", because this call passes the
                // error message as an extra argument.
                res.code = Code.系统异常;
                res.msg = ex.GetException();
                WcfValidate.WcfValidate.GetRequestJson((int)EnumBussinessType.ClientProduct, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), res.msg);
            }

            return res;
        }

        #endregion

        #region 客户端新版首页商品搜索2
        /// <summary>
        /// Lighter search variant: it validates only the key, channel id and search length, then
        /// sets BrandId and ManageIdA and returns whatever GetNewSearch produces. If GetCustomer
        /// returns null, reading BrandId throws and the catch reports it as 系统异常.
        /// </summary>
        public WcfResultEntity<ResClientBaseEntity> GetNewProductSearch(ReqClientGetProductListEntity data)
        {
            //记录没经过返回的请求
            if (IsLog == "true")
            {
                WcfValidate.WcfValidate.GetRequestJson((int)EnumBussinessType.ClientProduct, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            }

            // This result type has no recordCount; the whole payload is the object returned by the
            // cache.
            var res = WcfResultEntity<ResClientBaseEntity>.GetEntity();
            //秘钥值验证
            res.Create(WcfValidate.WcfValidate.ValidateKey(data));
            if (res.code != Code.成功)
            {
                return res;
            }
            if (ValidateUtil.CommonValid(data.ChannelId))
            {
                res.code = Code.系统内部异常;
                res.msg = "频道Id不是有效值";
                return res;
            }
            if (ValidateUtil.GetStringLength(data.SearchString) > 50)
            {
                res.code = Code.系统内部异常;
                res.msg = "查询内容过长";
                return res;
            }

            try
            {
                // BrandId must be assigned before GetNewSearch, since the request object is the
                // only input passed to it.
                var customerEntity = CommonMethod.GetCustomer(data.manageId);
                data.BrandId = customerEntity.BrandId;
                data.ManageIdA = CommonMethod.GetTopCustomerId(data.manageId);
                var cache = new ProductMainCache();
                res.data = cache.GetNewSearch(data);
            }
            catch (Exception ex)
            {
                res.code = Code.系统异常;
                res.msg = ex.GetException();
                WcfValidate.WcfValidate.GetRequestJson((int)EnumBussinessType.ClientProduct, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), res.msg);
            }

            return res;
        }

        #endregion

        #region 客户端新版首页商品搜索-记录数
        /// <summary>
        /// Counts the matches for the new product search. It runs the same customer, hierarchy and
        /// feature-open checks as GetNewProductList but needs no pagination.
        /// </summary>
        public WcfResultEntity<ResSearchCount> GetNewProductListCount(ReqClientGetProductListEntity data)
        {
            //记录没经过返回的请求
            if (IsLog == "true")
            {
                WcfValidate.WcfValidate.GetRequestJson((int)EnumBussinessType.ClientProduct, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            }

            var res = new WcfResultEntity<ResSearchCount>();
            //秘钥值验证
            res.Create(WcfValidate.WcfValidate.ValidateKey(data));
            if (res.code != Code.成功)
            {
                return res;
            }
            if (ValidateUtil.CommonValid(data.ChannelId))
            {
                res.code = Code.系统内部异常;
                res.msg = "频道Id不是有效值";
                return res;
            }
            if (ValidateUtil.GetStringLength(data.SearchString) > 50)
            {
                res.code = Code.系统内部异常;
                res.msg = "查询内容过长";
                return res;
            }

            try
            {
                #region 验证企业信息
                // These checks mirror GetNewProductList, so the count and the list apply the same
                // customer rules.
                var customerEntity = CommonMethod.GetCustomer(data.manageId);
                if (customerEntity == null)
                {
                    res.code = Code.系统内部异常;
                    res.msg = "企业不存在";
                    return res;
                }
                data.BrandId = customerEntity.BrandId;
                data.stringCustomerIds = customerEntity.ClassList.Split(',');
                if (data.stringCustomerIds.Length != 3)
                {
                    res.code = Code.系统内部异常;
                    res.msg = "企业层级不正确";
                    return res;
                }
                #endregion

                #region 验证顶级企业功能开通
                data.ManageIdA = CommonMethod.GetTopCustomerId(data.manageId);
                var customerAEntity = CommonMethod.GetCustomer(data.ManageIdA);
                if (customerAEntity.TimeOpenMark != null && customerAEntity.TimeOpenMark == 1)
                {
                    string value = "";
                    if (CommonMethod.GetCustomerIsNotOpen(data.ManageIdA, data.ChannelId, out value))
                    {
                        res.code = Code.功能未开通;
                        res.msg = value;
                        return res;
                    }
                }
                #endregion

                var count = 0;

                #region 实现逻辑
                // The count comes from the named query "Get_NewProductListCount" with SQL built by
                // GetJoinDataSql from the request fields set above. Convert.ToInt32 turns a null
                // result into 0, while a value it cannot convert throws and lands in the catch.
                count = Convert.ToInt32(CommonNDO.GetValue("Get_NewProductListCount",
                       data.GetJoinDataSql()));

                #endregion

                // The number is wrapped in ResSearchCount so the endpoint returns an object rather
                // than a bare integer.
                var countObj = new ResSearchCount();
                countObj.SearchCount = count;
                res.data = countObj;
            }

            catch (Exception ex)
            {
                res.code = Code.系统异常;
                res.msg = ex.GetException();
                WcfValidate.WcfValidate.GetRequestJson((int)EnumBussinessType.ClientProduct, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), res.msg);
            }

            return res;
        }

        #endregion

        #region 客户端获取筛选的金料类型和工艺种类
        /// <summary>
        /// Takes a different request type, ReqClientGetNewProductListEntity, but applies the same
        /// key, channel id and search-length checks, then resolves BrandId and ManageIdA for the
        /// customer.
        /// </summary>
        public WcfResultEntity<ResGetNewGoldTypeAndCategory> GetNewGoldTypeAndCategory(ReqClientGetNewProductListEntity data)
        {
            //记录没经过返回的请求
            if (IsLog == "true")
            {
                WcfValidate.WcfValidate.GetRequestJson((int)EnumBussinessType.ClientProduct, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            }

            var res = new WcfResultEntity<ResGetNewGoldTypeAndCategory>();
            //秘钥值验证
            res.Create(WcfValidate.WcfValidate.ValidateKey(data));
            if (res.code != Code.成功)
            {
                return res;
            }
            if (ValidateUtil.CommonValid(data.ChannelId))
            {
                res.code = Code.系统内部异常;
                res.msg = "频道Id不是有效值";
                return res;
            }
            if (ValidateUtil.GetStringLength(data.SearchString) > 50)
            {
                res.code = Code.系统内部异常;
                res.msg = "查询内容过长";
                return res;
            }

            try
            {
                var customerEntity = CommonMethod.GetCustomer(data.manageId);
                data.BrandId = customerEntity.BrandId;
                data.ManageIdA = CommonMethod.GetTopCustomerId(data.manageId);
                var cache = new ProductMainCache();
            }
            catch (Exception ex)
            {
                // A null customer or a failing lookup surfaces here as 系统异常 with the exception
                // text.
                res.code = Code.系统异常;
                res.msg = ex.GetException();
                WcfValidate.WcfValidate.GetRequestJson((int)EnumBussinessType.ClientProduct, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), res.msg);
            }

            return res;
        }

        #endregion

        #region
        /// <summary>
        /// 款式库存
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultExtendEntity<ResClientGetListKTStock> GetKTStock(ReqClientGetListKTStockEntity data)
        {
            //记录没经过返回的请求
            if (IsLog == "true")
            {
                WcfValidate.WcfValidate.GetRequestJson((int)EnumBussinessType.ClientProduct, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            }

            // Style stock lookup: validates the key, FactoryId and GoodsNo, loads the three-level
            // hierarchy and rate list, then returns both the stock page and grouped search options
            // in one object.
            var response = WcfResultExtendEntity<ResClientGetListKTStock>.GetEntity();
            response.Create(WcfValidate.WcfValidate.ValidateKey(data));
            if (response.code != Code.成功)
            {
                return response;
            }

            // A true result from CommonValid marks FactoryId as invalid; GoodsNo is checked the
            // same way next.
            if (ObmeVex.Util.ValidateUtil.CommonValid(data.FactoryId))
            {
                response.code = Code.系统内部异常;
                response.msg = "工厂Id不是有效值";
                return response;
            }

            if (ObmeVex.Util.ValidateUtil.CommonValid(data.GoodsNo))
            {
                response.code = Code.系统内部异常;
                response.msg = "商品款号不是有效值";
                return response;
            }

            // One StockBLL instance serves both the page query and the group-by query below.
            var stockBLL = new StockBLL();
            try
            {
                // StockType is fixed per endpoint: 2 here and 1 in GetStock. It is passed both to
                // GetPageList through the request and to the converter.
                data.StockType = 2;
                #region 验证企业信息
                var customerEntity = CommonMethod.GetCustomer(data.manageId);
                if (customerEntity == null)
                {
                    response.code = Code.系统内部异常;
                    response.msg = "企业不存在";
                    return response;
                }
                // Unlike the search endpoints, BrandId is not copied onto the request here; only
                // the hierarchy ids are.
                data.stringCustomerIds = customerEntity.ClassList.Split(',');
                if (data.stringCustomerIds.Length != 3)
                {
                    response.code = Code.系统内部异常;
                    response.msg = "企业层级不正确";
                    return response;
                }
                #endregion

                var customerRateBLL = new CustomerRateBLL();
                // The rate list is fetched with the three hierarchy ids and stored on the request
                // before GetPageList runs.
                data.customerRateList = customerRateBLL.GetList(data.stringCustomerIds);
                var pageListData = stockBLL.GetPageList(data);
                var dataEntities = new ResClientGetListKTStock();
                dataEntities.Stock = ClientConvert.ResToGetListKTStock(pageListData, data.StockType, data.IsFirst);

                // Filter options are grouped from the same request, so they reflect the same
                // factory, goods number and rates as the stock page.
                var pageSearch = stockBLL.GetListKTGroupBy(data);
                dataEntities.Search = ClientConvert.ResToGetListKTGroupBy(pageSearch);

                response.data = dataEntities;
                // Count() gives the number of items GetPageList returned.
                response.recordCount = pageListData.Count();
            }
            catch (Exception ex)
            {
                response.code = Code.系统异常;
                response.msg = ex.GetException();
                WcfValidate.WcfValidate.GetRequestJson((int)EnumBussinessType.ClientProduct, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), response.msg);
            }
            return response;
        }
        /// <summary>
        /// Flat stock list for one style, using StockType 1. Besides the stock page, it loads gold
        /// fee entries for the customer's brand and the product record for the goods number and
        /// factory, and the converter combines all three.
        /// </summary>
        public WcfResultExtendEntity<List<ResClientGetListKTStockEntity>> GetStock(ReqClientGetListStockEntity data)
        {
            //记录没经过返回的请求
            if (IsLog == "true")
            {
                WcfValidate.WcfValidate.GetRequestJson((int)EnumBussinessType.ClientProduct, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            }

            var response = WcfResultExtendEntity<List<ResClientGetListKTStockEntity>>.GetEntity();
            response.Create(WcfValidate.WcfValidate.ValidateKey(data));
            if (response.code != Code.成功)
            {
                return response;
            }

            if (ObmeVex.Util.ValidateUtil.CommonValid(data.FactoryId))
            {
                response.code = Code.系统内部异常;
                response.msg = "工厂Id不是有效值";
                return response;
            }

            if (ObmeVex.Util.ValidateUtil.CommonValid(data.GoodsNo))
            {
                response.code = Code.系统内部异常;
                response.msg = "商品款号不是有效值";
                return response;
            }

            var stockBLL = new StockBLL();
            try
            {
                // Set before GetPageList reads the request, so this endpoint's rows differ from
                // GetKTStock only by this value and the extra inputs to the converter.
                data.StockType = 1;

                #region 验证企业信息
                var customerEntity = CommonMethod.GetCustomer(data.manageId);
                if (customerEntity == null)
                {
                    response.code = Code.系统内部异常;
                    response.msg = "企业不存在";
                    return response;
                }
                data.stringCustomerIds = customerEntity.ClassList.Split(',');
                if (data.stringCustomerIds.Length != 3)
                {
                    response.code = Code.系统内部异常;
                    response.msg = "企业层级不正确";
                    return response;
                }
                #endregion

                var customerRateBLL = new CustomerRateBLL();
                data.customerRateList = customerRateBLL.GetList(data.stringCustomerIds);
                var pageListData = stockBLL.GetPageList(data);

                #region 金料套餐信息
                var brandGoldFeeBLL = new BrandGoldFeeBLL();
                // GetList("") is narrowed with Where to the customer's BrandId, so only that
                // brand's fee entries reach the converter.
                var brandGoldFeeList = brandGoldFeeBLL.GetList("").Where(p => p.BrandId == customerEntity.BrandId);
                #endregion

                #region 款式信息
                var iproductMainBLL = new ProductMainBLL();
                // The lookup uses GoodsNo and FactoryId, both of which passed CommonValid before
                // the try block.
                var ProductInfo = iproductMainBLL.GetEntityByGoodsNo(data.GoodsNo, data.FactoryId);
                #endregion

                var list = new List<ResClientGetListKTStockEntity>();
                // This converter overload also takes BrandId, the filtered fee entries and the
                // product info.
                list = ClientConvert.ResToGetListKTStock(pageListData, data.StockType, data.IsFirst,customerEntity.BrandId, brandGoldFeeList, ProductInfo);
                response.data = list;
                // Here recordCount is the length of the converted list, whereas GetKTStock counts
                // the raw page data.
                response.recordCount = list.Count;
            }
            catch (Exception ex)
            {
                // As in the other endpoints, an exception yields 系统异常 with the exception text and
                // is logged regardless of IsLog.
                response.code = Code.系统异常;
                response.msg = ex.GetException();
                WcfValidate.WcfValidate.GetRequestJson((int)EnumBussinessType.ClientProduct, data, new StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), response.msg);
            }
            return response;
        }
        #endregion
    }
}
