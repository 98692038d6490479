/*
 * Serves client-side product, diamond-quote, search and cart requests through the partial Client
 * service. Every operation follows the same path: it logs the request when IsLog is the string
 * "true", builds a result envelope, copies the outcome of WcfValidate.ValidateKey into it, and
 * returns early on any non-success code or invalid field. The work then runs inside a try block,
 * where any exception becomes Code.exception with its message logged. Several operations look up
 * the caller's customer and top customer id, then write those derived values back onto the request
 * object, which carries them into the business, cache and conversion layers.
 */
using ObmeVex.Application.Busines.CustomerManage;
using ObmeVex.Application.Busines.LogData;
using ObmeVex.Application.Busines.ProductManage;
using ObmeVex.Application.Cache;
using ObmeVex.Application.Entity.CustomerManage;
using ObmeVex.Application.Entity.ProductManage;
using ObmeVex.Application.WCF.Entity;
using ObmeVex.Application.WCF.Entity.Client;
using ObmeVex.Application.WCF.Entity.ClientUser;
using ObmeVex.Util;
using ObmeVex.Util.WebControl;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.ServiceModel;
using EVRADOR.ConvertObject;

namespace ObmeVex.Service
{
    public partial class Client : IClient
    {
        #region 客户端使用

        /// <summary>
        /// 获取款号小计
        /// </summary>
        /// <param name="data">文件包含款号工厂参数</param>
        /// <returns></returns>
        public WcfResultEntity<ResGetStockSubtotals> GetStockSubtotals(ReqClientGetStockSubtotals data)
        {
            // The match against "true" is an exact, case-sensitive string comparison, so values
            // such as "True" leave request logging off.
            if (IsLog == "true")//记录日志
            {
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data));
            }
            WcfResultEntity<ResGetStockSubtotals> result = WcfResultEntity<ResGetStockSubtotals>.GetEntity();

            // Create copies the key-validation outcome into the envelope, and the check below
            // stops before any field or database access when validation did not succeed.
            result.Create(WcfValidate.ValidateKey(data, true));
            if (result.code != Code.success)
            {
                return result;
            }

            // A true result from CommonValid is treated as an invalid value and ends the call with
            // Code.error, so the factory id and goods number must both pass before the query runs.
            if (ValidateUtil.CommonValid(data.FactoryId))
            {
                result.code = Code.error;
                result.msg = "工厂Id不是有效值";
                return result;
            }
            if (ValidateUtil.CommonValid(data.GoodsNo))
            {
                result.code = Code.error;
                result.msg = "款号不是有效值";
                return result;
            }

            StockBLL bll = new StockBLL();
            try
            {
                ResGetStockSubtotals res = new ResGetStockSubtotals();
                // ToList materialises the query once, so the two projections below reuse the same
                // rows.
                var list = bll.GetGroupSubtotalsA(data).ToList();
                // Null and empty strings are dropped from each list before deduplication, so blank
                // subtotal values never appear in the response.
                var lstA = list.Select(p => p.SubtotalsA).Where(t => t != null && t != "").ToList();
                var lstB = list.Select(p => p.SubtotalsB).Where(t => t != null && t != "").ToList();
                // GroupBy followed by Key yields each distinct value once, and the result is then
                // sorted; for example, SubtotalsA values "B", "A", "B" and "" give ["A", "B"].
                res.SubtotalsA = lstA.GroupBy(p => p).Select(t => t.Key).OrderBy(e => e).ToList();
                res.SubtotalsB = lstB.GroupBy(p => p).Select(t => t.Key).OrderBy(e => e).ToList();

                result.data = res;
            }
            catch (Exception ex)
            {
                result.code = Code.exception;
                result.msg = CommonMethod.GetException(ex);
                // Unlike the other operations in this class, this error log passes 2 as its first
                // argument rather than 3.
                WcfValidate.GetRequestJson(2, data, new StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data), result.msg);
            }
            return result;
        }

        /// <summary>
        /// 获取供应商钻石报价列表
        /// </summary>
        /// <param name="data">文件包含款号工厂列表参数</param>
        /// <returns></returns>
        public WcfResultExtendEntity<List<ResClientGetListDiamondEntity>> GetDiamondList(ReqClientGetListDiamondEntity data)
        {
            if (IsLog == "true")//记录日志
            {
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data));
            }
            WcfResultExtendEntity<List<ResClientGetListDiamondEntity>> result = WcfResultExtendEntity<List<ResClientGetListDiamondEntity>>.GetEntity();

            result.Create(WcfValidate.ValidateKey(data, true));
            if (result.code != Code.success)
            {
                return result;
            }

            DiamondBLL bll = new DiamondBLL();

            try
            {
                // A missing customer is reported as Code.error instead of being left to throw
                // later.
                CustomerEntity entity = CommonMethod.GetCustomer(data.manageId);
                if (entity == null)
                {
                    result.code = Code.error;
                    result.msg = "企业不存在";
                    return result;
                }

                // ClassList must split on commas into exactly three ids. For example, "a,b,c"
                // passes and "a,b" is rejected. A null ClassList throws here, and the catch block
                // reports it as Code.exception.
                data.stringCustomerIds = entity.ClassList.Split(',');
                if(data.stringCustomerIds.Length != 3)
                {
                    result.code = Code.error;
                    result.msg = "企业层级不正确";
                    return result;
                }

                data.BrandId = entity.BrandId;
                // This id is passed with the brand id to select the brand-to-supplier
                // configuration below.
                var ManageIdA = CommonMethod.GetTopCustomerId(data.manageId);//品牌ID

                CustomerRateBLL CRbll = new CustomerRateBLL();
                // The three ids from ClassList select the per-customer price adjustments, which
                // are attached to the request for later use.
                data.customerRateList = CRbll.GetList(data.stringCustomerIds);//个人调价

                BrandFactoryProductDiamondBLL BFPDbll = new BrandFactoryProductDiamondBLL();//品牌关联供应商配置
                data.brandFactoryProductDiamondList = BFPDbll.GetList(data.BrandId, ManageIdA);

                FactoryProductDiamondBLL FPDbll = new FactoryProductDiamondBLL();//供应商产品配置六大件配置
                data.factoryProductDiamondList = FPDbll.GetList(data.manageId);

                // Pagination is optional here. When it stays null, the query is given no
                // pagination and the record count falls back to the number of converted rows.
                Pagination pagination = null;
                if (data.pagination != null)
                {
                    pagination = CommonMethod.ComparePage(data.pagination);
                }
                //传入以下信息，查出供应商的钻石报价：
                //客户编号，客户等级，品牌id
                var list = bll.GetPageList(pagination, data);
                
                // The converter receives the request with all lists attached above, so the rates
                // and configuration loaded earlier must already be set at this point.
                result.data = ClientConvert.ResToGetListDiamond(list, data);

                // When pagination was supplied, its records value is read after GetPageList has
                // used the same object. Otherwise the count is the size of the returned list.
                result.recordCount = pagination == null ? result.data.Count : pagination.records;
            }
            catch (Exception ex)
            {
                result.code = Code.exception;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data), result.msg);
            }
            return result;
        }

        /// <summary>
        /// 获取系统基础数据
        /// No:7501
        /// </summary>
        /// <param name="data">包含token的基础参数</param>
        /// <returns></returns>
        public WcfResultEntity<ResClientBaseEntity> GetBaseData(WcfBaseEntity data)
        {
            if (IsLog == "true")//记录日志
            {
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data));
            }
            WcfResultEntity<ResClientBaseEntity> result = WcfResultEntity<ResClientBaseEntity>.GetEntity();

            result.Create(WcfValidate.ValidateKey(data, true));
            if (result.code != Code.success)
            {
                return result;
            }

            try
            {
                CustomerEntity entity = CommonMethod.GetCustomer(data.manageId);
                if (entity == null)
                {
                    result.code = Code.error;
                    result.msg = "企业不存在";
                    return result;
                }

                // The top customer id and the customer's own brand id are the only inputs the
                // converter gets, so the base data depends on the caller's top-level customer.
                string topCustomerId = CommonMethod.GetTopCustomerId(data.manageId);
                result.data = ClientConvert.ResToGetBaseDataNew(topCustomerId, entity.BrandId);
            }
            catch (Exception ex)
            {
                result.code = Code.exception;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data), result.msg);
            }
            return result;
        }

        /// <summary>
        /// 获取商品列表
        /// </summary>
        /// <param name="data">没有分页参数是查全部</param>
        /// <returns></returns>
        public WcfResultExtendEntity<List<ResClientGetProductListEntity>> GetProductList(ReqClientGetProductListEntity data)
        {
            if (IsLog == "true")//记录日志
            {
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data));
            }
            WcfResultExtendEntity<List<ResClientGetProductListEntity>> result = WcfResultExtendEntity<List<ResClientGetProductListEntity>>.GetEntity();

            result.Create(WcfValidate.ValidateKey(data, true));
            if (result.code != Code.success)
            {
                return result;
            }

            // The channel id must pass CommonValid, and pagination is mandatory here, unlike in
            // GetDiamondList.
            if (ValidateUtil.CommonValid(data.ChannelId))
            {
                result.code = Code.error;
                result.msg = "频道Id不是有效值";
                return result;
            }
            if (data.pagination == null)
            {
                result.code = Code.error;
                result.msg = "分页对象不能为空";
                return result;
            }
            // Search text whose GetStringLength result is over 50 is rejected, while exactly 50 is
            // still accepted.
            if (ValidateUtil.GetStringLength(data.SearchString) > 50)
            {
                result.code = Code.error;
                result.msg = "查询内容过长";
                return result;
            }

            try
            {
                CustomerEntity entity = CommonMethod.GetCustomer(data.manageId);
                if (entity == null)
                {
                    result.code = Code.error;
                    result.msg = "企业不存在";
                    return result;
                }

                data.BrandId = entity.BrandId;
                // Brand id and class ids are written onto the request so the cache query can
                // filter by them. The three-part rule matches GetDiamondList.
                data.stringCustomerIds = entity.ClassList.Split(',');

                if(data.stringCustomerIds.Length != 3)
                {
                    result.code = Code.error;
                    result.msg = "企业层级不正确";
                    return result;
                }

                data.ManageIdA = CommonMethod.GetTopCustomerId(data.manageId);

                // The top-level customer, not the caller's own customer, decides whether ordering
                // is limited by opening times. A null result here throws and is reported as
                // Code.exception.
                var customer = CommonMethod.GetCustomer(data.ManageIdA); //获取根企业判定是否开放时间看货下单
                // The time check runs only when TimeOpenMark is exactly 1. A null or any other
                // value skips it.
                if (customer.TimeOpenMark != null && customer.TimeOpenMark == 1)
                {
                    string timeMsg = "";
                    // timeMsg is filled by reference, and a true result returns Code.timeError
                    // with that message instead of the product list.
                    if (CommonMethod.GetCustomerIsNotOpen(data.ManageIdA, data.ChannelId, ref timeMsg))
                    {
                        result.code = Code.timeError;
                        result.msg = timeMsg;
                        return result;
                    }
                }

                Pagination pagination = CommonMethod.ComparePage(data.pagination);

                int totalNum = 0;
                // totalNum is passed by reference and becomes recordCount, so the count comes from
                // the cache call rather than from the page size.
                var list = new ProductMainCache().GetListByCache(pagination, data, ref totalNum);
                result.data = ClientConvert.ResToGetProductList(list, data);

                result.recordCount = totalNum;
            }
            catch (Exception ex)
            {
                result.code = Code.exception;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data), result.msg);
            }
            return result;
        }

        /// <summary>
        /// 获取商品搜索系列词接口
        /// </summary>
        /// <param name="data">没有分页参数是查全部</param>
        /// <returns></returns>
        public WcfResultEntity<ResClientBaseEntity> GetProductSearch(ReqClientGetProductListEntity data)
        {
            if (IsLog == "true")//记录日志
            {
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data));
            }
            WcfResultEntity<ResClientBaseEntity> result = WcfResultEntity<ResClientBaseEntity>.GetEntity();

            result.Create(WcfValidate.ValidateKey(data, true));
            if (result.code != Code.success)
            {
                return result;
            }

            if (ValidateUtil.CommonValid(data.ChannelId))
            {
                result.code = Code.error;
                result.msg = "频道Id不是有效值";
                return result;
            }
            if (ValidateUtil.GetStringLength(data.SearchString) > 50)
            {
                result.code = Code.error;
                result.msg = "查询内容过长";
                return result;
            }

            try
            {
                // There is no null check on the customer here. A missing customer throws on the
                // next line, and the catch block turns it into Code.exception.
                CustomerEntity entity = CommonMethod.GetCustomer(data.manageId);
                data.BrandId = entity.BrandId;
                // Brand id and top customer id are set on the request before the cache search, in
                // the same way as in GetProductList. Pagination and ClassList are not used here.
                data.ManageIdA = CommonMethod.GetTopCustomerId(data.manageId);

                var cache = new ProductMainCache();
                result.data = cache.GetSearchByCache(data);
            }
            catch (Exception ex)
            {
                result.code = Code.exception;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data), result.msg);
            }
            return result;
        }

        /// <summary>
        /// 看图下单获取商品详情接口
        /// </summary>
        /// <param name="data">没有分页参数是查全部</param>
        /// <returns></returns>
        public WcfResultEntity<ResClientFactoryGetProductEntity> GetProduct(ReqClientGetProductListEntity data)
        {
            if (IsLog == "true")//记录日志
            {
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data));
            }
            WcfResultEntity<ResClientFactoryGetProductEntity> result = WcfResultEntity<ResClientFactoryGetProductEntity>.GetEntity();

            result.Create(WcfValidate.ValidateKey(data, true));
            if (result.code != Code.success)
            {
                return result;
            }

            if (ValidateUtil.CommonValid(data.ProductId))
            {
                result.code = Code.error;
                result.msg = "商品Id不是有效值";
                return result;
            }

            ProductMainBLL bll = new ProductMainBLL();

            try
            {
                // A missing product returns the envelope with its success code from validation and
                // null data, not an error.
                var main = bll.GetEntity(data.ProductId);
                if (main == null)
                {
                    return result;
                }
                // The access record is saved only after the data has been converted. If saving
                // throws, the catch changes the code to Code.exception even though data is already
                // set.
                result.data = ClientConvert.ResToGetProduct(main, data); ;

                //保存商品访问记录

                AccessProductCountBLL.SaveAccessProductCount(CommonMethod.GetTopCustomerId(data.manageId), main.ChannelId, data);
            }
            catch (Exception ex)
            {
                result.code = Code.exception;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data), result.msg);
            }
            return result;
        }

        /// <summary>
        /// 看图下单获取商品规格信息
        /// </summary>
        /// <param name="data">包含产品Id数组</param>
        /// <returns></returns>
        public WcfResultEntity<List<ResClientGoodsSpecEntity>> GetProductSpec(ReqClientGetProductSpecEntity data)
        {
            if (IsLog == "true")//记录日志
            {
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data));
            }

            WcfResultEntity<List<ResClientGoodsSpecEntity>> result = WcfResultEntity<List<ResClientGoodsSpecEntity>>.GetEntity();

            result.Create(WcfValidate.ValidateKey(data, true));
            if (result.code != Code.success)
            {
                return result;
            }

            SpecBLL specBll = new SpecBLL();
            GoodsSpecBLL goodsSpecBll = new GoodsSpecBLL();
            try
            {
                // Only requests for the channel in EnumChannel.BookId are served. Every other
                // channel gets Code.error.
                if (data.ChannelId != EnumChannel.BookId)
                {
                    result.code = Code.error;
                    result.msg = "当前关联仅针对看图订货";
                    return result;
                }

                string manageIdB = "";
                // The first goods-spec row for the product supplies the spec id. Every product
                // sharing that spec id is then listed below.
                var goods = goodsSpecBll.GetList(data.ProductId, "");
                if (goods != null && goods.Count() > 0)
                {
                    manageIdB = goods.FirstOrDefault().SpecId;
                }

                // When the product has no spec row, or its SpecId is blank, the call returns
                // success with null data.
                if (string.IsNullOrWhiteSpace(manageIdB))
                {
                    return result;
                }
                specBll.GetEntity(manageIdB);

                // All goods-spec rows under the spec id are passed to the converter together with
                // the requested product id.
                var specGoods = goodsSpecBll.GetList("", manageIdB);
                result.data = ClientConvert.ResToGetProductSpec(specGoods, data.ProductId);
            }
            catch (Exception ex)
            {
                result.code = Code.exception;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data), result.msg);
            }
            return result;
        }

        /// <summary>
        /// 添加购物车
        /// </summary>
        /// <param name="data">token对象信息数组</param>
        /// <returns></returns>
        public WcfResultEntity<string> AddCart(ReqClientAddCartEntity data)
        {
            if (IsLog == "true")//记录日志
            {
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data));
            }
            WcfResultEntity<string> result = WcfResultEntity<string>.GetEntity();

            result.Create(WcfValidate.ValidateKey(data, true));
            if (result.code != Code.success)
            {
                return result;
            }

            // Only a null Products value is rejected here. Per-item checks are left to ReqToCart.
            if (data.Products == null)
            {
                result.code = Code.error;
                result.msg = "产品数组对象不能为空";
                return result;
            }

            CartBLL bll = new CartBLL();
            try
            {
                //判断当前企业购物车商品数量不超过999
                if (bll.GetCount(data.userId) > 999)
                {
                    result.code = Code.error;
                    result.msg = "当前已达购物车数量上限999个";
                    return result;
                }

                string errorStr = "";
                // ReqToCart reports problems through errorStr. Any non-blank message aborts before
                // saving, so nothing from this request is written.
                var lstCart = ClientConvert.ReqToCart(data, ref errorStr);
                if (!string.IsNullOrWhiteSpace(errorStr))
                {
                    result.code = Code.error;
                    result.msg = errorStr;
                    return result;

                }
                bll.Save("", lstCart);
                // The success message includes the number of cart rows built from the request, for
                // example "添加成功3条" for three rows.
                result.msg = "添加成功" + lstCart.Count + "条";
            }
            catch (Exception ex)
            {
                result.code = Code.exception;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(3, data, new StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data), result.msg);
            }
            return result;
        }
        #endregion
    }
}
