/*
 * Exposes HTTP endpoints for finished order plan records: list, paged list, single form, delete
 * and save. Each action passes its input straight to the IOrderPlanFinishBLL received through the
 * constructor, awaits the result and wraps it with the base class's Success or SuccessInfo
 * helpers. The controller keeps no state beyond that one service reference, so actions need no
 * particular call order.
 */
using obmevex.iappdev;
using obmevex.util;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace obmevex.webapi.Controllers
{
    /// <summary>
    /// The route takes the controller name without its suffix plus the action name, giving for
    /// example DL_OrderManagement/OrderPlanFinish/GetPageList.
    /// </summary>
    [Route("DL_OrderManagement/[controller]/[action]")]
    public class OrderPlanFinishController : MvcControllerBase
    {
        /// <summary>
        /// Set once in the constructor and shared by every action.
        /// </summary>
        private readonly IOrderPlanFinishBLL _iOrderPlanFinishBLL;
		
		public OrderPlanFinishController(IOrderPlanFinishBLL iOrderPlanFinishBLL)
        {
            _iOrderPlanFinishBLL = iOrderPlanFinishBLL;
        }

        /// <summary>
        /// 列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        [HttpGet]
        public async Task<IActionResult> GetList(string queryJson)
        {
            IEnumerable<Dl_om_orderplanfinishEntity> list = await _iOrderPlanFinishBLL.GetList(queryJson);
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
            // total, page and records are read from pagination only after the BLL call returns.
            // Whatever values that call leaves on the object are what the client receives next to
            // the rows.
            IEnumerable<Dl_om_orderplanfinishEntity> list = await _iOrderPlanFinishBLL.GetPageList(pagination, queryJson);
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
            var data = await _iOrderPlanFinishBLL.GetEntity(keyValue);
            // A missing record yields a success response with null data rather than an error, so
            // callers must check the payload.
            if (data == null)
            {
                 return Success(null);
            }
            // The entity is nested under the property name dl_om_orderplanfinishEntity, which the
            // client reads the record from.
            var resultData = new
            {
                dl_om_orderplanfinishEntity = data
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
            // The success message is sent whenever Delete completes without throwing; its outcome
            // is not inspected.
            await _iOrderPlanFinishBLL.Delete(keyValue);
            return SuccessInfo("删除成功！");
        }
        /// <summary>
        /// 提交数据
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="dl_om_orderplanfinishEntity">实体</param>
        /// <returns></returns>
        [HttpPost]
        public async Task<IActionResult> SaveForm([FromForm]string keyValue, Dl_om_orderplanfinishEntity dl_om_orderplanfinishEntity)
        {
            // keyValue comes from the form, and the entity is bound from the request. The key
            // returned by SaveEntity is sent back with the message.
            var returnKey = await _iOrderPlanFinishBLL.SaveEntity(keyValue, dl_om_orderplanfinishEntity);
            return Success("保存成功！", returnKey);
        }
    }
}
