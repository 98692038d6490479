/*
 * Exposes HTTP endpoints to list, page, read, delete and save Dl_mm_onlinematerialchannelEntity
 * records. Each action passes its request values to the injected IMaterialChannelManagementBLL and
 * wraps the awaited result with the base controller's Success or SuccessInfo helpers. The
 * controller keeps no state besides that reference, so the actions can be called in any order.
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
    /// The [controller] and [action] tokens expand to the class name without its Controller suffix
    /// and to the method name, so GetList answers at
    /// DL_MaterialRackManagement/MaterialChannelManagement/GetList.
    /// </summary>
    [Route("DL_MaterialRackManagement/[controller]/[action]")]
	public class MaterialChannelManagementController : MvcControllerBase
    {
		private readonly IMaterialChannelManagementBLL _iMaterialChannelManagementBLL;
		/// <summary>
		/// Dependency injection supplies the business object that every action delegates to.
		/// </summary>
		public MaterialChannelManagementController(IMaterialChannelManagementBLL iMaterialChannelManagementBLL)
		{
			_iMaterialChannelManagementBLL = iMaterialChannelManagementBLL;
		}
        #region 获取数据
        /// <summary>
        /// 获取列表
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> GetList(string queryJson)
        {
            var data = await _iMaterialChannelManagementBLL.GetList(queryJson);
            return Success(data);
        }
        /// <summary>
        /// 获取页面显示列表
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> GetPageList([FromQuery]Pagination pagination, [FromQuery] string queryJson)
        {
            var data =await _iMaterialChannelManagementBLL.GetPageList(pagination, queryJson);
            // The pagination fields are read after GetPageList has been awaited, so any totals the
            // business layer writes into the same object reach the client along with the rows.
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
            var data = await _iMaterialChannelManagementBLL.GetEntity(keyValue);
            // A missing record returns a successful response with null content rather than an
            // error, while a found record is wrapped under a data property.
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
            await _iMaterialChannelManagementBLL.Delete(keyValue);
            return SuccessInfo("删除成功！");
        }
        /// <summary>
        /// 表单提交
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> SaveForm([FromForm]string keyValue, Dl_mm_onlinematerialchannelEntity dl_mm_onlinematerialchannelEntity)
        {
            // keyValue and the bound entity go to SaveEntity together, and whatever it returns is
            // sent back with the saved message.
            var data = await _iMaterialChannelManagementBLL.SaveEntity(keyValue, dl_mm_onlinematerialchannelEntity);
            return Success("保存成功！", data);
        }
        #endregion


    }
}
