/*
 * Serves HTTP actions for incoming-material records: the list, page, get, delete and save actions
 * pass their input to IComeMaterialRecordBLL and wrap the result with the base controller's
 * Success or Fail helpers. An anonymous login action checks an account and a hashed password,
 * writes one log entry per attempt and returns an encoded token. An anonymous scan action parses a
 * scanned code into product and item codes, then narrows orders, the named station, its BOM lines,
 * its material channels and its technology materials, and pushes material data to each matching
 * electronic tag. Each tag push in the code fetches a token, then a store id, then calls
 * batchUpdateBrush, in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using obmevex.application;
using obmevex.database;
using obmevex.iappdev;
using obmevex.iapplication;
using obmevex.operat;
using obmevex.util;
using obmevex.webapi.Controllers.Other;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using SshNet.Security.Cryptography;

namespace obmevex.webapi.Controllers
{
    /// <summary>
    /// With this template, action URLs take the form
    /// DL_MaterialRackManagement/ComeMaterialRecord/GetPageList.
    /// </summary>
    [Route("DL_MaterialRackManagement/[controller]/[action]")]
    public class ComeMaterialRecordController : MvcControllerBase
    {
        private readonly IComeMaterialRecordBLL _iComeMaterialRecordBLL;
        private readonly iappdev.ITechnolgyBLL _iTechnolgyBLL;
        private readonly iappdev.ITechnologyMaterialInfoBLL _iTechnologyMaterialInfoBLL;
        private readonly iappdev.IOrderPlanBLL _iOrderPlanBLL;
        private readonly iappdev.IOrderPlanRunningBLL _iOrderPlanRunningBLL;
        private readonly iappdev.IProductBOMInfoBLL _iProductBOMInfoBLL;
        private readonly iappdev.IMaterialChannelManagementBLL _iMaterialChannelManagementBLL;
        private readonly iappdev.IElecttagManageBLL _IElecttagManageBLL;
        /// <summary>
        /// Tag service used for the token, the store id, the tag display push and the LED command.
        /// </summary>
        private readonly Other.IElectronicTagInterface _IElectronicTagInterface;
        private readonly iappdev.IEquipmentManageBLL _IEquipmentManageBLL;
        private readonly iappdev.IWarehousemanageBLL _IWarehousemanageBLL;
        private readonly iappdev.IProductAndChannelBLL _iProductAndChannelBLL;
        private readonly UserIBLL _userIBLL;
        private readonly IOperator _operator;
        private readonly LogIBLL _logIBLL;
        private readonly IHttpContextAccessor _iHttpContextAccessor;


        /// <summary>
        /// Every dependency comes from the DI container and is kept in a readonly field for the
        /// lifetime of the request.
        /// </summary>
        public ComeMaterialRecordController(IComeMaterialRecordBLL iComeMaterialRecordBLL, iappdev.ITechnolgyBLL iTechnolgyBLL, iappdev.ITechnologyMaterialInfoBLL iTechnologyMaterialInfoBLL, iappdev.IOrderPlanBLL iOrderPlanBLL, iappdev.IOrderPlanRunningBLL iOrderPlanRunningBLL, iappdev.IProductBOMInfoBLL iProductBOMInfoBLL, iappdev.IMaterialChannelManagementBLL iMaterialChannelManagementBLL, iappdev.IElecttagManageBLL iElecttagManageBLL,IElectronicTagInterface iElectronicTagInterface, iappdev.IEquipmentManageBLL iEquipmentManageBLL, iappdev.IWarehousemanageBLL iWarehousemanageBLL, iappdev.IProductAndChannelBLL iProductAndChannelBLL, UserIBLL userIBLL,IOperator iOperator,LogIBLL logIBLL, IHttpContextAccessor iHttpContextAccessor)
        {
            this._iComeMaterialRecordBLL = iComeMaterialRecordBLL;
            this._iTechnolgyBLL = iTechnolgyBLL;
            this._iTechnologyMaterialInfoBLL = iTechnologyMaterialInfoBLL;
            this._iOrderPlanBLL = iOrderPlanBLL;
            this._iOrderPlanRunningBLL = iOrderPlanRunningBLL;
            this._iProductBOMInfoBLL = iProductBOMInfoBLL;
            this._iMaterialChannelManagementBLL = iMaterialChannelManagementBLL;
            this._IElecttagManageBLL = iElecttagManageBLL;
            this._IElectronicTagInterface = iElectronicTagInterface;
            this._IEquipmentManageBLL = iEquipmentManageBLL;
            this._IWarehousemanageBLL = iWarehousemanageBLL;
            this._iProductAndChannelBLL = iProductAndChannelBLL;
            this._userIBLL = userIBLL;
            this._operator = iOperator;
            this._logIBLL = logIBLL;
            this._iHttpContextAccessor = iHttpContextAccessor;

        }

        /// <summary>
        /// queryJson is passed to the BLL unchanged and the result set is returned as-is.
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> GetList(string queryJson)
        {
            var data = await _iComeMaterialRecordBLL.GetList(queryJson);
            return Success(data);
        }
        [HttpGet]
        public async Task<IActionResult> GetPageList([FromQuery] Pagination pagination, [FromQuery] string queryJson)
        {
            // The pagination object is read after the awaited call, so any total or records values
            // the BLL sets on it appear in the response.
            var data=await _iComeMaterialRecordBLL.GetPageList(pagination,queryJson);
            var jsonData=new{
                rows=data,
                total = pagination.total,
                page = pagination.page,
                records = pagination.records
            };
            return Success(jsonData);
        }
        [HttpGet]
        public async Task<IActionResult> GetForm(string keyValue)
        {
            var data=await _iComeMaterialRecordBLL.GetEntity(keyValue);
            // A missing key still yields a success response with null data, not a failure, so
            // callers must check the payload.
            if(data==null){
                return Success(null);
            }
            var existData=new {
                entity=data
            };
            return Success(existData);
        }
        [HttpPost]
        public async Task<IActionResult> DeleteForm([FromForm] string keyValue)
        {
            // Any exception from Delete propagates, so the fixed success message only follows a
            // completed call.
            await _iComeMaterialRecordBLL.Delete(keyValue);
            return SuccessInfo("删除成功！");
        }
        [HttpPost]
        public async Task<IActionResult> SaveForm([FromForm] string keyValue, iappdev.Dl_mm_comematerialrecordEntity dl_mm_comematerialrecordEntity)
        {
           
            // The key and the form-bound entity go to SaveEntity together, and whatever it returns
            // is sent back with the message.
            var data=await _iComeMaterialRecordBLL.SaveEntity(keyValue,dl_mm_comematerialrecordEntity);
            return Success("保存成功！",data);
        }


        /// <summary>
        /// Returns the raw token string; ComeMaerial2 and EditOrSaveTags also call it directly as a
        /// method before each tag push.
        /// </summary>
        [HttpGet]
        public async Task<string> testTags(){
             var token=await _IElectronicTagInterface.GetToken();
             return token;
        }

        /// <summary>
        /// Anonymous; takes a token from testTags and returns the store id that batchUpdateBrush
        /// needs.
        /// </summary>
        [HttpGet]
        [AllowAnonymous]
        public async Task<string> GetStoreID(string token){
             var storeid=await _IElectronicTagInterface.GetStoreId(token);
             return storeid;
        }


        /// <summary>
        /// Anonymous login: one log entry is built up front and written on every exit path, with
        /// F_ExecuteResult 0 for each failure and 1 for success.
        /// </summary>
        [HttpPost]
        [AllowAnonymous]
        public async Task<IActionResult> ConfirmUserInfo([FromForm] string account, [FromForm] string password)
         {
            LogEntity logEntity = new LogEntity();
            logEntity.F_CategoryId = 1;
            logEntity.F_OperateTypeId = ((int)OperationType.Login).ToString();
            logEntity.F_OperateType = ((OperationType)OperationType.Login).GetDescription();
            logEntity.F_OperateAccount = account;
            logEntity.F_OperateUserId = account;
            logEntity.F_Module = ConfigHelper.GetConfig().SoftName;
            UserEntity userEntity = await _userIBLL.GetEntityByAccount(account);
            // An unknown account gets the same reply as a wrong password, so the response does not
            // reveal which check failed.
            if (userEntity == null)
            {
                logEntity.F_ExecuteResult = 0;
                logEntity.F_ExecuteResultJson = "没有此账号!";
                await _logIBLL.Write(logEntity);
                return Fail("账号密码不匹配");
            }

            // Only an F_EnabledMark of exactly 1 passes; any other value, such as 0, is treated as
            // locked.
            if (userEntity.F_EnabledMark != 1)
            {
                logEntity.F_ExecuteResult = 0;
                logEntity.F_ExecuteResultJson = "账户被系统锁定,请联系管理员!";
                await _logIBLL.Write(logEntity);
                return Fail("账户被系统锁定,请联系管理员!");
            }

            // The password becomes a lowercase hex MD5 string: UTF-8 bytes, then a 16-byte digest,
            // then BitConverter text such as "0A-FF-…", with the dashes removed and the text
            // lowercased, giving 32 characters, for example "0aff…". A null password throws in
            // GetBytes.
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(password);
            var md5 = new SshNet.Security.Cryptography.MD5();
            var newPwd = md5.ComputeHash(bytes);
            var pwdText = BitConverter.ToString(newPwd).Replace("-", "").ToLower(); 

            // The hex string is checked against the stored password with the account's secret key.
            var isOk = _userIBLL.IsPasswordOk(userEntity.F_Password, pwdText, userEntity.F_Secretkey);
            if (!isOk)
            {
                logEntity.F_ExecuteResult = 0;
                logEntity.F_ExecuteResultJson = "账号密码不匹配";
                await _logIBLL.Write(logEntity);
                return Fail("账号密码不匹配");
            }

            // Success is logged before the token is issued, so a failure in EncodeToken leaves a
            // success entry in the log.
            logEntity.F_ExecuteResult = 1;
            logEntity.F_ExecuteResultJson = "登录成功";
            await _logIBLL.Write(logEntity);
            //token
            string token = _operator.EncodeToken(userEntity.F_UserId,userEntity.F_RealName,account);

            return Success(token);
         }

    
        /// <summary>
        /// Anonymous scan action: parse the code, find the order, validate the station, then
        /// refresh the tag of each channel whose technology material appears in that station's BOM.
        /// </summary>
        [HttpPost]
        [AllowAnonymous]
        public async Task<IActionResult> ComeMaerial2(string StationName,string MaterialCode,string UserId){
            //扫描时，传过来 产品型号+火零+订货号  
           // 将订货号后获取所有订单
            if(MaterialCode==null || MaterialCode=="")
            {
                // This check runs first because CovertScanCode calls IndexOf on the string and
                // would throw on null.
                return Fail("当前扫码的数据为空！请重新扫描");
            }
            //料码转换
            ScanProductInfo ModelInfo=this.CovertScanCode(MaterialCode);
            // Null means the code contains no "LD" after its "_" prefix.
            if(ModelInfo==null)
            {
                return Fail("当前扫码的数据无法识别！请重新扫描");
            }
            // All orders are loaded unfiltered and then filtered in memory; when several match
            // both codes, the first one wins.
            var CurrentOrderInfo=(await _iOrderPlanBLL.GetList("")).Where(x=> x.ProductCode==ModelInfo.productCode&&x.itemCode==ModelInfo.itemCode).FirstOrDefault();
                     //订单不存在
            if(CurrentOrderInfo==null)
            {
                  return Fail("当前订货号没有当前的订单信息！");
            }

            //验证工站号是否存在
            var equipments=await _IEquipmentManageBLL.GetList("");
            // The station is matched by display name against StationName, and the first match wins
            // if names repeat.
            var station = equipments.Where(x => x.EquipmentName == StationName).FirstOrDefault();
            if(station==null){
                 return Fail("不存在当前工站，提交错误!");
            }
            // The filter is built by string concatenation, so a product code of P1 gives
            // {"productcode":"P1"}.
            var productboms =await _iProductBOMInfoBLL.GetList("{\"productcode\":\""+CurrentOrderInfo.ProductCode+"\"}");
            // A BOM line belongs to this station when its operationCode equals the station's
            // EquipmentNumber rather than its id.
            var currentBoms=productboms.Where(l=>l.operationCode==station.EquipmentNumber).ToList();
            // Channels, by contrast, link to the station through o_StationFK and EquipmentId.
            var channelList=(await _iMaterialChannelManagementBLL.GetList("")).Where(x=>x.o_StationFK==station.EquipmentId).ToList();

            var technologyList=(await this._iTechnologyMaterialInfoBLL.GetListByConditions("")).Where(y => y.EquipmentId == station.EquipmentId).ToList();
            if(technologyList==null)
            {
                    return Fail("没有在当前工站匹配到所上物料信息，请确定来料！");
            }
            // A technology material is kept only if its code appears in this station's BOM; if
            // none match, the loop does nothing and the action still reports success.
            var technologyListBom=technologyList.Where(y => currentBoms.Any(b=>b.materialCode == y.t_materialCode)).ToList();
            foreach (var item in technologyListBom)
            {
                // A material with no channel on this station is skipped without any message.
                var ce=channelList.Where(p=> p.o_OnlineId==item.o_OnlineId).FirstOrDefault();
                if(ce!=null){
                    // The tag record is keyed by the channel's ElectronicLabel2 value.
                    var electTag=await this._IElecttagManageBLL.GetEntity(ce.ElectronicLabel2);
                    if(electTag!=null){
                        // Tags whose stored material already equals this material are not pushed
                        // again.
                        if(electTag.E_MaterialNo!=item.t_materialCode){
                            // 如果PDA里没有记录料码关系,就是绑定
                            #region 绑定PDA
                                    if(electTag.E_MaterialNo=="" || electTag.E_MaterialNo==null)
                                    {
                                        // The binding is saved only when the tag had no material;
                                        // a tag holding a different material gets the push below
                                        // but keeps its stored value.
                                        electTag.E_MaterialNo= item.t_materialCode;
                                        await this._IElecttagManageBLL.SaveEntity(electTag.E_Id,electTag);
                                    }
                            #endregion
                            #region 刷图
                                    //向电子标签发送![](&materialCode=8800349640&materialName =HB003464 )  id  11011001110011 
                                    XCElectrialTag tag=new XCElectrialTag();
                                    tag.id =electTag.E_TagAddress;
                                    tag.materialName=item.t_materialName;                                     //物料名称
                                    tag.materialBatchco=item.t_materialCode;                                  //料码
                                    tag.materialCode=item.t_materialCode;
                                    // A new token and store id are fetched for each tag pushed in
                                    // the loop.
                                    var token=await this.testTags();
                                    var storeid=await this.GetStoreID(token);
                                    var taginfor= await this._IElectronicTagInterface.batchUpdateBrush(token,storeid,tag);
                                    var resultContent=JsonConvert.DeserializeObject<tagResultContent>(taginfor);
                            #endregion


                        }
                    }
                }
            }
             // Returned whatever number of tags were pushed, including zero.
             return Success("当前站刷图成功！");

        }

        /// <summary>
        /// Given a channel and an incoming record, it either rebinds the channel's tag to the
        /// record's material and pushes it, or, when the tag already holds that material, sends an
        /// LED command.
        /// </summary>
        private async Task<IActionResult> EditOrSaveTags(iappdev.Dl_mm_onlinematerialchannelEntity channel,Dl_mm_comematerialrecordEntity materi){
            if(channel==null)
            {
                return Fail("没有找到该物料对应的料道！");
            }
            // The tag is looked up by the channel's ElectronicLabel2 value.
            var tagEnt=await this._IElecttagManageBLL.GetEntity(channel.ElectronicLabel2);
            //修改当前料道 对应电子料牌 物料编号 如果为空 就在电子料牌对应PLAC上绑定当前物料编号
            if(tagEnt.E_MaterialNo==null || tagEnt.E_MaterialNo!=materi.l_MaterialNumber)
            {
                // The new material is saved to the tag record before the push, so the stored
                // binding changes even if the push then fails.
                tagEnt.E_MaterialNo=materi.l_MaterialNumber;
                //向电子标签发送![](&materialCode=8800349640&materialName =HB003464 )  id  11011001110011 
                XCElectrialTag tag=new XCElectrialTag();
                tag.id =tagEnt.E_TagAddress;
                tag.materialName=materi.l_MaterialName;                                     //物料名称
                tag.materialBatchco=materi.l_MaterialNumber;                                  //料码
                tag.materialCode=materi.l_MaterialNumber;
                
                 await this._IElecttagManageBLL.SaveEntity(tagEnt.E_Id,tagEnt);
                var token=await this.testTags();
                var storeid=await this.GetStoreID(token);
                var taginfor= await this._IElectronicTagInterface.batchUpdateBrush(token,storeid,tag);
                var resultContent=JsonConvert.DeserializeObject<tagResultContent>(taginfor);
                // Only a response code of 200 counts as success; any other code returns the
                // service's msg as a failure.
                if(resultContent.code==200)
                {
                    return Success(resultContent);
                }
                return Fail(resultContent.msg);
            }
             // 发送菜单命令
            if(tagEnt.E_MaterialNo==materi.l_MaterialNumber){
                
                var token=await this.testTags();
                //0xD1 顶灯红色常亮
                String sendRedMenu="1704039616383815680";
                // 发送菜单命令
               this._IElectronicTagInterface.Led(token,tagEnt.E_TagAddress,sendRedMenu);
            }
            // Reached only after the LED command path.
            return Success("成功");
        }

    #region

        /// <summary>
        /// 物料行扫描值转换 
        /// </summary>
        private ScanProductInfo CovertScanCode(string scanCode)
         {
            // The product code is the text between the first "_" and the first "LD", and the item
            // code runs from "LD" to the end. For "A_P100LD55": start 2 and end 6 give "P100" and
            // "LD55". With no "_" the start is 0; with no "LD" the end is -1 and the method
            // returns null.
            ScanProductInfo scanProductInfo=new ScanProductInfo();
            int StarIndex=scanCode.IndexOf("_") + 1;                          //获取规则产品型号开始
            int EndIndex = scanCode.IndexOf("LD");                             //获取规则产品型号结束
            if (EndIndex < StarIndex) return null;                              //料码中没有型号
            scanProductInfo.productCode =scanCode.Substring(StarIndex,EndIndex-StarIndex);               //截取product 产品型号          
            scanProductInfo.itemCode=scanCode.Substring(EndIndex);

            return scanProductInfo;
         }

         private ScanMaterialInfo ConvertMaterialInfo(string ScanInfo)
         {
            // The material code is the text before the first '^', and the supply code is the next
            // four characters. The batch code follows the first occurrence of that supply code in
            // the whole string: for "M1^S001B9" this gives "M1", "S001" and "B9". A missing '^' or
            // fewer than four characters after it throws.
            string mcode=ScanInfo.Substring(0,ScanInfo.IndexOf('^'));
            string scode=ScanInfo.Substring( ScanInfo.IndexOf('^')+1 ,4);
            string bcode=ScanInfo.Substring(ScanInfo.IndexOf(scode)+4);
                       
             ScanMaterialInfo scanMaterialInfo=new ScanMaterialInfo();
             scanMaterialInfo.BatchCode=bcode;
             scanMaterialInfo.MaterialCode=mcode;
             scanMaterialInfo.SupplyCode=scode;
             return scanMaterialInfo;
         }

        /// <summary>
         /// 用来物料模型 创建该工序下所有物料
        /// </summary>
         public class ScanProductInfo
         {
             /// <summary>
             /// Filled only by CovertScanCode; itemCode keeps its leading "LD".
             /// </summary>
             public string productCode{get;set;}
             public string itemCode{get;set;}
        }

         /// <summary>
         /// 物料料码情报
         /// </summary>
         public class ScanMaterialInfo
         {
             /// <summary>
             /// Filled only by ConvertMaterialInfo; SupplyCode is always four characters long.
             /// </summary>
             public string MaterialCode{get;set;}
             public string SupplyCode{get;set;}
             public string BatchCode{get;set;}
         }

         /// <summary>
         /// A wider tag field set than XCElectrialTag, adding barcode, quantity, specification and
         /// supplier text.
         /// </summary>
         public class ElectriaLTag
        {
            public string id { get; set; }
            public string storeId { get; set; }
            public string Label_Number { get; set; }
            public string materialBatchco { get; set; }
            public string materialCode { get; set; }
            public string materialName { get; set; }
            public string barcode { get; set; }
            public string barcode1 { get; set; }
            public string coding { get; set; }
            public string name { get; set; }
            public string quantity { get; set; }
            public string specification { get; set; }
            public string supplier { get; set; }

        }

        /// <summary>
        /// Shape used to deserialize the batchUpdateBrush response string; code is compared with
        /// 200 and msg is the failure text.
        /// </summary>
        public class tagResultContent
        {
            public  int code { get; set; }
            public string msg { get; set; }
            public List<DataObject> Data { get; set; }
        }

        /// <summary>
        /// Each entry maps keys to per-item results in the response.
        /// </summary>
        public class DataObject
        {
            public Dictionary<string,InnerData> DataItem { get; set; }
        }

        /// <summary>
        /// Per-item result carried inside DataObject.DataItem.
        /// </summary>
        public class InnerData
        {
            public int Code { get; set; }
            public string Msg { get; set; }
            public string Data { get; set; }
        }

        /// <summary>
        /// Request body for batchUpdateBrush; the code fills id, materialName, materialBatchco and
        /// materialCode, and leaves storeId and Label_Number unset.
        /// </summary>
        public class XCElectrialTag
        {
            public string id { get; set; }
            public string storeId { get; set; }
            public string Label_Number { get; set; }
            public string materialBatchco { get; set; }
            public string materialCode { get; set; }
            public string materialName { get; set; }
        }

    }
         #endregion
}
