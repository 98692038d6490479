/*
 * Exposes item code records over HTTP for listing, paging, loading one record and deleting. Each
 * action delegates to the item code business layer and wraps its result in the base controller's
 * success response.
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
    public class ItemCodeListController : MvcControllerBase
    {
        private readonly IItemCodeListBLL _iItemCodeListBLL;

        public ItemCodeListController(IItemCodeListBLL iItemCodeListBLL)
        {
            _iItemCodeListBLL = iItemCodeListBLL;
        }

        [HttpGet]
        public async Task<IActionResult> GetList(string queryJson)
        {
            var data = await _iItemCodeListBLL.GetList(queryJson);
            return Success(data);
        }

        [HttpGet]
        public async Task<IActionResult> GetPageList([FromQuery]Pagination pagination, [FromQuery]string queryJson)
        {
            // rows is awaited first, so total, page and records are read from pagination after the
            // paged query has run.
            var data = new
            {
                rows = await _iItemCodeListBLL.GetPageList(pagination, queryJson),
                total = pagination.total,
                page = pagination.page,
                records = pagination.records
            };
            return Success(data);
        }

        [HttpGet]
        public async Task<IActionResult> GetForm(string keyValue)
        {
            var data = await _iItemCodeListBLL.GetEntity(keyValue);
            // A key with no record gives a null payload rather than an error; a found record is
            // wrapped as { entity }.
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
            // Success with the fixed text is reported only after the business layer call completes
            // without throwing.
            await _iItemCodeListBLL.Delete(keyValue);
            return SuccessInfo("删除成功！");
        }
    }
}
