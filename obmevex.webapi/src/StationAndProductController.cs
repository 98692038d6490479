/*
 * Maps stations to the product currently on them, exposing IStationAndProductBLL through
 * DL_EquipementManage/StationAndProduct/{method name}. Five actions mirror the other controllers:
 * list, paged list, single read, delete and save, each a single service call wrapped in a Success
 * response. SaveCurrentProductInfo chains two calls instead. It first reads every record, then
 * looks up the one for a named station. Finally, it saves a new product code and entry time under
 * that record's key.
 */
using obmevex.application;
using obmevex.iappdev;
using obmevex.util;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Linq;
using System.Threading.Tasks;
namespace obmevex.webapi.Controllers
{
    /// <summary>
    /// 站点与产线
    /// </summary>
    [Route("DL_EquipementManage/[controller]/[action]")]
    public class StationAndProductController : MvcControllerBase
    {
        /// <summary>
        /// Shared by all actions, including the anonymous one below; set once in the constructor.
        /// </summary>
        private readonly IStationAndProductBLL _iStationAndProductBLL;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="iStationAndProductBLL"></param>
        public StationAndProductController(IStationAndProductBLL iStationAndProductBLL)
        {
            _iStationAndProductBLL = iStationAndProductBLL;
        }

        /// <summary>
        /// 读取站点与产线
        /// </summary>
        /// <param name="queryJson">{站点编号，站点名称，产线编号，产线名称}</param>
        /// <returns>列表数据</returns>
        [HttpGet]
        public async Task<IActionResult> GetList(string queryJson)
        {
            var data = await _iStationAndProductBLL.GetList(queryJson);
            return Success(data);
        }
        /// <summary>
        /// 读取站点与产线
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">{查询条件}</param>
        /// <returns>返回分页列表</returns>
        [HttpGet]
        public async Task<IActionResult> GetPageList([FromQuery]Pagination pagination, [FromQuery]string queryJson)
        {
            // The response object bundles the page of rows with the total, page and records values
            // held by pagination after the call.
            var data = await _iStationAndProductBLL.GetPageList(pagination, queryJson);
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
        /// 读取站点与产线
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns>获取实体对象</returns>
        [HttpGet]
        public async Task<IActionResult> GetForm(string keyValue)
        {
            var data = await _iStationAndProductBLL.GetEntity(keyValue);
            // A miss gives Success(null); a hit gives an object with an entity property.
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
        /// 删除站点与产线
        /// </summary>
        /// <param name="keyValue">主键</param>
        [HttpPost]
        public async Task<IActionResult> DeleteForm([FromForm]string keyValue)
        {
            await _iStationAndProductBLL.Delete(keyValue);
            return SuccessInfo("删除成功！");
        }
        /// <summary>
        /// 保存表单（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="dl_em_stationandproductEntity">站点与产线实体对象</param>
        /// <returns></returns>
        [HttpPost]
        public async Task<IActionResult> SaveForm([FromForm]string keyValue, Dl_em_stationandproductEntity dl_em_stationandproductEntity)
        {
            var data = await _iStationAndProductBLL.SaveEntity(keyValue, dl_em_stationandproductEntity);
            return Success("保存成功！", data);
        }
        /// <summary>
        /// 当前站点连接
        /// </summary>
        [HttpPost]
        [AllowAnonymous]
        public async Task<IActionResult> SaveCurrentProductInfo(string deviceName, string ProductCode)
        {
            // Loads every record with an empty query and keeps the first whose StationName equals
            // deviceName exactly; if several share that name, only the first one returned is used.
            var oldInfo = _iStationAndProductBLL.GetList("").Result.Where(x => x.StationName == deviceName).FirstOrDefault();
            // When no station matches, nothing is saved, yet the action still reports success
            // below.
            if (oldInfo != null)
            {
                // A fresh entity carries only ProductCode, StationName and EnterDateTime; the
                // other fields are left at their defaults.
                Dl_em_stationandproductEntity dl_Em_Stationandproduct = new Dl_em_stationandproductEntity();
                dl_Em_Stationandproduct.ProductCode = ProductCode;
                dl_Em_Stationandproduct.StationName = deviceName;
                // Stamped with the server's local time at the moment of the request.
                dl_Em_Stationandproduct.EnterDateTime = DateTime.Now;
                // Saving under oldInfo.EqProuctid targets the existing row. For deviceName "ST01"
                // matching a row keyed "k1", SaveEntity("k1", …) receives the new product code and
                // the current time.
                var data = await _iStationAndProductBLL.SaveEntity(oldInfo.EqProuctid, dl_Em_Stationandproduct);
            }
            // Returned on both branches, so the caller cannot tell a saved update from an unknown
            // station.
            return Success("保存成功");
        }
    }
}
