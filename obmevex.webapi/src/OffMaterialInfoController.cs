/*
 * Provides the same list, page, single-record, delete and save endpoints for
 * Dl_mm_offmaterialinfoEntity records. Each request goes straight to the injected
 * IOffMaterialInfoBLL, and the awaited result returns through the base class response helpers.
 */
using obmevex.application;
using Microsoft.AspNetCore.Mvc;
using NPOI.SS.Formula.Functions;
using System;
using System.Threading.Tasks;
using obmevex.iappdev;
using obmevex.util;
namespace obmevex.webapi.Controllers
{
    /// <summary>
    /// Uses the same route prefix as the channel controller, and the controller token resolves to
    /// OffMaterialInfo.
    /// </summary>
    [Route("DL_MaterialRackManagement/[controller]/[action]")]
	public class OffMaterialInfoController : MvcControllerBase
    {
		private readonly IOffMaterialInfoBLL _iOffMaterialInfoBLL;
		public OffMaterialInfoController(IOffMaterialInfoBLL iOffMaterialInfoBLL)
		{
			_iOffMaterialInfoBLL = iOffMaterialInfoBLL;
		}
        #region 获取数据
        /// <summary>
        /// 获取列表
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> GetList(string queryJson)
        {
            var data = await _iOffMaterialInfoBLL.GetList(queryJson);
            return Success(data);
        }
        /// <summary>
        /// 获取页面显示列表
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> GetPageList([FromQuery]Pagination pagination, [FromQuery] string queryJson)
        {
            var data =await _iOffMaterialInfoBLL.GetPageList(pagination, queryJson);
            // This object is built only after the paged query completes, so total, page and
            // records reflect whatever values the business layer left in pagination.
            var paginationModel = new
            {
                rows = data,
                total = pagination.total,
                page = pagination.page,
                records = pagination.records
            };
            return Success(paginationModel);
        }
        /// <summary>
        /// 获取表单数据
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> GetForm(string keyValue)
        {
            var data = await _iOffMaterialInfoBLL.GetEntity(keyValue);
            // A null from GetEntity yields Success(null), so clients must handle an empty success
            // rather than a not-found status.
            if (data == null)
            { return Success(null); }
            var dataModel = new
            {
                data
            };
            return Success(dataModel);

        }

        #endregion

        #region 提交数据

        /// <summary>
        /// 删除
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> DeleteForm([FromForm]string keyValue)
        {
            // The message is returned only once Delete completes; an exception thrown by the
            // business layer propagates out of the action instead.
            await _iOffMaterialInfoBLL.Delete(keyValue);
            return SuccessInfo("删除成功！");
        }
        /// <summary>
        /// 表单提交
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> SaveForm([FromForm]string keyValue, Dl_mm_offmaterialinfoEntity dl_mm_offmaterialinfoEntity)
        {
            // The entity is model-bound from the request, while keyValue is taken explicitly from
            // the form fields.
            var data = await _iOffMaterialInfoBLL.SaveEntity(keyValue, dl_mm_offmaterialinfoEntity);
            return Success("保存成功！", data);
        }
        #endregion


    }
}
