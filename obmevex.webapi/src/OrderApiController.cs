/*
 * Serves orders and their product lines over HTTP, with each action forwarding to IOrderBLL; reads
 * are GET and writes are POST. GetForm chains two calls, loading the order first and then its
 * product lines by the order's own id. SaveForm parses the header and the line collection from
 * JSON strings and saves both through one SaveEntity call.
 */
using obmevex.iappdev;
using obmevex.util;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace obmevex.webapi.Controllers {
    /// <summary>
    /// 订单
    /// </summary>
    [Route("App_Test/[controller]/[action]")] 
    public class OrderApiController : MvcControllerBase {
        /// <summary>
        /// Injected through the constructor and the only state the controller holds.
        /// </summary>
        private readonly IOrderBLL _iOrderBLL;

        public OrderApiController(IOrderBLL iOrderBLL) {
            _iOrderBLL = iOrderBLL;
        }

          /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        [HttpGet]
        public async Task<IActionResult> GetList(string queryJson) {
            var data = await _iOrderBLL.GetList(queryJson);
            return Success(data);
        }


        /// <summary>
        /// 订单
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        [HttpGet]
        public async Task<IActionResult> GetPageList([FromQuery]Pagination pagination, [FromQuery]string queryJson) {
            var data = await _iOrderBLL.GetPageList(pagination,queryJson);
            // Same paging envelope as the invoice controller: the counters come from pagination as
            // it stands after the awaited query, so the business layer's updates to it reach the
            // client.
            var jsonData = new {
                rows = data,
                total = pagination.total,
                page = pagination.page,
                records = pagination.records,
            };
            return Success(jsonData);
        }
        /// <summary>
        /// 表单（明细数据）
        /// </summary>
        /// <param name="f_OrderId">主键</param>
        /// <returns></returns>
        [HttpGet]
        public async Task<IActionResult> GetLr_crm_orderproductList(string f_OrderId) {
            // Lists product lines by order id alone, so a client can reload the lines without
            // fetching the order header.
            IEnumerable<Lr_crm_orderproductEntity> data = await _iOrderBLL.GetLr_crm_orderproductList(f_OrderId);
            return Success(data);
        }
        /// <summary>
        /// 订单表单（一条数据）
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        [HttpGet]
        public async Task<IActionResult> GetForm(string keyValue) {
            var lr_crm_order = await _iOrderBLL.GetEntity(keyValue);
            // The lines are fetched with F_OrderId from the loaded order, not with keyValue, so
            // this call must come after GetEntity; the two awaits run one after the other, not in
            // parallel.
            var lr_crm_orderproductList= await _iOrderBLL.GetLr_crm_orderproductList(lr_crm_order.F_OrderId);
            var data = new {
                lr_crm_order = lr_crm_order,
                lr_crm_orderproductList = lr_crm_orderproductList
            };
            return Success(data);
        }
        /// <summary>
        /// 删除订单
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        [HttpPost]
        public async Task<IActionResult> DeleteForm(string keyValue) {
            await _iOrderBLL.Delete(keyValue);
            return SuccessInfo("删除成功！");
        }
        /// <summary>
        /// 保存订单表单（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="strLr_crm_orderEntity">订单实体</param>
        /// <param name="strLr_crm_orderproductList">订单商品子实体集合</param>
        /// <returns></returns>
        [HttpPost]
        public async Task<IActionResult> SaveForm(string keyValue, string strLr_crm_orderEntity, string strLr_crm_orderproductList) {
            // Both arguments arrive as JSON text in plain string parameters, not as bound models,
            // and are converted with the ToObject extension before anything is saved.
            var lr_crm_orderEntity = strLr_crm_orderEntity.ToObject<Lr_crm_orderEntity>();
            var lr_crm_orderproductList= strLr_crm_orderproductList.ToObject<IEnumerable<Lr_crm_orderproductEntity>>();
            // Header and lines go to SaveEntity together, so the business layer receives the whole
            // order in one call, and its result is returned to the client.
            var data = await _iOrderBLL.SaveEntity(keyValue,lr_crm_orderEntity,lr_crm_orderproductList);
            return Success("保存成功！",data);
        }
    }
}
