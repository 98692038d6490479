/*
 * Serves HTTP endpoints for product production-trace records and for a MES integration flow that
 * follows one serial number from station entry to order completion. The plain CRUD actions pass
 * query JSON, pagination and keys straight to the trace business layer and wrap the results with
 * the base controller's Success and Fail helpers. The anonymous MES actions do the following:
 * SaveCurrentInfoTo records which product occupies a station, DeleteCurrentInfoTo archives that
 * occupancy into a history table, UploadCurrentStationToMes grades torque readings and posts them
 * to a configured quality endpoint, and SaveALLStationOrderInfo closes the order. Each MES action
 * loads full lists with an empty query and filters them in memory by product code or equipment
 * name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using obmevex.iappdev;
using obmevex.util;
using obmevex.webapi.Controllers.Other;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;

namespace obmevex.webapi.Controllers
{
    /// <summary>
    /// 产品生产轨迹
    /// </summary>
    [Route("DL_OrderManagement/[controller]/[action]")]
    public class OrderPlanTraceController : MvcControllerBase
    {
        /// <summary>
        /// Business layer for trace rows, used by the CRUD actions and by the final trace write in
        /// SaveALLStationOrderInfo.
        /// </summary>
        private readonly IOrderPlanTraceBLL _iOrderPlanTraceBLL;

        private readonly IOrderPlanBLL _iOrderPlanBLL;

        /// <summary>
        /// Running orders, matched by ProductCode in every MES action to identify the product being
        /// reported.
        /// </summary>
        private readonly IOrderPlanRunningBLL _iOrderPlanRunningBLL;

        private readonly IOrderPlanFinishBLL _iOrderPlanFinishBLL;

        private readonly IProductBOMInfoBLL _IProductBOMInfoBLL;

        private readonly IMaterialTraceBLL _IMaterialTraceBLL;

        private readonly IStationAndProductBLL _IStationAndProductBLL;

        private readonly IEquipmentManageBLL _iEquipmentManageBLL;

        /// <summary>
        /// History table for station occupancy; DeleteCurrentInfoTo inserts into it before removing
        /// the live row.
        /// </summary>
        private readonly IHisStationProductInfoBLL _IHisStationProductInfoBLL;

        private readonly IProductMarkingInfoBLL _iProductMarkingInfoBLL;

        private readonly IProcessAndMaterialBLL _iProcessAndMaterialBLL;

        private readonly ITechnologyMaterialInfoBLL _iTechnologyMaterialInfoBLL;

        private readonly IStoreItemCodeBLL _iStoreItemCodeBLL;

        private readonly IElecttagManageBLL _iElecttagManageBLL;

        private readonly IElectronicTagInterface _IElectronicTagInterface;

        private readonly IMaterialChannelManagementBLL _IMaterialChannelManagementBLL;

        public OrderPlanTraceController(IOrderPlanTraceBLL iOrderPlanTraceBLL, IOrderPlanBLL iOrderPlanBLL, IOrderPlanRunningBLL iOrderPlanRunningBLL, IOrderPlanFinishBLL iOrderPlanFinishBLL, IProductBOMInfoBLL iProductBOMInfoBLL, IMaterialTraceBLL iMaterialTraceBLL, IStationAndProductBLL iStationAndProductBLL, IEquipmentManageBLL iEquipmentManageBLL, IHisStationProductInfoBLL iHisStationProductInfoBLL, IProductMarkingInfoBLL iProductMarkingInfoBLL, IProcessAndMaterialBLL iProcessAndMaterialBLL, ITechnologyMaterialInfoBLL iTechnologyMaterialInfoBLL, IStoreItemCodeBLL iStoreItemCodeBLL, IElecttagManageBLL iElecttagManageBLL, IElectronicTagInterface iElectronicTagInterface, IMaterialChannelManagementBLL iMaterialChannelManagementBLL)
        {
            _iOrderPlanTraceBLL = iOrderPlanTraceBLL;
            _iOrderPlanBLL = iOrderPlanBLL;
            _iOrderPlanRunningBLL = iOrderPlanRunningBLL;
            _iOrderPlanFinishBLL = iOrderPlanFinishBLL;
            _IProductBOMInfoBLL = iProductBOMInfoBLL;
            _IMaterialTraceBLL = iMaterialTraceBLL;
            _IStationAndProductBLL = iStationAndProductBLL;
            _iEquipmentManageBLL = iEquipmentManageBLL;
            _IHisStationProductInfoBLL = iHisStationProductInfoBLL;
            _iProductMarkingInfoBLL = iProductMarkingInfoBLL;
            _iProcessAndMaterialBLL = iProcessAndMaterialBLL;
            _IMaterialChannelManagementBLL = iMaterialChannelManagementBLL;
        }
        /// <summary>
        /// 获取列表数据
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        [HttpGet]
        public async Task<IActionResult> GetList(string queryJson)
        {
            // queryJson is forwarded unchanged; how it filters is decided by the business layer.
            var data = await _iOrderPlanTraceBLL.GetList(queryJson);
            return Success(data);
        }
        /// <summary>
        /// 获取分页数据
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <param name="pagination">分页参数</param>
        /// <returns></returns>
        [HttpGet]
        public async Task<IActionResult> GetPageList([FromQuery]Pagination pagination, [FromQuery]string queryJson)
        {
            // The anonymous object initializer evaluates rows first, so total, page and records
            // are read only after the query has completed. Any values the business layer writes
            // into pagination during the query are what the client receives.
            var data = new
            {
                rows = await _iOrderPlanTraceBLL.GetPageList(pagination, queryJson),
                total = pagination.total,
                page = pagination.page,
                records = pagination.records
            };
            return Success(data);
        }
        /// <summary>
        /// 获取窗体数据
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        [HttpGet]
        public async Task<IActionResult> GetForm(string keyValue)
        {
            var data = await _iOrderPlanTraceBLL.GetEntity(keyValue);
            // A missing entity yields a success response with no payload rather than a failure, so
            // callers must check for absent data.
            if (data == null) return Success();
            // Wraps the entity under a "data" property.
            var obj = new
            {
                data
            };
            return Success(obj);
        }
        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        [HttpPost]
        public async Task<IActionResult> DeleteForm([FromForm] string keyValue)
        {
            // Exceptions from Delete propagate; otherwise the success message is returned without
            // checking whether a row existed.
            await _iOrderPlanTraceBLL.Delete(keyValue);
            return SuccessInfo("删除成功！");
        }
        /// <summary>
        /// 保存表单（新增、修改）
        /// </summary>
        /// <param name="dl_om_ordertraceEntity">实体数据</param>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        [HttpPost]
        public async Task<IActionResult> SaveForm([FromForm] string keyValue, Dl_om_ordertraceEntity dl_om_ordertraceEntity)
        {
            // The MES actions below pass null as keyValue to create new rows through the same
            // SaveEntity pattern. The value returned here is sent back to the client as the id.
            var data = await _iOrderPlanTraceBLL.SaveEntity(keyValue, dl_om_ordertraceEntity);
            object id = data;
            return Success("保存成功！", id);
        }

        #region MES对接
        /// <summary>
        /// Request body for the final offline call. Tags holds the station parameters and is stored
        /// whole, as JSON, in the trace record.
        /// </summary>
        public class UpAllInfo
        {
            /// <summary>
            /// 序列号
            /// </summary>
            public string ProductCode { get; set; }
            /// <summary>
            /// 上传的参数
            /// </summary>
            public Dictionary<string, string> Tags { get; set; }
        }
        /// <summary>
        /// MES接口获取产品的生产数据
        /// </summary>
        /// <param name="upAllInfo"></param>
        /// <returns></returns>
        [HttpPost]
        [AllowAnonymous]
        public async Task<IActionResult> SaveALLStationOrderInfo(UpAllInfo upAllInfo)
        {
            var order1 = _iOrderPlanRunningBLL.GetList("");
            var order2 = _iOrderPlanBLL.GetList("");
            if (order1 == null && order2 == null)
            {
                return Fail("不存在正在生产或者要生产的订单！");
            }
            try
            {
                // The planned order is found by comparing the uploaded serial number with
                // ProductCode; if duplicates exist, the first match is used.
                var currentOrder = await _iOrderPlanBLL.GetList("");
                var orderPlan = currentOrder.Where(x => x.ProductCode == upAllInfo.ProductCode).FirstOrDefault();
                if (orderPlan == null)
                {
                    return Fail("没有当前的订单信息，请检查");
                }

                var runningOrder = await _iOrderPlanRunningBLL.GetList("");
                // The running order is matched the same way; its fields feed both the
                // finished-order row and the trace row below.
                var orderPlanRun = runningOrder.Where(x => x.ProductCode == upAllInfo.ProductCode).FirstOrDefault();

                int isNormal = 1;//1表示正常，0表示异常

                #region 转成完成工单
                // Copies identifiers and dates from the running order, stamps RealEndTime with the
                // current local time and sets IsRunning to 3.
                Dl_om_orderplanfinishEntity opf = new Dl_om_orderplanfinishEntity();
                opf.ProductCode = orderPlanRun.ProductCode;
                opf.BomHeaderId = orderPlanRun.BomHeaderId;
                opf.ItemId = orderPlanRun.ItemId;
                opf.IsRunning = 3;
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
                opf.UserAccount = orderPlanRun.UserAccount;
                opf.UserName = orderPlanRun.UserName;
                opf.MesStartDate = orderPlanRun.MesStartDate;
                #endregion
                #region 订单轨迹
                // The trace row gets ProductEndDate set to now. QualityTrace is the Tags
                // dictionary serialized to JSON, so Tags {"T1":"5.2"} is stored as the string
                // {"T1":"5.2"}.
                Dl_om_ordertraceEntity tr3 = new Dl_om_ordertraceEntity();
                tr3.ProductCode = orderPlanRun.ProductCode;
                tr3.BomHeaderId = orderPlanRun.BomHeaderId;
                tr3.ItemId = orderPlanRun.ItemId;
                tr3.WipEntityName = orderPlanRun.WipEntityName;
                tr3.itemCode = orderPlanRun.itemCode;
                tr3.ProductType = orderPlanRun.ProductType;
                tr3.ErpStartDate = orderPlanRun.ErpStartDate;
                tr3.ProductEndDate = DateTime.Now;
                tr3.UserAccount = orderPlanRun.UserAccount;
                tr3.QualityTrace = JsonConvert.SerializeObject(upAllInfo.Tags);
                #endregion

                #region 执行写入内容

                // Writes run in this order: save the trace, delete the running and planned rows,
                // then insert the finished row. No transaction spans them, so if a later step
                // throws, the earlier ones stay done and the catch only reports the message.
                await _iOrderPlanTraceBLL.SaveEntity(null, tr3);
                await _iOrderPlanRunningBLL.Delete(orderPlanRun.OrderPlanRunningId);
                await _iOrderPlanBLL.Delete(orderPlan.OrderPlanId);
                await _iOrderPlanFinishBLL.SaveEntity(null, opf);
                #endregion

                #region 清除BOM 扫描数据
                // The BOM filter is built by concatenating the serial number into a JSON string,
                // so ProductCode P001 gives {"productcode":"P001"}.
                var iL = await _IProductBOMInfoBLL.GetList("{\"productcode\":\"" + upAllInfo.ProductCode + "\"}");
                //先删除标识标签
                var mar = await _iProductMarkingInfoBLL.GetList("");
                // Only the first marking record with this product code is deleted; any further
                // matches remain.
                var delmar = mar.Where(x => x.ProductCode == upAllInfo.ProductCode).FirstOrDefault();
                if (delmar != null)
                {
                    await _iProductMarkingInfoBLL.Delete(delmar.MarkingInfoId);
                }

                // Collects b_id from every BOM row and removes them in one batch call. When the
                // query returns null, no delete is issued; an empty result passes an empty list.
                List<string> kvs = new List<string>();
                if (iL != null)
                {
                    iL.ToList().ForEach(i => {
                        kvs.Add(i.b_id);
                    });
                    await _IProductBOMInfoBLL.DeleteInBatches(kvs);
                }
                #endregion
                return Success("成功!");
            }
            catch(Exception ex)
            {
                // Any exception from the lookups, writes or cleanup becomes a Fail response
                // carrying the exception message.
                return Fail("下线失败！异常信息：" + ex.Message);
            }

        }
        /// <summary>
        /// Request body shared by SaveCurrentInfoTo and UploadCurrentStationToMes. DeviceName is
        /// compared exactly with EquipmentName to find the station.
        /// </summary>
        public class UpCurrentInfo
        {
            /// <summary>
            /// 序列号
            /// </summary>
            public string ProductCode { get; set; }
            /// <summary>
            /// 工站号
            /// </summary>
            public string DeviceName { get; set; }
            /// <summary>
            /// 工站上传内容
            /// </summary>
            public Dictionary<string, string> Tags { get; set; }
        }
        /// <summary>
        /// mes对接上线
        /// </summary>
        /// <param name="upCurrentInfo"></param>
        /// <returns></returns>
        [HttpPost]
        [AllowAnonymous]
        public async Task<IActionResult> SaveCurrentInfoTo(UpCurrentInfo upCurrentInfo)
        {
            // The request stops here only when both lists are null.
            var order1 = await _iOrderPlanRunningBLL.GetList("");
            var order2 = await _iOrderPlanBLL.GetList("");
            if (order1 == null && order2 == null)
            {
                return Fail("不存在正在生产或者要生产的订单！");
            }
            var sttiona = await _iEquipmentManageBLL.GetList("");
            // Resolves the station by exact name; the first match is used if names repeat.
            var station = sttiona.Where(x => x.EquipmentName == upCurrentInfo.DeviceName).FirstOrDefault();
            if(station == null)
            {
                return Fail("当前工站不存在，双端出现信息不协调错误！");
            }

            // The serial number must appear in both the running list and the planned list before
            // any occupancy is recorded.
            var runOrderInfo = order1.Where(x => x.ProductCode == upCurrentInfo.ProductCode).FirstOrDefault();
            if (runOrderInfo == null)
            {
                return Fail("正在运行的工单中没有当前上传序列号的工单，是否传输错误！");
            }
            var order = order2.Where(o => o.ProductCode == upCurrentInfo.ProductCode).FirstOrDefault();
            if (order == null)
            {
                return Fail("当前订单中没有该序列号订单");
            }

            var sationInfoOhter = await _IStationAndProductBLL.GetList("");
            // Occupancy is looked up by station id alone, not by product. Each station therefore
            // keeps a single current row, which the next product's entry overwrites.
            var stationInfo = sationInfoOhter.Where(i => i.StationId == station.EquipmentId).FirstOrDefault();
            if(stationInfo == null)
            {
                // No row exists yet for this station, so one is inserted. Eq_Param1 carries the
                // order's itemCode.
                Dl_em_stationandproductEntity intEntity = new Dl_em_stationandproductEntity();
                intEntity.ProductCode = upCurrentInfo.ProductCode;
                intEntity.StationId = station.EquipmentId;
                intEntity.StationName = station.EquipmentName;
                intEntity.EnterDateTime = DateTime.Now;
                intEntity.Eq_Param1 = order.itemCode;
                await _IStationAndProductBLL.SaveEntity(null, intEntity);
            }
            else
            {
                // Updates the existing row in place under its key EqProuctid, replacing the
                // product code, item code and entry time.
                stationInfo.ProductCode = upCurrentInfo.ProductCode;
                stationInfo.Eq_Param1 = order.itemCode;
                stationInfo.EnterDateTime = DateTime.Now;
                await _IStationAndProductBLL.SaveEntity(stationInfo.EqProuctid, stationInfo);
            }
            
            return Success("成功！");
        }
        /// <summary>
        /// Request body for station exit; DeleteCurrentInfoTo reads only ProductCode and
        /// DeviceName, not Tags.
        /// </summary>
        public class DeletCurrentInfo
        {
            /// <summary>
            /// 序列号
            /// </summary>
            public string ProductCode { get; set; }
            /// <summary>
            /// 工站名称
            /// </summary>
            public string DeviceName { get; set; }
            /// <summary>
            /// 上传的工站信息
            /// </summary>
            public Dictionary<string, string> Tags { get; set; }
        }
        /// <summary>
        /// 工站下线信息
        /// </summary>
        /// <param name="deletCurrentInfo"></param>
        /// <returns></returns>
        [HttpPost]
        [AllowAnonymous]
        public async Task<IActionResult> DeleteCurrentInfoTo(DeletCurrentInfo deletCurrentInfo)
        {
            var order1 = await _iOrderPlanRunningBLL.GetList("");
            var order2 = await _iOrderPlanBLL.GetList("");
            if (order1 == null && order2 == null)
            {
                return Fail("不存在正在生产或者要生产的订单！");
            }
            Dl_em_stationandproductEntity st = new Dl_em_stationandproductEntity();
            var sttiona = await _iEquipmentManageBLL.GetList("");
            var station = sttiona.Where(x => x.EquipmentName == deletCurrentInfo.DeviceName).FirstOrDefault();
            if (station == null)
            {
                return Fail("当前工站不存在，双端出现信息不协调错误！");
            }
            // Unlike the entry action, this lookup requires both the serial number and the station
            // to match. A station currently holding a different product therefore returns Fail.
            var productInfoToStation = (await _IStationAndProductBLL.GetList("")).Where(x => x.ProductCode == deletCurrentInfo.ProductCode && x.StationId == station.EquipmentId).FirstOrDefault();
            if (productInfoToStation == null)
            {
                return Fail("找不到当前上传的订单数据，可能丢失！");
            }
            // Copies the live occupancy fields into their h_ counterparts and stamps the exit time
            // as now.
            Dl_em_stationandproducthisEntity hisInfo = new Dl_em_stationandproducthisEntity();
            hisInfo.h_StationId = productInfoToStation.StationId;
            hisInfo.h_StationName = productInfoToStation.StationName;
            hisInfo.h_EnterDateTime = productInfoToStation.EnterDateTime;
            hisInfo.h_ProductCode = productInfoToStation.ProductCode;
            hisInfo.h_Eq_Param1 = productInfoToStation.Eq_Param1;
            hisInfo.h_EndDateTime = DateTime.Now;
            //完成后开始把以前的物料信息装入历史表，清除当前数据
            try
            {
                // The history insert runs before the delete so the row is archived before it is
                // removed. If the insert throws, the delete is skipped; if the delete throws, the
                // history row stays and Fail is returned.
                await _IHisStationProductInfoBLL.SaveEntity(null, hisInfo);
                await _IStationAndProductBLL.Delete(productInfoToStation.EqProuctid);
            }
            catch (Exception io)
            {
                return Fail("删除和插入出现错误" + io.Message);
            }
            return Success("成功！");
        }

        /// <summary>
        /// 数据质量
        /// </summary>
        public class QualityInspection
        {
            /// <summary>
            /// GUID
            /// </summary>
            public string ID { get; set; }
            /// <summary>
            /// 生产线ID
            /// </summary>
            public string lineId { get; set; }
            /// <summary>
            /// 工序
            /// </summary>
            public string operationCode { get; set; }
            /// <summary>
            /// 品号
            /// </summary>
            public string itemCode { get; set; }
            /// <summary>
            /// 序列号
            /// </summary>
            public string productCode { get; set; }
            /// <summary>
            /// 参数名称
            /// </summary>
            public string characterName { get; set; }
            /// <summary>
            /// 单位
            /// </summary>
            public string unit { get; set; }
            /// <summary>
            /// 最小值
            /// </summary>
            public double normalMix { get; set; }
            /// <summary>
            /// 最大值
            /// </summary>
            public double normalMax { get; set; }
            /// <summary>
            /// 输入值
            /// </summary>
            public string checkInput { get; set; }
            /// <summary>
            /// 是否正常  1 表示正常 0表示不正常
            /// </summary>
            public int isNormal { get; set; }
            /// <summary>
            /// 日期
            /// </summary>
            public string inputDate { get; set; }
        }
        public class ScanModel
        {
            public string barcode { get; set; }
            public int collectionNo { get; set; }
            public int isBackFlush { get; set; }
            public int isInclude { get; set; }
            public string itemId { get; set; }
            public int keyFlag { get; set; }
            public string lineDeptId { get; set; }
            public string lineId { get; set; }
            public string lineOpId { get; set; }
            public string materialBatch { get; set; }
            public string materialCode { get; set; }
            public string materialId { get; set; }
            public string productCode { get; set; }
            public string scanDate { get; set; }
            public int scanMode { get; set; }
            public int scanNumber { get; set; }
            public int status { get; set; }
            public string supplierCode { get; set; }
        }
        /// <summary>
        /// 工站上传内容到质量检测接口
        /// </summary>
        /// <param name="upCurrentInfo"></param>
        /// <returns></returns>
        [HttpPost]
        [AllowAnonymous]
        public async Task<IActionResult> UploadCurrentStationToMes(UpCurrentInfo upCurrentInfo)
        {
            // Both the planned and the running lists must load; otherwise the call fails before
            // any tag is read.
            var product = await _iOrderPlanBLL.GetList("");
            var orderRuning = await _iOrderPlanRunningBLL.GetList("");
            if(product == null || orderRuning == null)
            {
                return Fail("当前不存在正在运行的产品");
            }
            // The running order supplies the itemCode and productCode stamped onto every
            // inspection record.
            var plan = orderRuning.Where(x => x.ProductCode == upCurrentInfo.ProductCode).FirstOrDefault();
            if(plan == null)
            {
                return Fail("运行订单中不存在当前订单！");
            }
            var sttiona = await _iEquipmentManageBLL.GetList("");
            var station = sttiona.Where(y => y.EquipmentName == upCurrentInfo.DeviceName).FirstOrDefault();
            if(station == null)
            {
                return Fail("不存在当前工站");
            }

            // FirstmaterialCode, normalMix and normalMax hold the bounds of the last material
            // whose target parsed. Consecutive tags for the same material reuse them instead of
            // recomputing.
            List<QualityInspection> list = new List<QualityInspection>();
            string itemCode = plan.itemCode;
            string productCode = plan.ProductCode;
            string FirstmaterialCode = string.Empty;
            double normalMix = 0;
            double normalMax = 0;
            // One timestamp is formatted once and shared by every record in this upload.
            string dateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            foreach (var kv in upCurrentInfo.Tags)
            {
                // Only keys containing 扭矩 but not 角度 produce records; every other tag is ignored.
                if(kv.Key.Contains("扭矩") && !kv.Key.Contains("角度"))
                {
                    // The key is split on '-' and the third segment is the material code, so
                    // "S1-扭矩-M100" gives "M100". A key with fewer than three segments throws
                    // IndexOutOfRangeException, which this method does not catch.
                    string[] fds = kv.Key.Split('-');
                    string materialCode = fds[2];
                    QualityInspection qi = new QualityInspection();
                    qi.ID = Guid.NewGuid().ToString(); 
                    // lineId and operationCode are sent as empty strings.
                    qi.lineId = "";
                    qi.operationCode = "";
                    qi.itemCode = itemCode;
                    qi.productCode = productCode;
                    qi.unit = "NM";
                    qi.inputDate = dateTime;
                    // The material list is reloaded for each matching tag. A tag whose code has no
                    // matching t_materialCode is skipped and never sent.
                    var m = await _iProcessAndMaterialBLL.GetList("");
                    var materialInfo =m.Where(x => x.t_materialCode == materialCode).FirstOrDefault();
                    if (materialInfo == null) continue;
                    qi.characterName = materialInfo.t_materialName + "扭矩检测";
                    qi.checkInput = kv.Value;
                    // For a new material, the bounds are the target ±10%: t_TightValue "20" gives
                    // 18 to 22, so a reading of "21.5" gets isNormal 1 and "23" gets 0. If the
                    // target does not parse, the cache is left unchanged and the record keeps
                    // bounds 0 and isNormal 0.
                    if (materialCode != FirstmaterialCode)
                    {
                        double datat;
                        if(double.TryParse(materialInfo.t_TightValue,out datat))
                        {
                            string dataq = materialInfo.t_TightValue;
                            double xr = 0.1;
                            double normalMixx = (datat - datat * xr);
                            double normalMaxr = (datat + datat * xr);
                            normalMix = normalMixx;
                            normalMax = normalMaxr;
                            FirstmaterialCode = materialCode;
                            qi.normalMax = normalMaxr;
                            qi.normalMix = normalMixx;
                            double fgt;
                            if(double.TryParse(kv.Value,out fgt))
                            {
                                // A non-numeric reading leaves isNormal at its default of 0.
                                qi.isNormal = (fgt >= normalMixx && fgt <= normalMaxr) ? 1 : 0;
                            }
                            
                        }
                    }
                    else
                    {
                        // Same material as the previous parsed tag, so the cached bounds are
                        // applied without reloading t_TightValue.
                        qi.normalMax = normalMax;
                        qi.normalMix = normalMix;
                        double fgt;
                        if (double.TryParse(kv.Value, out fgt))
                        {
                            qi.isNormal = (fgt >= normalMix && fgt <= normalMax) ? 1 : 0;
                        }
                    }
                    // The record is added even when the target or the reading failed to parse,
                    // carrying the default values.
                    list.Add(qi);
                }
            }
            // The endpoint URL and token come from the MesServer:QualityInspectionUrl and
            // MesServer:Token settings. The whole list is posted as a single JSON array through
            // HttpPostWithBack; with no torque tags, "[]" is still sent. Whatever that call
            // returns is wrapped in Success.
            var quality = ConfigHelper.Configuration["MesServer:QualityInspectionUrl"];
            var MesToken = ConfigHelper.Configuration["MesServer:Token"];
            var date =await HttpPostWithBack(quality, JsonConvert.SerializeObject(list), MesToken);

            return Success(date);
        }
        #endregion
    }
}
