/*
 * Serves list, paged, single-record, delete and save endpoints for material-trace records. Each
 * action forwards its arguments unchanged to the injected business layer and wraps the result with
 * the base controller's Success helpers. No validation or transformation happens in this
 * controller.
 */
using System;
using System.Threading.Tasks;
using obmevex.iappdev;
using obmevex.util;
using obmevex.webapi.Controllers.Other;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace obmevex.webapi.Controllers
{
    /// <summary>
    /// 物料轨迹
    /// </summary>
    [Route("DL_OrderManagement/[controller]/[action]")]
    public class ProductMaterialTraceController : MvcControllerBase
    {
        private readonly IProductMaterialTraceBLL _iProductMaterialTraceBLL;

        public ProductMaterialTraceController(IProductMaterialTraceBLL iProductMaterialTraceBLL)
        {
            _iProductMaterialTraceBLL = iProductMaterialTraceBLL;
        }
        /// <summary>
        /// 获取列表数据
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        [HttpGet]
        public async Task<IActionResult> GetList(string queryJson)
        {
            // queryJson is forwarded unchanged; how it filters is decided by the business layer.
            var data = await _iProductMaterialTraceBLL.GetList(queryJson);
            return Success(data);
        }
        /// <summary>
        /// 获取分页数据
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <param name="pagination">分页参数</param>
        /// <returns></returns>
        [HttpGet]
        public async Task<IActionResult> GetPageList([FromQuery]Pagination pagination, [FromQuery]string queryJson)
        {
            // rows is evaluated first, so the pagination fields are read after the query completes
            // and reflect anything the business layer set on the object.
            var data = new
            {
                rows = await _iProductMaterialTraceBLL.GetPageList(pagination, queryJson),
                total = pagination.total,
                page = pagination.page,
                records = pagination.records
            };
            return Success(data);
        }
        /// <summary>
        /// 获取窗体数据
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        [HttpGet]
        public async Task<IActionResult> GetForm(string keyValue)
        {
            var data = await _iProductMaterialTraceBLL.GetEntity(keyValue);
            // A missing record returns a success response without data rather than a failure.
            if (data == null) return Success();
            var obj = new
            {
                data
            };
            return Success(obj);
        }
        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        [HttpPost]
        public async Task<IActionResult> DeleteForm([FromForm] string keyValue)
        {
            // Exceptions from Delete propagate; otherwise success is reported without checking
            // that a row existed.
            await _iProductMaterialTraceBLL.Delete(keyValue);
            return SuccessInfo("删除成功！");
        }
        /// <summary>
        /// 保存表单（新增、修改）
        /// </summary>
        /// <param name="dl_om_materialtraceinfoEntity">实体数据</param>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        [HttpPost]
        public async Task<IActionResult> SaveForm([FromForm] string keyValue, Dl_om_materialtraceinfoEntity dl_om_materialtraceinfoEntity)
        {
            // The value returned by SaveEntity is passed back to the client as the id.
            var data = await _iProductMaterialTraceBLL.SaveEntity(keyValue, dl_om_materialtraceinfoEntity);
            object id =  data;
            return Success("保存成功！", id );
        }
    }
}
