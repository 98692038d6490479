/*
 * Serves the same five HTTP endpoints as the finished plan controller, but for running order plan
 * records. Listing, paging, reading, deleting and saving each hand their arguments to the injected
 * IOrderPlanRunningBLL and wrap what it returns in the base controller's response helpers. Apart
 * from that service reference nothing is stored between requests.
 */
using obmevex.iappdev;
using obmevex.util;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace obmevex.webapi.Controllers
{
    /// <summary>
    /// Resolves to paths such as DL_OrderManagement/OrderPlanRunning/GetForm. The controller token
    /// drops the Controller suffix.
    /// </summary>
    [Route("DL_OrderManagement/[controller]/[action]")]
    public class OrderPlanRunningController : MvcControllerBase
    {
        /// <summary>
        /// Assigned in the constructor and used by every action.
        /// </summary>
        private readonly IOrderPlanRunningBLL _iOrderPlanRunningBLL;
		
		public OrderPlanRunningController(IOrderPlanRunningBLL iOrderPlanRunningBLL)
        {
            _iOrderPlanRunningBLL = iOrderPlanRunningBLL;
        }

        /// <summary>
        /// 列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        [HttpGet]
        public async Task<IActionResult> GetList(string queryJson)
        {
            IEnumerable<Dl_om_orderplanrunningEntity> list = await _iOrderPlanRunningBLL.GetList(queryJson);
            return Success(list);
        }
        /// <summary>
        /// 列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        [HttpGet]
        public async Task<IActionResult> GetPageList([FromQuery]Pagination pagination, [FromQuery]string queryJson)
        {
            // The response fields total, page and records are taken from pagination after
            // GetPageList finishes. They therefore reflect whatever that call sets, alongside the
            // returned rows.
            IEnumerable<Dl_om_orderplanrunningEntity> list = await _iOrderPlanRunningBLL.GetPageList(pagination, queryJson);
            var data = new
            {
                rows = list,
                total = pagination.total,
                page = pagination.page,
                records = pagination.records
            };
            return Success(data);
        }
        /// <summary>
        /// 表单
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        [HttpGet]
        public async Task<IActionResult> GetForm(string keyValue)
        {
            var data = await _iOrderPlanRunningBLL.GetEntity(keyValue);
            // When no record matches keyValue the action still returns success, with null data
            // instead of a wrapped entity.
            if (data == null)
            {
                 return Success(null);
            }
            // The client finds the record under the property dl_om_orderplanrunningEntity.
            var resultData = new
            {
                dl_om_orderplanrunningEntity = data
            };
            return Success(resultData);
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        [HttpPost]
        public async Task<IActionResult> DeleteForm([FromForm]string keyValue)
        {
            // Only an exception from Delete stops the success message; no return value is checked.
            await _iOrderPlanRunningBLL.Delete(keyValue);
            return SuccessInfo("删除成功！");
        }
        /// <summary>
        /// 提交数据
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="dl_om_orderplanrunningEntity">实体</param>
        /// <returns></returns>
        [HttpPost]
        public async Task<IActionResult> SaveForm([FromForm]string keyValue, Dl_om_orderplanrunningEntity dl_om_orderplanrunningEntity)
        {
            // The entity is model-bound from the request, and keyValue is read from the form.
            // SaveEntity's returned key is echoed to the caller with the saved message.
            var returnKey = await _iOrderPlanRunningBLL.SaveEntity(keyValue, dl_om_orderplanrunningEntity);
            return Success("保存成功！", returnKey);
        }
    }
}
