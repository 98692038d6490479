/*
 * Provides list, paged list, single-record, delete and save HTTP endpoints for historical
 * material-loading records under the DL_MaterialRackManagement route prefix. Each action awaits
 * one call on the injected business object and returns its result through the base controller's
 * helpers. No state is kept between requests apart from that object.
 */
using System;
using System.Threading.Tasks;
using obmevex.iappdev;
using obmevex.util;
using Microsoft.AspNetCore.Mvc;

namespace obmevex.webapi.Controllers
{
    /// <summary>
    /// 描 述：历史上料服务类
    /// </summary>
    [Route("DL_MaterialRackManagement/[controller]/[action]")]
    public class HisComeMaterialRecordController : MvcControllerBase
    {
        private readonly IHisComeMaterialRecordBLL _iHisComeMaterialRecordBLL;
        public HisComeMaterialRecordController(IHisComeMaterialRecordBLL iHisComeMaterialRecordBLL)
        {
            this._iHisComeMaterialRecordBLL = iHisComeMaterialRecordBLL;
        }

        [HttpGet]
        public async Task<IActionResult> GetList(string queryJson)
        {
            var data = await _iHisComeMaterialRecordBLL.GetList(queryJson);
            return Success(data);
        }
        [HttpGet]
        public async Task<IActionResult> GetPageList([FromQuery] Pagination pagination, [FromQuery] string queryJson)
        {
            // The response's total, page and records come from the pagination argument after this
            // call completes, not from the rows, so this call must run before the response object
            // is built.
            var data=await _iHisComeMaterialRecordBLL.GetPageList(pagination,queryJson);
            var jsonData=new{
                rows=data,
                total = pagination.total,
                page = pagination.page,
                records = pagination.records
            };
            return Success(jsonData);
        }
        [HttpGet]
        public async Task<IActionResult> GetForm(int? keyValue)
        {
            var data=await _iHisComeMaterialRecordBLL.GetEntity(keyValue);
            // Null data short-circuits to an empty success response; otherwise the record is
            // nested under an entity property.
            if(data==null){
                return Success(null);
            }
            var existData=new {
                entity=data
            };
            return Success(existData);
        }
        [HttpPost]
        public async Task<IActionResult> DeleteForm([FromForm] int? keyValue)
        {
            // No result from the delete is checked; the success message is returned whenever this
            // call completes without throwing.
            await _iHisComeMaterialRecordBLL.Delete(keyValue);
            return SuccessInfo("删除成功！");
        }
        [HttpPost]
        public async Task<IActionResult> SaveForm([FromForm] int? keyValue, iappdev.Dl_mm_hiscomematerialmanageEntity dl_mm_hiscomematerialmanageEntity)
        {
           
            // Both the form key and the bound entity go straight to the business layer, and a null
            // key is not rejected here; the returned data is sent back beside the message.
            var data=await _iHisComeMaterialRecordBLL.SaveEntity(keyValue,dl_mm_hiscomematerialmanageEntity);
            return Success("保存成功！",data);
        }
    }
}
