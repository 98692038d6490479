/*
 * Exposes material trace records over HTTP for listing, paging, loading one record, deleting and
 * saving, with each action passing its input straight to the material trace business layer.
 * Responses go through the base controller's success helpers, and paging counts are read back from
 * the pagination object after the query.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using obmevex.iappdev;
using obmevex.util;

namespace obmevex.webapi.Controllers
{
    [Route("Dl_BasicDataManagement/[controller]/[action]")]
    public class MaterialTraceController : MvcControllerBase
    {
        private readonly IMaterialTraceBLL _iMaterialTraceBLL;

        public MaterialTraceController(IMaterialTraceBLL iMaterialTraceBLL)
        {
            _iMaterialTraceBLL = iMaterialTraceBLL;
        }

        [HttpGet]
        public async Task<IActionResult> GetList(string queryJson)
        {
            var data = await _iMaterialTraceBLL.GetList(queryJson);
            return Success(data);
        }

        [HttpGet]
        public async Task<IActionResult> GetPageList([FromQuery]Pagination pagination, [FromQuery]string queryJson)
        {
            // rows is awaited before the pagination counts are read, so they reflect the finished
            // query.
            var data = new
            {
                rows = await _iMaterialTraceBLL.GetPageList(pagination, queryJson),
                total = pagination.total,
                page = pagination.page,
                records = pagination.records
            };
            return Success(data);
        }

        [HttpGet]
        public async Task<IActionResult> GetForm(string keyValue)
        {
            var data = await _iMaterialTraceBLL.GetEntity(keyValue);
            // No record for the key gives a null payload; otherwise the record is wrapped as {
            // entity }.
            if (data == null) return Success(null);
            var json = new
            {
                entity = data
            };
            return Success(json);
        }

        [HttpPost]
        public async Task<IActionResult> DeleteForm([FromForm]string keyValue)
        {
            await _iMaterialTraceBLL.Delete(keyValue);
            return SuccessInfo("删除成功！");
        }
        [HttpPost]
        public async Task<IActionResult> SaveForm([FromForm]string keyValue, Dl_materialtraceinfoEntity dl_materialtraceinfoEntity)
        {
            // keyValue goes to SaveEntity together with the posted entity, and the message
            // SaveEntity returns is sent back with the fixed success text.
            string message = await _iMaterialTraceBLL.SaveEntity(keyValue, dl_materialtraceinfoEntity);
            return Success("保存成功！", message);
        }
    }
}
