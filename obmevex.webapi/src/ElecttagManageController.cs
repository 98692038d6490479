/*
 * Exposes list, paged list, single-record, delete and save HTTP endpoints for electronic tag
 * records under the DL_MaterialRackManagement route prefix. Each action forwards its arguments to
 * the injected business object and wraps the result through the base controller's response
 * helpers. That business object, set once in the constructor, is the only state the actions share.
 */
using System;
using System.Threading.Tasks;
using obmevex.iappdev;
using obmevex.util;
using Microsoft.AspNetCore.Mvc;

namespace obmevex.webapi.Controllers
{
    /// <summary>
    /// 描 述：电子料牌服务类
    /// </summary>
    [Route("DL_MaterialRackManagement/[controller]/[action]")]
    public class ElecttagManageController : MvcControllerBase
    {
        private readonly IElecttagManageBLL _iElecttagManageBLL;
        public ElecttagManageController(IElecttagManageBLL iElecttagManageBLL)
        {
            this._iElecttagManageBLL = iElecttagManageBLL;
        }

        [HttpGet]
        public async Task<IActionResult> GetList(string queryJson)
        {
            var data = await _iElecttagManageBLL.GetList(queryJson);
            return Success(data);
        }
        [HttpGet]
        public async Task<IActionResult> GetPageList([FromQuery] Pagination pagination, [FromQuery] string queryJson)
        {
            // The pagination totals are read only after this awaited call returns, so any counts
            // the call writes into the pagination object are what the response reports.
            var data=await _iElecttagManageBLL.GetPageList(pagination,queryJson);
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
            var data=await _iElecttagManageBLL.GetEntity(keyValue);
            // A missing record yields a null payload rather than an object with a null entity, so
            // clients must test the payload itself.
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
            await _iElecttagManageBLL.Delete(keyValue);
            return SuccessInfo("删除成功！");
        }
        [HttpPost]
        public async Task<IActionResult> SaveForm([FromForm] int? keyValue, iappdev.Dl_mm_electtaginfoEntity dl_mm_electtaginfoEntity)
        {
           
            // The key and the bound entity are passed through unchanged, and a null key reaches
            // the business layer as is; whatever the call returns is sent back beside the message.
            var data=await _iElecttagManageBLL.SaveEntity(keyValue,dl_mm_electtaginfoEntity);
            return Success("保存成功！",data);
        }
    }
}
