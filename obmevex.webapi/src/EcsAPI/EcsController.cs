/*
 * Serves anonymous HTTP endpoints that assembly stations call to start a product on the line,
 * leave a station, upload scanned part barcodes, and fetch a station's materials and assembly
 * order. Most actions begin by finding the order plan whose ProductCode matches the request. When
 * that plan's Param1 is "0", station events are also posted to the MES server through
 * TagHttpTUtillools.HttpPostBack, using URLs and a token read from configuration; a failed post is
 * written to the log and does not fail the request. A station's operation code comes from its
 * station-management record, and ZP40 stations building products whose type contains "B" use
 * m_param1 instead. Each product code has one history row: BeginAndEnd creates it if it is
 * missing, and ExitStep's SaveData creates or updates it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using evtelio.autofac.extension;
using obmevex.application;
using obmevex.cache;
using obmevex.iapplication;
using obmevex.operat;
using obmevex.util;
using obmevex.webapi.Controllers.EcsAPI;
using obmevex.webapi.Controllers.Oem;
using obmevex.webapi.Controllers.Other;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using obmevex.iappdev;
using ibll;

namespace obmevex.webapi.Controllers.EcsAPI
{
    /// <summary>
    /// Each action is reached at EcsAPI/Ecs/{ActionName}, because the [controller] token drops the
    /// "Controller" suffix from the class name.
    /// </summary>
    [Route("EcsAPI/[controller]/[action]")]
    public class EcsController : MvcControllerBase

    {
        private const int IdLength = 12; // 定义一个常量来表示 ID 的长度
        private readonly IOrderPlanTraceBLL _iOrderPlanTraceBLL;
        private readonly IOrderPlanBLL _iOrderPlanBLL;
        private readonly IOrderPlanRunningBLL _iOrderPlanRunningBLL;
        private readonly IOrderPlanFinishBLL _iOrderPlanFinishBLL;
        private readonly IProductBOMInfoBLL _IProductBOMInfoBLL;
        private readonly IScanCodeHistoryBLL _scanCodeHistoryBLL;
        private readonly IProductMarkingInfoBLL _iProductMarkingInfoBLL;
        private readonly IAssembleConfigrationBLL _iAssembleConfigrationBLL;
        private readonly IOrderPlanBLL _orderPlanBLL;
        private readonly IProductBOMInfoBLL _productBOMInfoBLL;
        private readonly IMESStationManageBLL _mESStationManageBLL;
        private readonly IConfiguration _configuration;
        private readonly LogIBLL _logIBLL;
        private readonly ibll.IHistoryBLL _historyBLL;

        /// <summary>
        /// Maps a station name to an array of material codes. It is filled once per controller
        /// instance in the constructor, and ZP50_2 maps to an empty array.
        /// </summary>
        private readonly Dictionary<string, string[]> mDic = new Dictionary<string, string[]>();
        /// <summary>
        /// Stores each injected business-logic service. Two parameters have the IOrderPlanBLL type
        /// and go to separate fields, and the same holds for IProductBOMInfoBLL. The constructor
        /// then builds the station-to-material table.
        /// </summary>
        public EcsController(ibll.IHistoryBLL historyBLL, IOrderPlanTraceBLL iOrderPlanTraceBLL, IOrderPlanBLL iOrderPlanBLL,
         IOrderPlanRunningBLL iOrderPlanRunningBLL, IOrderPlanFinishBLL iOrderPlanFinishBLL, IProductBOMInfoBLL iProductBOMInfoBLL,
         IProductMarkingInfoBLL iProductMarkingInfoBLL, IAssembleConfigrationBLL iAssembleConfigrationBLL, IOrderPlanBLL
         orderPlanBLL, IProductBOMInfoBLL productBOMInfoBLL, LogIBLL logIBLL, IMESStationManageBLL mESStationManageBLL,
         IConfiguration configuration, ITechnolgyBLL technolgyBLL, IScanCodeHistoryBLL scanCodeHistoryBLL)
        {
            _iProductMarkingInfoBLL = iProductMarkingInfoBLL;
            _iOrderPlanTraceBLL = iOrderPlanTraceBLL;
            _iOrderPlanBLL = iOrderPlanBLL;
            _iOrderPlanRunningBLL = iOrderPlanRunningBLL;
            _iOrderPlanFinishBLL = iOrderPlanFinishBLL;
            _IProductBOMInfoBLL = iProductBOMInfoBLL;
            _iAssembleConfigrationBLL = iAssembleConfigrationBLL;
            _orderPlanBLL = orderPlanBLL;
            _productBOMInfoBLL = productBOMInfoBLL;
            _mESStationManageBLL = mESStationManageBLL;
            _configuration = configuration;
            _historyBLL = historyBLL;
            _logIBLL = logIBLL;
            _scanCodeHistoryBLL = scanCodeHistoryBLL;
            string[] zp80 = { "LD6003405662", "LD9008311293", "LD0009524021", "LD0009033276", "LD0009182580C", "LDCN3626290", "LD6003405513" };
            string[] bz01 = { "LD2933230501", "LD0009143506", "LD0009143218", "LD9456622505", "LD0009280367", "LD0009280400", "LD2933011300", "LD0009632713", "LD2333200404", "LD2933231403" };
            // An empty array, so ZP50_2 has a key in the table but no material codes.
            string[] r50 = { };
            string[] zp60 = { "LD0009146158", "LD9381660312", "LD0009631071", "LD9007341309", "LD0009143002", "LD0009143002", "LD0009146151", "LD0009146152", "LD0009146153", "LD0009146154", "LD0009146155", "LD0009146156", "LD0009146157" };
            string[] zp40_2 = { "LD2933240206", "LD9289003580", "LD9289003582", "LD9289003583", "LD9289003584", "LD9289003586", "LD0009215627" };
            string[] zp40_1 = { "LD0009215627" };
            string[] zp90 = { "LD0009524021", "LD0009524029", "LD0009620167" };
            string[] zp20 = { "LD2933435106", "LD9385600326", "LD2933233108-12" };

            // Dictionary.Add throws on a duplicate key, so each station name may be added only
            // once. The eight keys added here are all distinct.
            mDic.Add("ZP80", zp80);
            mDic.Add("ZP50_2", r50);
            mDic.Add("ZP60", zp60);
            mDic.Add("ZP40_1", zp40_1);
            mDic.Add("ZP40_2", zp40_2);
            mDic.Add("ZP20", zp20);
            mDic.Add("ZP90", zp90);
            mDic.Add("BZ01", bz01);
        }

        /// <summary>
        /// 工站点击离站
        /// </summary>
        [HttpPost]
        [AllowAnonymous]
        public async Task<IActionResult> ExitStep(ExitStepInputDto input)
        {
            // Loads every order plan with an empty filter and picks the first whose ProductCode
            // matches in memory. If several plans share the code, the first one returned wins.
            var orderPlan = (await _orderPlanBLL.GetList("")).Where(x => x.ProductCode == input.ProductCode).FirstOrDefault();
            if (orderPlan == null)
            {
                return Fail("没有当前的订单信息，请检查");
            }
            // The BLL GetList methods take a JSON string holding a SQL condition with
            // @-placeholders plus an object that supplies their values. Here the station is looked
            // up by its m_operationIdFK, which must equal the device name.
            var query = new
            {
                searchWhere = " 1=1 and t.m_operationIdFK=@m_operationIdFK",
                searchParams = new { m_operationIdFK = input.DeviceName }
            };
            var stationMangeEnt = (await _mESStationManageBLL.GetList(JsonConvert.SerializeObject(query))).FirstOrDefault();
            if (stationMangeEnt == null)
            {
                return Fail("不存在当前工站");
            }
            // Chooses the operation code sent to MES. A device name containing "ZP40" together
            // with a product type containing "B" selects m_param1. Every other case uses
            // m_operationCodeFk. For example, device "ZP40_1" with type "XB" gives m_param1, and
            // device "ZP60" with the same type gives m_operationCodeFk.
            var stationCode = "";
            if (input.DeviceName.Contains("ZP40") && orderPlan.ProductType.Contains("B"))
            {
                stationCode = stationMangeEnt.m_param1;
            }
            else
            {
                stationCode = stationMangeEnt.m_operationCodeFk;
            }
            try
            {
                // MES upload and line-end handling happen only when Param1 is exactly "0". Any
                // other value, null included, takes the else branch.
                if (orderPlan.Param1 == "0")
                {
                    //上传采集数据
                    try
                    {
                        // A null Data list throws a NullReferenceException here. The catch below
                        // handles it by writing an upload-error log entry, and the end-of-line
                        // handling after that catch still runs.
                        if (input.Data.Count > 0)
                        {
                            var lst = new List<UpLoadDataToMesVO>();
                            foreach (var item in input.Data)
                            {
                                var vo = new UpLoadDataToMesVO()
                                {
                                    ID = GenerateUniqueId(orderPlan),
                                    lineId = "200000581",
                                    operationCode = stationCode,
                                    itemCode = orderPlan.itemCode,
                                    productCode = orderPlan.ProductCode,
                                    inputDate = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"),
                                    checkInput = item.CheckInput,
                                    isNormal = item.CheckResult == "1" ? 1 : item.CheckResult == "2" ? 0 : 1,
                                    characterName = item.CheckName,
                                    cNumber = item.CheckCode,
                                    unit = item.CheckUnit,
                                };
                                lst.Add(vo);
                            }
                            // Posts all collected check items to the configured saveTwoPlant
                            // address in a single request. A non-JSON reply or a null response
                            // object throws, and the catch below logs it.
                            var str = await TagHttpTUtillools.HttpPostBack(_configuration["MesServer:saveTwoPlant"], JsonConvert.SerializeObject(lst),
                             _configuration["MesServer:Token"]);
                            var c = JsonConvert.DeserializeObject<Response>(str);
                            if (c.code != 200)
                            {
                                // A reply code other than 200 is only logged, with category 2.
                                // Processing goes on to the line-end step as if the upload had
                                // worked.
                                var user = await CurrentUser();
                                await _logIBLL.Write(new LogEntity()
                                {
                                    F_CategoryId = 2,
                                    F_OperateTypeId = ((int)OperationType.Execute).ToString(),
                                    F_OperateType = ((OperationType)OperationType.Execute).GetDescription(),
                                    F_OperateAccount = user.F_Account,
                                    F_OperateUserId = user.F_UserId,
                                    F_ExecuteResult = 1,
                                    F_ExecuteResultJson = "上传数据接口请求失败！"
                                });
                            }
                        }
                    }
                    catch (Exception)
                    {
                        var user = await CurrentUser();
                        await _logIBLL.Write(new LogEntity()
                        {
                            F_CategoryId = 4,
                            F_OperateTypeId = ((int)OperationType.Error).ToString(),
                            F_OperateType = ((OperationType)OperationType.Execute).GetDescription(),
                            F_OperateAccount = user.F_Account,
                            F_OperateUserId = user.F_UserId,
                            F_ExecuteResult = 1,
                            F_ExecuteResultJson = "上传数据接口请求错误！"
                        });
                    }
                    // Values 3 and 4 both mark the product's last exit. The MES completion call
                    // with operation code "3090" comes first, and then Endelete moves the running
                    // plan into the finish table and deletes the plan, running and BOM rows.
                    if (input.IsBeginOrEnd == 3 || input.IsBeginOrEnd == 4)//结束
                    {
                        //进入服务器
                        await MesBeginAndEnd(input.ProductCode, orderPlan, "3090");
                        //入库表
                        await Endelete(input.ProductCode, orderPlan);
                    }
                }
                else//线下
                {
                    // When Param1 is not "0", a final exit sends nothing to MES. It only sets the
                    // order plan's IsRunning to 1 and saves the plan.
                    if (input.IsBeginOrEnd == 3 || input.IsBeginOrEnd == 4)//结束
                    {
                        orderPlan.IsRunning = 1;
                        await _orderPlanBLL.SaveEntity(orderPlan.OrderPlanId, orderPlan);
                    }
                }
            }
            catch (System.Exception)
            {

            }

            //保存记录
            await SaveData(input, orderPlan);
            return Success("成功");
        }

        /// <summary>
        /// 上下线点击开始
        /// </summary>
        /// <param name="productCode">序列号</param>
        [HttpGet]
        [AllowAnonymous]
        public async Task<IActionResult> BeginAndEnd([Required] string productCode)
        {
            // Same lookup as ExitStep: all plans are loaded and filtered by product code in
            // memory.
            var orderPlan = (await _orderPlanBLL.GetList("")).Where(x => x.ProductCode == productCode).FirstOrDefault();
            if (orderPlan == null)
            {
                return Fail("没有当前的订单信息，请检查");
            }
            // The MES start call with operation code "3010" goes out only for plans whose Param1
            // is "0". Its failures are logged inside MesBeginAndEnd and never stop this action.
            if (orderPlan.Param1 == "0")
            {
                await MesBeginAndEnd(productCode, orderPlan, "3010");
            }
            // IsRunning is set to 3 and saved for every plan, whatever its Param1 value.
            orderPlan.IsRunning = 3;
            await _orderPlanBLL.SaveEntity(orderPlan.OrderPlanId, orderPlan);
            //存储用
            var querySample = new
            {
                searchWhere = " 1=1 and t.ProductCode=@ProductCode",
                searchParams = new { ProductCode = productCode }
            };
            // A history row is created only when none exists for this product code. Calling this
            // action again for the same product therefore never adds a second row.
            var historyList = (await _historyBLL.GetList(JsonConvert.SerializeObject(querySample)));
            if (historyList.FirstOrDefault() == null)
            {
                // Passing null as the key makes SaveEntity insert a new row. Only the order fields
                // and CreateTime are filled, and the station columns are left for ExitStep to
                // write.
                await _historyBLL.SaveEntity(null, new ibll.Cw_historyEntity()
                {
                    ProductCode = productCode,
                    ProductType = orderPlan.ProductType,
                    ItemCode = orderPlan.itemCode,
                    WipEntityName = orderPlan.WipEntityName,
                    BomHeaderId = orderPlan.BomHeaderId,
                    CreateTime = DateTime.Now

                });
            }
            return Success("成功");
        }


        /// <summary>
        /// 装配台获取当前装配的物料信息
        /// </summary>
        /// <param name="gSEntity"></param>
        /// <returns></returns>
        [HttpPost]
        [AllowAnonymous]
        public async Task<IActionResult> GetAllCurrentAllMaterial(GetSortDatasListInputDto gSEntity)
        {
            // The filter is done in the query itself, through a parameterized ProductCode
            // condition. ExitStep and BeginAndEnd instead filter all plans in memory.
            var query = new
            {
                searchWhere = " 1=1 and t.ProductCode=@ProductCode",
                searchParams = new { ProductCode = gSEntity.productCode }
            };
            var orderPlan = (await _orderPlanBLL.GetList(JsonConvert.SerializeObject(query))).FirstOrDefault();
            if (orderPlan == null)
            {
                return Fail("没有当前的订单信息，请检查");
            }
            // Takes the BOM rows for this product at the station's resolved operation code. An
            // unknown station name yields an empty list, so the response carries an empty material
            // list.
            var realDatas = await GetStationBomList(gSEntity, orderPlan);
            List<OnlineMatrtialInfoController.InstructionMaterial> materialLst = new List<OnlineMatrtialInfoController.InstructionMaterial>();
            foreach (var item in realDatas)
            {
                OnlineMatrtialInfoController.InstructionMaterial ins = new OnlineMatrtialInfoController.InstructionMaterial();
                ins.materialName = item.materialName;
                ins.materialCode = item.materialCode;
                ins.quantity = item.quanity;
                // tighValue is always sent as an empty string. Each item carries only the BOM
                // row's name, code and quantity.
                ins.tighValue = "";
                materialLst.Add(ins);
            }
            return Success(materialLst);
        }

        /// <summary>
        /// 获取象限零件排序建议
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [HttpPost]
        [AllowAnonymous]
        public async Task<IActionResult> GetSortDatasList(GetSortDatasListInputDto input)
        {
            // A product code that is null, empty or whitespace is rejected before any lookup.
            if (string.IsNullOrWhiteSpace(input.productCode))
            {
                return Fail("序列号不能为空");
            }
            var query = new
            {
                searchWhere = " 1=1 and t.ProductCode=@ProductCode",
                searchParams = new { ProductCode = input.productCode }
            };
            var orderPlan = (await _orderPlanBLL.GetList(JsonConvert.SerializeObject(query))).FirstOrDefault();
            if (orderPlan == null)
            {
                return Fail("没有当前的订单信息，请检查");
            }
            // A Param1 of "1" selects the config-driven variant. Every other value, null included,
            // uses the station-BOM variant.
            if (orderPlan.Param1 == "1")
            {
                return Success(await GetSortDatasList_Temp(input, orderPlan));
            }
            else
            {
                return Success(await GetSortDatasList_real(input, orderPlan));
            }
        }

        private async Task<List<Dl_bb_configurationtableEntity>> GetSortDatasList_real(GetSortDatasListInputDto input, Dl_om_orderplanmanageEntity orderplan)
        {
            // Station-BOM variant: the product's BOM rows at the station's operation code decide
            // which configured materials appear in the result.
            var StatinBomList = await GetStationBomList(input, orderplan);
            //stationBomList 获取工位零件号列表
            var StatinBomCodeList = StatinBomList.Select(x => x.materialCode).ToList();
            //获取组装配置记录表
            var assembleConfigLists = (await _iAssembleConfigrationBLL.GetList(""))
                .Where(y => y.p_ProductType == orderplan.ProductType && y.p_WorkStation == input.stationName).ToList();
            // Keeps only the configuration rows for this product type and station whose material
            // number is in the station BOM. A configured material missing from the BOM is
            // therefore dropped.
            var configList = assembleConfigLists.ToList().Where(a => StatinBomCodeList.Contains(a.p_MaterialNo)).ToList();
            // The result is sorted by p_AssembleSort, which gives the suggested assembly order.
            var realConfigList = configList.OrderBy(y => y.p_AssembleSort).ToList();
            //数量替换
            for (var i = 0; i < realConfigList.Count(); i++)
            {
                // First always finds a match, because every remaining row's material number was
                // taken from this same BOM list. If a code appears twice in the BOM, the quantity
                // of its first occurrence is used.
                var materialEntity = StatinBomList.First(p => p.materialCode == realConfigList[i].p_MaterialNo);
                if (materialEntity != null)
                {
                    // This writes the BOM quantity over the configured p_Quantity on the returned
                    // entities. The caller therefore sees the product's own quantities.
                    realConfigList[i].p_Quantity = materialEntity.quanity;
                }
            }
            return realConfigList;
        }

        private async Task<List<Dl_bb_configurationtableEntity>> GetSortDatasList_Temp(GetSortDatasListInputDto input, Dl_om_orderplanmanageEntity orderplan)
        {
            //方案二模拟数据
            var assembleConfigLists = (await _iAssembleConfigrationBLL.GetList(""))
            .Where(y => y.p_ProductType == orderplan.ProductType && y.p_WorkStation == input.stationName).ToList();
            var configList = assembleConfigLists.ToList();
            // Here the configuration decides the candidate materials. Their numbers become the IN
            // list for the BOM query, which is not limited to any operation code.
            var sqlin = configList.Select(x => x.p_MaterialNo).ToArray();
            var StatinBomList = await GetStationBomList_Temp(input, orderplan, sqlin);
            if (input.stationName == "ZP80")
            {
                // At ZP80 one BOM row for this material code is removed when its operationCode is
                // not "3080". List.Remove deletes only the first such row, so any further matching
                // rows stay in the list.
                if (StatinBomList.Exists(q => q.materialCode == "LD0009524021" && q.operationCode != "3080"))
                {
                    StatinBomList.Remove(StatinBomList.FirstOrDefault(q => q.materialCode == "LD0009524021" && q.operationCode != "3080"));
                }
            }
            else if (input.stationName == "ZP90")
            {
                // At ZP90 the opposite rule applies: one row for the same material code whose
                // operationCode is "3080" is removed. This keeps the two stations from both
                // listing the same row.
                if (StatinBomList.Exists(q => q.materialCode == "LD0009524021" && q.operationCode == "3080"))
                {
                    StatinBomList.Remove(StatinBomList.FirstOrDefault(q => q.materialCode == "LD0009524021" && q.operationCode == "3080"));
                }
            }
            //stationBomList 获取工位零件号列表
            var StatinBomCodeList = StatinBomList.Select(x => x.materialCode).ToList();
            // From here on the steps match the station-BOM variant: keep configured rows found in
            // the BOM, sort them by p_AssembleSort, and copy in the BOM quantity.
            var configList1 = configList.ToList().Where(a => StatinBomCodeList.Contains(a.p_MaterialNo)).ToList();
            var realConfigList = configList1.OrderBy(y => y.p_AssembleSort).ToList();
            //数量替换
            for (var i = 0; i < realConfigList.Count(); i++)
            {
                // First always finds a match here for the same reason as in the other variant,
                // because the rows were filtered against this BOM list.
                var materialEntity = StatinBomList.First(p => p.materialCode == realConfigList[i].p_MaterialNo);
                if (materialEntity != null)
                {
                    realConfigList[i].p_Quantity = materialEntity.quanity;
                }
            }
            return realConfigList;
        }

        /// <summary>
        /// Posts a start or completion event for the order plan to the configured assemblyFinish
        /// address, with the operation code passed in by the caller. A non-200 reply or any
        /// exception is logged, and the method returns normally, so callers always continue.
        /// </summary>
        private async Task MesBeginAndEnd(string productCode, Dl_om_orderplanmanageEntity orderPlan, string code)
        {
            try
            {
                // barcode carries the plan's itemCode, keypartSN is always empty, and productCode
                // comes from the plan rather than from the productCode parameter.
                var body = new
                {
                    lineId = "HZL",
                    operationCode = code,
                    keypartSN = "",
                    barcode = orderPlan.itemCode,
                    productCode = orderPlan.ProductCode
                };
                var str = await TagHttpTUtillools.HttpPostBack(_configuration["MesServer:assemblyFinish"], JsonConvert.SerializeObject(body),
                  _configuration["MesServer:Token"]);
                var c = JsonConvert.DeserializeObject<Response>(str);
                // A non-200 reply is logged as the Error operation type with category 2. The catch
                // below logs an exception as the Execute type with the same category.
                if (c.code != 200)
                {
                    var user = await CurrentUser();
                    await _logIBLL.Write(new LogEntity()
                    {
                        F_CategoryId = 2,
                        F_OperateTypeId = ((int)OperationType.Error).ToString(),
                        F_OperateType = ((OperationType)OperationType.Execute).GetDescription(),
                        F_OperateAccount = user.F_Account,
                        F_OperateUserId = user.F_UserId,
                        F_ExecuteResult = 1,
                        F_ExecuteResultJson = "上线完工接口请求失败！"
                    });
                }
            }
            catch (Exception)
            {
                var user = await CurrentUser();
                await _logIBLL.Write(new LogEntity()
                {
                    F_CategoryId = 2,
                    F_OperateTypeId = ((int)OperationType.Execute).ToString(),
                    F_OperateType = ((OperationType)OperationType.Execute).GetDescription(),
                    F_OperateAccount = user.F_Account,
                    F_OperateUserId = user.F_UserId,
                    F_ExecuteResult = 1,
                    F_ExecuteResultJson = "上线完工接口请求错误！"
                });
            }
        }

        /// <summary>
        /// 生成上传数据的ID
        /// </summary>
        /// <param name="orderplan"></param>
        /// <returns></returns>
        private string GenerateUniqueId(Dl_om_orderplanmanageEntity orderplan)
        {
            // Formats the MES start date as yy-MM-dd. A null MesStartDate makes startDate null, so
            // the Replace call below throws, and inside ExitStep that exception is caught and
            // logged as an upload error.
            var startDate = orderplan.MesStartDate?.ToString("yy-MM-dd");
            // Removing the dashes leaves six digits, in year, month, day order.
            startDate = startDate.Replace("-", "");
            // The plan order number is padded to at least four digits: 7 becomes "0007", while
            // 12345 stays "12345".
            var mesPlanOrder = orderplan.MesPlanOrder?.ToString("0000");
            // Concatenates date, "06" and order number. A six-digit date with the fixed "06" and
            // order 7 gives 6 + 2 + 4 = 12 characters ending in "060007".
            return startDate + "06" + mesPlanOrder;
        }
        /// <summary>
        /// Returns only the material codes from the station BOM list, in the order
        /// GetStationBomList returned them.
        /// </summary>
        private async Task<List<string>> GetStationBomCodeList(GetSortDatasListInputDto input, Dl_om_orderplanmanageEntity orderPlan)
        {
            List<string> materialCodeLst = new List<string>();
            var realDatas = await GetStationBomList(input, orderPlan);
            materialCodeLst = realDatas.Select(x => x.materialCode).ToList();
            return materialCodeLst;
        }
        /// <summary>
        /// Resolves the station record by name, picks its operation code with the same ZP40/"B"
        /// rule used in ExitStep, and loads this product's BOM rows for that code.
        /// </summary>
        private async Task<List<Dl_bm_productbominfoEntity>> GetStationBomList(GetSortDatasListInputDto input, Dl_om_orderplanmanageEntity orderPlan)
        {
            var query = new
            {
                searchWhere = " 1=1 and t.m_operationIdFK=@m_operationIdFK",
                searchParams = new { m_operationIdFK = input.stationName }
            };
            var stationMangeEnt = (await _mESStationManageBLL.GetList(JsonConvert.SerializeObject(query))).FirstOrDefault();
            // An unknown station name returns an empty list instead of failing. Callers then end
            // up with no materials or no sort suggestions.
            if (stationMangeEnt == null)
            {
                return new List<Dl_bm_productbominfoEntity>();
            }
            var stationCode = "";
            if (input.stationName.Contains("ZP40") && orderPlan.ProductType.Contains("B"))
            {
                stationCode = stationMangeEnt.m_param1;
            }
            else
            {
                stationCode = stationMangeEnt.m_operationCodeFk;
            }
            var query1 = new
            {
                searchWhere = " 1=1 and t.ProductCode=@ProductCode and t.operationCode=@operationCode",
                searchParams = new { ProductCode = orderPlan.ProductCode, operationCode = stationCode }
            };
            // GetList1 receives the product code and the resolved operation code as named query
            // parameters.
            var realDatas = (await _productBOMInfoBLL.GetList1(JsonConvert.SerializeObject(query1)));
            return realDatas.ToList();
        }

        /// <summary>
        /// Loads the product's BOM rows whose materialCode appears in the given array, regardless
        /// of operation code. The station name in the input is not used.
        /// </summary>
        private async Task<List<Dl_bm_productbominfoEntity>> GetStationBomList_Temp(GetSortDatasListInputDto input, Dl_om_orderplanmanageEntity orderPlan, string[] sqlin)
        {
            var query1 = new
            {
                searchWhere = " 1=1 and t.ProductCode=@ProductCode and t.materialCode in @materialCode",
                searchParams = new { ProductCode = orderPlan.ProductCode, materialCode = sqlin }
            };
            var realDatas = (await _productBOMInfoBLL.GetList1(JsonConvert.SerializeObject(query1)));
            return realDatas.ToList();
        }

        /// <summary>
        /// 入库记录表
        /// </summary>
        /// <param name="ProductCode"></param>
        /// <param name="orderPlan"></param>
        /// <returns></returns>
        private async Task Endelete(string ProductCode, Dl_om_orderplanmanageEntity orderPlan)
        {
            // Finds the running-plan row for the product. Without one the method does nothing, and
            // the order plan and BOM rows are kept.
            var orderPlanRun = (await _iOrderPlanRunningBLL.GetList("")).FirstOrDefault(x => x.ProductCode == ProductCode);
            if (orderPlanRun != null)
            {
                // The finish record is built from the running row before anything is deleted,
                // because that row is gone by the time the finish record is saved.
                var opf = new Dl_om_orderplanfinishEntity();
                opf.ProductCode = orderPlanRun.ProductCode;
                opf.BomHeaderId = orderPlanRun.BomHeaderId;
                opf.ItemId = orderPlanRun.ItemId;
                // IsRunning 4 marks the finished record. RealEndTime is the moment of this call,
                // and RealStartTime is copied from the running row.
                opf.IsRunning = 4;
                opf.itemCode = orderPlanRun.itemCode;
                opf.OrderPlanRunningId = orderPlanRun.OrderPlanRunningId;
                opf.OrderPlanId = orderPlanRun.OrderPlanId;
                opf.WipEntityId = orderPlanRun.WipEntityId;
                opf.WipEntityName = orderPlanRun.WipEntityName;
                opf.ProductType = orderPlanRun.ProductType;
                opf.RealStartTime = orderPlanRun.RealStartTime;
                opf.RealEndTime = DateTime.Now;
                opf.IsLocked = orderPlanRun.IsLocked;
                opf.MesPlanOrder = orderPlanRun.MesPlanOrder;
                opf.ErpStartDate = orderPlanRun.ErpStartDate;
                opf.MesStartDate = orderPlanRun.MesStartDate;

                // Deletes the running row and then the order plan for this product code. The
                // finish record is saved next, and the product's BOM rows are deleted last.
                await _iOrderPlanRunningBLL.DeleteByProductCode(orderPlanRun.ProductCode);
                await _orderPlanBLL.DeleteByProductCode(orderPlanRun.ProductCode);
                await _iOrderPlanFinishBLL.SaveEntity(null, opf);
                await _IProductBOMInfoBLL.DeleteByProductCode(orderPlanRun.ProductCode);
            }
        }


        /// <summary>
        /// 保存进出站记录
        /// </summary>
        /// <param name="dto"></param>
        /// <param name="orderPlan"></param>
        /// <returns></returns>
        private async Task SaveData(ExitStepInputDto dto, Dl_om_orderplanmanageEntity orderPlan)
        {
            // The history table holds one row per product code, and the existing row, if found, is
            // the one updated.
            var querySample = new
            {
                searchWhere = " 1=1 and t.ProductCode=@ProductCode",
                searchParams = new { ProductCode = dto.ProductCode }
            };
            var historyenity = (await _historyBLL.GetList(JsonConvert.SerializeObject(querySample))).FirstOrDefault();
            // A fresh entity is filled on each call. It carries the order fields and only the
            // column for the current station.
            var entity = new ibll.Cw_historyEntity()
            {
                ProductCode = dto.ProductCode,
                ProductType = orderPlan.ProductType,
                ItemCode = orderPlan.itemCode,
                WipEntityName = orderPlan.WipEntityName,
                BomHeaderId = orderPlan.BomHeaderId
            };
            // The device name selects which station column receives the serialized check data. A
            // name not listed here leaves every station column unset, and the row is saved without
            // station data.
            switch (dto.DeviceName)
            {
                case "ZP10":
                    entity.ZP10 = GetData(dto.DeviceName, dto);
                    // Only ZP10 sets CreateTime, taken from the request's begin date. A value
                    // DateTime.Parse cannot read throws, and because SaveData runs outside
                    // ExitStep's try block, the action fails.
                    entity.CreateTime = DateTime.Parse(dto.BeginDate);
                    break;
                case "ZP20":
                    entity.ZP20 = GetData(dto.DeviceName, dto);
                    break;
                case "ZP30":
                    entity.ZP30 = GetData(dto.DeviceName, dto);
                    break;
                case "ZP40_1":
                    entity.ZP40_1 = GetData(dto.DeviceName, dto);
                    break;
                case "ZP40_2":
                    entity.ZP40_2 = GetData(dto.DeviceName, dto);
                    break;
                case "ZP50_1":
                    entity.ZP50_1 = GetData(dto.DeviceName, dto);
                    break;
                case "ZP50_2":
                    entity.ZP50_2 = GetData(dto.DeviceName, dto);
                    break;
                case "ZP60":
                    entity.ZP60 = GetData(dto.DeviceName, dto);
                    break;
                case "ZP70_1":
                    entity.ZP70_1 = GetData(dto.DeviceName, dto);
                    break;
                case "ZP70_2":
                    entity.ZP70_2 = GetData(dto.DeviceName, dto);
                    break;
                case "ZP80":
                    entity.ZP80 = GetData(dto.DeviceName, dto);
                    break;
                case "ZP90":
                    entity.ZP90 = GetData(dto.DeviceName, dto);
                    break;
                case "BZ01":
                    entity.BZ01 = GetData(dto.DeviceName, dto);
                    break;
                case "BZ01_1":
                    entity.BZ01_1 = GetData(dto.DeviceName, dto);
                    break;
                case "BZ02":
                    entity.BZ02 = GetData(dto.DeviceName, dto);
                    break;
            }
            // An IsBeginOrEnd of 3 stamps UpdateTime. A value of 4 also stamps it and sets IsOK to
            // "2". Other values leave both fields unset.
            if (dto.IsBeginOrEnd == 3)//结束
            {
                entity.UpdateTime = DateTime.Now;
            }
            else if (dto.IsBeginOrEnd == 4)
            {
                entity.UpdateTime = DateTime.Now;
                entity.IsOK = "2";
            }
            // With no existing row, SaveEntity receives a null key and inserts. Otherwise the
            // existing ID is passed, and UpdateTime is set no matter what IsBeginOrEnd held.
            if (historyenity == null)
            {
                //新增
                await _historyBLL.SaveEntity(null, entity);
            }
            else
            {
                //修改
                entity.UpdateTime = DateTime.Now;
                await _historyBLL.SaveEntity(historyenity.ID, entity);
            }
        }

        /// <summary>
        /// Appends two items to the request's own Data list, the station's entry time and its exit
        /// time, then serializes the whole list. The result holds every check item plus these two.
        /// Each call grows dto.Data by two.
        /// </summary>
        string GetData(string name, ExitStepInputDto dto)
        {
            // CheckName joins the station name with the label. For example, "ZP20" becomes
            // "ZP20进站时间" with BeginDate as its input.
            dto.Data.Add(new CheckDataInfo()
            {
                CheckName = name + "进站时间",
                CheckCode = "",
                CheckInput = dto.BeginDate,
                CheckResult = "",
                CheckUnit = "",
            });
            dto.Data.Add(new CheckDataInfo()
            {
                CheckName = name + "出站时间",
                CheckCode = "",
                CheckInput = dto.EndDate,
                CheckResult = "",
                CheckUnit = "",
            });
            // Serializes the list after both time items have been added, so the stored JSON ends
            // with the entry and exit times.
            return JsonConvert.SerializeObject(dto.Data);
        }
        /// <summary>
        /// 装配扫码上传MES
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [HttpPost]
        [AllowAnonymous]
        public async Task<IActionResult> UploadScan(ScanCodeToMes.ScanInputDto input)
        {
            try
            {
                // Same product-code lookup as ExitStep, but any exception from here on is caught
                // below, and the action then returns "扫码错误".
                var orderPlan = (await _orderPlanBLL.GetList("")).Where(x => x.ProductCode == input.ProductCode).FirstOrDefault();
                if (orderPlan == null)
                {
                    return Fail("没有当前的订单信息，请检查");
                }
                // The barcode is split on "^". A barcode with no "^" has no second part, so the
                // next line throws and the catch answers with a failure.
                var results = input.Barcode.Split("^");
                // Material code is the first part. Batch is the second part without its last
                // character, and supplier code is the second part's first four characters.
                // "ABC^12345X" gives material "ABC", batch "12345" and supplier "1234". A second
                // part shorter than four characters throws.
                var materialBatch = results[1].Substring(0, results[1].Length - 1);
                var supplierCode = results[1].Substring(0, 4);
                var materialCode = results[0];

                // Looks up the scanning station by name. If nothing matches, endRoom is null and
                // the station-code choice below throws into the catch.
                var endRoom = (await _mESStationManageBLL.GetList(JsonConvert.SerializeObject(new
                {
                    searchWhere = " 1=1 and t.m_operationIdFK=@m_operationIdFK ",
                    searchParams = new { m_operationIdFK = input.StationName }
                }))).FirstOrDefault();

                var stationCode = "";
                // Same operation-code rule as ExitStep: ZP40 stations with a product type
                // containing "B" use m_param1.
                if (input.StationName.Contains("ZP40") && orderPlan.ProductType.Contains("B"))
                {
                    stationCode = endRoom.m_param1;
                }
                else
                {
                    stationCode = endRoom.m_operationCodeFk;
                }
                var query1 = new
                {
                    searchWhere = " 1=1 and t.productcode=@productcode and t.operationCode=@operationCode and t.materialCode=@materialCode",
                    searchParams = new { ProductCode = input.ProductCode, materialCode = materialCode, operationCode = stationCode }
                };
                // Finds the BOM row for this product, operation code and material. When none
                // exists, entity is null and reading operationId below throws, so a scan of a part
                // not in the station's BOM is answered with "扫码错误".
                var entity = (await _productBOMInfoBLL.GetList1(JsonConvert.SerializeObject(query1)))?.FirstOrDefault();

                var dto = new ScanCodeToMes.ScanToMesDto();
                var lst = new List<ScanCodeToMes.assembleScanDto>();
                var lstmodel = new ScanCodeToMes.assembleScanDto();
                lstmodel.barcode = input.Barcode;
                lstmodel.itemId = orderPlan.ItemId;
                lstmodel.lineId = "200000581";
                // lineOpId and materialId come from the BOM row. Item, product and scan time come
                // from the order plan and the request.
                lstmodel.lineOpId = entity.operationId;
                lstmodel.materialBatch = materialBatch;
                lstmodel.materialCode = materialCode;
                lstmodel.materialId = entity.materialId;
                lstmodel.productCode = input.ProductCode;
                lstmodel.scanDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                lstmodel.supplierCode = supplierCode;
                lst.Add(lstmodel);
                dto.assembleScanList = lst;
                // Sends a single-entry assembleScanList to the configured saveAssembly address.
                var str = await TagHttpTUtillools.HttpPostBack(_configuration["MesServer:saveAssembly"], JsonConvert.SerializeObject(dto),
                  _configuration["MesServer:Token"]);
                var c = JsonConvert.DeserializeObject<Response>(str);
                // A non-200 reply is logged, and the action returns "扫码上传失败" without saving scan
                // history. History is written only after MES accepts the scan.
                if (c.code != 200)
                {
                    var user = await CurrentUser();
                    await _logIBLL.Write(new LogEntity()
                    {
                        F_CategoryId = 4,
                        F_OperateTypeId = ((int)OperationType.Execute).ToString(),
                        F_OperateType = ((OperationType)OperationType.Execute).GetDescription(),
                        F_OperateAccount = user.F_Account,
                        F_OperateUserId = user.F_UserId,
                        F_ExecuteResult = 1,
                        F_ExecuteResultJson = "上传扫码信息接口请求失败！"
                    });

                    return Fail("扫码上传失败");
                }

                //扫码历史保存
                var his_entity = new Cw_scan_historyEntity()
                {
                    ScanCode = input.Barcode,
                    Station = input.StationName,
                    mCode = materialCode,
                    ProductCode = input.ProductCode,
                    CreateTime = DateTime.Now,
                    ProductType = orderPlan.ProductType
                };
                // Stores the raw barcode, station, parsed material code, product code and type.
                // This happens only after a successful upload.
                await _scanCodeHistoryBLL.SaveEntity(null, his_entity);
            }
            catch (Exception)
            {
                // Any exception during parsing, lookup, upload or history save is logged here with
                // category 4.
                var user = await CurrentUser();
                await _logIBLL.Write(new LogEntity()
                {
                    F_CategoryId = 4,
                    F_OperateTypeId = ((int)OperationType.Execute).ToString(),
                    F_OperateType = ((OperationType)OperationType.Execute).GetDescription(),
                    F_OperateAccount = user.F_Account,
                    F_OperateUserId = user.F_UserId,
                    F_ExecuteResult = 1,
                    F_ExecuteResultJson = "上传扫码信息接口请求错误！"
                });
                return Fail("扫码错误");
            }
            // A successful scan returns Success with no payload.
            return Success(null);
        }
    }
}
