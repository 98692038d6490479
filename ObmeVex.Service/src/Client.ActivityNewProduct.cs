/*
 * Partial service methods for a factory's product base data and for the "new product" showcase
 * activity and its sign-up entries. Each method follows the same path: log the request when IsLog
 * is "true", load the ValidateKey outcome into the result, and return early unless the code is
 * Code.Success. Field checks then set Code.BusinessFail with a message, and the BLL or cache call
 * runs inside try/catch, where any exception becomes Code.SystemFail with the exception text, and
 * the request is logged again with that message. Edit methods either save one record or hand the
 * whole request to a batch update, depending on the mark fields.
 */
using ObmeVex.Application.Busines.FactoryManage;
using ObmeVex.Application.Busines.CustomerManage;
using ObmeVex.Application.Busines.ActivityManage;
using ObmeVex.Application.WCF.Entity;
using ObmeVex.Application.WCF.Entity.Client;
using ObmeVex.Application.WCF.Entity.ClientUser;
using ObmeVex.Util;
using ObmeVex.Util.WebControl;
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Activation;
using EVRADOR.ConvertObject;

namespace ObmeVex.Service
{
    public partial class Client : IClient
    {
        /// <summary>
        /// 获取工厂产品分类基础数据
        /// </summary>
        public WcfResultExtendEntity<ResClientFactoryProductEntity> GetFactoryProductEntity(ReqClientGetFactoryProductEntity data)
        {
            // The flag is compared as a string, so only the exact lowercase value "true" turns on
            // request logging.
            if (IsLog == "true")
            {
                // The request is logged before any validation, so even rejected calls are
                // recorded; the catch block makes the same call with an extra message argument to
                // record the failure.
                WcfValidate.GetRequestJson(3, data, System.Diagnostics.MethodBase.GetCurrentMethod().Name, Json.ToJson(data));
            }
            WcfResultExtendEntity<ResClientFactoryProductEntity> result = WcfResultExtendEntity<ResClientFactoryProductEntity>.GetEntity();
            // Create loads the key-check outcome into result, and the following test on
            // result.code decides whether the method continues at all.
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != Code.Success)
            {
                return result;
            }
            // These BLL objects are built before the try block, so an exception from a constructor
            // is not turned into a SystemFail result here.
            ManufacturersBLL manufacturersBLL = new ManufacturersBLL();
            FactoryProductChannelBLL factoryProductChannelBLL = new FactoryProductChannelBLL();
            FactoryProductGoldTypeItemBLL factoryProductGoldTypeItemBLL = new FactoryProductGoldTypeItemBLL();
            try
            {
                var manufacturersEntity = manufacturersBLL.GetEntity(data.FactoryId);
                // Both lists are fetched with an empty string argument, so their contents do not
                // depend on anything in the request; only the manufacturer lookup uses the
                // request's FactoryId.
                var factoryProductChannelList = factoryProductChannelBLL.GetListChannel("");
                var goldTypeItemList = factoryProductGoldTypeItemBLL.GetListGoldTypeItem("");
                // ClientConvert merges the manufacturer entity with the channel and gold-type
                // lists into the single response object.
                result.data = ClientConvert.ResToGetFactoryProduct(manufacturersEntity, factoryProductChannelList, goldTypeItemList);
            }
            catch (Exception ex)
            {
                result.code = Code.SystemFail;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(3, data, System.Diagnostics.MethodBase.GetCurrentMethod().Name, Json.ToJson(data), result.msg);
                return result;
            }
            // On success, code keeps the value set from the key check and msg is left as Create
            // set it.
            return result;
        }

        /// <summary>
        /// 修改工厂产品基础信息
        /// </summary>
        public WcfResultEntity<string> UpdateFactoryProduct(ReqClientGetFactoryProductEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, System.Diagnostics.MethodBase.GetCurrentMethod().Name, Json.ToJson(data));
            }
            WcfResultEntity<string> result = WcfResultEntity<string>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != Code.Success)
            {
                return result;
            }
            // Only manageId and FactoryId are read from the request here, even though it shares
            // its request type with GetFactoryProductEntity.
            FactoryContactBLL factoryContactBLL = new FactoryContactBLL();
            try
            {              
                factoryContactBLL.DifferenceUpdate(data.manageId, data.FactoryId);
                // The success message is set only after DifferenceUpdate returns; if it throws,
                // the catch block overwrites msg with the exception text.
                result.msg = "修改成功";
            }
            catch (Exception e)
            {
                result.code = Code.SystemFail;
                result.msg = CommonMethod.GetException(e);
                WcfValidate.GetRequestJson(3, data, System.Diagnostics.MethodBase.GetCurrentMethod().Name, Json.ToJson(data), result.msg);
                return result;
            }
            return result;
        }

        /// <summary>
        /// 添加厂家新品推出(首页)
        /// </summary>
        public WcfResultEntity<string> AddActivityNewProduct(ReqClientActivityNewProductEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, System.Diagnostics.MethodBase.GetCurrentMethod().Name, Json.ToJson(data));
            }
            WcfResultEntity<string> result = WcfResultEntity<string>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != Code.Success)
            {
                return result;
            }
            // The null check comes before the field checks, which read Title and ImgUrl outside
            // the try block and would otherwise throw an unhandled NullReferenceException.
            if (data.ActivityNewProduct == null)
            {
                result.code = Code.BusinessFail;
                result.msg = "对象不能为空";
                return result;
            }
            //必填
            if (ValidateUtil.CommonValid(data.ActivityNewProduct.Title))
            {
                result.code = Code.BusinessFail;
                result.msg = "标题不是有效值";
                return result;
            }        
            if (ValidateUtil.CommonValid(data.ActivityNewProduct.ImgUrl))
            {
                result.code = Code.BusinessFail;
                result.msg = "图片不是有效值";
                return result;
            }                      
            var bll = new ActivityNewProductBLL();
            try
            {
                // Create runs first, and only then are CustomerId and CreateUserId taken from the
                // request's manageId and userId, so those two fields end up holding the request
                // values rather than whatever the client put in the object.
                data.ActivityNewProduct.Create();
                data.ActivityNewProduct.CustomerId = data.manageId;
                data.ActivityNewProduct.CreateUserId= data.userId;
                // An empty key is passed to SaveForm for a new record, whereas
                // EditActivityNewProduct passes an existing id.
                bll.SaveForm("", data.ActivityNewProduct);
                // NewProductId is read after Create and SaveForm have run, so the caller receives
                // the id the record was saved under.
                result.data = data.ActivityNewProduct.NewProductId;
                result.msg = "添加成功";
            }
            catch (Exception e)
            {
                result.code = Code.SystemFail;
                result.msg = CommonMethod.GetException(e);
                WcfValidate.GetRequestJson(3, data, System.Diagnostics.MethodBase.GetCurrentMethod().Name, Json.ToJson(data), result.msg);
                return result;
            }
            return result;
        }
        /// <summary>
        /// 修改厂家新品推出(首页)
        /// </summary>
        public WcfResultEntity<string> EditActivityNewProduct(ReqClientActivityNewProductEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, System.Diagnostics.MethodBase.GetCurrentMethod().Name, Json.ToJson(data));
            }
            WcfResultEntity<string> result = WcfResultEntity<string>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != Code.Success)
            {
                return result;
            }
            // At least one id is required in every branch, including the single-record edit, which
            // reads index 0 further down.
            if (data.NewProductIds == null || data.NewProductIds.Count == 0)
            {
                result.code = Code.BusinessFail;
                result.msg = "NewProductIds不是有效值";
                return result;
            }
            // This condition picks the mode. With DeleteMark 0 and no EnabledMark, the call is a
            // full edit of one record and needs the object with its Title and ImgUrl. Otherwise it
            // is a batch update and the object may be null. Example: DeleteMark 1 with three ids
            // skips these checks and goes to BatchUpdate.
            if (data.DeleteMark == 0 && !data.EnabledMark.HasValue)
            {
                if (data.ActivityNewProduct == null)
                {
                    result.code = Code.BusinessFail;
                    result.msg = "对象不能为空";
                    return result;
                }
                //必填
                if (ValidateUtil.CommonValid(data.ActivityNewProduct.Title))
                {
                    result.code = Code.BusinessFail;
                    result.msg = "标题不是有效值";
                    return result;
                }
                if (ValidateUtil.CommonValid(data.ActivityNewProduct.ImgUrl))
                {
                    result.code = Code.BusinessFail;
                    result.msg = "图片不是有效值";
                    return result;
                }
            }
            var bll = new ActivityNewProductBLL();
            try
            {
                // This repeats the validation condition exactly. If the two tests drifted apart, a
                // null ActivityNewProduct could reach Modify.
                if (data.DeleteMark == 0 && !data.EnabledMark.HasValue)
                {
                    // Only the first id is used in this branch. With ids ["a","b"], record "a" is
                    // edited and "b" is ignored.
                    data.ActivityNewProduct.Modify(data.NewProductIds[0]);
                    bll.SaveForm(data.NewProductIds[0], data.ActivityNewProduct);                    
                }
                else
                {
                    // The whole request goes to BatchUpdate, which reads the id list and the
                    // DeleteMark/EnabledMark values itself.
                    bll.BatchUpdate(data);
                }
                result.msg = "修改成功";
            }
            catch (Exception e)
            {
                result.code = Code.SystemFail;
                result.msg = CommonMethod.GetException(e);
                WcfValidate.GetRequestJson(3, data, System.Diagnostics.MethodBase.GetCurrentMethod().Name, Json.ToJson(data), result.msg);
                return result;
            }
            return result;
        }

        /// <summary>
        /// 获取厂家新品推出(首页)列表
        /// </summary>
        public WcfResultExtendEntity<List<ResClientGetListActivityNewProductEntity>> GetListActivityNewProduct(ReqClientGetListActivityNewProductEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, System.Diagnostics.MethodBase.GetCurrentMethod().Name, Json.ToJson(data));
            }
            WcfResultExtendEntity<List<ResClientGetListActivityNewProductEntity>> result = WcfResultExtendEntity<List<ResClientGetListActivityNewProductEntity>>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != Code.Success)
            {
                return result;
            }
            // The search text is limited to 50 units as counted by ValidateUtil.GetStringLength; a
            // longer string is rejected before any query runs.
            if (ValidateUtil.GetStringLength(data.SearchString) > 50)
            {
                result.code = Code.BusinessFail;
                result.msg = "查询内容过长";
                return result;
            }

            var bll = new ActivityNewProductBLL();
            try
            {
                // The client pagination is passed through ComparePage before use. recordCount is
                // read from pagination.records after GetPageList, so the total comes from the same
                // pagination object passed to the query.
                Pagination pagination = CommonMethod.ComparePage(data.pagination);
                var dataList = bll.GetPageList(pagination, data, false);
                result.data = ClientConvert.ResToGetListActivityNewProduct(dataList);
                result.recordCount = pagination.records;
            }
            catch (Exception e)
            {
                result.code = Code.SystemFail;
                result.msg = CommonMethod.GetException(e);
                WcfValidate.GetRequestJson(3, data, System.Diagnostics.MethodBase.GetCurrentMethod().Name, Json.ToJson(data), result.msg);
                return result;
            }
            return result;
        }


        /// <summary>
        /// 添加活动报名
        /// </summary>
        public WcfResultEntity<string> AddActivityNewProductEntry(ReqClientActivityNewProductEntryEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, System.Diagnostics.MethodBase.GetCurrentMethod().Name, Json.ToJson(data));
            }
            WcfResultEntity<string> result = WcfResultEntity<string>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != Code.Success)
            {
                return result;
            }
            // The entry object is checked for null before its five required fields, for the same
            // reason as in AddActivityNewProduct.
            if (data.ActivityNewProductEntry == null)
            {
                result.code = Code.BusinessFail;
                result.msg = "对象不能为空";
                return result;
            }
            //必填
            if (ValidateUtil.CommonValid(data.ActivityNewProductEntry.NewProductId))
            {
                result.code = Code.BusinessFail;
                result.msg = "NewProductId不是有效值";
                return result;
            }
            if (ValidateUtil.CommonValid(data.ActivityNewProductEntry.ProductId))
            {
                result.code = Code.BusinessFail;
                result.msg = "ProductId不是有效值";
                return result;
            }
            if (ValidateUtil.CommonValid(data.ActivityNewProductEntry.FactoryId))
            {
                result.code = Code.BusinessFail;
                result.msg = "FactoryId不是有效值";
                return result;
            }
            if (ValidateUtil.CommonValid(data.ActivityNewProductEntry.ChannelId))
            {
                result.code = Code.BusinessFail;
                result.msg = "ChannelId不是有效值";
                return result;
            }
            if (ValidateUtil.CommonValid(data.ActivityNewProductEntry.Title))
            {
                result.code = Code.BusinessFail;
                result.msg = "Title不是有效值";
                return result;
            }
            var bll = new ActivityNewProductEntryBLL();
            try
            {
                // A single generated code value is written to both the entry and the
                // ActivityCodeEntity, which ties the two saved records together by CodeNo.
                string content = ObmeVex.Util.Str.CreateGuid(10);
                // Create runs before NewProductEntryId is read below for ValueId and LinkUrl.
                // Moving those assignments above this line would make them use the id as it stood
                // before Create.
                data.ActivityNewProductEntry.Create();
                data.ActivityNewProductEntry.CreateUserId = data.userId;
                data.ActivityNewProductEntry.CodeNo = content;
                var entity = new ObmeVex.Application.Entity.ActivityManage.ActivityCodeEntity();
                entity.Create();
                entity.CreateUserId = data.userId;
                entity.ValueId = data.ActivityNewProductEntry.NewProductEntryId;
                // The link is the fixed detail-page prefix followed by the entry's id, matching
                // ValueId.
                entity.LinkUrl = "http://mobile.example/NP/Detail/" + data.ActivityNewProductEntry.NewProductEntryId;                
                entity.CodeNo = content;
                // The entry and its code record are passed to SaveForm together with an empty key,
                // which marks this as a new record.
                bll.SaveForm("", data.ActivityNewProductEntry, entity);
                // result.data returns the NewProductId supplied by the caller, not the
                // NewProductEntryId of the entry just created.
                result.data = data.ActivityNewProductEntry.NewProductId;
                result.msg = "添加成功";
            }
            catch (Exception e)
            {
                result.code = Code.SystemFail;
                result.msg = CommonMethod.GetException(e);
                WcfValidate.GetRequestJson(3, data, System.Diagnostics.MethodBase.GetCurrentMethod().Name, Json.ToJson(data), result.msg);
                return result;
            }
            return result;
        }
        /// <summary>
        /// 编辑活动报名
        /// </summary>
        public WcfResultEntity<string> EditActivityNewProductEntry(ReqClientActivityNewProductEntryEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, System.Diagnostics.MethodBase.GetCurrentMethod().Name, Json.ToJson(data));
            }
            WcfResultEntity<string> result = WcfResultEntity<string>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != Code.Success)
            {
                return result;
            }
            if (data.NewProductEntryIds == null || data.NewProductEntryIds.Count == 0)
            {
                result.code = Code.BusinessFail;
                result.msg = "NewProductEntryIds不是有效值";
                return result;
            }
            // Unlike the product edit, only DeleteMark decides the mode here. Any nonzero value
            // skips the object checks and goes to BatchUpdate.
            if (data.DeleteMark == 0)
            {
                if (data.ActivityNewProductEntry == null)
                {
                    result.code = Code.BusinessFail;
                    result.msg = "对象不能为空";
                    return result;
                }
                if (ValidateUtil.CommonValid(data.ActivityNewProductEntry.NewProductId))
                {
                    result.code = Code.BusinessFail;
                    result.msg = "NewProductId不是有效值";
                    return result;
                }
                if (ValidateUtil.CommonValid(data.ActivityNewProductEntry.ProductId))
                {
                    result.code = Code.BusinessFail;
                    result.msg = "ProductId不是有效值";
                    return result;
                }
                if (ValidateUtil.CommonValid(data.ActivityNewProductEntry.FactoryId))
                {
                    result.code = Code.BusinessFail;
                    result.msg = "FactoryId不是有效值";
                    return result;
                }
                if (ValidateUtil.CommonValid(data.ActivityNewProductEntry.ChannelId))
                {
                    result.code = Code.BusinessFail;
                    result.msg = "ChannelId不是有效值";
                    return result;
                }
                if (ValidateUtil.CommonValid(data.ActivityNewProductEntry.Title))
                {
                    result.code = Code.BusinessFail;
                    result.msg = "Title不是有效值";
                    return result;
                }
            }
            var bll = new ActivityNewProductEntryBLL();
            try
            {
                if (data.DeleteMark == 0)
                {
                    data.ActivityNewProductEntry.Modify(data.NewProductEntryIds[0]);
                    // A null third argument means no ActivityCodeEntity is saved when an entry is
                    // edited; only creation produces one.
                    bll.SaveForm(data.NewProductEntryIds[0], data.ActivityNewProductEntry,  null);
                }
                else
                {
                    // As with products, the full request is handed to BatchUpdate so it can apply
                    // DeleteMark across NewProductEntryIds.
                    bll.BatchUpdate(data);
                }
                result.msg = "修改成功";
            }
            catch (Exception e)
            {
                result.code = Code.SystemFail;
                result.msg = CommonMethod.GetException(e);
                WcfValidate.GetRequestJson(3, data, System.Diagnostics.MethodBase.GetCurrentMethod().Name, Json.ToJson(data), result.msg);
                return result;
            }
            return result;
        }

        /// <summary>
        /// 获取活动报名列表
        /// </summary>
        public WcfResultExtendEntity<List<ResClientGetListActivityNewProductEntryEntity>> GetListActivityNewProductEntry(ReqClientGetListActivityNewProductEntryEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, System.Diagnostics.MethodBase.GetCurrentMethod().Name, Json.ToJson(data));
            }
            WcfResultExtendEntity<List<ResClientGetListActivityNewProductEntryEntity>> result = WcfResultExtendEntity<List<ResClientGetListActivityNewProductEntryEntity>>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != Code.Success)
            {
                return result;
            }
            if (ValidateUtil.GetStringLength(data.SearchString) > 50)
            {
                result.code = Code.BusinessFail;
                result.msg = "查询内容过长";
                return result;
            }

            var bll = new ActivityNewProductEntryBLL();
            try
            {
                // This list is fetched without pagination, so recordCount is simply the number of
                // converted rows rather than a separate total.
                var dataList = bll.GetList(data);
                result.data = ClientConvert.ResToGetListActivityNewProductEntry(dataList);
                result.recordCount = result.data.Count;
            }
            catch (Exception e)
            {
                result.code = Code.SystemFail;
                result.msg = CommonMethod.GetException(e);
                WcfValidate.GetRequestJson(3, data, System.Diagnostics.MethodBase.GetCurrentMethod().Name, Json.ToJson(data), result.msg);
                return result;
            }
            return result;
        }

        /// <summary>
        /// 获取厂家新品推出(首页)列表(缓存)
        /// </summary>
        public WcfResultExtendEntity<List<ResClientGetListActivityNewProductBEntity>> GetListActivityNewProductB(ReqClientGetListActivityNewProductEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, System.Diagnostics.MethodBase.GetCurrentMethod().Name, Json.ToJson(data));
            }
            WcfResultExtendEntity<List<ResClientGetListActivityNewProductBEntity>> result = WcfResultExtendEntity<List<ResClientGetListActivityNewProductBEntity>>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != Code.Success)
            {
                return result;
            }            
            // SearchString is cleared on every call, so the cached list never filters by search
            // text, whatever the client sends.
            data.SearchString = "";
            if (ValidateUtil.GetStringLength(data.CustomerEnCode) > 50)
            {
                result.code = Code.BusinessFail;
                result.msg = "企业客户编号过长";
                return result;
            }
            // A null pagination is rejected here before ComparePage, whereas
            // GetListActivityNewProduct passes data.pagination to ComparePage without this check.
            if (data.pagination == null)
            {
                result.code = Code.BusinessFail;
                result.msg = "分页对象不能为空";
                return result;
            }
            var bll = new ActivityNewProductBLL();
            try
            {
                //企业客户编号
                if (!string.IsNullOrWhiteSpace(data.CustomerEnCode))
                {
                    // The customer code is swapped for the matching CustomerId in the same field.
                    // If no customer matches, the original code string stays in CustomerEnCode and
                    // is passed to the cache query unchanged.
                    var customerEntity = new Application.Busines.CustomerManage.CustomerBLL().GetEntityByEnCode(data.CustomerEnCode);
                    if (customerEntity != null)
                    {
                        data.CustomerEnCode = customerEntity.CustomerId;
                    }
                }
                //分页
                Pagination pagination = CommonMethod.ComparePage(data.pagination);
                // rows is forced to 1 after normalisation, so each page holds one record
                // regardless of the page size the client asked for.
                pagination.rows = 1;
                //列表数据
                int recordCount = 0;
                var cache = new Application.Cache.ActivityNewProductCache();
                // The cache reports the total through the ref parameter, and that value becomes
                // result.recordCount instead of the length of the returned page.
                result.data = cache.GetListByCache(pagination, data, ref recordCount);
                result.recordCount = recordCount;
            }
            catch (Exception e)
            {
                result.code = Code.SystemFail;
                result.msg = CommonMethod.GetException(e);
                WcfValidate.GetRequestJson(3, data, System.Diagnostics.MethodBase.GetCurrentMethod().Name, Json.ToJson(data), result.msg);
                return result;
            }
            return result;
        }

    }
}
