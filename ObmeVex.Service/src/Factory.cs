/*
 * Serves factory accounts over WCF: login and user upkeep, counters, products and product specs,
 * stock and diamonds, customer quotes, purchase orders and reports. Most operations run the same
 * steps. When IsLog is "true" the request is logged, then a result envelope is built and
 * WcfValidate.ValidateKey fills its code, and any non-zero code is returned at once. The fields
 * the operation needs are checked next, and the work goes to a business-layer class inside a try
 * block whose catch sets Code.ExceptionManager, puts the exception text in msg and logs the
 * request. data.manageId is the factory that writes and lookups are tied to, and data.userId is
 * the acting account.
 */
using System; 
using System.Collections; 
using System.Collections.Generic; 
using System.Linq;
using System.Web; 
using System.ServiceModel;
using System.ServiceModel.Description;
using ObmeVex.Util; 
using ObmeVex.Application.Code;
using ObmeVex.Application.WCF.Entity; 
using ObmeVex.Application.WCF.Entity.FactoryUser; 
using ObmeVex.Application.Busines.FactoryManage; 
using ObmeVex.Application.Entity.FactoryManage; 
using ObmeVex.Application.Entity.ProductManage;
using EVRADOR.ConvertObject; 
using ObmeVex.Application.WCF.Entity.Factory; 
using EVRADOR.Aliyun; 
using ObmeVex.Util.Log; 
using ObmeVex.Application.WCF.Entity.FactoryBase; 
using ObmeVex.Application.Busines.ProductManage; 
using System.Web.Hosting; 
using System.IO; 
using System.Data;
using ObmeVex.Util.WebControl; 
using EVRADOR.Key; 
using ObmeVex.Application.Busines.CustomerManage; 

namespace ObmeVex.Service
{
    /// <summary>
    /// 描 述：Service 
    /// </summary> 
    [ServiceBehavior(IncludeExceptionDetailInFaults = true)]
    [WcfExceptionBehaviour(typeof(WcfExceptionHandler))]
    public class Factory : IFactory
    {
        /// <summary>
        /// Read from configuration once per service object. Only the exact, case-sensitive text
        /// "true" turns on request logging at the start of an operation, so "True" or an absent key
        /// leaves it off. The logging in the catch blocks does not depend on this value.
        /// </summary>
        private string IsLog = Config.GetValue("IsLog"); 
       /// <summary>
        /// 工厂账号登陆
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns> 
        public WcfResultEntity<ResFactoryUserEntity> UserLogin(FactoryUserEntity data)
        {
            // The password is blanked on the request only while it is serialized for the log, and
            // the finally block restores it. The logged JSON never holds it, and the validation
            // and login below still see the real value even if logging throws.
            if(IsLog=="true")
            {
                var logPassword = data.userPassword;
                data.userPassword = null;
                try
                {
                    // Frame 0 of a new stack trace is the running method, so the log entry is
                    // tagged with this operation's name. Every operation uses the same expression
                    // for its log calls.
                    WcfValidate.GetRequestJson(2,data,new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name,data.ToJson());
                }
                finally
                {
                    data.userPassword = logPassword;
                }
            }
            var result = WcfResultEntity<ResFactoryUserEntity>.GetEntity();
            // The key check runs before any field check. Create copies its outcome into the
            // envelope, and a non-zero code is returned as it is, so no field check or business
            // call runs for a request that fails it.
            result. Create (WcfValidate.ValidateKey(data)); 
            if (result.code !=0)
             {
                return result;  
            }
            //参数过滤
            if (ValidateUtil.CommonValid(data.userName))
            {
                // ValidateUtil.CommonValid returning true means the value is refused, and every
                // CommonValid check in this class reads it that way. A refused field returns
                // Code.ErrorData1 with a message naming that field.
                result.code = Code.ErrorData1;
                result.msg = "登陆名称不是有效值";
                return result;
            }
            // The password gets the same check as the name, so a refused password never reaches
            // the login lookup.
            if (ValidateUtil.CommonValid(data.userPassword))
            {
                result.code = Code.ErrorData1;
                result.msg = "登陆密码不是有效值";
                return result;
            } 
            //自定义对象
            UserContactBLL userBLL = UserContactBLL.GetEntity(); 
            
            try
            { 
                // The request is turned into a contact entity and UserLogin returns the stored
                // account for it. A null return takes the else branch and is reported as a wrong
                // account or password.
                var userEntity = data.ReqToUserContact();
                userEntity = userBLL.UserLogin(userEntity);
                if (userEntity != null)
                {  
                    // The account's own flags are tested before its factory's. EnabledMark 0 is
                    // tested before DeleteMark 1, so an account that is both disabled and closed
                    // gets the disabled message.
                    if (userEntity.EnabledMark == 0)
                    {
                        result.code = Code.ErrorData1; 
                        result.msg = "此帐号被禁用";
                        return result; 
                    } 
                    if (userEntity.DeleteMark == 1)
                    {
                        result.code = Code.ErrorData1; 
                        result.msg = "此帐号已关闭";
                        return result; 
                    }
                    // The owning factory is read by the account's FactoryId and its two flags are
                    // tested the same way. A valid account whose factory is disabled or closed
                    // still gets an error instead of account data.
                    var factoryEntity = CommonMethod.GetFactory(userEntity.FactoryId); 
                    if (factoryEntity.EnabledMark == 0)
                    {
                        result.code = Code.ErrorData1; 
                        result.msg = "此帐号所属企业被禁用";
                        return result; 
                    } 
                    if (factoryEntity.DeleteMark == 1)
                    {
                        result.code = Code.ErrorData1; 
                        result.msg = "此帐号所属企业已关闭";
                        return result; 
                    }

                    // On success the code keeps the 0 left by the key check, and data is the
                    // stored account mapped to the response shape.
                    result.msg = "登录成功";
                    var resUserEntity = userEntity.ResToUserContact();
                    result.data = resUserEntity;  
                }
                else
                {
                    // An unmatched name and password get one shared message, whichever of the two
                    // was wrong.
                    result.code = Code.ErrorData1; 
                    result.msg = "账号或密码错误";
                } 
            }
            catch (Exception ex)
            {
                // Any exception from the lookups becomes Code.ExceptionManager with the exception
                // text as msg. The request is logged with that text whether or not IsLog is on,
                // and every catch in this class does the same.
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex); 
                // As in the opening log, the password is hidden only while the request is
                // serialized for the error log and is put back afterwards.
                var logPassword = data.userPassword;
                data.userPassword = null;
                try
                {
                    WcfValidate.GetRequestJson(2,data,new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name,data.ToJson(),result.msg);
                }
                finally
                {
                    data.userPassword = logPassword;
                }
            }  
            return result; 
        } 

        /// <summary>
        /// 工厂账户操作（update 编辑用户、add 新增用户、delete 删除用户）
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns> 
        public WcfResultEntity<string> UserEdit(ReqFactoryUserEntity data)
        {
            if(IsLog=="true")
                WcfValidate.GetRequestJson(2,data,new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name,data.ToJson());
            // The envelope is built after the log, so the log call sees the raw request before any
            // validation.
            var result = WcfResultEntity<string>.GetEntity();
            result. Create (WcfValidate.ValidateKey(data)); 
            if (result.code !=0)
             {
                return result;  
            }
            //参数过滤 
            //自定义对象
            UserContactBLL userBLL = UserContactBLL.GetEntity(); 
            // Deletes skip the entity checks because they need only userContactId. Any other
            // deleteMark value needs a user object whose contact name passes CommonValid.
            if (data.deleteMark != 1)
            {
                if (data.factoryUserEntity == null)
                {
                    result.code = Code.ErrorData1;
                    result.msg = "用户对象不能为空";
                    return result;
                }
                if (ValidateUtil.CommonValid(data.factoryUserEntity.contact))
                {
                    result.code = Code.ErrorData1;
                    result.msg = "用户名称不是有效值";
                    return result;
                }
            }
            try
            { 
                // A delete removes the contact by userContactId and returns at once. No message is
                // set, and no duplicate check or save runs.
                if (data.deleteMark==1) {
                    //移除
                         userBLL.RemoveForm(data.userContactId);  
                         return result;
                }
                // The key used for saving depends on the client. The mini program and WeChat
                // clients use userContactId, or an empty string when none is sent. Every other
                // device uses the caller's userId, which is also copied into userContactId.
                var id = data.userId;
                if (data.device == (int)DeviceType.Miniprogram || data.device == (int)DeviceType.WeChat)
                {
                    if (!String.IsNullOrWhiteSpace(data.userContactId))
                    {
                        id = data.userContactId;
                    }
                    else
                    {
                        id = "";
                    }
                }
                else
                {
                    data.userContactId = data.userId;
                }

                // The entity built from the request takes the chosen key and the caller's manageId
                // as FactoryId. The duplicate check and the save below both receive it in that
                // form.
                var userEntity = data.factoryUserEntity.ReqToUserContact();
                userEntity.UserContactId = id;
                userEntity.FactoryId = data.manageId;
                // UserCheck returning true stops the save with a name-taken message. The UserCheck
                // operation below calls the same method and also reads true as already taken.
                if (userBLL.UserCheck(userEntity))
                {
                    result.code = Code.ErrorData1;
                    result.msg = "此名称已存在";
                    return result;
                }

                // Add and edit go through this one SaveForm call, and the key chosen above is what
                // is passed in. The success message is set only after it returns.
                userBLL.SaveForm(id, userEntity);
                result.msg = "修改成功"; 
            } 
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex); 
                // Unlike UserLogin, the error log writes the whole request without blanking any
                // field.
                WcfValidate.GetRequestJson(2,data,new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name,data.ToJson(),result.msg);
            }  
            return result; 
        }

        /// <summary>
        /// 查询快速登录账号列表
        /// </summary>
        /// <param name="data"></param>
        public WcfResultEntity<List<ResFactoryGetListUserFastLoginEntity>> GetListUserFastLogin(WcfBaseEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = WcfResultEntity<List<ResFactoryGetListUserFastLoginEntity>>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }

            //自定义对象
            UserFastLoginBLL userFastLoginBLL = new UserFastLoginBLL();

            try
            {

                // The whole request is passed as the filter. ToList turns the returned sequence
                // into the List type the envelope declares.
                result.data = userFastLoginBLL.GetList(data).ToList();

            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }

        /// <summary>
        /// 查询工厂其它信息
        /// </summary>
        /// <param name="data"></param>
        public WcfResultEntity<ResFactoryBaseEntity> GetBaseData(WcfBaseEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = WcfResultEntity<ResFactoryBaseEntity>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }
             
            try
            {
                // Only manageId is taken from the request, and the conversion class builds the
                // factory's extra data from it.
                result.data = EVRADOR.ConvertObject.FactoryConvert.ResToFactoryBase(data.manageId); 
            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex); 
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }

        /// <summary>
        /// 产品操作（update 编辑产品、add 新增产品、delete 删除产品）
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultEntity<string> AddProduct(ReqFactoryProductEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = WcfResultEntity<string>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }
            //参数过滤
            if (data.product == null)
            {
                result.code = Code.ErrorData1;
                result.msg = "工厂不是有效值";
                return result;
            }
            // Whatever factoryId the client sent is replaced with manageId, so the check below
            // actually tests manageId.
            data.product.factoryId = data.manageId;
            if (ValidateUtil.CommonValid(data.product.factoryId))
            {
                result.code = Code.ErrorData1;
                result.msg = "工厂Id不是有效值";
                return result;
            }
            // channelId, categoryId and goldTypeItemId must each pass CommonValid. They are
            // checked in that order, so the first one refused names the error.
            if (ValidateUtil.CommonValid(data.product.channelId))
            {
                result.code = Code.ErrorData1;
                result.msg = "频道Id不是有效值";
                return result;
            }
            if (ValidateUtil.CommonValid(data.product.categoryId))
            {
                result.code = Code.ErrorData1;
                result.msg = "材质Id不是有效值";
                return result;
            }
            if (ValidateUtil.CommonValid(data.product.goldTypeItemId))
            {
                result.code = Code.ErrorData1;
                result.msg = "材质子类Id不是有效值";
                return result;
            }
            // The title must be non-blank, and ValidateUtil.GetStringLength must give at most 100
            // for it. A length of 101 is refused.
            if (String.IsNullOrWhiteSpace(data.product.title) || ValidateUtil.GetStringLength(data.product.title) > 100)
            {
                result.code = Code.ErrorData1;
                result.msg = "标题不是有效值";
                return result;
            }
            // At least one image is required on every channel. The gold branch makes one product
            // per image, and the other branches take the first image as the cover.
            if (data.product.imageAlbums == null || data.product.imageAlbums.Count < 1)
            {
                result.code = Code.ErrorData1;
                result.msg = "请至少上传一张图片";
                return result;
            }

            //自定义对象
            ProductMainBLL productBLL = new ProductMainBLL();

            try
            {
                var aTypeBLL = new GoldTypeItemBLL();
                aTypeBLL.GetList("");
                var aCategory = new CategoryBLL();
                aCategory.GetList("");

                // Everything to save is collected first in these collections and written by one
                // SaveForm call after all conversions. A tag error found midway therefore returns
                // before anything is stored.
                Dictionary<OperationType, List<ImageAlbumsEntity>> imageAlbumDic = new Dictionary<OperationType, List<ImageAlbumsEntity>>();
                List<ProductMainEntity> lstMain = new List<ProductMainEntity>();
                List<ImageAlbumsEntity> lstImageAlbup = new List<ImageAlbumsEntity>();
                // This holds one tag dictionary per product, keyed by operation type. The gold
                // branch may add several and the other branches add one.
                List<Dictionary<OperationType, List<TagAlbumsEntity>>> dicTagAlbums = new List<Dictionary<OperationType, List<TagAlbumsEntity>>>();

                //黄金单独处理
                if (data.product.channelId == EnumChannel.GoldId)
                {
                    // Gold products are split, so each uploaded image becomes its own product with
                    // its own goods number, album row and tag set. Three images give three
                    // products, three album rows and up to three tag dictionaries.
                    if (data.product.imageAlbums != null && data.product.imageAlbums.Count > 0)
                    {
                        foreach (var item in data.product.imageAlbums)
                        {

                            //先生成实体
                            data.product.productId = "";
                            // The shared request object is reused for each image. productId is
                            // cleared and imgUrl is set to this image before conversion. productId
                            // then takes the new entity's id, so the tag conversion called on
                            // data.product refers to this product.
                            data.product.imgUrl = item;
                            // Each gold product gets a goods number from
                            // CommonMethod.CreateGoodsNo, so the client's goodsNo is not used on
                            // this path.
                            var productEntity = data.product.ReqToProductMain(CommonMethod.CreateGoodsNo());
                            productEntity.CreateUserId = data.userId;
                            data.product.productId = productEntity.ProductId;
                            //相册
                            ImageAlbumsEntity imagAlbumEntity = new ImageAlbumsEntity();
                            imagAlbumEntity.Create();
                            imagAlbumEntity.ProductId = productEntity.ProductId;
                            imagAlbumEntity.OriginalPath = item;
                            // A null sortCode becomes 1. Any sortCode that is sent is used for
                            // every image's album row.
                            imagAlbumEntity.SortCode = (data.product.sortCode == null) ? 1 : data.product.sortCode;
                            lstImageAlbup.Add(imagAlbumEntity);

                            //标签转换
                            TagItemBLL tItemBLL = new TagItemBLL();
                            var tItemList = tItemBLL.GetList("");
                            string codemsg = "";
                            // ReqToTagAlbums matches the requested tags against all tag items and
                            // reports a problem through codemsg. A non-empty codemsg ends the
                            // request with that text as the error, before anything is saved.
                            var dicTagAlbum = data.product.ReqToTagAlbums(tItemList, ref codemsg);
                            if (dicTagAlbum != null) dicTagAlbums.Add(dicTagAlbum);
                            if (!String.IsNullOrWhiteSpace(codemsg))
                            {
                                result.code = Code.ErrorData1;
                                result.msg = codemsg;
                                return result;
                            }

                            // The product is queued only after its tags converted without a
                            // message.
                            lstMain.Add(productEntity);
                        }
                    }

                }
                //转换实体
                else if (data.product.channelId == EnumChannel.InlayId || data.product.channelId == EnumChannel.Inlay2Id || data.product.channelId == EnumChannel.BookId || data.product.channelId == EnumChannel.RingId)
                {
                    // The inlay, second inlay, book and ring channels make a single product. Its
                    // cover is the first image and its goods number is the client's goodsNo.
                    data.product.imgUrl = data.product.imageAlbums[0];
                    var productEntity = data.product.ReqToProductMain(data.product.goodsNo);
                    productEntity.CreateUserId = data.userId;
                    data.product.productId = productEntity.ProductId;
                    // All uploaded images become album rows of this one product.
                    lstImageAlbup = data.product.ReqToImageAlbums();
                    if (data.product.channelId == EnumChannel.BookId)
                    {
                        // Book products get a watermark attempt. WatermarkMark becomes 1 only when
                        // GetWatermarkImg returns true, otherwise it keeps the value the
                        // conversion gave it.
                        if (ImageTools.GetWatermarkImg(productEntity.ProductId,data.manageId, productEntity.GoodsNo, productEntity.Size, productEntity.GoldWeight, productEntity.GoldWeightB))//确定有水印的前提下才设置水印标识
                        {
                            productEntity.WatermarkMark = 1;
                        }
                    }

                    //标签转换
                    TagItemBLL tItemBLL = new TagItemBLL();
                    var tItemList = tItemBLL.GetList("");
                    string codemsg = "";
                    // Unlike the gold branch, the returned dictionary is added even when it is
                    // null.
                    dicTagAlbums.Add(data.product.ReqToTagAlbums(tItemList, ref codemsg));
                    if (!String.IsNullOrWhiteSpace(codemsg))
                    {
                        result.code = Code.ErrorData1;
                        result.msg = codemsg;
                        return result;
                    }
                    lstMain.Add(productEntity);
                    // Order parameter entries for inlay and book products get the new product id
                    // here, before SaveForm, and are written only after the product save.
                    if ((data.product.channelId == EnumChannel.InlayId || data.product.channelId == EnumChannel.BookId) && data.OrderParametersEntry != null)
                    {
                        foreach (var item in data.OrderParametersEntry)
                        {
                            item.ProductId = productEntity.ProductId;
                        }
                    }
                }
                else if (data.product.channelId == EnumChannel.StoneId)
                {
                    // The stone channel is refused for style products.
                    result.code = Code.ErrorData1;
                    result.msg = "款式商品不包含裸石数据";
                    return result;
                }
                //生成完成 保存
                imageAlbumDic.Add(OperationType.Add, lstImageAlbup);
                productBLL.SaveForm("", data, lstMain, imageAlbumDic, dicTagAlbums);
                //镶嵌、婚戒增加：订单参数添加处理
                if (data.product.channelId == EnumChannel.InlayId || data.product.channelId == EnumChannel.BookId)
                {
                    if (data.OrderParametersEntry != null)
                    {
                        // This runs only after SaveForm has returned, so parameters are written
                        // only for a product whose save did not throw.
                        new OrderParametersEntryBLL().Save(data.OrderParametersEntry);
                    } 
                } 

                // msg is set only after every save has returned. An exception above leaves the
                // error message instead.
                result.msg = "添加成功"; 
            } 
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex); 
                WcfValidate.GetRequestJson(2,data,new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }  
            return result; 
        }


        /// <summary>
        /// 产品操作（update 编辑产品、add 新增产品、delete 删除产品）
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultEntity<string> EditProduct(ReqFactoryProductEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = WcfResultEntity<string>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }
            //参数过滤
            if (data.product == null)
            {
                result.code = Code.ErrorData1;
                result.msg = "工厂不是有效值";
                return result;
            }
            // Editing needs the existing product id at the request root. Unlike AddProduct,
            // factoryId is neither replaced nor checked here, and images are checked only on the
            // inlay-type edit path.
            if (ValidateUtil.CommonValid(data.productId))
            {
                result.code = Code.ErrorData1;
                result.msg = "产品Id不是有效值";
                return result;
            }
            // Channel, category and gold type ids are checked in the same order as in AddProduct,
            // and the first one refused names the error.
            if (ValidateUtil.CommonValid(data.product.channelId))
            {
                result.code = Code.ErrorData1;
                result.msg = "频道Id不是有效值";
                return result;
            }
            if (ValidateUtil.CommonValid(data.product.categoryId))
            {
                result.code = Code.ErrorData1;
                result.msg = "材质Id不是有效值";
                return result;
            }
            if (ValidateUtil.CommonValid(data.product.goldTypeItemId))
            {
                result.code = Code.ErrorData1;
                result.msg = "材质子类Id不是有效值";
                return result;
            }
            // The title rule matches AddProduct: non-blank, and a GetStringLength of at most 100.
            if (String.IsNullOrWhiteSpace(data.product.title) || ValidateUtil.GetStringLength(data.product.title) > 100)
            {
                result.code = Code.ErrorData1;
                result.msg = "标题不是有效值";
                return result;
            } 
            //自定义对象
            ProductMainBLL productBLL = new ProductMainBLL();
            // The lists are declared outside the try so that each branch can fill them for its own
            // SaveForm call.
            List<ProductMainEntity> lstMain = new List<ProductMainEntity>();
            List<Dictionary<OperationType, List<TagAlbumsEntity>>> dicTagAlbums = new List<Dictionary<OperationType, List<TagAlbumsEntity>>>();
            try
            { 
                //黄金单独处理
                if (data.product.channelId == EnumChannel.GoldId)
                {
                    //删除黄金
                    if (data.deleteMark == 1)
                    {
                        // A gold delete does not load the product. A bare entity with only the id,
                        // DeleteMark 1 and the modifying user is saved, with null album and tag
                        // changes.
                        var oProductMainEntity = new ProductMainEntity();
                        oProductMainEntity.ProductId = data.productId;
                        oProductMainEntity.DeleteMark = 1;
                        oProductMainEntity.ModifyUserId = data.userId;
                        lstMain.Add(oProductMainEntity);
                        productBLL.SaveForm(data.productId, data, lstMain, null, null);
                    }
                    //编辑黄金
                    else
                    {
                        // Gold products can be edited only from the WeChat device. Any other
                        // device gets an error, and nothing is saved.
                        if (data.device == (int)DeviceType.WeChat) //小程序的编辑黄金
                        {
                            data.product.productId = data.productId; 
                            // productId is copied from the request root so that the converted
                            // entity carries the existing product's id.
                            var productEntity = data.product.ReqToProductMain(data.product.goodsNo); 
                            //标签转换
                            var tagAlbums = new TagAlbumsBLL().GetList(data.productId);
                            var tagList = new TagItemBLL().GetList("");
                            string msg = "";
                            // CompareTagAlbums weighs the product's stored tags and the full tag
                            // list against the requested tags and returns the changes keyed by
                            // operation type. A message from it stops the edit before saving.
                            dicTagAlbums.Add(data.product.CompareTagAlbums(tagAlbums, tagList, ref msg));
                            if (!String.IsNullOrWhiteSpace(msg))
                            {
                                result.code = Code.ErrorData1;
                                result.msg = msg;
                                return result;
                            }
                            productEntity.ModifyUserId = data.userId;
                            lstMain.Add(productEntity);
                            productBLL.SaveForm(data.productId, data, lstMain, null, dicTagAlbums);
                        }
                        else
                        { 
                            result.code = Code.ErrorData1;
                            result.msg = "素金商品Device不能进行修改操作";
                            return result;
                        }
                    } 
                }
                //转换实体
                else if (data.product.channelId == EnumChannel.InlayId || data.product.channelId == EnumChannel.Inlay2Id || data.product.channelId == EnumChannel.BookId || data.product.channelId == EnumChannel.RingId)
                {
                    //删除实况款式  
                    if (data.deleteMark == 1)
                    {
                        var oProductMainEntity = new ProductMainEntity();
                        oProductMainEntity.ProductId = data.productId;
                        oProductMainEntity.DeleteMark = 1;
                        oProductMainEntity.ModifyUserId = data.userId;
                        lstMain.Add(oProductMainEntity);
                        productBLL.SaveForm(data.productId, data, lstMain, null, null);
                        // For inlay and book deletes, the other product in the same spec group is
                        // looked up. If it exists, it is loaded, its MainMark is set to 1, and it
                        // is saved in a second call.
                        if (data.product.channelId == EnumChannel.InlayId || data.product.channelId == EnumChannel.BookId)
                        {
                            //同时级联删除所有兄弟款式
                            var gBLL = new GoodsSpecBLL();
                            var gSpecEntity = gBLL.GetOtherProductByProductId(data.productId);
                            if (gSpecEntity != null)
                            {
                                var oProductMainEntity2 = productBLL.GetEntity(gSpecEntity.ProductId);
                                if (oProductMainEntity2 != null)
                                {
                                    oProductMainEntity2.MainMark = 1;
                                    // A fresh list keeps the deleted stub from being saved again
                                    // along with the sibling.
                                    lstMain = new List<ProductMainEntity>();
                                    lstMain.Add(oProductMainEntity2);
                                    productBLL.SaveForm(oProductMainEntity2.ProductId, data, lstMain, null, null);
                                }
                            }
                        }
                    }
                    //编辑实况款式
                    else
                    { 
                        //图片检查
                        if (data.product.imageAlbums == null || data.product.imageAlbums.Count == 0)
                        {
                            result.code = Code.ErrorData1;
                            result.msg = "图片数组不是有效值";
                            return result;
                        }
                        data.product.productId = data.productId;
                        // The first image becomes the cover, as in AddProduct.
                        data.product.imgUrl = data.product.imageAlbums[0];
                        if (data.product.channelId == EnumChannel.BookId)
                        { 
                            // The watermark flag is set on the request before conversion, so the
                            // converted entity carries it. When GetWatermarkImg returns false, the
                            // flag keeps whatever the client sent.
                            if (ImageTools.GetWatermarkImg(data.productId,data.manageId, data.product.goodsNo, data.product.size, data.product.goldWeight, data.product.goldWeightB)) 
                            { 
                                data.product.watermarkMark = 1;
                            }
                        } 
                        var productEntity = data.product.ReqToProductMain(data.product.goodsNo);
                        productEntity.ModifyUserId = data.userId;
                        lstMain.Add(productEntity);
                        // The stored albums are read, and CompareImageAlbums builds the album
                        // changes from the requested images. The result is keyed by OperationType,
                        // the same shape AddProduct passes to SaveForm.
                        var albums = new ImageAlbumsBLL().GetList(data.productId).ToList();
                        var imageAlbumDic = data.product.CompareImageAlbums(albums);
                         
                        //标签特殊处理
                        var tagAlbums = new TagAlbumsBLL().GetList(data.productId);
                        var tagList = new TagItemBLL().GetList("");
                        string msg = "";
                        dicTagAlbums.Add(data.product.CompareTagAlbums(tagAlbums, tagList, ref msg));
                        if (!String.IsNullOrWhiteSpace(msg))
                        {
                            result.code = Code.ErrorData1;
                            result.msg = msg;
                            return result;
                        }
                        
                        // Product fields, album changes and tag changes are saved in one call, and
                        // only after the tag conversion returned no message.
                        productBLL.SaveForm(data.productId, data, lstMain, imageAlbumDic, dicTagAlbums);
                        //镶嵌、婚戒编辑：订单参数添加处理
                        if (data.product.channelId == EnumChannel.InlayId || data.product.channelId == EnumChannel.BookId)
                        {
                            if (data.OrderParametersEntry != null)
                            {
                                // Each parameter entry is tied to the edited product's id before
                                // the entries are saved.
                                foreach (var item in data.OrderParametersEntry)
                                {
                                    item.ProductId = data.productId;
                                }
                                new OrderParametersEntryBLL().Save(data.OrderParametersEntry);
                            }
                        }
                    }
                }
                // Every path that did not return early reaches this success message.
                result.msg = "修改成功"; 
            } 
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex); 
                WcfValidate.GetRequestJson(2,data,new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }  
            return result; 
        }

        /// <summary>
        /// 查询工厂产品列表
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultExtendEntity<List<ResFactoryGetProductListEntity>> GetProductList(ReqFactoryGetProductListEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = WcfResultExtendEntity<List<ResFactoryGetProductListEntity>>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }

            //参数过滤
            if (ValidateUtil.CommonValid(data.channelId))
            {
                result.code = Code.ErrorData1;
                result.msg = "频道Id不是有效值";
                return result;
            }
            // Search text longer than 50 by GetStringLength is refused before the query.
            if (ValidateUtil.GetStringLength(data.searchString) > 50)
            {
                result.code = Code.ErrorData1;
                result.msg = "查询内容过长";
                return result;
            }

            //自定义对象
            ProductMainBLL productBLL = new ProductMainBLL();
            try
            {
                //查询工厂系数
                var sys = CommonMethod.GetFactorySysById(data.userId);
                // ComparePage turns the client's paging block into the Pagination the query uses.
                // This call is not guarded by a null check, unlike the one in GetListStock.
                Pagination paginationobj = data.pagination.ComparePage();
                // Factory settings read by the caller's userId are passed to the page query
                // together with the whole request.
                var lst = productBLL.GetPageList(paginationobj, data,sys);
                // data.device is passed on to the mapping of the product list.
                result.data = EVRADOR.ConvertObject.FactoryConvert.ResToGetProductList(lst, data.device);
                // records is read only after the page query that received paginationobj, so it is
                // the total match count rather than the size of this page.
                result.recordCount = paginationobj.records;
            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex); 
                WcfValidate.GetRequestJson(2,data,new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }  
            return result;
        }

        /// <summary>
        /// 查询工厂产品
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultEntity<ResFactoryGetProductEntity> GetProduct(ReqFactoryGetProductEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = WcfResultEntity<ResFactoryGetProductEntity>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }

            //参数过滤
            if (ValidateUtil.CommonValid(data.productId))
            {
                result.code = Code.ErrorData1;
                result.msg = "产品Id不是有效值";
                return result;
            }

            //自定义对象
            ProductMainBLL productBLL = new ProductMainBLL();
            try
            {
                // GetEntity's result goes straight to the mapper along with the device, with no
                // null check here.
                result.data = EVRADOR.ConvertObject.FactoryConvert.ResToGetProduct(productBLL.GetEntity(data.productId), data.device);
            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex); 
                WcfValidate.GetRequestJson(2,data,new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }  
            return result;
        }

        /// <summary>
        /// 工厂批量操作商品（delete 品删除产品、price 批量修改价格(未完成)）
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultEntity<string> BatchProduct(ReqFactoryBatchProductEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = WcfResultEntity<string>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }

            //参数过滤
            if (data.productIds == null || data.productIds.Length == 0)
            {
                result.code = Code.ErrorData1;
                result.msg = "产品Id不能为空";
                return result;
            } 

            //自定义对象
            ProductMainBLL productBLL = new ProductMainBLL();
            try
            { 
                // The request is turned into a list of changes and applied in one BatchProduct
                // call. Success leaves msg unset.
                var lst = data.ReqToBatchProduct();
                productBLL.BatchProduct(lst);
            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex); 
                WcfValidate.GetRequestJson(2,data,new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }  
            return result;
        }


        /// <summary>
        /// 按现货条码号查询款式
        /// </summary>
        /// <param name="data"></param>
        public WcfResultEntity<ResFactoryStockGoodsNoEntity> CheckStockGoodsNo(ReqFactoryStockGoodsNoEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = WcfResultEntity<ResFactoryStockGoodsNoEntity>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }

            //参数过滤
            if (ValidateUtil.CommonValid(data.barcode))
            {
                result.code = Code.ErrorData1;
                result.msg = "现货条码不是有效值";
                return result;
            }

            //自定义对象
            var stockBLL = new StockBLL();
            var productBLL = new ProductMainBLL();
            try
            {
                // The barcode is looked up only within the caller's factory, so a barcode
                // belonging to another factory gives the not-found error.
                var entity = stockBLL.GetEntityByBarcode(data.barcode, data.manageId);
                if (entity == null)
                {
                    result.code = Code.ErrorData1;
                    result.msg = "当前工厂没有找到条码号【"+data.barcode+"】，不能上此款数据";
                    return result;
                }
                // The product is then looked up by that stock item's goods number within the same
                // factory.
                var productEntity = productBLL.GetEntityByGoodsNo(entity.GoodsNo, data.manageId);
                if (productEntity == null)
                {
                    // When the stock item exists but no product has its goods number, the distinct
                    // code ErrorDataNotFindProduct is returned. data carries that goods number so
                    // the client can open the add page with it.
                    result.code = Code.ErrorDataNotFindProduct; //跳入新增页
                    result.msg = "镶嵌现货款式【" + entity.GoodsNo + "】不存在，跳入新增页";
                    var res = ResFactoryStockGoodsNoEntity.GetEntity();
                    res.goodsNo = entity.GoodsNo;
                    result.data = res; 
                    return result;
                }
                // When both the stock item and the product exist, the product is mapped for the
                // caller's device.
                result.data = productEntity.ResToStockGoods(data.device);
            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }

        /// <summary>
        /// 验证账号是否可用
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultEntity<bool> UserCheck(FactoryUserEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = WcfResultEntity<bool>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }

            //参数过滤
            if (ValidateUtil.CommonValid(data.userName))
            {
                result.code = Code.ErrorData1;
                result.msg = "账号名称不是有效值";
                return result;
            } 
            // Names containing either reserved word are refused. Contains is case-sensitive, so
            // only the exact lower-case forms are caught.
            if (data.userName.Contains("admin") || data.userName.Contains("system"))
            {
                result.code = Code.ErrorData1;
                result.msg = "账号名称包含敏感词"; 
                return result;
            }
             
            //自定义对象
            var userBLL = new UserContactBLL();
            try
            {
                var userEntity = data.ReqToUserContact();
                // result.data true means the name is already taken, so false is the answer for an
                // available name.
                var isValid = userBLL.UserCheck(userEntity);
                result.data = isValid;
                if (isValid)
                    result.msg = "此账号名称已存在";
                else
                    result.msg = "此账号名称可用";
            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }

        /// <summary>
        /// 查询工厂账户列表
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultExtendEntity<List<ResFactoryGetUserListEntity>> GetUserList(ReqFactoryGetUserListEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = WcfResultExtendEntity<List<ResFactoryGetUserListEntity>>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }
             
            // Search text over 50 by GetStringLength is refused, as in the other list queries.
            if (ValidateUtil.GetStringLength(data.searchString) > 50)
            {
                result.code = Code.ErrorData1;
                result.msg = "查询内容过长";
                return result;
            }

            var paginationobj = data.pagination.ComparePage();
            var factoryContactEntity = new UserContactEntity();
            // The one search string fills both UserName and Contact of the filter entity, and
            // FactoryId is the caller's factory.
            factoryContactEntity.UserName = data.searchString;
            factoryContactEntity.Contact = data.searchString;
            factoryContactEntity.FactoryId = data.manageId;
            //自定义对象
            UserContactBLL userBll = UserContactBLL.GetEntity();
            try
            {
                var lst = userBll.GetPageList(paginationobj, factoryContactEntity);
                result.data = EVRADOR.ConvertObject.FactoryConvert.ResToGetUserList(lst);
                // records is read after the page query has run, giving the total number of
                // matches.
                result.recordCount = paginationobj.records;
            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }

        /// <summary>
        /// 查询工厂账户
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultEntity<ResFactoryGetUserEntity> GetUser(FactoryUserEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = WcfResultEntity<ResFactoryGetUserEntity>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }
            //自定义对象
            UserContactBLL userBLL = UserContactBLL.GetEntity();

            try
            {
                // The account is read by userContactId, and the mapper receives whatever GetEntity
                // returns.
                result.data = EVRADOR.ConvertObject.FactoryConvert.ResToGetUser(userBLL.GetEntity(data.userContactId));
            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }

        /// <summary>
        /// 柜台操作（update 编辑柜台、add 新增柜台、delete 删除柜台）
        /// </summary>
        /// <param name="data"></param>
        public WcfResultEntity<string> AddCounter(ReqFactoryCounterEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = WcfResultEntity<string>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }

            //参数过滤
            if (data.counter == null)
            {
                result.code = Code.ErrorData1;
                result.msg = "柜台对象不能为空";
                return result;
            }
            if (ValidateUtil.CommonValid(data.counter.counterName))
            {
                result.code = Code.ErrorData1;
                result.msg = "柜台名称不是有效值";
                return result;
            } 
            //自定义对象
            CounterBLL CounterBLL = new CounterBLL(); 
            try
            {
                // ReqToCounter builds the entity from the request. AddCounter passes an empty key
                // to SaveForm where EditCounter passes counterId.
                CounterBLL.SaveForm("", data.ReqToCounter());
                result.msg = "添加成功";
            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex); 
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }

        /// <summary>
        /// 编辑柜台
        /// </summary>
        /// <param name="data"></param>
        public WcfResultEntity<string> EditCounter(ReqFactoryCounterEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = WcfResultEntity<string>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }
            //自定义对象
            CounterBLL CounterBLL = new CounterBLL(); 
            //参数过滤
            if (ValidateUtil.CommonValid(data.counterId))
            {
                result.code = Code.ErrorData1;
                result.msg = "柜台号不是有效值";
                return result;
            }
            // counterId is required for both delete and edit. The counter object and its name are
            // required only when not deleting.
            if (data.deleteMark != 1)
            {
                if (data.counter == null)
                {
                    result.code = Code.ErrorData1;
                    result.msg = "柜台对象不能为空";
                    return result;
                }
                if (ValidateUtil.CommonValid(data.counter.counterName))
                {
                    result.code = Code.ErrorData1;
                    result.msg = "柜台名称不是有效值";
                    return result;
                }
            }
            try
            {
                // Neither branch sets msg, so success returns the envelope as the key check left
                // it.
                if (data.deleteMark == 1)
                {
                    //移除
                    CounterBLL.RemoveForm(data.counterId);
                }
                else
                {
                    //保存
                    CounterBLL.SaveForm(data.counterId, data.ReqToCounter());
                }
            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex); 
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }

        /// <summary>
        /// 查询频道类型列表
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultEntity<IEnumerable<ChannelEntity>> GetChannelList(WcfBaseEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = WcfResultEntity<IEnumerable<ChannelEntity>>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }
            try
            {
                //自定义对象
                ChannelBLL aBLL = new ChannelBLL();
                // No request field is passed to the lookup, so the channel list does not depend on
                // the caller.
                result.data = aBLL.GetList("");

            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex); 
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }

        /// <summary>
        /// 查询材质类型列表
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultEntity<IEnumerable<CategoryEntity>> GetCategoryList(WcfBaseEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = WcfResultEntity<IEnumerable<CategoryEntity>>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }

            try
            { 
                //自定义对象
                CategoryBLL aBLL = new CategoryBLL();
                // As with channels, the category list is read with an empty argument and no
                // factory id.
                result.data = aBLL.GetList("");

            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex); 
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }

        /// <summary>
        /// 查询材质子类型列表
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultEntity<List<GoldType>> GetGoldTypeList(WcfBaseEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = WcfResultEntity<List<GoldType>>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }

            
            try
            { 
                // The gold type list is built without any request field.
                result.data = EVRADOR.ConvertObject.FactoryConvert.ResToGoldTypeAll();

            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex); 
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }

        /// <summary>
        /// 查询水印位置列表
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultEntity<List<Classification>> GetClassificationList(WcfBaseEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = WcfResultEntity<List<Classification>>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }
          
            try
            { 
                // The watermark position list is built without any request field.
                result.data = EVRADOR.ConvertObject.FactoryConvert.ResToClassificationAll();

            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex); 
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }


        /// <summary>
        /// 查询标签分类列表
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultEntity<List<Tag>> GetTagList(WcfBaseEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = WcfResultEntity<List<Tag>>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }
          
            try
            { 
               // Tags are built for the caller's factory.
               result.data = EVRADOR.ConvertObject.FactoryConvert.ResToTagAll(data.manageId);

            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex); 
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }

        /// <summary>
        /// 更新工厂其它信息
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultEntity<string> EditBaseData(ReqFactoryBaseEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = WcfResultEntity<string>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data)); 
            if (result.code != 0)
            {
                return result;
            }
            try
            {
                // Each of the five collections is saved only when present and non-empty, through
                // its own business class with manageId attached. The order is channel, category,
                // gold type, tag item, main stone. If one save throws, the ones before it have
                // already been called.
                if (data.channel != null && data.channel.Count > 0)
                {
                    new ProductChannelBLL().Save(data.channel.ReqToChannel(data.manageId));
                }
                if (data.category != null && data.category.Count > 0)
                {
                    new ProductCategoryBLL().Save(data.category.ReqToCategory(data.manageId));
                }
                if (data.goldType != null && data.goldType.Count > 0)
                {
                    new ProductGoldTypeItemBLL().Save(data.goldType.ReqToGoldTypeItem(data.manageId));
                }
                if (data.tagItem != null && data.tagItem.Count > 0)
                {
                    new ProductTagItemBLL().Save(data.tagItem.ReqToTagItem(data.manageId));
                }
                if (data.mainStone != null && data.mainStone.Count > 0)
                {
                    new ProductMainStoneBLL().Save(data.mainStone.ReqToMainStone(data.manageId));
                }

                result.msg = "修改成功";

            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex); 
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }

        /// <summary>
        /// 查询中心/主石列表
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultEntity<List<MainStone>> GetMainStoneList(WcfBaseEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = WcfResultEntity<List<MainStone>>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }

            try
            {
                //自定义对象
                var mainStoneBLL = new MainStoneBLL();
                // The main stone list is read with an empty argument and then mapped to the
                // response type.
                var lst = mainStoneBLL.GetList("");
                result.data = EVRADOR.ConvertObject.FactoryConvert.ResToGetMainStoneList(lst);
            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex); 
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }

        /// <summary>
        /// 批量创建现货数据
        /// </summary>
        /// <param name="data"></param>
        public WcfResultEntity<string> AddListStock(ReqFactoryStockEntity data)
        {
            // No request log is written here at the start. The error log below records a fixed
            // placeholder text instead of the request JSON, so the stock rows never reach the log.
            var result = WcfResultEntity<string>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }
            if (data.Stock == null || data.Stock.Count < 1)
            {
                result.code = Code.ErrorData1;
                result.msg = "请至少添加一条数据";
                return result;
            } 
            //自定义对象
            var tempStockBLL = new TemProductStockBLL();

            try
            {
                // StockType 1 is ordinary stock. AddListKTStock sets 2 and then saves the same
                // way.
                data.StockType = 1;//现货
                // The creator's contact name is read from userId and stored on the request. If no
                // user is found, CreateUserName keeps whatever the client sent.
                var userv = CommonMethod.GetFactoryUser(data.userId);
                if (userv != null) data.CreateUserName = userv.Contact;
                // The whole batch goes to the temporary stock table in one Save call.
                tempStockBLL.Save(data);
                result.msg = "添加成功"; 
            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, "参考Excel", result.msg);
            }
            return result;
        }

        /// <summary>
        /// 批量修改现货数据
        /// </summary>
        /// <param name="data"></param>
        public WcfResultEntity<string> EditListStock(ReqFactoryEditListStockEntity data)
        {
            var result = WcfResultEntity<string>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }
            if (data.StockIds == null || data.StockIds.Count < 1)
            {
                result.code = Code.ErrorData1;
                result.msg = "请至少添加一条数据";
                return result;
            }
            // Status must be 1, 2 or 3 unless the batch is a delete. For example, 0 or 4 is
            // refused, while a delete ignores Status.
            if (data.DeleteMark != 1)
            {
                //状态：1待售2已预定3已售
                if (data.Status < 1 || data.Status > 3)
                {
                    result.code = Code.ErrorData1;
                    result.msg = "不满足状态，状态为：1待售2已预定3已售";
                    return result;
                }
            }
            //自定义对象
            var stockBLL = new StockBLL();

            try
            {
                // The whole request is applied in one BatchUpdate call.
                stockBLL.BatchUpdate(data);
                result.msg = "修改成功";
            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, "参考Excel", result.msg);
            }
            return result;
        }

        /// <summary>
        /// 查询现货/空托现货列表
        /// </summary>
        /// <param name="data"></param>
        public WcfResultExtendEntity<List<StockEntity>> GetListStock(ReqFactoryGetListStockEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = WcfResultExtendEntity<List<StockEntity>>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }
            //参数过滤
            if (ValidateUtil.GetStringLength(data.SearchString) > 50)
            {
                result.code = Code.ErrorData1;
                result.msg = "查询内容过长";
                return result;
            }
             
            // StockType 0, the default value of an unset int, is refused. Any other value is
            // passed through.
            if (data.StockType == 0 )
            {
                result.code = Code.ErrorData1;
                result.msg = "现货类别不是有效值";
                return result;
            }  
            var stockBLL = new StockBLL();

            try
            {
                // Paging is optional here. Without it paginationobj stays null and the query
                // receives null.
                Pagination paginationobj = null;
                if (data.pagination != null)
                {
                    paginationobj = data.pagination.ComparePage();
                }
                result.data = stockBLL.GetPageList(paginationobj, data).ToList();
                // Without paging the count is the number of rows returned. With paging it is the
                // total reported through records.
                result.recordCount = paginationobj == null ? result.data.Count : paginationobj.records;
            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }

        /// <summary>
        /// 按款式编辑镶嵌现货
        /// </summary>
        /// <param name="data"></param>
        public WcfResultEntity<string> EditProductStock(ReqFactoryEditProductStockEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = WcfResultEntity<string>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }

            if (data.Stock == null || data.Stock.Count < 1)
            {
                result.code = Code.ErrorData1;
                result.msg = "编辑库存数据不能为空";
                return result;
            }
             
            //自定义对象
            var temProductMainBLL = new TemProductMainBLL();

            try
            {
                var userv = CommonMethod.GetFactoryUser(data.userId);
                if (userv != null) data.CreateUserName = userv.Contact;
                // ReqToEditProductStock builds the temporary product rows from the request. If it
                // yields none nothing is saved, but the success message is still returned.
                data.TemProductMainList = data.ReqToEditProductStock();
                if (data.TemProductMainList.Count > 0)
                {
                    temProductMainBLL.Save(data);
                }
                result.msg = "修改成功";
            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }
        /// <summary>
        /// 批量创建空托现货数据
        /// </summary>
        /// <param name="data"></param>
        public WcfResultEntity<string> AddListKTStock(ReqFactoryStockEntity data)
        {
            var result = WcfResultEntity<string>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }
            if (data.Stock == null || data.Stock.Count < 1)
            {
                result.code = Code.ErrorData1;
                result.msg = "请至少添加一条空托现货数据";
                return result;
            }
            //自定义对象
            var tempStockBLL = new TemProductStockBLL();

            try
            {
                // StockType 2 is the only difference from AddListStock, and the rest of the flow
                // is the same.
                data.StockType = 2;//空托现货
                var userv = CommonMethod.GetFactoryUser(data.userId);
                if (userv != null) data.CreateUserName = userv.Contact;
                tempStockBLL.Save(data);
                result.msg = "添加成功";
            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, "参考Excel", result.msg);
            }
            return result;
        }
        /// <summary>
        /// 一键更新石价Or自动定价
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultEntity<string> UpdateProduct(WcfBaseEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = WcfResultEntity<string>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            } 

            var differenceBLL = new FactoryContactBLL();
            try
            {
                // The update for the caller's factory is left entirely to DifferenceUpdate, called
                // with an empty first argument.
                differenceBLL.DifferenceUpdate("", data.manageId);
                result.msg = "修改成功";
            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }
        /// <summary>
        /// 批量创建钻石数据
        /// </summary>
        /// <param name="data"></param>
        public WcfResultEntity<string> AddBatchDiamond(ReqFactoryDiamondEntity data)
        {
            var result = WcfResultEntity<string>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }
            if (data.Diamond == null || data.Diamond.Count < 1)
            {
                result.code = Code.ErrorData1;
                result.msg = "请至少添加一条石头数据";
                return result;
            }
            //自定义对象
            var tempDiamondBLL = new TemDiamondBLL();

            try
            {
                var userv = CommonMethod.GetFactoryUser(data.userId);
                if (userv != null) data.CreateUserName = userv.Contact;
                // The flow matches AddListStock: creator name from userId, one save, and
                // placeholder text in the error log.
                tempDiamondBLL.Save(data);
                result.msg = "添加成功";
            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, "参考Excel", result.msg);
            }
            return result;
        }
        /// <summary>
        /// 查询钻石列表
        /// </summary>
        /// <param name="data"></param>
        public WcfResultExtendEntity<List<ResFactoryGetListDiamondEntity>> GetListDiamond(ReqFactoryGetListDiamondEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = WcfResultExtendEntity<List<ResFactoryGetListDiamondEntity>>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }
            //参数过滤
            if (ValidateUtil.GetStringLength(data.SearchString) > 50)
            {
                result.code = Code.ErrorData1;
                result.msg = "查询内容过长";
                return result;
            }

            var DiamondBLL = new DiamondBLL();

            try
            {
                Pagination paginationobj = null;
                if (data.pagination != null)
                {
                    paginationobj = data.pagination.ComparePage();
                }
                var lst = DiamondBLL.GetPageList(paginationobj, data).ToList();
                result.data = EVRADOR.ConvertObject.FactoryConvert.ResToGetListDiamond(lst);
                // The count follows GetListStock: total records with paging, the row count
                // without.
                result.recordCount = paginationobj == null ? result.data.Count : paginationobj.records;
            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }
        /// <summary>
        /// 批量编辑钻石
        /// </summary>
        /// <param name="data"></param>
        public WcfResultEntity<string> EditBatchDiamond(ReqFactoryEditListDiamondEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = WcfResultEntity<string>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }
            if (data.DiamondIds == null || data.DiamondIds.Count < 1)
            {
                result.code = Code.ErrorData1;
                result.msg = "请至少添加一条石头数据";
                return result;
            }
            // The status rule matches EditListStock: 1 to 3 unless deleting.
            if (data.DeleteMark != 1)
            {
                //状态：1待售2已预定3已售
                if (data.Status < 1 || data.Status > 3)
                {
                    result.code = Code.ErrorData1;
                    result.msg = "不满足状态，状态为：1待售2已预定3已售";
                    return result;
                }
            }
            //自定义对象
            var DiamondBLL = new DiamondBLL(); 

            try
            {
                DiamondBLL.BatchUpdate(data);
                result.msg = "修改成功"; 
            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex); 
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }

        /// <summary>
       /// 查询工厂钻石表头
       /// </summary>
       /// <param name="data"></param>
        public WcfResultEntity<ResFactoryGetDiamondTemplateEntity> GetDiamondTemplate(WcfBaseEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = WcfResultEntity<ResFactoryGetDiamondTemplateEntity>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }
            //自定义对象
            var diamondTemplateBLL = new DiamondTemplateBLL(); 
            try
            {
                // The template is read for the caller's factory. When none exists, data stays
                // unset and the call still succeeds.
                var template = diamondTemplateBLL.GetEntityByFactoryId(data.manageId);
                if (template != null)
                {
                    var resEntity = ResFactoryGetDiamondTemplateEntity.GetEntity();
                    resEntity.FactoryId = template.FactoryId;
                    resEntity.MapField = template.MapField;
                    // A null RowNums is reported as 0.
                    resEntity.RowNums = template.RowNums == null ? 0 : template.RowNums.Value;
                    resEntity.TableName = template.TableName;
                    result.data = resEntity;
                }
            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }

        /// <summary>
        /// 批量修改客户报价折扣
        /// </summary>
        /// <param name="data"></param>
        public WcfResultEntity<string> EditCustomerQuoteDiscount(ReqFactoryCustomerQuoteDiscountEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = WcfResultEntity<string>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }
            if (data.FactoryContactIds == null || data.FactoryContactIds.Count < 1)
            {
                result.code = Code.ErrorData1;
                result.msg = "请至少添加一条引用数据";
                return result;
            }

            //钻石折扣类型
            if (data.DiamondDiscountType <= 0 || data.DiamondDiscountType > 2)
            {
                // DiamondDiscountType must be 1 or 2, so 0, negatives and 3 are refused. Each of
                // the three discounts below must be above zero, and this code checks no upper
                // limit.
                result.code = Code.ErrorData1;
                result.msg = "钻石折扣类型不是有效值";
                return result;
            }

            //钻石折扣
            if (data.DiamondDiscount <= 0 )
            {
                result.code = Code.ErrorData1;
                result.msg = "钻石折扣不是有效值";
                return result;
            }

            //空托折扣
            if (data.RingDiscount <= 0)
            {
                result.code = Code.ErrorData1;
                result.msg = "空托现货折扣类型不是有效值";
                return result;
            }

            //镶嵌折扣
            if (data.StockDiscount <= 0)
            {
                result.code = Code.ErrorData1;
                result.msg = "镶嵌现货折扣类型不是有效值";
                return result;
            }

            //自定义对象
            var factoryContactBLL = new FactoryContactBLL();

            try
            {
                // One SaveQuote call applies the discounts to all listed FactoryContactIds.
                factoryContactBLL.SaveQuote(data); 
                result.msg = "添加成功";
            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }
        /// <summary>
        /// 工厂查询客户报价
        /// </summary>
        /// <param name="data"></param>
        public WcfResultExtendEntity<List<ResFactoryCustomerQuoteEntity>> GetListCustomerQuote(ReqFactoryCustomerQuoteEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = WcfResultExtendEntity<List<ResFactoryCustomerQuoteEntity>>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }
            //参数过滤
            if (ValidateUtil.GetStringLength(data.SearchString) > 50)
            {
                result.code = Code.ErrorData1;
                result.msg = "查询内容过长";
                return result;
            }
             

            var factoryContactBLL = new FactoryContactBLL();

            try
            {
                // Unlike GetListStock, this call has no null guard on pagination.
                Pagination paginationobj = data.pagination.ComparePage();
                var lst = factoryContactBLL.GetPageList(paginationobj, data); 
                result.data = EVRADOR.ConvertObject.FactoryConvert.ResToGetListCustomerQuote(lst);
                result.recordCount = paginationobj.records;
            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }

        /// <summary>
        /// 查询工厂规格
        /// </summary>
        /// <param name="data"></param>
        public WcfResultExtendEntity<List<ResFactoryGetProductSpecEntity>> GetProductSpecList(ReqFactoryGetProductSpecListEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = WcfResultExtendEntity<List<ResFactoryGetProductSpecEntity>>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }
             
            //自定义对象
            var goodsSpecBLL = new SpecBLL(); 
            try
            {
                // Without paging the whole spec list is returned and counted. With paging the sort
                // column is set to Title whatever the client asked for.
                if (data.pagination == null) {
                    var entity = goodsSpecBLL.GetList(data);
                    result.data = EVRADOR.ConvertObject.FactoryConvert.ResToGetProductSpecList(entity);
                    result.recordCount= result.data.Count;
                } else {
                    var paginationobj = data.pagination.ComparePage();
                    paginationobj.sidx = "Title";
                    var lst = goodsSpecBLL.GetPageList(paginationobj, data);
                    result.data = EVRADOR.ConvertObject.FactoryConvert.ResToGetProductSpecList(lst);
                    result.recordCount = paginationobj.records;
                }
                 
            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }

        /// <summary>
        /// 查询工厂单个规格
        /// </summary>
        /// <param name="data"></param>
        public WcfResultEntity<ResFactoryGetProductSpecEntity> GetProductSpec(ReqFactoryGetProductSpecEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = WcfResultEntity<ResFactoryGetProductSpecEntity>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }
             
            //自定义对象
            var goodsSpecBLL = new SpecBLL();
            var goodsBLL = new GoodsSpecBLL();
            try
            {
                // The spec id is resolved in order of priority. An explicit SpecId wins, and
                // otherwise the first goods-spec row of ProductId supplies it.
                string specId = "";
                if (!string.IsNullOrWhiteSpace(data.SpecId)) {
                    specId = data.SpecId;
                } else if (!string.IsNullOrWhiteSpace(data.ProductId)) {
                    // GetList takes a product id and a spec id, with one of them empty. This call
                    // looks up by product and the one below by spec.
                    var entity = goodsBLL.GetList(data.ProductId, "");
                    if (entity != null && entity.Count() > 0) {
                        specId = entity.FirstOrDefault().SpecId;
                    }
                }
                // When no id can be resolved, the call returns with code 0 and no data.
                if (string.IsNullOrWhiteSpace(specId)) {
                    return result;
                }
                var goodsSpecEntity = goodsSpecBLL.GetEntity(specId);
                // The spec header and all its rows are read by the resolved id and combined by the
                // mapper.
                var goodsSpecItemEntity = goodsBLL.GetList("", specId);
                
                result.data = EVRADOR.ConvertObject.FactoryConvert.ResToGetProductSpec(goodsSpecEntity,goodsSpecItemEntity); 
            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }

        /// <summary>
        /// 工厂批量操作规格（delete 删除规格、title 批量修改规格等）
        /// </summary>
        /// <param name="data"></param>
        public WcfResultEntity<string> EditProductSpec(ReqFactoryEditProductSpecEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = WcfResultEntity<string>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }
            if (data.SpecIds == null || data.SpecIds.Count < 1)
            {
                result.code = Code.ErrorData1;
                result.msg = "请至少添加一条SpecIds";
                return result;
            }
            // A title is required unless the batch is a delete.
            if (data.DeleteMark != 1)
            {
                if (ValidateUtil.CommonValid(data.Title))
                {
                    result.code = Code.ErrorData1;
                    result.msg = "标题不是有效值";
                    return result;
                }
            }
            //自定义对象
            var goodsSpecBLL = new SpecBLL();

            try
            {
                // The whole request, ids plus title or delete flag, is applied in one BatchUpdate
                // call.
                goodsSpecBLL.BatchUpdate(data);
                result.msg = "修改成功";
            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }

        /// <summary>
        /// 一键关联工厂商品规格（add 添加规格）
        /// </summary>
        /// <param name="data"></param>
        public WcfResultEntity<string> AddListProductGoodsSpec(ReqFactoryAddListProductGoodsSpecEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = WcfResultEntity<string>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }
            // Title and ProductId are required, and at least one spec entry must be sent.
            if (ValidateUtil.CommonValid(data.Title))
            {
                result.code = Code.ErrorData1;
                result.msg = "Title不是有效值";
                return result;
            }
            if (ValidateUtil.CommonValid(data.ProductId))
            {
                result.code = Code.ErrorData1;
                result.msg = "ProductId不是有效值";
                return result;
            }
            if (data.GoodsSpec == null || data.GoodsSpec.Count < 1)
            {
                result.code = Code.ErrorData1;
                result.msg = "请至少添加一条GoodsSpec";
                return result;
            }
            //自定义对象
            var speBLL = new SpecBLL(); 
            var goodsSpecBLL = new GoodsSpecBLL(); 
            var productBLL = new ProductMainBLL(); 
            var goldBLL = new GoldTypeItemBLL(); 
            var orderParameterEntryBLL = new OrderParametersEntryBLL(); 

            try
            {
                //校验商品是否存在
                var entity = goodsSpecBLL.GetList(data.ProductId, "");
                // A product that already has goods-spec rows is refused, and its message sends the
                // client to manual linking.
                if (entity != null && entity.Count() > 0)
                {
                    result.code = Code.ErrorData1;
                    result.msg = "商品已经存在，请手动关联";
                    return result;
                }
                //校验主商品是否存在
                var productEntity = productBLL.GetEntity(data.ProductId);
                // The main product must exist, because its fields are the template for every
                // sibling created below.
                if (productEntity == null)
                {
                    result.code = Code.ErrorData1;
                    result.msg = "商品Id【" + data.ProductId + "】不存在";
                    return result;
                }

                // One new spec header groups all the rows. It takes the request title, the
                // caller's factory and the main product's channel.
                var productSpec = new Product_SpecEntity();
                productSpec.Create();
                productSpec.Title = data.Title;
                productSpec.FactoryId = data.manageId;
                productSpec.ChannelId = productEntity.ChannelId; 

                //过滤兄弟商品图片
                var lstImg = new ImageAlbumsBLL().GetList(data.ProductId).ToList();
                //过滤兄弟款式标签
                var lstTag = new TagAlbumsBLL().GetList(data.ProductId).ToList();
                //过滤兄弟款式参数
                var lstOParameter = orderParameterEntryBLL.GetList(data.ProductId).ToList();
                 
                // The main product's albums, tags and order parameters are loaded above, and each
                // sibling gets copies of all three.
                List<GoodsSpecEntity> lstEntity = new List<GoodsSpecEntity>();
                List<ProductMainEntity> lstPro = new List<ProductMainEntity>();
                List<ImageAlbumsEntity> lstImgNew = new List<ImageAlbumsEntity>();
                List<TagAlbumsEntity> lstTagNew = new List<TagAlbumsEntity>();
                List<OrderParametersEntryEntity> lstOParameterNew = new List<OrderParametersEntryEntity>();
                
                //查询一下是否存在当前成色商品，否则不能更新
                if (data.GoodsSpec.FirstOrDefault(p => p.GoldTypeItemId == productEntity.GoldTypeItemId) == null)
                {
                    // The entries must include the main product's own gold type, otherwise no
                    // entry would map onto it.
                    result.code = Code.ErrorData1;
                    result.msg = "关联成色未包含商品本身成色【" + productEntity.GoldTypeItemId + "】";
                    return result;
                }
                foreach (var goodsSpec in data.GoodsSpec)
                {
                    string albumMainPath = "";//兄弟商品主图Id
                    // An entry with the main product's gold type maps onto the main product
                    // itself. Every other entry gets a new product id from a GUID, so two entries
                    // with the same non-main gold type create two separate siblings.
                    string productid = data.ProductId;
                    //不是主商品，才做图片关联
                    if (productEntity.GoldTypeItemId != goodsSpec.GoldTypeItemId)
                    {
                        productid = Guid.NewGuid().ToString();
                        var productEntityNew = new ProductMainEntity();
                        productEntityNew.Create();
                        productEntityNew.ProductId = productid;
                        productEntityNew.FactoryId = productEntity.FactoryId;
                        productEntityNew.ChannelId = productEntity.ChannelId;
                        productEntityNew.CategoryId = productEntity.CategoryId;
                        productEntityNew.GoodsNo = productEntity.GoodsNo;
                        // The sibling title is the main title with the gold type name appended
                        // when that gold type is found, otherwise the plain main title. Title T
                        // with gold type name N becomes TN, with no separator.
                        var goldEntity = goldBLL.GetEntity(goodsSpec.GoldTypeItemId);
                        if (goldEntity != null)
                        {
                            productEntityNew.Title = productEntity.Title + goldEntity.GoldTypeItemName;
                        }
                        else
                        {
                            productEntityNew.Title = productEntity.Title;
                        }
                        productEntityNew.ZhaiYao = productEntity.ZhaiYao;
                        productEntityNew.Content = productEntity.Content;
                        productEntityNew.Fee = productEntity.Fee;
                        productEntityNew.AddFee = productEntity.AddFee;
                        productEntityNew.FeeUnit = productEntity.FeeUnit;
                        productEntityNew.SortCode = productEntity.SortCode;
                        productEntityNew.SysMark = productEntity.SysMark;
                        productEntityNew.DownDay = productEntity.DownDay;
                        productEntityNew.GoodsOption = productEntity.GoodsOption;
                        productEntityNew.CounterId = productEntity.CounterId;
                        productEntityNew.Unit = productEntity.Unit;
                        productEntityNew.StockQuantity = productEntity.StockQuantity;
                        productEntityNew.BookQuantity = productEntity.BookQuantity;
                        productEntityNew.Loss = productEntity.Loss;
                        productEntityNew.FStonePrice = productEntity.FStonePrice;
                        productEntityNew.Price = productEntity.Price;
                        // Gold type and both weights come from the spec entry, and the remaining
                        // fields are copied from the main product.
                        productEntityNew.GoldTypeItemId = goodsSpec.GoldTypeItemId;
                        productEntityNew.GoldWeight = goodsSpec.GoldWeight;
                        productEntityNew.GoldWeightB = goodsSpec.GoldWeightB;
                        productEntityNew.TopMark = productEntity.TopMark;
                        productEntityNew.NewMark = productEntity.NewMark;
                        productEntityNew.FineMark = productEntity.FineMark;
                        productEntityNew.EnabledMark = productEntity.EnabledMark;
                       
                        // Each stored order parameter is duplicated for the sibling with a new id,
                        // keeping its parameter id and option.
                        if (lstOParameter != null && lstOParameter.Count > 0)
                        {
                            foreach (var itemOP in lstOParameter)
                            {
                                var OParameterNew = new OrderParametersEntryEntity();
                                OParameterNew.Create();
                                OParameterNew.OrderParametersId = itemOP.OrderParametersId;
                                OParameterNew.ProductId = productid;
                                OParameterNew.ItemOption = itemOP.ItemOption;

                                lstOParameterNew.Add(OParameterNew);
                            }
                        }

                        //过滤相册，生成新款式相册
                        if (lstImg != null && lstImg.Count > 0)
                        {
                            // Each album image is copied to a new storage object for the sibling.
                            // The copies are made here in the loop, before the single save at the
                            // end.
                            foreach (var itemImg in lstImg)
                            {
                                var imgNew = new ImageAlbumsEntity();
                                imgNew.Create();

                                //云OSS复制图片
                                string[] strs = itemImg.OriginalPath.Split('.');
                                // The new key is manageId, then the year and month, then the day,
                                // then the new album id with an extension. The extension is the
                                // text after the first dot of the old path, so a path dir/a.jpg
                                // gives jpg.
                                var path = data.manageId + "/" + DateTime.Now.ToString("yyyyMM") + "/" + DateTime.Now.ToString("dd") + "/" + imgNew.ImageAlbumsId + "." + strs[1];
                                  
                                // The object is copied within the same bucket, from the old path
                                // to the new one.
                                AliyunOSS.CopyObect("zbsdata", itemImg.OriginalPath, "zbsdata", path);
                                
                                //如果是主图
                                if (goodsSpec.SpecImgUrl.Contains(itemImg.OriginalPath))
                                {
                                    // An album whose original path appears inside the entry's
                                    // SpecImgUrl becomes the sibling's main image with SortCode 0,
                                    // and its new path becomes the cover. If several albums match
                                    // the last one wins, and if none match the cover stays empty.
                                    albumMainPath = path;
                                    imgNew.SortCode = 0;//把此相册设置为这个新款式的主图
                                }
                                else
                                {
                                    // Every album that did not match gets SortCode 99.
                                    imgNew.SortCode = 99;//把此相册设置为非主图
                                }
                                imgNew.ProductId = productid;
                                imgNew.OriginalPath = path;
                                lstImgNew.Add(imgNew);

                            }

                        }
                        productEntityNew.ImgUrl = albumMainPath;
                        lstPro.Add(productEntityNew);

                        //过滤标签，转化成新的款式标签
                        if (lstTag != null && lstTag.Count > 0)
                        {
                            // Tags are copied to the sibling by item id and name.
                            foreach (var itemTag in lstTag)
                            {
                                var tagNew = new TagAlbumsEntity();
                                tagNew.Create();
                                tagNew.ProductId = productid;
                                tagNew.TagItemId = itemTag.TagItemId;
                                tagNew.TagItemName = itemTag.TagItemName;

                                lstTagNew.Add(tagNew);
                            }
                        }
                    }
                    else
                    { 
                        // The main product's entry makes no copies. A URL containing .com is
                        // reduced to its storage path by removing two fixed host prefixes and any
                        // query string, so a URL ending in dir/a.jpg?x=1 after one of them gives
                        // dir/a.jpg. Anything else is kept as sent.
                        if (goodsSpec.SpecImgUrl.Contains(".com"))
                        {
                            albumMainPath = goodsSpec.SpecImgUrl.Replace("https://oss-bucket.example/", "").Replace("https://images.example/", "").Split('?')[0];
                        }
                        else
                        {
                            albumMainPath = goodsSpec.SpecImgUrl;
                        }
                    }
                     
                    // Every entry, main or sibling, gets one goods-spec row under the new spec
                    // header, pointing at its product and at the chosen image path.
                    var goodsSpecEntity = new GoodsSpecEntity();
                    goodsSpecEntity.Create();
                    goodsSpecEntity.SpecId = productSpec.SpecId;
                    goodsSpecEntity.ChannelId = goodsSpec.ChannelId;
                    goodsSpecEntity.ProductId = productid;
                    goodsSpecEntity.SpecName = goodsSpec.SpecName;
                    goodsSpecEntity.SpecImgUrl = albumMainPath;
                    goodsSpecEntity.SortCode = goodsSpec.SortCode;
                    lstEntity.Add(goodsSpecEntity);
                }

                //标记主款式
                productEntity.MainMark = 1;
            

                // The main product is marked as main, and its own gold type name is appended to
                // its title the same way as for the siblings.
                var goldEntity2 = goldBLL.GetEntity(productEntity.GoldTypeItemId);
                if (goldEntity2 != null)
                {
                    productEntity.Title = productEntity.Title + goldEntity2.GoldTypeItemName;
                }
                else
                {
                    productEntity.Title = productEntity.Title;
                }
                // This is the only save call in the operation. It receives the header, the rows,
                // the updated main product and every new product, album, tag and parameter, and
                // the storage copies above have already happened.
                goodsSpecBLL.BatchSave(productSpec, lstEntity, productEntity, lstPro, lstImgNew, lstTagNew, lstOParameterNew);
                 

            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }

        /// <summary>
        /// 工厂手动关联商品规格（add 添加规格）
        /// </summary>
        /// <param name="data"></param>
        public WcfResultEntity<string> AddProductGoodsSpec(ReqFactoryAddProductGoodsSpecEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = WcfResultEntity<string>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }
             

            //自定义对象
            var goodsSpecBLL = new GoodsSpecBLL();

            try
            {
                List<GoodsSpecEntity> lstEntity = new List<GoodsSpecEntity>();
                // Each entry is linked to the given SpecId and stamped with the caller as creator,
                // and no products, images or tags are created. With no GoodsSpec the list stays
                // empty and Save is still called.
                if (data.GoodsSpec != null)
                {
                    foreach (var item in data.GoodsSpec)
                    {
                        var goodsSpecEntity = new GoodsSpecEntity();
                        goodsSpecEntity.Create();
                        goodsSpecEntity.SpecId = data.SpecId;
                        goodsSpecEntity.ChannelId = item.ChannelId;
                        goodsSpecEntity.ProductId = item.ProductId;
                        goodsSpecEntity.SpecName = item.SpecName;
                        goodsSpecEntity.SpecImgUrl = item.SpecImgUrl;
                        goodsSpecEntity.SortCode = item.SortCode;
                        goodsSpecEntity.CreateUserId = data.userId;
                        lstEntity.Add(goodsSpecEntity);
                    }
                }
                goodsSpecBLL.Save(lstEntity);

            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }

        /// <summary>
        /// 工厂手动关联商品规格（edit  取消关联）
        /// </summary>
        /// <param name="data"></param>
        public WcfResultEntity<string> EditProductGoodsSpec(ReqFactoryEditProductGoodsSpecEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = WcfResultEntity<string>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }
            //参数过滤
            if (data.GoodsSpecIds == null || data.GoodsSpecIds.Count < 1)
            {
                result.code = Code.ErrorData1;
                result.msg = "请至少添加一条GoodsSpecIds";
                return result;
            }
            // Deletes need only GoodsSpecIds. Other edits need a GoodsSpec object whose ProductId
            // and SpecName pass CommonValid.
            if (data.DeleteMark != 1)
            {
                if (data.GoodsSpec == null)
                {
                    result.code = Code.ErrorData1;
                    result.msg = "GoodsSpec对象不是有效值";
                    return result;
                }
                if (ValidateUtil.CommonValid(data.GoodsSpec.ProductId))
                {
                    result.code = Code.ErrorData1;
                    result.msg = "ProductId不是有效值";
                    return result;
                }
                if (ValidateUtil.CommonValid(data.GoodsSpec.SpecName))
                {
                    result.code = Code.ErrorData1;
                    result.msg = "SpecName不是有效值";
                    return result;
                }
            }
            //自定义对象
            var speBLL = new GoodsSpecBLL(); 

            try
            {
                // The whole request is applied in one BatchUpdate call.
                speBLL.BatchUpdate(data);
                result.msg = "修改成功";
            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }

        /// <summary>
        /// 查询默认文本框列表
        /// </summary>
        /// <param name="data"></param>
        public WcfResultEntity<List<ResGetListOrderParametersEntity>> GetListOrderParameters(WcfBaseEntity data) {

            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = WcfResultEntity<List<ResGetListOrderParametersEntity>>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }

            //自定义对象
            OrderParametersBLL aBLL = new OrderParametersBLL();
            try
            {
                // Parameters are listed for the caller's factory.
                var list = aBLL.GetList(data.manageId);

                result.data = EVRADOR.ConvertObject.FactoryConvert.ResToGetListOrderParameters(list);
            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;

        }


        /// <summary>
        /// 查询工厂商品的默认文本框列表
        /// </summary>
        /// <param name="data"></param>
        public WcfResultEntity<List<ResFactoryGetListOrderParametersEntryEntity>> GetListOrderParametersEntry(ReqFactoryGetListOrderParametersEntryEntity data)
        {

            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = WcfResultEntity<List<ResFactoryGetListOrderParametersEntryEntity>>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }

            //自定义对象
            OrderParametersEntryBLL aBLL = new OrderParametersEntryBLL();
            try
            {
                // Entries are listed for the requested ProductId.
                var param = aBLL.GetList(data.ProductId);

                result.data = EVRADOR.ConvertObject.FactoryConvert.ResToGetListOrderParametersEntry(param);
            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;

        }
        /// <summary>
        /// 添加库存地址关系
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultEntity<string> AddStockAddress(ReqFactoryAddStockAddress data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = WcfResultEntity<string>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }

            //参数过滤
            if (data.Barcodes == null || data.Barcodes.Count == 0)
            {
                result.code = Code.ErrorData1;
                result.msg = "条码号不能为空";
                return result;
            }

            //参数过滤
            if (string.IsNullOrEmpty(data.AddressMark))
            {
                result.code = Code.ErrorData1;
                result.msg = "货盘号不能为空";
                return result;
            }

            //自定义对象
            var stockAddressBLL = new StockAddressBLL();
            try
            {
                // The whole request is saved in one call once both checks have passed. AddressMark
                // is checked with IsNullOrEmpty, so a whitespace value passes.
                stockAddressBLL.Save(data); 

                result.msg = "保存成功";
            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }

        /// <summary>
        /// 删除库存地址关系
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultEntity<string> DeleteStockAddress(ReqFactoryDeleteStockAddress data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = WcfResultEntity<string>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }

            //参数过滤
            if (data.Barcodes == null || data.Barcodes.Count==0)
            {
                result.code = Code.ErrorData1;
                result.msg = "条码号不能为空";
                return result;
            }

            //参数过滤
            if (data.DeleteMark!=1)
            {
                // DeleteMark must be exactly 1, and any other value refuses the request.
                result.code = Code.ErrorData1;
                result.msg = "删除标识不能为空";
                return result;
            }

            //自定义对象
            var stockAddressBLL = new StockAddressBLL();
            try
            {
                // The delete covers the given barcodes within the caller's factory. The count it
                // returns is appended to the success message, so 3 gives a message ending in 3 and
                // the unit word.
                var num = stockAddressBLL.Delete(data.manageId, data.Barcodes);
                result.msg = "删除成功"+num.ToString()+"条";
            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }

        /// <summary>
        /// 查询库存地址关系列表
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultEntity<List<ResFactoryGetStockAddressList>> GetStockAddressList(ReqFactoryDeleteStockAddress data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = WcfResultEntity<List<ResFactoryGetStockAddressList>>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }
             
            //自定义对象
            var stockAddressBLL = new StockAddressBLL();
            try
            { 
                // Rows are read for the caller's factory and the given barcodes. data stays unset
                // when none are found.
                var lst = stockAddressBLL.GetList(data.manageId, data.Barcodes).ToList();
                if (lst.Count > 0)
                {
                    result.data = EVRADOR.ConvertObject.FactoryConvert.ResToGetStockAddressLisEntry(lst);
                }
                
            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }



        /// <summary>
        /// 添加采购单
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultEntity<string> AddOrderPurchase(ReqFactoryAddOrderPurchaseEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());

            var result = WcfResultEntity<string>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }
            //参数过滤
            if (data.OrderPurchaseEntry == null)
            {
                result.code = Code.ErrorData1;
                result.msg = "采购单详细对象不能为空";
                return result;
            }

            //自定义对象
            var orderPurchaseBLL = new OrderPurchaseBLL();
            try
            {
                List<OrderPurchaseEntryEntity> lst = new List<OrderPurchaseEntryEntity>();
                FactoryOrderPurchaseEntity imEntity = new FactoryOrderPurchaseEntity();
                // The converter fills both the header entity and its entry list through ref
                // parameters, and one Add call writes both.
                EVRADOR.ConvertObject.FactoryConvert.ReqToAddOrderPurchaseEntity(ref lst, ref imEntity, data);
                orderPurchaseBLL.Add(imEntity, lst);
                result.msg = "添加成功";
            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }

        /// <summary>
        /// 查询采购单列表
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultExtendEntity<List<ResFactoryGetOrderPurchaseList>> GetOrderPurchaseList(ReqFactoryGetOrderPurchaseList data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = WcfResultExtendEntity<List<ResFactoryGetOrderPurchaseList>>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }

            if (ValidateUtil.GetStringLength(data.SearchString) > 50)
            {
                result.code = Code.ErrorData1;
                result.msg = "查询内容过长";
                return result;
            }

            //自定义对象
            var orderPurchaseBLL = new OrderPurchaseBLL();
            try
            {
                // As in GetProductList, factory settings from userId go into the page query, and
                // records gives the total.
                var sys = CommonMethod.GetFactorySysById(data.userId);
                Pagination paginationobj = data.pagination.ComparePage();
                var lst = orderPurchaseBLL.GetPageList( paginationobj, data,sys);
                result.data = EVRADOR.ConvertObject.FactoryConvert.ResToGetOrderPurchaseList(lst);
                result.recordCount = paginationobj.records;
            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }

        /// <summary>
        /// 查询单个采购单
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultEntity<ResFactoryGetOrderPurchase> GetOrderPurchase(ReqFactoryGetOrderPurchase data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = WcfResultEntity<ResFactoryGetOrderPurchase>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }

            if (ValidateUtil.GetStringLength(data.OrderPurchaseId) > 50)
            {
                result.code = Code.ErrorData1;
                result.msg = "查询内容不能为空";
                return result;
            }

            //自定义对象
            var orderPurchaseBLL = new OrderPurchaseBLL();
            try
            { 
                // The order is read by id and the mapper receives the result directly.
                var purchaseEntity = orderPurchaseBLL.GetEntity(data.OrderPurchaseId);
                result.data = EVRADOR.ConvertObject.FactoryConvert.ResToGetOrderPurchase(purchaseEntity);
            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }

        /// <summary>
        /// 编辑采购单
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public WcfResultEntity<string> EditOrderPurchase(ReqFactoryEditOrderPurchase data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = WcfResultEntity<string>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }
            //参数过滤
            if (data.OrderPurchaseId == null)
            {
                result.code = Code.ErrorData1;
                result.msg = "采购单对象不能为空";
                return result;
            }

            //自定义对象
            var orderPurchaseBLL = new OrderPurchaseBLL();
            try
            {
                List<OrderPurchaseEntryEntity> lst = new List<OrderPurchaseEntryEntity>();
                FactoryOrderPurchaseEntity imEntity = new FactoryOrderPurchaseEntity();
                EVRADOR.ConvertObject.FactoryConvert.ReqToEditOrderPurchase(ref lst, ref imEntity, data);
                // If entries were sent but the converter produced none, the order is reported as
                // not found and nothing is edited.
                if (data.OrderPurchaseEntry != null && data.OrderPurchaseEntry.Count>0 && lst.Count == 0)
                {
                    result.code = Code.ErrorData1;
                    result.msg = "采购单对象不存在"; 
                    return result;
                }
                orderPurchaseBLL.Edit(imEntity, lst);
                result.msg = "修改成功";
            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }

        /// <summary>
        /// 统计款式
        /// </summary>
        /// <param name="data"></param>
        public WcfResultExtendEntity<List<ResFactoryCountEntity>> GetCountProduct(ReqFactoryCountEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = WcfResultExtendEntity<List<ResFactoryCountEntity>>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code!=0)
            {
                return result;
            }

            // DateStart defaults to tomorrow minus one month. Asked on day 15 of a month, the
            // range starts on day 16 of the previous month.
            if (string.IsNullOrWhiteSpace(data.DateStart))
            {
                data.DateStart = DateTime.Now.AddDays(1).AddMonths(-1).ToShortDateString();
            }
            if (string.IsNullOrWhiteSpace(data.DateEnd))
            {
                // Without DateEnd the range ends at the last second of today, which is midnight of
                // tomorrow minus one second.
                data.DateEnd = DateTime.Parse(DateTime.Now.AddDays(1).ToShortDateString()).AddSeconds(-1).ToString();
            }
            else
            {
                // A DateEnd that is given is moved to the last second of that day, so the end day
                // is included.
                data.DateEnd = DateTime.Parse(data.DateEnd).AddDays(1).AddSeconds(-1).ToString();
            }


            var productBLL = new ProductMainBLL();
            try
            {
                DateTime dtStart = Convert.ToDateTime(data.DateStart);
                DateTime dtEnd = Convert.ToDateTime(data.DateEnd);

                // The counts are queried with the whole request, whose dates were rewritten above.
                var lst = productBLL.GetCountProduct(data).ToList();
                List<ResFactoryCountEntity> lstNew = new List<ResFactoryCountEntity>();
                // One output row is made per day, from the start while the day is before the end.
                // With start day D and an end at the last second of D+2, the loop yields D, D+1
                // and D+2. Being a do-while, it yields at least one row even when the start is not
                // before the end.
                do
                {
                    var entity = new ResFactoryCountEntity();
                    entity.Date = dtStart.ToShortDateString();
                    // A day's counts are found by comparing each row's Date string with the day's
                    // DateTime.ToString form. Days with no match get zeros.
                    var oRes = lst.FirstOrDefault(p =>p.Date== dtStart.ToString());
                    if (oRes != null)
                    {
                        entity.AddNum = oRes.AddNum;
                        entity.DownNum = oRes.DownNum;
                    }
                    else
                    {
                        entity.AddNum = 0;
                        entity.DownNum = 0;
                    }
                    lstNew.Add(entity);
                    dtStart = dtStart.AddDays(1);
                } while (dtStart < dtEnd);
                result.data = lstNew;
                // recordCount is the number of rows the query returned, not the number of days
                // placed in data.
                result.recordCount = lst.Count;
            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }

        /// <summary>
        /// 动态查询工厂树状款式
        /// </summary>
        /// <param name="data"></param>
        public WcfResultEntity<ResFactoryGetGroupStockEntity> GetGroupStock(ReqFactoryCounterEntity data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = WcfResultEntity<ResFactoryGetGroupStockEntity>.GetEntity();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }

           var stockBLL = new StockBLL();
            try
            {
                var resEntity = new ResFactoryGetGroupStockEntity();
                var stockEntity = new StockEntity();
                // Only FactoryId is set on the filter entity, so both groupings are asked for with
                // no filter other than the caller's factory.
                stockEntity.FactoryId=data.manageId;

                //主石
                var dtInfo = stockBLL.GetGroupMainStone(stockEntity);
                // Each grouping result is serialized to JSON and read back as the response item
                // type, so columns map to properties by name.
                resEntity.GroupMainStone = ObmeVex.Util.Json.ToList<ObmeVex.Application.WCF.Entity.GroupMainStone>(dtInfo.ToJson()); 
                //成色
                var dtGoldType = stockBLL.GetGroupGoldType(stockEntity);
                resEntity.GroupGoldType = ObmeVex.Util.Json.ToList<ObmeVex.Application.WCF.Entity.GroupGoldType>(dtGoldType.ToJson()); 

                result.data = resEntity;
            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }

        /// <summary>
        /// 翻页查询工厂库存预警产品
        /// </summary>
        /// <param name="data"></param>
        public WcfResultExtendEntity<List<ResFactoryGetListWarningStock>> GetListWarningStock(ReqFactoryGetWarningStock data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result =new WcfResultExtendEntity<List<ResFactoryGetListWarningStock>>();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }
            var productBLL = new ProductMainBLL();

            try
            {
                List<ResFactoryGetListWarningStock> lst = new List<ResFactoryGetListWarningStock>();
                // Paging is optional, as in GetListStock, and the count follows the same rule.
                if (data.pagination != null)
                {
                    Pagination paginationobj = data.pagination.ComparePage();
                    lst = productBLL.GetListWarningStock(paginationobj, data).ToList();
                    result.recordCount =paginationobj.records;
                }
                else
                {
                    lst = productBLL.GetListWarningStock(null, data).ToList();
                    result.recordCount = lst.Count;
                }
                result.data = lst;
            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }

        /// <summary>
        /// 查询工厂库存预警总计
        /// </summary>
        /// <param name="data"></param>
        public WcfResultEntity<List<ResFactoryGetSumWarningStock>> GetSumWarningStock(ReqFactoryGetWarningStock data)
        {
            if (IsLog == "true")
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson());
            var result = new WcfResultEntity<List<ResFactoryGetSumWarningStock>>();
            result.Create(WcfValidate.ValidateKey(data));
            if (result.code != 0)
            {
                return result;
            }
           
            var productBLL = new ProductMainBLL();

            try
            {
                List<ResFactoryGetSumWarningStock> lst = new List<ResFactoryGetSumWarningStock>();
                // Totals are computed for the whole request, with no paging.
                lst=productBLL.GetSumWarningStock(data).ToList();
                result.data = lst;

            }
            catch (Exception ex)
            {
                result.code = Code.ExceptionManager;
                result.msg = CommonMethod.GetException(ex);
                WcfValidate.GetRequestJson(2, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, data.ToJson(), result.msg);
            }
            return result;
        }
    }
} 
