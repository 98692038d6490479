/*
 * Exposes HTTP endpoints that turn process-and-material records into per-station guidance for
 * production stations, alongside basic read, save and delete actions over online material records.
 * Most POST actions follow one path: resolve a product model and an item code (both fixed in the
 * method), look up the station named by the posted DeviceName, load rack slot records for that
 * station and model, load process-material rows for the station, and keep only codes on a
 * station-specific list written into the method. They then sort those rows by process and step and
 * expand each row by its quantity. What differs between them is the output: slot-light sequences,
 * a robot pick path with servo positions, tightening lists, or flat and summed material lists. The
 * two EditQuantity actions instead consume stock from come-material records, oldest first, saving
 * or deleting one record at a time through the business layer.
 */
using obmevex.iappdev;
using obmevex.util;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace obmevex.webapi.Controllers
{
    /// <summary>
    /// 描 述：在线物料信息
    /// </summary>
    [Route("DL_MaterialRackManagement/[controller]/[action]")]
    public class OnlineMatrtialInfoController : MvcControllerBase  
    {
        /// <summary>
        /// Business-layer services injected through the constructor; the controller holds no other
        /// state, so every action reloads the whole lists it needs from these services on each call
        /// and filters them in memory.
        /// </summary>
        private readonly IOnlineMatrtialInfoBLL _iOnlineMatrtialInfoBLL;
        private readonly IComeMaterialRecordBLL _IComeMaterialRecordBLL;
        private readonly IProductBOMInfoBLL _IProductBOMInfoBLL;
        private readonly IOrderPlanBLL _iOrderPlanBLL;
        private readonly IOrderPlanRunningBLL _iOrderPlanRunningBLL;
        private readonly IEquipmentManageBLL _IEquipmentManageBLL;
        private readonly IOffMaterialInfoBLL _IOffMaterialInfoBLL;
        private readonly IWarehousemanageBLL _IWarehousemanageBLL;
        private readonly IMaterialChannelManagementBLL _IMaterialChannelManagementBLL;
        private readonly IProductAndChannelBLL _iProductAndChannelBLL;
        private readonly IHisComeMaterialRecordBLL _iHisComeMaterialRecordBLL;
        private readonly ITechnolgyBLL _iTechnolgyBLL;
        private readonly IProcessAndMaterialBLL _iProcessAndMaterialBLL;
        private readonly IProductModelAndProcessBLL _iProductModelAndProcessBLL;
        private readonly ITechnologyMaterialInfoBLL _iTechnologyMaterialInfoBLL;
        private readonly IProductMaterialTraceBLL _iProductMaterialTraceBLL;
        private readonly IItemCodeListBLL _iItemCodeListBLL;


        /// <summary>
        /// Receives all seventeen services from dependency injection and stores each in the
        /// readonly field of the same name; the parameter order differs from the field order, so
        /// match by name when adding or removing one.
        /// </summary>
        public OnlineMatrtialInfoController(
            IOnlineMatrtialInfoBLL iOnlineMatrtialInfoBLL, 
            IComeMaterialRecordBLL iComeMaterialRecordBLL, 
            IProductBOMInfoBLL iProductBOMInfoBLL, 
            IOrderPlanRunningBLL iOrderPlanRunningBLL, 
            IOrderPlanBLL iOrderPlanBLL, 
            IEquipmentManageBLL iEquipmentManageBLL, 
            IOffMaterialInfoBLL iOffMaterialInfoBLL, 
            IWarehousemanageBLL iWarehousemanageBLL, 
            IMaterialChannelManagementBLL iMaterialChannelManagementBLL, 
            IProductAndChannelBLL iProductAndChannelBLL, 
            IHisComeMaterialRecordBLL iHisComeMaterialRecordBLL,
            ITechnolgyBLL iTechnolgyBLL,
            IProcessAndMaterialBLL iProcessAndMaterialBLL,
            IProductModelAndProcessBLL iProductModelAndProcessBLL,
            ITechnologyMaterialInfoBLL iTechnologyMaterialInfoBLL,
            IProductMaterialTraceBLL iProductMaterialTraceBLL,
            IItemCodeListBLL iItemCodeListBLL
            )
        {
            _iOnlineMatrtialInfoBLL = iOnlineMatrtialInfoBLL;
            _IComeMaterialRecordBLL = iComeMaterialRecordBLL;
            _IProductBOMInfoBLL = iProductBOMInfoBLL;
            _iOrderPlanBLL= iOrderPlanBLL;
            _iOrderPlanRunningBLL= iOrderPlanRunningBLL;
            _IEquipmentManageBLL= iEquipmentManageBLL;
            _IOffMaterialInfoBLL= iOffMaterialInfoBLL;
            _IWarehousemanageBLL= iWarehousemanageBLL;
            _IMaterialChannelManagementBLL= iMaterialChannelManagementBLL;
            _iProductAndChannelBLL= iProductAndChannelBLL;
            _iHisComeMaterialRecordBLL= iHisComeMaterialRecordBLL;
            _iTechnolgyBLL= iTechnolgyBLL;
            _iProcessAndMaterialBLL= iProcessAndMaterialBLL;
            _iProductModelAndProcessBLL= iProductModelAndProcessBLL;
            _iTechnologyMaterialInfoBLL= iTechnologyMaterialInfoBLL;
            _iProductMaterialTraceBLL = iProductMaterialTraceBLL;
            _iItemCodeListBLL = iItemCodeListBLL;
        }



        #region 获取数据
        [HttpGet]
        public async Task<IActionResult> GetList(string queryJson)
        {
            // The queryJson string is handed on unchanged; the controller does not parse or check
            // it.
            var data = await _iOnlineMatrtialInfoBLL.GetList(queryJson);
            return Success(data);
        }
        [HttpGet]
        public async Task<IActionResult> GetPageList([FromQuery] Pagination pagination, [FromQuery] string queryJson)
        {
            // The pagination object goes into the call and is read again afterwards, so the total,
            // page and records in the response are whatever values the object holds once the
            // business layer returns.
            var data = await _iOnlineMatrtialInfoBLL.GetPageList(pagination, queryJson);
            var jsonData = new
            {
                rows = data,
                total = pagination.total,
                page = pagination.page,
                records = pagination.records
            };
            return Success(jsonData);
        }
        [HttpGet]
        public async Task<IActionResult> GetForm(string keyValue)
        {
            var data = await _iOnlineMatrtialInfoBLL.GetEntity(keyValue);
            // A key that finds nothing yields a success response with null data rather than a
            // failure, so callers must test the data for null instead of relying on an error
            // status.
            if (data == null) 
            {
                return Success(null);
            }
            // Found entities are wrapped so the payload has the form { entity: ... } rather than
            // the bare record.
            var jsonData = new
            {
                entity = data
            };
            return Success(jsonData);
        }
        #endregion

        #region 操作数据
        [HttpPost]
        public async Task<IActionResult> DeleteForm([FromForm]string keyValue)
        {
            // Reports success whenever Delete returns without throwing; the controller itself does
            // not check whether the key existed.
            await _iOnlineMatrtialInfoBLL.Delete(keyValue);
            return SuccessInfo("删除成功！");
        }
        [HttpPost]
        public async Task<IActionResult> SaveForm([FromForm]string keyValue, Dl_mm_onlinematerialinfoEntity dl_mm_onlinematerialinfoEntity)
        {
            // The posted key and the form-bound entity go to SaveEntity together, and whatever
            // SaveEntity returns is sent back beside the message.
            var data = await _iOnlineMatrtialInfoBLL.SaveEntity(keyValue, dl_mm_onlinematerialinfoEntity);
            return Success("保存成功！", data);
        }
        #endregion

        #region 根据PLC信号，切换亮灯工站
        /// <summary>
        /// Builds the slot-light sequence for station OP90_1: one entry per unit of each filtered
        /// process material, in process then step order, each carrying the rack slot to light, the
        /// torque value, a tightening count on the last unit only and an end flag. AllowAnonymous
        /// lets it be called without an authenticated user.
        /// </summary>
        [HttpPost]
        [AllowAnonymous]
        public async Task<IActionResult> GetAssitantLedSortOP90_1(GSEntity gSEntity)
        {
            //1、获取订单信息（床号，机型，订货号）
            string id = "123123";
            ///获取产品机型
            string productModel = "OCV25";
            ///订货号
            string itemCode = "LD26482000001";
            //通过机型获取机型ID（FK）
            var productEntList = await _iTechnolgyBLL.GetList("");
            // The model name and item code above are literals, not read from gSEntity; the model
            // row is matched on c_TechnologyName, and its c_TechnologyID is later compared with
            // P_ProductName on the slot records.
            var productEnt = productEntList.Where(y => y.c_TechnologyName == productModel).FirstOrDefault();
            if (productEnt == null)
            {
                return Fail("没有当前订单的机型信息！");
            }
            //1、获取工站信息
            List<Dl_mm_onlinematerialinfoEntity> entitys = new List<Dl_mm_onlinematerialinfoEntity>();
            // The item-code list is fetched whole and searched in memory; the matched row's
            // i_itemId is the value sent as c_TechnologyID_FK in the process-material query below.
            var Item = await _iItemCodeListBLL.GetList("");
            var itemEnt = Item.Where(i => i.i_itemCode == itemCode).FirstOrDefault();
            if (itemEnt == null)
            {
                return Fail("不存在当前的订货号");
            }
            //通过From获取工站名称，通过名称获取工站id
            var equipmentList = await _IEquipmentManageBLL.GetList("");
            // DeviceName must equal an EquipmentName exactly, as C# string == is an ordinal,
            // case-sensitive comparison; the first match supplies the EquipmentId used by both
            // later filters.
            var stationEnt = equipmentList.Where(x=>x.EquipmentName == gSEntity.DeviceName).FirstOrDefault();
            if (stationEnt == null)
            {
                return Fail("找不到当前工站！");
            }
            List<Dl_cm_technologymaterialinfoEntity> matchedMaterials = new List<Dl_cm_technologymaterialinfoEntity>();//当前工站的当前机型生产物料      
            ////通过工站找到储位对应的当前工站的物料,查询出当前订单机型对应的物料，然后计算出当前工站那些物料
            var spotInfoEnt = (await _iTechnologyMaterialInfoBLL.GetListByConditions(""));
            // Material codes allowed at OP90_1; the slot records and the process rows are both
            // filtered through this list, so a code absent here never reaches the output even when
            // it is configured for the station.
            string[] OP90_1list = new string[] { "LD26483453504", "LD0009210876", "LD0009632069",
                    "LD0009622268", "LD26483435500", "LD26483453506", "LD26483435505", "LD3348431",
                    "LD3348433", "LD0009215634", "LD26483431203", "LD0009215248", "LD26483435502", "LD26483433801", "LD26483433800",
                    "LD26483430900", "LD26483431202", "LD26483430902", "LD26483430901", "LD0009216009",
                    "LD0009215527", "LD0009215231", "LD0009215247" ,
                    "LD0009214038" ,  "LD0009215246"  };
            // Slot records for this station and this model; the query stays deferred until the
            // ToList below runs it.
            var ess = spotInfoEnt.Where(x => x.EquipmentId == stationEnt.EquipmentId && x.P_ProductName == productEnt.c_TechnologyID);
            // Only the name OP90_1 fills the lists; any other station that exists in equipment
            // leaves both lists empty, and the action returns an empty array as a success.
            if (gSEntity.DeviceName == "OP90_1")
            {
                matchedMaterials = ess.Where(a=> OP90_1list.Contains(a.t_materialCode)).ToList();
            }
            ////物料线指引
            List<OP90_1NewSort> newSortlist = new List<OP90_1NewSort>();
            List<Dl_bm_processandmaterialEntity> sortList = new List<Dl_bm_processandmaterialEntity>();
            ////通过订单的机型和当前工站获取到的绑定物料及对应的位置
            ////通过订货号获取订单中的物料并且计算
            var pamList = await _iProcessAndMaterialBLL.GetProcessMatsList("{\"c_TechnologyID_FK\":\"" + itemEnt.i_itemId + "\" }");
            // Process-material rows are requested with a JSON condition built by concatenating the
            // item's i_itemId, then narrowed in memory to rows whose c_StationID_FK equals the
            // station's EquipmentId.
            var items = pamList.Where(y => y.c_StationID_FK == stationEnt.EquipmentId).ToList();
            if (gSEntity.DeviceName == "OP90_1")
            {
                sortList = items.Where(a => OP90_1list.Contains(a.t_materialCode)).ToList();
            }
            // Orders by c_sort, then t_Sort; LINQ ordering is stable, so rows tied on both keys
            // keep the order in which GetProcessMatsList returned them.
            var ss = sortList.OrderBy(d => d.c_sort).ThenBy(d => d.t_Sort);////按工序，工步排序
            foreach (var item in ss)
            {
                //通过工站itemID和物料变码获取出对应的储位，再去从物料储位表中获取物料储位信息
                var spot = matchedMaterials.Where(x => x.t_materialCode == item.t_materialCode).FirstOrDefault();
                // The slot lookup above takes the first slot record with the same code, and its
                // sort is null if none exists. This loop then emits one entry per unit: t_quanity
                // 3 gives three entries, and a quantity of zero or less gives none, so that
                // material drops out entirely.
                for (int i = 1; i <= item.t_quanity; i++)
                {
                    OP90_1NewSort newsort = new OP90_1NewSort();
                    newsort.materialName = item.t_materialName;
                    newsort.sort = spot?.o_OnlneChannelLocation;
                    // A null torque value is sent as the string "0".
                    newsort.tighValue = item.t_TightValue != null? item.t_TightValue : "0";
                    // Only the last unit of a tightened material (t_IsTightened "1") carries the
                    // count, and every other unit carries 0. Example: t_quanity 3 and tightened
                    // gives quantities 0, 0, 3, while not tightened gives 0, 0, 0.
                    if (item.t_IsTightened == "1" && i == item.t_quanity)///1是锁附2是不锁
                    {
                        newsort.quantity = item.t_quanity;
                    }
                    else
                    {
                        newsort.quantity = 0;
                    }
                    // endValue is 1 on every entry of a material whose t_MaterialChannel is 1 and
                    // 0 otherwise; unlike quantity, it is not limited to the last unit.
                    if (item.t_MaterialChannel == 1)
                    {
                        newsort.endValue = 1;///供料到手的标识
                    }
                    else
                    {
                        newsort.endValue = 0;
                    }
                    newSortlist.Add(newsort);
                }
            }
            // The flat entry list is returned in order; an empty list is still a success.
            return Success(newSortlist);
        }
        /// <summary>
        /// 获取机械手抓取路径
        /// </summary>
        /// <param name="gSEntity"></param>
        /// <returns></returns>
        [HttpPost]
        [AllowAnonymous]
        public async Task<IActionResult> GetAssistantLedSortOP90_3(GSEntity gSEntity)
        {
            // Everything, including the lookups, runs inside one try block, so an exception from
            // any service becomes a Fail response carrying the exception message.
            try
            {
                //1、获取订单信息（床号，机型，订货号）
                string id = "123123";
                ///获取产品机型
                string productModel = "OCV25";
                ///订货号
                string itemCode = "LD26482000001";
                //通过机型获取机型ID（FK）
                var productEntList = await _iTechnolgyBLL.GetList("");
                var productEnt = productEntList.Where(y => y.c_TechnologyName == productModel).FirstOrDefault();
                if (productEnt == null)
                {
                    return Fail("没有当前订单的机型信息！");
                }
                //1、获取工站信息
                List<Dl_mm_onlinematerialinfoEntity> entitys = new List<Dl_mm_onlinematerialinfoEntity>();
                //通过From获取工站名称，通过名称获取工站id
                var equipmentList = await _IEquipmentManageBLL.GetList("");
                // The station is resolved before the item code here, which only decides which
                // failure message comes back when both are missing.
                var stationEnt = equipmentList.Where(x => x.EquipmentName == gSEntity.DeviceName).FirstOrDefault();
                if (stationEnt == null)
                {
                    return Fail("找不到当前工站！");
                }
                var Item = await _iItemCodeListBLL.GetList("");
                var itemEnt = Item.Where(i => i.i_itemCode == itemCode).FirstOrDefault();
                if (itemEnt == null)
                {
                    return Fail("不存在当前的订货号");
                }
                // Codes eligible at this action; no DeviceName check gates this filter, so every
                // station that exists in equipment is filtered through this same list.
                string[] OP90_3list = new string[] { "LD26483450400", "LD26483450402", "LD26483450403", "LDCN4002496",
                    "LDCN3929837", "LDCN4002495", "LD26483450404", "LD26483450410", "LDCN4002498", "LD26483450412", "LD26483450409" };
                List<Dl_cm_technologymaterialinfoEntity> matchedMaterials = new List<Dl_cm_technologymaterialinfoEntity>();//当前工站的当前机型生产物料      
                ////通过工站找到储位对应的当前工站的物料,查询出当前订单机型对应的物料，然后计算出当前工站那些物料
                var spotInfoEnt = (await _iTechnologyMaterialInfoBLL.GetListByConditions(""));
                // Slot records for this station and model, reduced to the listed codes on the next
                // line.
                var ess = spotInfoEnt.Where(x => x.EquipmentId == stationEnt.EquipmentId && x.P_ProductName == productEnt.c_TechnologyID);
                matchedMaterials = ess.Where(a => OP90_3list.Contains(a.t_materialCode)).ToList();

                ////3、机械手路径
                AssitantEnt assitant = new AssitantEnt();
                ////通过订货号获取订单中的物料并且计算
                var pamList = await _iProcessAndMaterialBLL.GetProcessMatsList("{\"c_TechnologyID_FK\":\"" + itemEnt.i_itemId + "\" }");
                // Rows scoped to the fixed item code by the concatenated condition, then to this
                // station in memory.
                var items = pamList.Where(y => y.c_StationID_FK == stationEnt.EquipmentId).ToList();
                // Both output lists are created before the loop, so the response always holds two
                // arrays, possibly empty, rather than nulls.
                assitant.sortList = new List<string>();
                assitant.location = new List<Location>();
                List<Dl_bm_processandmaterialEntity> sortList = new List<Dl_bm_processandmaterialEntity>();
                sortList = items.Where(a => OP90_3list.Contains(a.t_materialCode)).ToList();
                // Ordered by c_sort alone, so rows with equal c_sort keep the service's order;
                // t_Sort plays no part here.
                var ss = sortList.OrderBy(s => s.c_sort);//按工序排序
                foreach (var item in ss)
                {
                    //通过工站itemID和物料变码获取出对应的储位，再去从物料储位表中获取物料储位信息
                    var spot = matchedMaterials.Where(x => x.t_materialCode == item.t_materialCode).FirstOrDefault();
                    // A process row with no matching slot record adds nothing to sortList, so
                    // sortList can be shorter than the number of rows.
                    if (spot != null)
                    {
                        assitant.sortList.Add(spot.o_OnlneChannelLocation);
                    }
                    // A location is added only for rows with t_IsServo "1", whether or not a slot
                    // was found, so sortList and location are not index-aligned and cannot be
                    // paired by position.
                    if (item.t_IsServo == "1")
                    {
                        Location location = new Location();
                        // A null servo value leaves that length unset, so it serialises as null;
                        // the Location entry is still added.
                        if (item.t_Servo1 != null)
                        {
                            location.length1 = item.t_Servo1;
                        }
                        if (item.t_Servo2 != null)
                        {
                            location.length2 = item.t_Servo2;
                        }
                        assitant.location.Add(location);
                    }
                }
                return Success(assitant);
            }
            catch (Exception e)
            {
                // Only the exception message is returned, and the request still completes with a
                // Fail response instead of an unhandled error.
                return Fail(e.Message);
            }
        }
        /// <summary>
        /// 获取需要锁附的物料
        /// </summary>
        /// <param name="gSEntity"></param>
        /// <returns></returns>
        [HttpPost]
        [AllowAnonymous]
        public async Task<IActionResult> GetTightenMaterial(GSEntity gSEntity)
        {
            //1、获取订单信息（床号，机型，订货号）
            string id = "123123";
            ///获取产品机型
            string productModel = "OCV25";
            ///订货号
            string itemCode = "LD26482000001";
            //通过机型获取机型ID（FK）
            var productEntList = await _iTechnolgyBLL.GetList("");
            // Lists, for the posted station, one "code-name" string per unit of every tightened
            // material, in process order. Like the other guidance actions, it starts from the
            // fixed model name and item code and fails early if either one, or the station, is not
            // found.
            var productEnt = productEntList.Where(y => y.c_TechnologyName == productModel).FirstOrDefault();
            if (productEnt == null)
            {
                return Fail("没有当前订单的机型信息！");
            }
            //1、获取工站信息
            List<Dl_mm_onlinematerialinfoEntity> entitys = new List<Dl_mm_onlinematerialinfoEntity>();
            //通过From获取工站名称，通过名称获取工站id
            var equipmentList = await _IEquipmentManageBLL.GetList("");
            var stationEnt = equipmentList.Where(x => x.EquipmentName == gSEntity.DeviceName).FirstOrDefault();
            if (stationEnt == null)
            {
                return Fail("找不到当前工站！");
            }
            var Item = await _iItemCodeListBLL.GetList("");
            var itemEnt = Item.Where(i => i.i_itemCode == itemCode).FirstOrDefault();
            if (itemEnt == null)
            {
                return Fail("不存在当前的订货号");
            }
            // Code lists per station name; the branches below test only OP30, OP50, OP80_1, OP80_3
            // and OP90_1, so any other existing station gets an empty list.
            string[] OP30list = new string[] { "LD26483453500", "LD0009218519", "LD0009033316",
                "LD0009033314", "LD26483435501", "LD26483435503", "LD26483453503", "LD0009211489",
                "LD26483406701" , "LD206483405101", "LD9008311236", "LD0009033292" , "LD0009037063", "LD0009524050" };
            string[] OP50list = new string[] { "LD3590328", "LD6793432412",
                "LD0009210414", "LD9516003312", "LD0009033292", "LD26483453510", "LD0009218519",
                "LD0009033316","LD0009033314","LD26483437101","LD0009632306","LD3352070"};
            string[] OP80_3list = new string[] { "LD0009033316", "LD0009218519", "LD26483453500", "LD0009033315",
                "LD0009033312", "LD26483405101", "LD26483406700","LD9045341239","LD0009033292"};
            string[] OP80_1list = new string[] { "LD26483405800", "LD3590328", "LD26483404900",
                "LD0009033312", "LD26483405100" ,"LDM6"};
            string[] OP90_1list = new string[] { "LD26483453504", "LD0009210876", "LD0009632069",
                    "LD0009622268", "LD26483435500", "LD26483453506", "LD26483435505", "LD3348431",
                    "LD3348433", "LD0009215634", "LD26483431203", "LD0009215248", "LD26483435502", "LD26483433801", "LD26483433800",
                    "LD26483430900", "LD26483431202", "LD26483430902", "LD26483430901", "LD0009216009",
                    "LD0009215527", "LD0009215231", "LD0009215247" ,
                    "LD0009214038" ,  "LD0009215246"  };
            string[] OP90_3list = new string[] { "LD26483450400", "LD26483450402", "LD26483450403", "LDCN4002496",
                    "LDCN3929837", "LDCN4002495", "LD26483450404", "LD26483450410", "LDCN4002498", "LD26483450412", "LD26483450409" };
            Dictionary<int, List<Dl_cm_technologymaterialinfoEntity>> dict = new Dictionary<int, List<Dl_cm_technologymaterialinfoEntity>>();//当前工站的当前机型生产物料
            Dictionary<int, int> dict2 = new Dictionary<int, int>();//当前工站的当前机型生产物料
            // Collects the output strings in the order the sorted rows are visited.
            List<string> materialList = new List<string>();
            /////3、通过订货号获取订单中的物料并且计算
            var pamList = await _iProcessAndMaterialBLL.GetProcessMatsList("{\"c_TechnologyID_FK\":\"" + itemEnt.i_itemId + "\" }");
            // Process rows for the fixed item code, narrowed to this station before the code-list
            // filter.
            var items = pamList.Where(y => y.c_StationID_FK == stationEnt.EquipmentId).ToList();
            List<Dl_bm_processandmaterialEntity> sortList = new List<Dl_bm_processandmaterialEntity>();
            // These ifs are independent, and at most one can match because DeviceName is compared
            // for equality with distinct names.
            if (gSEntity.DeviceName == "OP30")
            {
                sortList = items.Where(a => OP30list.Contains(a.t_materialCode)).ToList();
            }
            if (gSEntity.DeviceName == "OP50")
            {
                sortList = items.Where(a => OP50list.Contains(a.t_materialCode)).ToList();
            }
            if (gSEntity.DeviceName == "OP80_1")
            {
                sortList = items.Where(a => OP80_1list.Contains(a.t_materialCode)).ToList();
            }
            if (gSEntity.DeviceName == "OP80_3")
            {
                sortList = items.Where(a => OP80_3list.Contains(a.t_materialCode)).ToList();
            }
            if (gSEntity.DeviceName == "OP90_1")
            {
                sortList = items.Where(a => OP90_1list.Contains(a.t_materialCode)).ToList();
            }
            // Sorted by c_sort only; unlike GetNewSort, step order (t_Sort) is not applied, so
            // ties keep the service's order.
            var ss = sortList.OrderBy(s => s.c_sort);//按工序排序
            foreach (var item in ss)
            {
                // Materials whose t_IsTightened is anything other than "1" add nothing to the
                // list.
                if (item.t_IsTightened == "1")
                {
                    // A joint material repeats quanity times t_JointQuantiy: quanity 2 and
                    // t_JointQuantiy 4 give eight identical strings, while other materials give
                    // quanity copies.
                    if (item.t_IsJointMaterial == "1")
                    {
                        //联料的物料
                        for (int i = 1; i <= item.t_quanity * item.t_JointQuantiy; i++)
                        {
                            // Each entry joins code and name with a hyphen, so code A1 and name
                            // Bolt give "A1-Bolt".
                            materialList.Add(item.t_materialCode + "-" + item.t_materialName);
                        }
                    }
                    else
                    {
                        for (int i = 1; i <= item.t_quanity; i++)
                        {
                            materialList.Add(item.t_materialCode + "-" + item.t_materialName);
                        }
                    }
                }
            }
            // An empty list is returned as a success when nothing at the station needs tightening.
            return Success(materialList);
        }
        /// <summary>
        /// 新版的SOR
        /// </summary>
        /// <param name="gSEntity"></param>
        /// <returns></returns>
        [HttpPost]
        [AllowAnonymous]
        public async Task<IActionResult> GetNewSort(GSEntity gSEntity)
        {
            //1、获取订单信息（床号，机型，订货号）
            string id = "123123";
            ///获取产品机型
            string productModel = "OCV25";
            ///订货号 LD26482000001
            string itemCode = "LD26482000001";
            //通过机型获取机型ID（FK）
            var productEntList = await _iTechnolgyBLL.GetList("");
            // Builds the slot-light sequence for OP30, OP50, OP80_1, OP80_3 and OP100 in the same
            // way as the OP90_1 action, but with no end flag, and with a joint material's count
            // being quanity times t_JointQuantiy on its last unit.
            var productEnt = productEntList.Where(y => y.c_TechnologyName == productModel).FirstOrDefault();
            if (productEnt == null)
            {
                return Fail("没有当前订单的机型信息！");
            }
            //1、获取工站信息
            List<Dl_mm_onlinematerialinfoEntity> entitys = new List<Dl_mm_onlinematerialinfoEntity>();
            ///通过订货号获取订单信息
            var itemCodeList = await _iItemCodeListBLL.GetList("");
            // The item is looked up before the station here, so a missing item code is reported
            // first.
            var itemEnt = itemCodeList.Where(i => i.i_itemCode == itemCode).FirstOrDefault();
            if (itemEnt == null)
            {
                return Fail("不存在当前的订货号");
            }


            //通过工站名称获取工站信息
            var equipmentList = await _IEquipmentManageBLL.GetList("");
            var stationEnt = equipmentList.Where(x => x.EquipmentName == gSEntity.DeviceName).FirstOrDefault();
            if (stationEnt == null)
            {
                return Fail("找不到当前工站！");
            }
            // This OP30 list differs from the OP30 list in GetTightenMaterial, and editing one
            // does not change the other.
            string[] OP30list = new string[] { "LD26483453500", "LD0009218519", "LD0009033316",
                "LD0009033314",  "LD26483435503", "LD26483453503", "LD0009211489",
                "LDCN4003995" , "LD206483405101", "LD9008311236", "LD0009033292" ,
                "LD0009037063", "LD0009524050", "LD26483453502", "LD0009218808" , "LD26483435501"};
            string[] OP50list = new string[] { "LD3590328", "LD6793432412",
                "LD0009210414", "LD9516003312", "LD0009033292", "LD26483453510", "LD0009218519",
                "LD0009033316","LD0009033314","LD26483437101","LD0009632306","LD3352070"};
            string[] OP80_3list = new string[] { "LD0009033316", "LD0009218519", "LD26483453500", "LD0009033315",
                "LD0009033312", "LD26483405101", "LD26483406700","LD9045341239","LD0009033292"};
            string[] OP80_1list = new string[] { "LD26483405800", "LD3590328", "LD26483404900",
                "LD0009033312", "LD26483405100" ,"LDM6"};
            string[] OP80_2list = new string[] { "LD26483405800", "LD3590328", "LD26483404900",
                "LD0009033312", "LD26483405100" ,"LDM6","LD0009033316","LD0009218519",
                "LD26483453500", "LD0009033315",
                "LD0009033312", "LD26483405101", "LD26483406700","LD9045341239","LD0009033292"};
            // Codes for OP100; a code listed twice makes no difference, since the list is only
            // used through Contains.
            string[] OP100list = new string[] { "LD26483435507", "LD26483412415", "LD26483412409",
                "LD26483412411", "LD26483450413", "LD0009630372", "LD0009633643",
                "LD0009033315", "LD0009630373", "LD26483412405", "LD26483412401",
                "LD26483412413", "LD26483435504", "LD26483435506", "LD26483412415",
                "LD0009033312", "LD0009630493",  "LD26483412403" };
            List<Dl_cm_technologymaterialinfoEntity> matchedMaterials = new List<Dl_cm_technologymaterialinfoEntity>();//当前工站的当前机型生产物料
            ////2. 分拣的物料指引
            ////通过工站找到储位对应的当前工站的物料,查询出当前订单机型对应的物料，然后计算出当前工站那些物料
            var spotInfoEnt = (await _iTechnologyMaterialInfoBLL.GetListByConditions(""));
            // Slot records for this station and model; each branch below materialises a subset
            // only when its name matches.
            var ess = spotInfoEnt.Where(x=> x.EquipmentId== stationEnt.EquipmentId && x.P_ProductName == productEnt.c_TechnologyID);
            // Only these five names select a list; any other existing station leaves both lists
            // empty and receives an empty array as a success.
            if (gSEntity.DeviceName == "OP30")
            {
                matchedMaterials = ess.Where(a => OP30list.Contains(a.t_materialCode)).ToList();
            }
            if (gSEntity.DeviceName == "OP50")
            {
                matchedMaterials = ess.Where(a => OP50list.Contains(a.t_materialCode)).ToList();
            }
            if (gSEntity.DeviceName == "OP80_1")
            {
                matchedMaterials = ess.Where(a => OP80_1list.Contains(a.t_materialCode)).ToList();
            }
            if (gSEntity.DeviceName == "OP80_3")
            {
                matchedMaterials = ess.Where(a => OP80_3list.Contains(a.t_materialCode)).ToList();
            }
            if (gSEntity.DeviceName == "OP100")
            {
                matchedMaterials = ess.Where(a => OP100list.Contains(a.t_materialCode)).ToList();
            }


            ////物料线指引
            List<NewSort> sortlist = new List<NewSort>();
            ////3、通过订货号获取订单中的物料并且计算
            List<Dl_bm_processandmaterialEntity> sortList = new List<Dl_bm_processandmaterialEntity>();
            var pamList = await _iProcessAndMaterialBLL.GetProcessMatsList("{\"c_TechnologyID_FK\":\"" + itemEnt.i_itemId + "\" }");
            // Process rows for the fixed item code at this station; the same name branches then
            // reduce them to the matching code list.
            var items = pamList.Where(y => y.c_StationID_FK == stationEnt.EquipmentId).ToList();
            if (gSEntity.DeviceName == "OP30")
            {
                sortList = items.Where(a=> OP30list.Contains(a.t_materialCode)).ToList();
            }
            if (gSEntity.DeviceName == "OP50")
            {
                sortList = items.Where(a => OP50list.Contains(a.t_materialCode)).ToList();
            }
            if (gSEntity.DeviceName == "OP80_1")
            {
                sortList = items.Where(a => OP80_1list.Contains(a.t_materialCode)).ToList();
            }
            if (gSEntity.DeviceName == "OP80_3")
            {
                sortList = items.Where(a => OP80_3list.Contains(a.t_materialCode)).ToList();
            }
            if (gSEntity.DeviceName == "OP100")
            {
                sortList = items.Where(a => OP100list.Contains(a.t_materialCode)).ToList();
            }
            // Orders by process (c_sort) and then step (t_Sort); the stable ordering keeps the
            // service's order for full ties.
            var ss = sortList.OrderBy(s => s.c_sort).ThenBy(d=>d.t_Sort);//按工序，工步排序
            foreach (var item in ss)
            {
                //通过工站itemID和物料变码获取出对应的储位，再去从物料储位表中获取物料储位信息
                var spot = matchedMaterials.Where(x=>x.t_materialCode == item.t_materialCode).FirstOrDefault();

                // The slot is looked up once per material, so all of that material's unit entries
                // share one slot location, or null when no slot matched.
                for (int i = 1; i <= item.t_quanity; i++)
                {
                    NewSort newsort = new NewSort();
                    newsort.materialName = item.t_materialName;
                    newsort.sort = spot?.o_OnlneChannelLocation;
                    newsort.tighValue = item.t_TightValue != null ? item.t_TightValue : "0";
                    // For a joint material the last tightened unit carries quanity times
                    // t_JointQuantiy, converted to int: quanity 2 and t_JointQuantiy 3 give
                    // entries 0 and 6.
                    if (item.t_IsJointMaterial == "1")
                    {
                        if (item.t_IsTightened == "1" && i == item.t_quanity)///1是锁附2是不锁
                        {
                            newsort.quantity = Convert.ToInt32(item.t_quanity * item.t_JointQuantiy);
                        }
                        else
                        {
                            newsort.quantity = 0;
                        }
                    }
                    else
                    {
                        // For other materials the last tightened unit carries quanity itself, so
                        // quanity 3 gives entries 0, 0, 3.
                        if (item.t_IsTightened == "1" && i == item.t_quanity)///1是锁附2是不锁
                        {
                            newsort.quantity = item.t_quanity;
                        }
                        else
                        {
                            newsort.quantity = 0;
                        }
                    }
                    sortlist.Add(newsort);
                }
            }
            // Entries are returned in sort order, one per unit.
            return Success(sortlist);
        }

        /// <summary>
        /// 物料上料点击后
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public async Task<IActionResult> EditQuantity()
        {
            // On each call, one unit is taken from the oldest come-material record of every listed
            // code at one fixed station ID. Codes with no record at that station are skipped.
            string[] OP50list = new string[] { "LD3590328", "LD6793432412",
                "LD0009210414", "LD9516003312", "LD0009033292", "LD26483453510", "LD0009218519",
                "LD0009033316","LD0009033314","LD26483437101","LD0009632306","LD3352070"};
            foreach (string s in OP50list)
            {
                // The full come-material list is reloaded for each code and filtered by the
                // station ID literal and the code; ascending l_CreateTime picks the oldest record
                // first.
                var comMat = (await _IComeMaterialRecordBLL.GetList("")).Where(x => x.l_StationID == "c1fbf48c-92fa-44e8-92a3-13f9b3615797" && x.l_MaterialNumber == s).OrderBy(y => y.l_CreateTime).FirstOrDefault();
                if (comMat != null)
                {
                    try
                    {
                        // With a quantity of 1 or more, one unit comes off that record, so 5
                        // becomes 4. A record at 0 or below is deleted instead, and the unit is
                        // taken from the next oldest record.
                        if (comMat.l_Quantity >= 1)
                        {
                            comMat.l_Quantity = comMat.l_Quantity - 1;
                            await _IComeMaterialRecordBLL.SaveEntity(comMat.l_LoadingId, comMat);
                            continue;
                        }
                        else
                        {
                            await _IComeMaterialRecordBLL.Delete(comMat.l_LoadingId);
                            // Reloading after the delete keeps the removed record from being
                            // picked again.
                            var comMat2 = (await _IComeMaterialRecordBLL.GetList("")).Where(x => x.l_StationID == "c1fbf48c-92fa-44e8-92a3-13f9b3615797" && x.l_MaterialNumber == s).OrderBy(y => y.l_CreateTime).FirstOrDefault();
                            if (comMat2 == null)
                            {
                                // If the deleted record was the last one for this code, nothing
                                // more is taken and the loop moves to the next code.
                                continue;
                            }
                            comMat2.l_Quantity = comMat2.l_Quantity - 1;
                            await _IComeMaterialRecordBLL.SaveEntity(comMat2.l_LoadingId, comMat2);
                        }
                    }
                    catch (Exception)
                    {
                        // An exception ends the loop with Fail, but saves and deletes already made
                        // for earlier codes stay in place, since nothing here rolls them back.
                        return Fail("保存错误");
                    }
                
                }
            }
            return Success("成功");
        }

        /// <summary>
        /// 获取订单对应的当前工站的BOM信息
        /// </summary>
        /// <param name="StationName"></param>
        /// <returns></returns>
        [HttpGet]
        [AllowAnonymous]
        public async Task<IActionResult> GetCurrentStationMaterial(string StationName)
        {
            // The station name must match an EquipmentName exactly, or the action fails.
            var stationEnt = (await _IEquipmentManageBLL.GetList("")).Where(x => x.EquipmentName == StationName).FirstOrDefault();
            if (stationEnt == null)
            {
                return Fail("不存在当前站");
            }
            var productBomList = await _IProductBOMInfoBLL.GetList("");
            // The returned rows depend only on the fixed operationId value, so StationName only
            // decides between this list and the failure response.
            var rtList = productBomList.Where(y => y.operationId == "1211010312").ToList();

            return Success(rtList);
        }

        /// <summary>
        /// 锁附机台获取所有需要的物料
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [AllowAnonymous]
        public async Task<IActionResult> GetAllCurrentMaterial(GSEntity gSEntity)
        {
            //1、获取订单信息（床号，机型，订货号）
            string id = "123123";///获取当前的床号
            // Lists every unit of every filtered material at the posted station, each with its
            // code, name and torque value, in process then step order.
            List<Dl_mm_onlinematerialinfoEntity> entitys = new List<Dl_mm_onlinematerialinfoEntity>();
            ///获取产品机型
            string productModel = "OCV25";
            //通过机型获取机型ID（FK）
            var productEntList = await _iTechnolgyBLL.GetList("");
            var productEnt = productEntList.Where(y => y.c_TechnologyName == productModel).FirstOrDefault();
            if (productEnt == null)
            {
                return Fail("没有当前订单的机型信息！");
            }
            //1、获取工站信息
            var equipmentList = await _IEquipmentManageBLL.GetList("");
            // The posted DeviceName must match an EquipmentName exactly, and the first match's
            // EquipmentId drives both filters.
            var stationEnt = equipmentList.Where(x => x.EquipmentName == gSEntity.DeviceName).FirstOrDefault();
            if (stationEnt == null)
            {
                return Fail("找不到当前工站！");
            }
            // Per-station code lists; only OP30, OP50, OP80_1 and OP80_3 are tested below, so any
            // other station returns an empty list.
            string[] OP30list = new string[] { "LD26483453500", "LD0009218519", "LD0009033316",
                "LD0009033314", "LD26483435503", "LD26483453503", "LD0009211489",
                "LD26483406701" , "LD206483405101", "LD9008311236", "LD0009033292" , "LD0009037063", "LD0009524050","LD26483453502","LD0009218808" ,"LD26483435501" };
            string[] OP50list = new string[] { "LD3590328", "LD6793432412",
                "LD0009210414", "LD9516003312", "LD0009033292", "LD26483453510", "LD0009218519",
                "LD0009033316","LD0009033314","LD26483437101","LD0009632306","LD3352070"};
            string[] OP80_3list = new string[] { "LD0009033316", "LD0009218519", "LD26483453500", "LD0009033315",
                "LD0009033312", "LD26483405101", "LD26483406700","LD9045341239","LD0009033292"};
            string[] OP80_1list = new string[] { "LD26483405800", "LD3590328", "LD26483404900",
                "LD0009033312", "LD26483405100" ,"LDM6"};
            List<Dl_cm_technologymaterialinfoEntity> matchedMaterials = new List<Dl_cm_technologymaterialinfoEntity>();//当前工站的当前机型生产物料
            ////2. 分拣的物料指引
            ////通过工站找到储位对应的当前工站的物料,查询出当前订单机型对应的物料，然后计算出当前工站那些物料
            var spotInfoEnt = (await _iTechnologyMaterialInfoBLL.GetListByConditions(""));
            // Slot records for this station and the fixed model, reduced by the matching code list
            // below.
            var ess = spotInfoEnt.Where(x => x.EquipmentId == stationEnt.EquipmentId && x.P_ProductName == productEnt.c_TechnologyID);
            if (gSEntity.DeviceName == "OP30")
            {
                matchedMaterials = ess.Where(a => OP30list.Contains(a.t_materialCode)).ToList();
            }
            if (gSEntity.DeviceName == "OP50")
            {
                matchedMaterials = ess.Where(a => OP50list.Contains(a.t_materialCode)).ToList();
            }
            if (gSEntity.DeviceName == "OP80_1")
            {
                matchedMaterials = ess.Where(a => OP80_1list.Contains(a.t_materialCode)).ToList();
            }
            if (gSEntity.DeviceName == "OP80_3")
            {
                matchedMaterials = ess.Where(a => OP80_3list.Contains(a.t_materialCode)).ToList();
            }

            /////3、获取当前工站的物料并且计算
            List<Dl_bm_processandmaterialEntity> sortList = new List<Dl_bm_processandmaterialEntity>();
            // GetProcessMatsList is called with an empty condition instead of the item-code
            // condition used by the guidance actions, and the rows are then narrowed only by
            // station in memory.
            var pamList = await _iProcessAndMaterialBLL.GetProcessMatsList("");
            var items = pamList.Where(y => y.c_StationID_FK == stationEnt.EquipmentId).ToList();
            if (gSEntity.DeviceName == "OP30")
            {
                sortList = items.Where(a => OP30list.Contains(a.t_materialCode)).ToList();
            }
            if (gSEntity.DeviceName == "OP50")
            {
                sortList = items.Where(a => OP50list.Contains(a.t_materialCode)).ToList();
            }
            if (gSEntity.DeviceName == "OP80_1")
            {
                sortList = items.Where(a => OP80_1list.Contains(a.t_materialCode)).ToList();
            }
            if (gSEntity.DeviceName == "OP80_3")
            {
                sortList = items.Where(a => OP80_3list.Contains(a.t_materialCode)).ToList();
            }
            // Sorted by process and then step, so the flat list follows the same order as
            // GetNewSort.
            var ss = sortList.OrderBy(s => s.c_sort).ThenBy(d => d.t_Sort);//按工序，工步排序
            List<NewMaterial> sortlist = new List<NewMaterial>();
            foreach (var item in ss)
            {
                // A joint material yields quanity times t_JointQuantiy entries, and any other
                // material yields quanity entries; a count of zero or less yields none.
                if (item.t_IsJointMaterial == "1")
                {
                    // Counting from zero with < gives the same repeat count as the 1-based loops
                    // elsewhere: quanity 2 and t_JointQuantiy 3 give six entries.
                    for (int i = 0; i < item.t_quanity * item.t_JointQuantiy; i++)
                    {
                        NewMaterial newsort = new NewMaterial();
                        newsort.materialName = item.t_materialName;
                        newsort.materialCode = item.t_materialCode;
                        // A null torque value is sent as "0", as in the guidance actions.
                        newsort.tighValue = item.t_TightValue != null ? item.t_TightValue : "0";
                        sortlist.Add(newsort);
                    }
                }
                else
                {
                    for (int i = 0; i < item.t_quanity; i++)
                    {
                        NewMaterial newsort = new NewMaterial();
                        newsort.materialName = item.t_materialName;
                        newsort.materialCode = item.t_materialCode;
                        newsort.tighValue = item.t_TightValue != null ? item.t_TightValue : "0";
                        sortlist.Add(newsort);
                    }
                }
            }
            return Success(sortlist);
        }
        /// <summary>
        /// 工站所需物料，如果是相同的物料叠加
        /// </summary>
        /// <param name="gSEntity"></param>
        /// <returns></returns>
        [HttpPost]
        [AllowAnonymous]
        public async Task<IActionResult> GetAllCurrentAllMaterial(GSEntity gSEntity)
        {
            //1、获取订单信息（床号，机型，订货号）
            string id = "123123";///获取当前的床号
            // Lists each distinct material code at the posted station once, with the quantities of
            // all its rows added together, in the order each code first appears after sorting.
            List<Dl_mm_onlinematerialinfoEntity> entitys = new List<Dl_mm_onlinematerialinfoEntity>();
            ///获取产品机型
            string productModel = "OCV25";
            //通过机型获取机型ID（FK）
            var productEntList = await _iTechnolgyBLL.GetList("");
            var productEnt = productEntList.Where(y => y.c_TechnologyName == productModel).FirstOrDefault();
            if (productEnt == null)
            {
                return Fail("没有当前订单的机型信息！");
            }
            //1、获取工站信息
            var equipmentList = await _IEquipmentManageBLL.GetList("");
            // The station must match by exact EquipmentName, or the action fails before any
            // material lookup.
            var stationEnt = equipmentList.Where(x => x.EquipmentName == gSEntity.DeviceName).FirstOrDefault();
            if (stationEnt == null)
            {
                return Fail("找不到当前工站！");
            }
            string[] OP30list = new string[] { "LD26483453500", "LD0009218519", "LD0009033316",
                "LD0009033314", "LD26483435503", "LD26483453503", "LD0009211489",
                "LD26483406701" , "LD206483405101", "LD9008311236", "LD0009033292" , "LD0009037063", "LD0009524050","LD26483453502","LD0009218808" , "LD26483435501" };
            string[] OP50list = new string[] { "LD3590328", "LD6793432412",
                "LD0009210414", "LD9516003312", "LD0009033292", "LD26483453510", "LD0009218519",
                "LD0009033316","LD0009033314","LD26483437101","LD0009632306","LD3352070"};
            string[] OP80_3list = new string[] { "LD0009033316", "LD0009218519", "LD26483453500", "LD0009033315",
                "LD0009033312", "LD26483405101", "LD26483406700","LD9045341239","LD0009033292"};
            string[] OP80_1list = new string[] { "LD26483405800", "LD3590328", "LD26483404900",
                "LD0009033312", "LD26483405100" ,"LDM6"};
            List<Dl_cm_technologymaterialinfoEntity> matchedMaterials = new List<Dl_cm_technologymaterialinfoEntity>();//当前工站的当前机型生产物料
            ////2. 分拣的物料指引
            ////通过工站找到储位对应的当前工站的物料,查询出当前订单机型对应的物料，然后计算出当前工站那些物料
            var spotInfoEnt = (await _iTechnologyMaterialInfoBLL.GetListByConditions(""));
            // Slot records for this station and the fixed model, reduced by code list in the
            // branches below.
            var ess = spotInfoEnt.Where(x => x.EquipmentId == stationEnt.EquipmentId && x.P_ProductName == productEnt.c_TechnologyID);
            if (gSEntity.DeviceName == "OP30")
            {
                matchedMaterials = ess.Where(a => OP30list.Contains(a.t_materialCode)).ToList();
            }
            if (gSEntity.DeviceName == "OP50")
            {
                matchedMaterials = ess.Where(a => OP50list.Contains(a.t_materialCode)).ToList();
            }
            if (gSEntity.DeviceName == "OP80_1")
            {
                matchedMaterials = ess.Where(a => OP80_1list.Contains(a.t_materialCode)).ToList();
            }
            if (gSEntity.DeviceName == "OP80_3")
            {
                matchedMaterials = ess.Where(a => OP80_3list.Contains(a.t_materialCode)).ToList();
            }

            /////3、获取当前工站的物料并且计算
            List<Dl_bm_processandmaterialEntity> sortList = new List<Dl_bm_processandmaterialEntity>();
            // Like GetAllCurrentMaterial, this uses an empty condition and narrows the rows only
            // by station.
            var pamList = await _iProcessAndMaterialBLL.GetProcessMatsList("");
            var items = pamList.Where(y => y.c_StationID_FK == stationEnt.EquipmentId).ToList();
            if (gSEntity.DeviceName == "OP30")
            {
                sortList = items.Where(a => OP30list.Contains(a.t_materialCode)).ToList();
            }
            if (gSEntity.DeviceName == "OP50")
            {
                sortList = items.Where(a => OP50list.Contains(a.t_materialCode)).ToList();
            }
            if (gSEntity.DeviceName == "OP80_1")
            {
                sortList = items.Where(a => OP80_1list.Contains(a.t_materialCode)).ToList();
            }
            if (gSEntity.DeviceName == "OP80_3")
            {
                sortList = items.Where(a => OP80_3list.Contains(a.t_materialCode)).ToList();
            }
            // Sorting happens before merging, so each merged entry keeps the position of its
            // code's earliest row.
            var ss = sortList.OrderBy(s => s.c_sort).ThenBy(d => d.t_Sort);//按工序，工步排序
            List<InstructionMaterial> sortlist = new List<InstructionMaterial>();
            foreach (var item in ss)
            {
                InstructionMaterial newMaterial = new InstructionMaterial();
                newMaterial.materialName = item.t_materialName;
                newMaterial.materialCode = item.t_materialCode;
                newMaterial.quantity = item.t_quanity;
                // Searches the results built so far by code; a repeated code is added into the
                // first entry, whose name is kept. Example: one code at two steps with quantities
                // 2 and 3 yields one entry with quantity 5.
                InstructionMaterial sortExt = sortlist.Where(p => p.materialCode == newMaterial.materialCode).FirstOrDefault();
                // Joint quantity plays no part in this sum; only t_quanity is added, even for
                // joint materials.
                if (sortExt != null)
                {
                    ///累加物料的合
                    sortExt.quantity = sortExt.quantity + newMaterial.quantity;
                }
                else
                {
                    sortlist.Add(newMaterial);
                }
            }
            return Success(sortlist);
        }
        #endregion
        #region 单个点击按照订货号数量减少
        /// <summary>
        /// 物料上料点击后
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public async Task<IActionResult> EditQuantityXC(string productCode, string stationId)
        {
            // For each BOM row of the product at the station, takes that row's quanity from the
            // oldest come-material record of its code and writes one material trace record naming
            // the consumed batch.
            var productMaterialList = await _IProductBOMInfoBLL.GetList("");
            // The same stationId is compared with the BOM's operationCode here and with the
            // come-material l_StationID below, so it must serve as both values.
            var productMaterialIn = productMaterialList.Where(b=> b.productcode == productCode && b.operationCode== stationId).ToList();
            foreach (var item in productMaterialIn)
            {
                ////1、保存物料信息
                var comMat = (await _IComeMaterialRecordBLL.GetList("")).Where(x => x.l_StationID == stationId && x.l_MaterialNumber == item.materialCode).OrderBy(y => y.l_CreateTime).FirstOrDefault();
                if (comMat != null)
                {
                    try
                    {
                        // Example: a record holding 10 with a BOM quanity of 4 drops to 6 and gets
                        // a trace row with its batch code. A record holding only 3 is deleted
                        // instead, and the next oldest record loses the 4.
                        if (comMat.l_Quantity >= item.quanity)
                        {
                            comMat.l_Quantity = comMat.l_Quantity - item.quanity;
                            // The decremented record is saved before its trace row, so if the
                            // trace save throws, the stock change has already been written.
                            await _IComeMaterialRecordBLL.SaveEntity(comMat.l_LoadingId, comMat);
                            //2、保存物料追溯信息
                            Dl_om_materialtraceinfoEntity entity = new Dl_om_materialtraceinfoEntity();
                            entity.StationIdFK = stationId;
                            entity.MaterialName = comMat.l_MaterialName;
                            entity.MaterialCode = comMat.l_MaterialNumber;
                            entity.MaterialNumber = comMat.l_MaterialBatchCode;
                            entity.ProductCode = productCode;
                            // Each successful consumption calls SaveEntity once with a null key,
                            // so one trace save is made per BOM row per call.
                            await _iProductMaterialTraceBLL.SaveEntity(null, entity);
                            continue;
                        }
                        else
                        {
                            await _IComeMaterialRecordBLL.Delete(comMat.l_LoadingId);
                            // Reloaded after the delete so the removed record is not found again;
                            // if no other record is left for the code, no trace row is written for
                            // it.
                            var comMat2 = (await _IComeMaterialRecordBLL.GetList("")).Where(x => x.l_StationID == stationId && x.l_MaterialNumber == item.materialCode).OrderBy(y => y.l_CreateTime).FirstOrDefault();
                            if (comMat2 == null)
                            {
                                continue;
                            }
                            comMat2.l_Quantity = comMat2.l_Quantity - item.quanity;
                            await _IComeMaterialRecordBLL.SaveEntity(comMat2.l_LoadingId, comMat2);

                            //2、保存物料追溯信息
                            Dl_om_materialtraceinfoEntity entity = new Dl_om_materialtraceinfoEntity();
                            entity.StationIdFK = stationId;
                            entity.MaterialName = comMat.l_MaterialName;
                            entity.MaterialCode = comMat.l_MaterialNumber;
                            // Name and code come from the deleted record, and the batch code comes
                            // from the record actually decremented; the filter makes both share
                            // the same material code.
                            entity.MaterialNumber = comMat2.l_MaterialBatchCode;
                            entity.ProductCode = productCode;
                            await _iProductMaterialTraceBLL.SaveEntity(null, entity);
                        }
                    }
                    catch (Exception)
                    {
                        // An exception stops the loop with Fail, and earlier saves, deletes and
                        // trace rows remain as written.
                        return Fail("保存错误");
                    }

                }
            }
           
            return Success("成功");
        }
        #endregion


        #region 动作实体类
        /// <summary>
        /// Response shape holding a list of light values, a torque value as text, a quantity and an
        /// end text.
        /// </summary>
        public class DataItemAssistant
        {
            public List<string> lightValue { get; set; }

            public string tighValue { get; set; }
            /// <summary>
            /// 数量
            /// </summary>
            public int quantityValue { get; set; }
            /// <summary>
            /// 判断物料储位拿到手的结束语
            /// </summary>
            public string endValue { get; set; }

        }

        /// <summary>
        /// Same as DataItemAssistant but without the end text.
        /// </summary>
        public class DataItem
        {
            public List<string> lightValue { get; set; }

            public string tighValue { get; set; }
            /// <summary>
            /// 数量
            /// </summary>
            public int quantityValue { get; set; }

        }
        /// <summary>
        /// One entry of GetNewSort's output: material name, slot location (null when no slot
        /// matched), torque text and the tightening count, which is non-zero only on a tightened
        /// material's last entry.
        /// </summary>
        public class NewSort
        {
            public string materialName { get; set; }
            /// <summary>
            /// 储位信息
            /// </summary>
            public string sort { get; set; }
            /// <summary>
            /// Torque value as text, "0" when the source value was null.
            /// </summary>
            public string tighValue { get; set; }
            public int quantity { get; set; }
        }

        /// <summary>
        /// NewSort plus endValue, used only by the OP90_1 slot-light action.
        /// </summary>
        public class OP90_1NewSort
        {
            public string materialName { get; set; }
            /// <summary>
            /// 储位信息
            /// </summary>
            public string sort { get; set; }
            public string tighValue { get; set; }
            public int quantity { get; set; }
            /// <summary>
            /// 1 on every entry of a material whose t_MaterialChannel is 1, otherwise 0.
            /// </summary>
            public int endValue { get; set; }
        }

        /// <summary>
        /// One unit in GetAllCurrentMaterial's flat list; a material needing several units appears
        /// as several identical entries.
        /// </summary>
        public class NewMaterial
        {
            public string materialCode { get; set; }
            public string materialName { get; set; }
            public string tighValue { get; set; }
        }

        /// <summary>
        /// 获取当前工站可以做的物料
        /// </summary>
        public class InstructionMaterial
        {
            /// <summary>
            /// Distinct material code; GetAllCurrentAllMaterial merges rows on this value.
            /// </summary>
            public string materialCode { get; set; }
            public string materialName { get; set; }
            /// <summary>
            /// Running total of t_quanity across all rows with the same code.
            /// </summary>
            public int? quantity { get; set; }
            public string tighValue { get; set; }
        }
        #endregion
        #region 参数实体类
        /// <summary>
        /// 工位实体类
        /// </summary>
        public class GSEntity
        {
            /// <summary>
            /// 工站名称
            /// </summary>
            public string DeviceName { get; set; }
            public string ProductCode { get; set; }
        }
        /// <summary>
        /// 物料线返回参数
        /// </summary>
        public class AssitantEnt
        {
            /// <summary>
            /// 物料储位集合
            /// </summary>
            public List<string> sortList { get; set; }
            /// <summary>
            /// 伺服物料的位置
            /// </summary>
            public List<Location> location { get; set; }

        }
        /// <summary>
        /// Servo positions for one servo-flagged process row, copied as strings from t_Servo1 and
        /// t_Servo2; either one stays null when its source is null.
        /// </summary>
        public class Location
        {
            ///<summary>
            ///第一个伺服物料的位置
            /// </summary>
            public string length1 { get; set; }
            ///<summary>
            ///第二个伺服物料的位置
            /// </summary>
            public string length2 { get; set; }
        }
        #endregion
    }

}
