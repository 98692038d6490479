/*
 * Lets clients list, page, read, delete and save station status records by delegating each action
 * to IStationStateInfoBLL. The actions are routed at DL_EquipementManage/StationStateInfo/{method
 * name}. GET actions take query parameters and POST actions take the key from form data. Each
 * action makes exactly one awaited service call and wraps the result with the base class's
 * helpers. The readonly service field is the only state the actions share.
 */
using obmevex.application;
using obmevex.iappdev;
using obmevex.util;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
namespace obmevex.webapi.Controllers
{
    /// <summary>
    /// 站点状态信息
    /// </summary>
    [Route("DL_EquipementManage/[controller]/[action]")]
    public class StationStateInfoController : MvcControllerBase
    {
        /// <summary>
        /// Injected through the constructor and used unchanged by all five actions.
        /// </summary>
        private readonly IStationStateInfoBLL _iStationStateInfoBLL;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="iStationStateInfoBLL"></param>
        public StationStateInfoController(IStationStateInfoBLL iStationStateInfoBLL)
        {
            _iStationStateInfoBLL = iStationStateInfoBLL;
        }

        /// <summary>
        /// 读取站点状态管理
        /// </summary>
        /// <param name="queryJson">{站点编号，站点名称，状态码，状态记录时间}</param>
        /// <returns>列表数据</returns>
        [HttpGet]
        public async Task<IActionResult> GetList(string queryJson)
        {
            // The query text goes straight to the service; this action applies no filtering of its
            // own.
            var data = await _iStationStateInfoBLL.GetList(queryJson);
            return Success(data);
        }
        /// <summary>
        /// 读取站点状态管理分页列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">{查询条件}</param>
        /// <returns>返回分页列表</returns>
        [HttpGet]
        public async Task<IActionResult> GetPageList([FromQuery]Pagination pagination, [FromQuery]string queryJson)
        {
            var data = await _iStationStateInfoBLL.GetPageList(pagination, queryJson);
            // Rows and paging counts travel in one object; the counts are read from pagination
            // once GetPageList has finished.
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
        /// 读取站点状态管理实体对象
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns>获取实体对象</returns>
        [HttpGet]
        public async Task<IActionResult> GetForm(string keyValue)
        {
            var data = await _iStationStateInfoBLL.GetEntity(keyValue);
            if (data == null)
            {
                // An unknown key returns a null payload instead of an error, so callers must check
                // for null themselves.
                return Success(null);
            }
            var jsonData = new
            {
                entity = data
            };
            return Success(jsonData);
        }
        /// <summary>
        /// 删除站点状态管理
        /// </summary>
        /// <param name="keyValue">主键</param>
        [HttpPost]
        public async Task<IActionResult> DeleteForm([FromForm]string keyValue)
        {
            // Success is reported once Delete completes; an exception from the service propagates
            // instead of reaching this line.
            await _iStationStateInfoBLL.Delete(keyValue);
            return SuccessInfo("删除成功！");
        }
        /// <summary>
        /// 保存表单（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="dl_em_stationstateinfoEntity">站点状态管理实体对象</param>
        /// <returns></returns>
        [HttpPost]
        public async Task<IActionResult> SaveForm([FromForm]string keyValue, Dl_em_stationstateinfoEntity dl_em_stationstateinfoEntity)
        {
            var data = await _iStationStateInfoBLL.SaveEntity(keyValue, dl_em_stationstateinfoEntity);
            return Success("保存成功！", data);
        }
    }
}
