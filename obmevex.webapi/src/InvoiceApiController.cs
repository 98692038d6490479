/*
 * Exposes invoice list, paging, single-record, delete and save actions over HTTP, forwarding each
 * one to the injected IInvoiceBLL and wrapping its result with the base class's Success helpers.
 * Reads are GET and writes are POST. With the route template, an action maps to a path such as
 * App_Test/InvoiceApi/GetList, because the [controller] token drops the Controller suffix.
 */
using obmevex.iappdev;
using obmevex.util;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

namespace obmevex.webapi.Controllers {
    /// <summary>
    /// 发票
    /// </summary>
    [Route("App_Test/[controller]/[action]")] 
    public class InvoiceApiController : MvcControllerBase {
        /// <summary>
        /// Set once by dependency injection through the constructor; every action delegates to it,
        /// and the controller keeps no other state.
        /// </summary>
        private readonly IInvoiceBLL _iInvoiceBLL;

        public InvoiceApiController(IInvoiceBLL iInvoiceBLL) {
            _iInvoiceBLL = iInvoiceBLL;
        }

          /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        [HttpGet]
        public async Task<IActionResult> GetList(string queryJson) {
            var data = await _iInvoiceBLL.GetList(queryJson);
            return Success(data);
        }


        /// <summary>
        /// 发票
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        [HttpGet]
        public async Task<IActionResult> GetPageList([FromQuery]Pagination pagination, [FromQuery]string queryJson) {
            var data = await _iInvoiceBLL.GetPageList(pagination,queryJson);
            // total, page and records are read from pagination only after GetPageList has
            // finished, so whatever the business layer wrote into that object is what the client
            // gets beside the rows.
            var jsonData = new {
                rows = data,
                total = pagination.total,
                page = pagination.page,
                records = pagination.records,
            };
            return Success(jsonData);
        }
        /// <summary>
        /// 发票表单（一条数据）
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        [HttpGet]
        public async Task<IActionResult> GetForm(string keyValue) {
            var lr_crm_invoice = await _iInvoiceBLL.GetEntity(keyValue);
            // The entity is nested under the lr_crm_invoice key, so clients read it as
            // data.lr_crm_invoice rather than as the top-level payload.
            var data = new {
                lr_crm_invoice = lr_crm_invoice,


            };
            return Success(data);
        }
        /// <summary>
        /// 删除发票
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        [HttpPost]
        public async Task<IActionResult> DeleteForm(string keyValue) {
            await _iInvoiceBLL.Delete(keyValue);
            return SuccessInfo("删除成功！");
        }
        /// <summary>
        /// 保存发票表单（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="lr_crm_invoiceEntity">发票实体</param>
        /// <returns></returns>
        [HttpPost]
        public async Task<IActionResult> SaveForm([FromForm]string keyValue, [FromForm]Lr_crm_invoiceEntity lr_crm_invoiceEntity) {

            // Unlike the order controller, the entity is bound field by field from form data
            // instead of being parsed from a JSON string, and SaveEntity's return value is sent
            // back with the message.
            var data = await _iInvoiceBLL.SaveEntity(keyValue, lr_crm_invoiceEntity);
            return Success("保存成功！", data);
        }
    }
}
