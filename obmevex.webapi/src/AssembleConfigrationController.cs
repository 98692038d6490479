/*
 * Serves assembly configuration records over HTTP: the list, page, form, delete and save actions
 * pass straight through to the configuration business layer, while the anonymous actions work out
 * which materials a station must fit. Station material lookups chain three services. The order
 * plan found by product code supplies the product type and code, the station record found by
 * device or station name supplies the operation code, and the product BOM rows for that product
 * and operation become the material list. The constructor fills fixed tables that narrow
 * configuration rows per station and map spacer sizes to material numbers. The private helpers use
 * these tables to pick a spacer combination and build a sorted row list from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using obmevex.iappdev;
using obmevex.util;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;

namespace obmevex.webapi.Controllers
{
    [Route("Dl_BasicDataManagement/[controller]/[action]")]
    public class AssembleConfigrationController : MvcControllerBase
    {
        private readonly IAssembleConfigrationBLL _iAssembleConfigrationBLL;
        private readonly IOrderPlanBLL _orderPlanBLL;
        private readonly IProductBOMInfoBLL _productBOMInfoBLL;
        private readonly IMESStationManageBLL _mESStationManageBLL;
        /// <summary>
        /// Maps a station name to the material numbers that GetSortDatasList keeps for that
        /// station; a station missing here, or mapped to an empty array, yields no rows.
        /// </summary>
        private readonly Dictionary<string, string[]> mDic = new Dictionary<string, string[]>();
        /// <summary>
        /// Maps spacer size to material number for ZP40_2 and is read by GetSort; a lookup only
        /// succeeds when the float key matches one of these exactly.
        /// </summary>
        private readonly Dictionary<float, string> ZP40dpDic = new Dictionary<float, string>();
        /// <summary>
        /// Plays the same role for ZP60, keyed by sizes from 1.0 to 1.75.
        /// </summary>
        private readonly Dictionary<float, string> ZP60dpDic = new Dictionary<float, string>();

        public AssembleConfigrationController(IAssembleConfigrationBLL iAssembleConfigrationBLL, IOrderPlanBLL orderPlanBLL, IProductBOMInfoBLL productBOMInfoBLL, IMESStationManageBLL mESStationManageBLL)
        {
            _iAssembleConfigrationBLL = iAssembleConfigrationBLL;
            _orderPlanBLL = orderPlanBLL;
            _productBOMInfoBLL = productBOMInfoBLL;
            _mESStationManageBLL = mESStationManageBLL;

            // Each array lists the material numbers accepted at one station, and one number can
            // appear under more than one station.
            var ZP80Arr = new string[] { "LD6003405662", "LD9008311293", "LD0009524021", "LD0009033276", "LD0009182580C", "LDCN3626290", "LD6003405513" };
            var BZ01Arr = new string[] { "LD2933230501", "LD0009143506", "LD0009143218", "LD9456622505", "LD0009280367", "LD0009280400", "LD2933011300", "LD0009632713", "LD2333200404", "LD2933231403" };
            var ZP50_1Arr = new string[] { };
            var ZP60Arr = new string[] { "LD0009146158", "LD9381660312", "LD0009631071", "LD9007341309", "LD0009143002", "LD0009143002", "LD0009146151", "LD0009146152", "LD0009146153", "LD0009146154", "LD0009146155", "LD0009146156", "LD0009146157" };
            var ZP40_2Arr = new string[] { "LD2933240206", "LD9289003580", "LD9289003582", "LD9289003583", "LD9289003584", "LD9289003586", "LD0009215627" };
            var JMKCArr = new string[] { "LD0009215627" };
            var ZP90Arr = new string[] { "LD0009524021", "LD0009524029", "LD0009620167" };
            var ZP20Arr = new string[] { "LD2933435106", "LD9385600326", "LD2933233108-12" };

            mDic.Add("ZP80", ZP80Arr);
            // The key ZP50_2 takes the empty array built as ZP50_1Arr, so that station filters
            // every row out.
            mDic.Add("ZP50_2", ZP50_1Arr);
            mDic.Add("ZP60", ZP60Arr);
            mDic.Add("ZP40_1", JMKCArr);
            mDic.Add("ZP40_2", ZP40_2Arr);
            mDic.Add("ZP20", ZP20Arr);
            mDic.Add("ZP90", ZP90Arr);
            mDic.Add("BZ01", BZ01Arr);


            ZP40dpDic.Add(0.1f, "LD9289003580");
            ZP40dpDic.Add(0.15f, "LD9289003582");
            ZP40dpDic.Add(0.3f, "LD9289003583");
            ZP40dpDic.Add(0.5f, "LD9289003584");
            ZP40dpDic.Add(1.0f, "LD9289003586");

            ZP60dpDic.Add(1.0f, "LD0009146151");
            ZP60dpDic.Add(1.05f, "LD0009146152");
            ZP60dpDic.Add(1.10f, "LD0009146153");
            ZP60dpDic.Add(1.15f, "LD0009146154");
            ZP60dpDic.Add(1.20f, "LD0009146155");
            ZP60dpDic.Add(1.25f, "LD0009146156");
            ZP60dpDic.Add(1.50f, "LD0009146157");
            ZP60dpDic.Add(1.75f, "LD0009146158");
        }

        [HttpGet]
        public async Task<IActionResult> GetList(string queryJson)
        {
            var data = await _iAssembleConfigrationBLL.GetList(queryJson);
            return Success(data);
        }

        /// <summary>
        /// rows is awaited before total, page and records are read, because anonymous-object
        /// members initialize in order, so any counts the query writes into pagination are
        /// returned.
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> GetPageList([FromQuery]Pagination pagination, [FromQuery]string queryJson)
        {
            var data = new
            {
                rows = await _iAssembleConfigrationBLL.GetPageList(pagination, queryJson),
                total = pagination.total,
                page = pagination.page,
                records = pagination.records
            };
            return Success(data);
        }

        /// <summary>
        /// A key with no record gives a null payload; otherwise the record is wrapped as { entity
        /// }.
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> GetForm(string keyValue)
        {
            var data = await _iAssembleConfigrationBLL.GetEntity(keyValue);
            if (data == null) return Success(null);
            var json = new
            {
                entity = data
            };
            return Success(json);
        }

        [HttpPost]
        public async Task<IActionResult> DeleteForm([FromForm]string keyValue)
        {
            await _iAssembleConfigrationBLL.Delete(keyValue);
            return SuccessInfo("删除成功！");
        }
        [HttpPost]
        public async Task<IActionResult> SaveForm([FromForm]string keyValue, Dl_bb_configurationtableEntity dl_bb_configurationtableEntity)
        {
            string message = await _iAssembleConfigrationBLL.SaveEntity(keyValue, dl_bb_configurationtableEntity);
            return Success("保存成功！", message);
        }


        /// <summary>
        /// 获取排序好的物料清册
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [HttpPost]
        [AllowAnonymous]
        public async Task<IActionResult> GetSortDatasList(InputDto input)
        {
            // The product type is fixed, so only HFM75 configuration rows are ever considered.
            var productType = "HFM75";
            // Loads every configuration row with an empty query and filters in memory by product
            // type and the requested station.
            var realConfigList = (await _iAssembleConfigrationBLL.GetList("")).Where(y => y.p_ProductType == productType && y.p_WorkStation == input.stationName).ToList();//获取了本工位bom配置
            // For a station absent from mDic the lookup is null, so the null-conditional Contains
            // yields null. The == true test then drops every row, and the result is empty rather
            // than an error.
            var stationConfigList = realConfigList.Where(x => mDic.GetValueOrDefault(input.stationName)?.Contains(x.p_MaterialNo) == true).ToList();
            var result = stationConfigList.OrderBy(p => p.p_AssembleSort).ToList();
            return Success(result);
        }
        /// <summary>
        /// --获取所有的生产物料
        /// </summary>
        /// <param name="gSEntity"></param>
        /// <returns></returns>
        [HttpPost]
        [AllowAnonymous]
        public async Task<IActionResult> GetAllCurrentAllMaterial(GetAllCurrentAllMaterialInputDto gSEntity)
        {
            // A blank or whitespace ProductCode is rejected before any lookup.
            if (string.IsNullOrWhiteSpace(gSEntity.ProductCode))
            {
                return Fail("序列号不能空");
            }
            string ProductType = "HMF075-02";

            // 1.从工单列表查询本次过站的产品型号
            var param = new { searchWhere = " 1=1 and t.ProductCode=@ProductCode", searchParams = new { ProductCode = gSEntity.ProductCode } };
            // The product code is passed in searchParams and bound through @ProductCode in
            // searchWhere; only the first matching order plan is used.
            var orderPlan = (await _orderPlanBLL.GetList(JsonConvert.SerializeObject(param))).FirstOrDefault();
            if (orderPlan == null)
            {
                return Fail("未找到工单");
            }

            // 2.获取该产品的生产BOM并与定义的工站工序匹配
            var stationBomList = await GetStationBomList(gSEntity, orderPlan);
            if (stationBomList == null)
            {
                return Fail("未找到工站");
            }

            // Each BOM row is copied into an instruction with its name, code and quantity, and
            // tighValue is left empty for every item.
            List<OnlineMatrtialInfoController.InstructionMaterial> instructions = new List<OnlineMatrtialInfoController.InstructionMaterial>();
            foreach(var item in stationBomList)
            {
                OnlineMatrtialInfoController.InstructionMaterial instruction = new OnlineMatrtialInfoController.InstructionMaterial();

                instruction.materialName = item.materialName;
                instruction.materialCode = item.materialCode;
                instruction.quantity = item.quanity;
                instruction.tighValue = "";
                instructions.Add(instruction);
            }


            return Success(instructions);
        }

        /// <summary>
        /// 获取型号
        /// </summary>
        /// <param name="ProductCode"></param>
        /// <returns></returns>
        [HttpGet]
        [AllowAnonymous]
        public async Task<IActionResult> GetOrderNum(string ProductCode)
        {
            // This fallback product type is returned when no product code is given or no order
            // plan matches, so the action reports success in both cases.
            string ProductType = "HMF075-02";

            if (string.IsNullOrWhiteSpace(ProductCode))
            {
                return Success(ProductType);
            }

            // 1.从工单列表查询本次过站的产品型号
            var param = new { searchWhere = " 1=1 and t.ProductCode=@ProductCode", searchParams = new { ProductCode = ProductCode } };
            var orderPlan = (await _orderPlanBLL.GetList(JsonConvert.SerializeObject(param))).FirstOrDefault();
            if (orderPlan == null) {
                return Success(ProductType);
            }
            ProductType = orderPlan.ProductType;
            return Success(ProductType); 
        }
        #region 私有方法
        /// <summary>
        /// Picks three spacer sizes from dpArray whose sum falls short of diff by at most 0.04.
        /// Every ordered triple is tried and values may repeat, so each combination also appears in
        /// its permutations.
        /// </summary>
        private TechnologyMaterialInfoController.DPSTD GetDianPianInstall(float diff, float[] dpArray)
        {
            var num = (double)0;
            //从给定的规格里面选出最匹配的三个组合来
            var list = new List<TechnologyMaterialInfoController.DPSTD>();
            dpArray.ToList().ForEach(val1 =>
            {
                dpArray.ToList().ForEach(val2 =>
                {
                    dpArray.ToList().ForEach(val3 =>
                    {
                        // A triple qualifies when its sum lies in [diff - 0.04, diff], so it never
                        // exceeds diff. With dpArray {0, 0.5, 1.0} and diff 1.02, sums of 1.0
                        // qualify and sums of 1.5 do not.
                        if ((val1 + val2 + val3) - diff <= 0 && ((val1 + val2 + val3) - diff) >= -0.04f)
                        {
                            list.Add(new TechnologyMaterialInfoController.DPSTD(val1, val2, val3));
                        }
                    });
                });
            });

            // Among triples whose third value is zero, the one with the smallest sum of squared
            // deviations from its own mean wins, with ties going to larger dp1, then larger dp2.
            // For diff 1.02, (0.5, 0.5, 0) scores about 0.167 and beats (1, 0, 0) at about 0.667.
            var res = list.Where(x => (x.dp3 == 0)).OrderBy(x => (Math.Pow((double)(x.dp1 - (x.dp1 + x.dp2 + x.dp3) / 3), 2) + Math.Pow((double)(x.dp2 - (x.dp1 + x.dp2 + x.dp3) / 3), 2) + Math.Pow((double)(x.dp3 - (x.dp1 + x.dp2 + x.dp3) / 3), 2)))
                 .ThenByDescending(x => x.dp1)
                 .ThenByDescending(x => x.dp2).FirstOrDefault();
            // When no qualifying triple has a zero third value, the same ranking runs over all
            // candidates.
            if (res == null)
                res = list.OrderBy(x => (Math.Pow((double)(x.dp1 - (x.dp1 + x.dp2 + x.dp3) / 3), 2) + Math.Pow((double)(x.dp2 - (x.dp1 + x.dp2 + x.dp3) / 3), 2) + Math.Pow((double)(x.dp3 - (x.dp1 + x.dp2 + x.dp3) / 3), 2)))
                 .ThenByDescending(x => x.dp1)
                 .ThenByDescending(x => x.dp2).FirstOrDefault();
   
            Console.WriteLine($"dp1 : {res.dp1} dp2 : {res.dp2} dp3 : {res.dp3}");
            return res;
        }
        /// <summary>
        /// Builds the ordered row list for a spacer station from the combination chosen by
        /// GetDianPianInstall. ZP40_2 starts with the last configuration row, and ZP60 with the
        /// first row plus every row at channel location 10 or above. Any other station name leaves
        /// the size table empty, so the result is empty.
        /// </summary>
        private List<Dl_bb_configurationtableEntity> GetSort(string stationName,TechnologyMaterialInfoController.DPSTD res, List<Dl_bb_configurationtableEntity> realConfigList)
        {
            var list = new List<Dl_bb_configurationtableEntity>();
            var lst1 = new Dictionary<float, string>();
            string Code = "";
            if (stationName == "ZP40_2")
            {
                lst1 = ZP40dpDic;
                list.Add(realConfigList.Last());
            }
            if (stationName == "ZP60")
            {
                lst1 = ZP60dpDic;
                list.Add(realConfigList.First());
                list.AddRange(realConfigList.Where(x => x.p_ChannelLocation >= 10));
            }
            // Each of dp1, dp2 and dp3 is looked up separately. A size with no exact key, such as
            // 0, adds nothing, and a size picked twice adds its row twice. First throws if no
            // configuration row carries the mapped material number.
            lst1.TryGetValue(res.dp1, out Code);
            if (!string.IsNullOrEmpty(Code))
            {
                list.Add(realConfigList.First(x => x.p_MaterialNo == Code));
            }
            Code = "";
            lst1.TryGetValue(res.dp2, out Code);
            if (!string.IsNullOrEmpty(Code))
            {
                list.Add(realConfigList.First(x => x.p_MaterialNo == Code));
            }
            Code = "";
            lst1.TryGetValue(res.dp3, out Code);
            if (!string.IsNullOrEmpty(Code))
            {
                list.Add(realConfigList.First(x => x.p_MaterialNo == Code));
            }
            // The rows are returned sorted by p_AssembleSort, so the order they were added in
            // above does not matter.
            realConfigList = list.OrderBy(p => p.p_AssembleSort).ToList();

            return realConfigList;
        }
        /// <summary>
        /// 获取工站需要装配的物料
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        private async Task<List<string>> GetStationBomList(InputDto input)
        {
            var Stationbom = new List<string>();
            //关联工站物料清册
            var param = new { searchWhere = " 1=1 and t.m_operationIdFK=@m_operationIdFK", searchParams = new { m_operationIdFK = input.stationName } };
            var mESStationManageEntity = (await _mESStationManageBLL.GetList(JsonConvert.SerializeObject(param))).FirstOrDefault();
            var param1 = new { searchWhere = " 1=1 and t.productcode=@productcode and t.operationCode=@operationCode", searchParams = new { productcode = input.productCode, operationCode = mESStationManageEntity.m_operationCodeFk } };
            var productBOMInfoEntity = await _productBOMInfoBLL.GetList(JsonConvert.SerializeObject(param1));
            Stationbom = productBOMInfoEntity.Select(x => x.materialCode).ToList();//本工位需要的物料
            return Stationbom;
        }

        /// <summary>
        /// Resolves the station from DeviceName and returns its BOM rows for the order plan's
        /// product code; it returns null when no station matches, which the caller reports as a
        /// missing station.
        /// </summary>
        private async Task<List<Dl_bm_productbominfoEntity>> GetStationBomList(GetAllCurrentAllMaterialInputDto input, Dl_om_orderplanmanageEntity orderPlan)
        {
            //关联工站物料清册
            var param = new { searchWhere = " 1=1 and t.m_operationIdFK=@m_operationIdFK", searchParams = new { m_operationIdFK = input.DeviceName } };
            var mESStationManageEntity = (await _mESStationManageBLL.GetList(JsonConvert.SerializeObject(param))).FirstOrDefault();
            if (mESStationManageEntity == null)
            {
                return null;
            }
            string operationCode = "";
            // A ZP40 device building a product type that contains B takes its operation code from
            // m_param1; every other case uses the station's m_operationCodeFk.
            if (input.DeviceName.Contains("ZP40") && orderPlan.ProductType.Contains("B"))
            {
                operationCode = mESStationManageEntity.m_param1;
            }
            else
            {
                operationCode = mESStationManageEntity.m_operationCodeFk;
            }
            var param1 = new { searchWhere = " 1=1 and t.ProductCode=@ProductCode and t.operationCode=@operationCode", searchParams = new { ProductCode = orderPlan.ProductCode, operationCode = operationCode } };
            var productBOMInfoEntity = await _productBOMInfoBLL.GetList1(JsonConvert.SerializeObject(param1));
            return productBOMInfoEntity.ToList();//本工位需要的物料
        }
        #endregion

        #region Dto

        /// <summary>
        /// stationName selects both the configuration rows and the mDic filter in GetSortDatasList,
        /// and productCode is read by the InputDto overload of GetStationBomList.
        /// </summary>
        public class InputDto
        {
            public string productCode { get; set; }

            public string stationName { get; set; }

            public float value { get; set; }
        }

        /// <summary>
        /// ProductCode finds the order plan and DeviceName finds the station.
        /// </summary>
        public class GetAllCurrentAllMaterialInputDto
        {
            public string ProductCode { set; get; }
            public string DeviceName { set; get; }
        }
        #endregion

    }
}
