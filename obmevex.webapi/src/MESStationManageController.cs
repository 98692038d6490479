/*
 * Exposes web endpoints for MES station records that forward each request to the injected
 * IMESStationManageBLL and pass its result to the base controller's Success or SuccessInfo
 * helpers. Reads go through GET actions that take a JSON query string or a key. Changes go through
 * POST actions that take the key, and for saves the entity, from the request. The controller keeps
 * no state beyond the business-layer reference set in the constructor, so its actions can be
 * called in any order.
 */
using System.Threading.Tasks;
using obmevex.iappdev;
using obmevex.util;
using Microsoft.AspNetCore.Mvc;

namespace obmevex.webapi.Controllers
{
    /// <summary>
    /// The route tokens are replaced by the class name without its Controller suffix and by the
    /// method name, so GetList is reached at Dl_BasicDataManagement/MESStationManage/GetList.
    /// </summary>
    [Route("Dl_BasicDataManagement/[controller]/[action]")]
    public class MESStationManageController : MvcControllerBase
    {
        private readonly IMESStationManageBLL _iMESStationManageBLL;
        /// <summary>
        /// 构造函数注入
        /// </summary>
        /// <param name="iMESStationManageBLL"></param>
        public MESStationManageController(IMESStationManageBLL iMESStationManageBLL)
        {
             _iMESStationManageBLL = iMESStationManageBLL;
        }

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">条件json</param>
        /// <returns></returns>
        [HttpGet]
        public async Task<IActionResult> GetList(string queryJson)
        {
            var data = await _iMESStationManageBLL.GetList(queryJson);
            return Success(data);
        }

        /// <summary>
        /// 获取分页列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        [HttpGet]
        public async Task<IActionResult> GetPageList([FromQuery]Pagination pagination, [FromQuery]string queryJson)
        {
            var data = await _iMESStationManageBLL.GetPageList(pagination, queryJson);
            // total, page and records are read from pagination only after the awaited query, so
            // the response carries whatever that object holds once the business layer has run,
            // next to the returned rows.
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
        /// 获取表单数据
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        [HttpGet]
        public async Task<IActionResult> GetForm(string keyValue)
        {
            var data = await _iMESStationManageBLL.GetEntity(keyValue);
            // A missing record is returned as Success(null) rather than as { entity: null } or an
            // error status, so clients must handle two response shapes for this action.
            if (data == null)
            {
                return Success(data);
            }
            var jsonData = new
            {
                entity = data
            };
            return Success(jsonData);
        }
        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        [HttpPost]
        public async Task<IActionResult> DeleteForm([FromForm]string keyValue)
        {
            // The controller checks no outcome itself: the delete message is sent whenever Delete
            // completes without throwing.
            await _iMESStationManageBLL.Delete(keyValue);
            return SuccessInfo("删除成功！");
        }
        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="dl_bm_messtaionmanageEntity">实体对象</param>
        /// <returns></returns>
        [HttpPost]
        public async Task<IActionResult> SaveForm([FromForm]string keyValue, Dl_bm_messtaionmanageEntity dl_bm_messtaionmanageEntity)
        {
            var data = await _iMESStationManageBLL.SaveEntity(keyValue, dl_bm_messtaionmanageEntity);
            return Success("保存成功！", data);
        }
    }
}
