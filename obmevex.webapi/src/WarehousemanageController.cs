/*
 * Serves warehouse records through list, paged list, single-record, delete and save actions under
 * the DL_MaterialRackManagement route prefix. Each action awaits one call on the injected
 * warehouse business layer and returns its result through the base controller's response helpers,
 * adding only a small anonymous wrapper for paged lists and single records.
 */
using obmevex.application;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using obmevex.util;
using obmevex.iappdev;

namespace obmevex.webapi.Controllers
{
    /// <summary>
    /// 仓库管理
    /// </summary>
    [Route("DL_MaterialRackManagement/[controller]/[action]")]
    public class WarehousemanageController : MvcControllerBase
    {
        private readonly IWarehousemanageBLL _iWarehousemanageBLL;
        /// <summary>
        /// The injected business layer is held in a readonly field so every action works against
        /// the same instance.
        /// </summary>
        public WarehousemanageController(IWarehousemanageBLL iWarehousemanageBLL)
        {
            _iWarehousemanageBLL = iWarehousemanageBLL;
        }

        /// <summary>
        /// 获取仓库管理表列表
        /// </summary>
        /// <param name="queryJson">查询参数 例:{"condition":"ID|QUERYCODE|NAME|COMPANYID|COMPANYNAME|WAREHOUSEMANID|REMARKS","keyword":"关键字"}</param>
        /// <returns></returns>
        [HttpGet]
        public async Task<IActionResult> GetList(string queryJson)
        {
            // The example condition fields in the summary show what the business layer can filter
            // on; the controller does not inspect queryJson itself.
            var data = await _iWarehousemanageBLL.GetList(queryJson);
            return Success(data);
        }
        /// <summary>
        /// 获取仓库管理表列表(带分页)
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数 例:{"condition":"ID|QUERYCODE|NAME|COMPANYID|COMPANYNAME|WAREHOUSEMANID|REMARKS","keyword":"关键字"}</param>
        /// <returns></returns>
        [HttpGet]
        public async Task<IActionResult> GetPageList([FromQuery]Pagination pagination, [FromQuery]string queryJson)
        {
            // Pagination arrives from the query string and is filled or used by the business layer
            // during this call.
            var data = await _iWarehousemanageBLL.GetPageList(pagination,queryJson);
            // The counts come from pagination after the query has run, so rows and total describe
            // the same result set.
            var jsonData = new {
                rows = data,
                total = pagination.total,
                page = pagination.page,
                records = pagination.records
            };
            return Success(jsonData);
        }
        /// <summary>
        /// 获取仓库管理表实体
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        [HttpGet]
        public async Task<IActionResult> GetForm(string keyValue)
        {
            var data = await _iWarehousemanageBLL.GetEntity(keyValue);
            // A missing record yields a null payload instead of an entity wrapper, which callers
            // must check for.
            if (data == null)
            {
                return Success(data);   
            }
            // Found records are returned under entity so the response shape matches what the form
            // expects.
            var jsonData = new
            {
                entity = data
            };
            return Success(jsonData);
        }
        /// <summary>
        /// 删除仓库管理表
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        [HttpPost]
        public async Task<IActionResult> DeleteForm([FromForm]string keyValue)
        {
            // Deletion is awaited before replying, so the message only reports completion when no
            // exception was thrown.
            await _iWarehousemanageBLL.Delete(keyValue);
            return SuccessInfo("删除成功！");
        }
        /// <summary>
        /// 提交仓库管理表
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="dl_bm_warehouseinfoEntity">仓库管理表实体</param>
        /// <returns></returns>
        [HttpPost]
        public async Task<IActionResult> SaveForm([FromForm]string keyValue, Dl_bm_warehouseinfoEntity dl_bm_warehouseinfoEntity)
        {
            // The key and the bound warehouse entity go to the business layer together, and its
            // returned data is echoed back with the save message.
            var data = await _iWarehousemanageBLL.SaveEntity(keyValue, dl_bm_warehouseinfoEntity);
            return Success("保存成功！", data);
        }
    }
}
