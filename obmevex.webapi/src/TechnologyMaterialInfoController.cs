/*
 * Serves technology-material records. The CRUD actions forward to ITechnologyMaterialInfoBLL, and
 * three anonymous endpoints combine several services. GetBOMDatasAndIssueSort finds the order plan
 * for a product and walks its BOM rows for one station. It collects the matching online-material
 * and technology-material rows, returns the material channel names grouped by sort order, and
 * writes a material trace record for each matched online material. GetDianPianInstall enumerates
 * triples from a fixed value table and picks one by a spread score. GetBOMDatasAndIssueSortTest
 * matches a station's technology-material rows against a hard-coded BOM list, and the nested DPSTD
 * and BomData classes are the in-memory shapes those two use.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using obmevex.iappdev;
using obmevex.util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace obmevex.webapi.Controllers
{
    /// <summary>
    /// The template expands to Dl_BasicDataManagement/TechnologyMaterialInfo/{action}, which is the
    /// same prefix the worker-online controller uses.
    /// </summary>
    [Route("Dl_BasicDataManagement/[controller]/[action]")]
    public class TechnologyMaterialInfoController : MvcControllerBase
    {
        private readonly ITechnologyMaterialInfoBLL _iTechnologyMaterialInfoBLL;
        private readonly ITechnolgyBLL _iTechnolgyBLL;
        private readonly IOrderPlanBLL _iOrderPlanBLL;
        private readonly IProductBOMInfoBLL _iProductBOMInfoBLL;
        private readonly IEquipmentManageBLL _iEquipmentManageBLL;
        private readonly IOnlineMatrtialInfoBLL _iOnlineMatrtialInfoBLL;
        private readonly IMaterialTraceBLL _iMaterialTraceBLL;

        /// <summary>
        /// All services are injected; the CRUD actions touch only the technology-material service,
        /// and the others are reached from the lookup endpoints below.
        /// </summary>
        public TechnologyMaterialInfoController(ITechnologyMaterialInfoBLL iTechnologyMaterialInfoBLL, ITechnolgyBLL iTechnolgyBLL, IOrderPlanBLL iOrderPlanBLL, IProductBOMInfoBLL iProductBOMInfoBLL, IEquipmentManageBLL iEquipmentManageBLL, IOnlineMatrtialInfoBLL iOnlineMatrtialInfoBLL, IMaterialTraceBLL iMaterialTraceBLL)
        {
            _iTechnologyMaterialInfoBLL = iTechnologyMaterialInfoBLL;
            _iTechnolgyBLL = iTechnolgyBLL;
            _iOrderPlanBLL = iOrderPlanBLL;
            _iProductBOMInfoBLL = iProductBOMInfoBLL;
            _iEquipmentManageBLL = iEquipmentManageBLL;
            _iOnlineMatrtialInfoBLL = iOnlineMatrtialInfoBLL;
            _iMaterialTraceBLL = iMaterialTraceBLL;
        }

        #region 获取数据

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        [HttpGet]
        public async Task<IActionResult> GetList(string queryJson)
        {
            var data = await _iTechnologyMaterialInfoBLL.GetList(queryJson);
            return Success(data);
        }

        /// <summary>
        /// 获取分页列表
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public async Task<IActionResult> GetPageList([FromQuery] Pagination pagination, [FromQuery] string queryJson)
        {
            // The total, page and records values are read from pagination after the await, so they
            // reflect whatever the BLL left on it.
            var data = await _iTechnologyMaterialInfoBLL.GetPageList(pagination, queryJson);
            var jsonData = new
            {
                rows = data,
                total = pagination.total,
                page = pagination.page,
                records = pagination.records
            };
            return Success(jsonData);
        }

        /// <summary>
        /// 获取表单
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        [HttpGet]
        public async Task<IActionResult> GetForm(string keyValue)
        {
            var data = await _iTechnologyMaterialInfoBLL.GetEntity(keyValue);
            // An unknown key yields Success(null), not a failure, and a found row is wrapped as {
            // entity }.
            if (data == null)
            {
                return Success(null);
            }
            var jsonData = new
            {
                entity = data
            };
            return Success(jsonData);
        }

        /// <summary>
        /// 删除表单
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        [HttpPost]
        public async Task<IActionResult> DeleteForm(
            [FromForm]string keyValue
            )
        {

            await _iTechnologyMaterialInfoBLL.Delete(keyValue);
            return SuccessInfo("删除成功！");
        }

        /// <summary>
        /// 添加修改表单
        /// </summary>
        /// <param name="keyValue"></param>
        /// <param name="dl_cm_technologymaterialinfoEntity"></param>
        /// <returns></returns>
        [HttpPost]
        public async Task<IActionResult> SaveForm(
            [FromForm]string keyValue,
            Dl_cm_technologymaterialinfoEntity dl_cm_technologymaterialinfoEntity)
        {
            // keyValue is forwarded unchanged with the entity, so this one action is used for both
            // add and edit.
            var data = await _iTechnologyMaterialInfoBLL.SaveEntity(keyValue, dl_cm_technologymaterialinfoEntity);
            return Success("保存成功！", data);
        }

        /// <summary>
        /// 根据产品型号查库存物料总表
        /// </summary>
        /// <param name="ProductCode"></param>
        /// <param name="StationId"></param>
        /// <returns></returns>
        [HttpGet]
        [AllowAnonymous]
        public async Task<IActionResult> GetBOMDatasAndIssueSort(string ProductCode, string StationId)
        {
            // finList gathers the technology-material rows that carry channel names, and
            // finMaterialList gathers the online-material rows that are later written to the trace
            // table. Each list gains at most one row per BOM row.
            var finList = new List<Dl_cm_technologymaterialinfoEntity>();
            var finMaterialList = new List<Dl_mm_onlinematerialinfoEntity>();

            //根据产品物理编码查订单计划表获取当前工艺路径iD
            var planList = _iOrderPlanBLL.GetList("").Result.ToList();
            // Every order plan is loaded with an empty query and blocked on with .Result. The
            // first plan whose ProductCode equals the argument is taken, so if several plans share
            // a code, only the first in returned order counts.
            var planEntity = planList.Where(x => x.ProductCode == ProductCode).FirstOrDefault();
            if (planEntity == null)
            {
                // When no plan matches, the call ends here with a failure and nothing is written
                // to the trace table.
                return Fail("当前工站正在运行的工单在表中不存在，出现严重错误！");
            }
            var bomDatas = _iProductBOMInfoBLL.GetList("").Result.ToList();
            // BOM rows are narrowed to the plan's BOM header and to the requested station, so each
            // pass of the loop below handles one material that the station needs.
            var bomsList = bomDatas.Where(s => s.bomHeaderId == planEntity.BomHeaderId).Where(x => x.operationId == StationId).ToList();
            foreach (var item in bomsList)
            {
                // 根据物料编码查询物料是否存在
                var onlineMatrtialList = await _iOnlineMatrtialInfoBLL.GetList("");
                // The full online-material list is fetched again on every pass and then matched on
                // station and material number. A BOM material with no online row adds nothing, and
                // a material listed twice in the BOM adds the same online row twice, which later
                // gives two trace records.
                var onlineMatEntity = onlineMatrtialList.Where(l => l.StationID == StationId).Where(o => o.MaterialNumber == item.materialCode).FirstOrDefault();

                //从众多物料中筛选工站所需物料
                if (onlineMatEntity != null)
                {
                    finMaterialList.Add(onlineMatEntity);
                }

                // 根据当前工站查询技术工艺路径，获取物料通道信息
                var technologyDatas = _iTechnologyMaterialInfoBLL.GetList("").Result.ToList();
                // Technology rows are matched on three keys: technology id equal to the plan's
                // ProductType, station equal to the BOM row's operationId (already filtered to
                // StationId), and material code. Only the first match counts.
                var finEntity = technologyDatas.Where(x => x.c_TechnologyID == planEntity.ProductType).Where(s => s.t_StationnId == item.operationId).Where(y=> y.t_materialCode==item.materialCode).FirstOrDefault();
                if (finEntity!=null)
                {
                    finList.Add(finEntity);
                }
            }
            // 得到物料通道信息
            var list = finList.OrderBy(s => s.t_Sort).GroupBy(s => s.t_Sort);
            // lista is the response body: an outer list with one entry per sort position, each
            // holding the channel names at that position.
            List<List<string>> lista = new List<List<string>>();
            foreach (var item in list)
            {
                var t_List = new List<string>();
                foreach (var item1 in item)
                {
                    t_List.Add(item1.t_MaterialChannelName);
                }
                lista.Add(t_List);
            }

            //物料追溯信息记录
            foreach (var item in finMaterialList)
            {
                // One trace entity is built per collected online material. It copies the batch
                // code into MaterialBarCode along with the material number and name, and
                // SaveEntity receives a null key. These saves run one await at a time after the
                // channel list is built, and their results are not checked.
                Dl_materialtraceinfoEntity materialtraceinfoEntity = new Dl_materialtraceinfoEntity();
                materialtraceinfoEntity.MaterialBarCode = item.MaterialBatchCode;
                materialtraceinfoEntity.MaterialCode = item.MaterialNumber;
                materialtraceinfoEntity.MaterialName = item.MaterialName;
                await _iMaterialTraceBLL.SaveEntity(null, materialtraceinfoEntity);
            }

            // This is reached only after every trace save has completed.
            return Success(lista);
        }

        /// <summary>
        /// 电批电柜参数计算
        /// </summary>
        /// <param name="ProductCode"></param>
        /// <param name="StationId"></param>
        /// <returns></returns>
        [HttpPost]
        [AllowAnonymous]
        public async Task<IActionResult> GetDianPianInstall(string ProductCode, string StationId)
        {
            double Accuracy = 0;//精确度 
            // dp is the candidate table and dps the target total. All 729 ordered triples (9×9×9)
            // are tried. For example, 1.0 + 1.0 + 0 = 2.0 is kept, while 1.0 + 1.05 + 0 = 2.05
            // overshoots and is dropped.
            float[] dp = new float[9] { 0, 1.0f, 1.05f, 1.1f, 1.15f, 1.2f, 1.25f, 1.5f, 1.75f };
            float dps = 2.0f;
            List<DPSTD> dp1 = new List<DPSTD>();
            foreach (var item in dp)
            {
                foreach (var item1 in dp)
                {
                    foreach (var item2 in dp)
                    {
                        // The window is one-sided: a sum above dps is never kept, and a sum up to
                        // 0.04 below it is. The comparison runs in float, so a sum lying exactly
                        // on an edge may fall either way.
                        if ((item + item1 + item2 - dps) <= 0 && (item + item1 + item2 - dps) >= -0.04f)
                        {
                            dp1.Add(new DPSTD(item, item1, item2));
                        }
                    }
                }
            }
            // Triples with a zero third value are preferred. Among them, the one with the smallest
            // sum of squared deviations from its own mean wins, with ties broken by larger dp1 and
            // then larger dp2. For example, (1.0, 1.0, 0) has mean 2/3 and scores 2·(1/3)² +
            // (2/3)² ≈ 0.667.
            var res = dp1.Where(x => x.dp3 == 0).OrderBy(x => Math.Pow(x.dp1 - (x.dp1 + x.dp2 + x.dp3) / 3, 2) + Math.Pow(x.dp2 - (x.dp1 + x.dp2 + x.dp3) / 3, 2) + Math.Pow((x.dp3 - (x.dp1 + x.dp2 + x.dp3) / 3), 2)).ThenByDescending(x => x.dp1).ThenByDescending(x => x.dp2).FirstOrDefault();
            if (res == null)
            {
                // If no kept triple has a zero third value, the same ordering is applied to all
                // kept triples.
                res = dp1.OrderBy(x => Math.Pow(x.dp1 - (x.dp1 + x.dp2 + x.dp3) / 3, 2) + Math.Pow(x.dp2 - (x.dp1 + x.dp2 + x.dp3) / 3, 2) + Math.Pow((x.dp3 - (x.dp1 + x.dp2 + x.dp3) / 3), 2)).ThenByDescending(x => x.dp1).ThenByDescending(x => x.dp2).FirstOrDefault();
            }
            // Logs the chosen triple to the console before it is returned as the response body.
            Console.WriteLine($"dp1 : {res.dp1} dp2 : {res.dp2} dp3 : {res.dp3}");
            return Success(res);
        }

        /// <summary>
        /// 根据工站名称获取物料通道信息
        /// </summary>
        /// <param name="StationName"></param>
        /// <returns></returns>
        [HttpGet]
        [AllowAnonymous]
        public async Task<IActionResult> GetBOMDatasAndIssueSortTest(string StationName)
        {
            var finList = new List<Dl_cm_technologymaterialinfoEntity>();
            // All equipment is loaded, and the first row whose EquipmentName equals StationName is
            // taken. Its EquipmentId then serves as the station id for the lookup.
            var equipmentList = await _iEquipmentManageBLL.GetList("");
            var equipmentEntity = equipmentList.Where(x => x.EquipmentName == StationName).FirstOrDefault();
            if (equipmentEntity == null)
            {
                return Fail("当前工站不存在！");
            }
            var queryParam = new
            {
                t_StationnId = equipmentEntity.EquipmentId
            };
            // The anonymous object is serialized with ToJson into a query carrying a t_StationnId
            // property. How that query filters is decided inside the BLL's GetList.
            var technologyDatas = await _iTechnologyMaterialInfoBLL.GetList(queryParam.ToJson());
            // The material codes come from the fixed list in GetBomDatas rather than from stored
            // BOM data, so the result follows that list's order.
            var bomDatas = GetBomDatas();
            foreach (var item in bomDatas)
            {
                // For each fixed BOM entry, only the first technology row with the same material
                // code is kept, and entries without a row are skipped.
                var finEntity = technologyDatas.Where(x => x.t_materialCode == item.MaterialNo).FirstOrDefault();
                if (finEntity != null)
                {
                    finList.Add(finEntity);
                }
            }
            return Success(finList);
        }

        /// <summary>
        /// 获取BOM数据
        /// </summary>
        /// <returns></returns>
        private List<BomData> GetBomDatas()
        {
            // Each call returns a new list of eight fixed entries, all at station OP30, with
            // material names keeping their leading spaces as written.
            var bomList = new List<BomData>();
            bomList.Add(new BomData { MaterialNo = "LD0009630177", MaterialName = " O形橡胶密封圈", WorkerStation = "OP30" });
            bomList.Add(new BomData { MaterialNo = "LD26483417203", MaterialName = " 阀体", WorkerStation = "OP30" });
            bomList.Add(new BomData { MaterialNo = "LD0009215246", MaterialName = "  弹簧", WorkerStation = "OP30" });
            bomList.Add(new BomData { MaterialNo = "LD26483430901", MaterialName = "  弹簧衬套", WorkerStation = "OP30" });
            bomList.Add(new BomData { MaterialNo = "LD26483450404-2", MaterialName = "  阀芯", WorkerStation = "OP30" });
            bomList.Add(new BomData { MaterialNo = "LD0009622268", MaterialName = " 油封支撑环", WorkerStation = "OP30" });
            bomList.Add(new BomData { MaterialNo = "LD26483431202", MaterialName = "内六角圆柱头螺钉", WorkerStation = "OP30" });
            bomList.Add(new BomData { MaterialNo = "LD26483450417-2", MaterialName = " 阀芯", WorkerStation = "OP30" });
            return bomList;
        }

        #endregion
        /// <summary>
        /// DPSTD holds one candidate triple for GetDianPianInstall, and the chosen instance is
        /// serialized directly as that endpoint's response.
        /// </summary>
        public class DPSTD
        {
            public float dp1 { get; set; }
            public float dp2 { get; set; }
            public float dp3 { get; set; }
            public DPSTD(float dp1, float dp2, float dp3)
            {
                this.dp1 = dp1;
                this.dp2 = dp2;
                this.dp3 = dp3;
            }
        }

        /// <summary>
        /// BomData is the row shape of the fixed list from GetBomDatas; the matching code reads
        /// only MaterialNo.
        /// </summary>
        public class BomData
        {
            public string MaterialNo { get; set; }
            public string MaterialName { get; set; }
            public string WorkerStation { get; set; }
        }
    }
}
