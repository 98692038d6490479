/*
 * Exposes product-and-channel records over HTTP under the DL_MaterialRackManagement route prefix,
 * handing every request to the injected business layer and wrapping its result with the base
 * controller's Success helpers. Read actions pass the raw queryJson or key through unchanged,
 * while writes take the key and entity from the posted form.
 */
using obmevex.application;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using obmevex.util;
using obmevex.iappdev;

namespace obmevex.webapi.Controllers
{
    /// <summary>
    /// 产品及渠道
    /// </summary>
    [Route("DL_MaterialRackManagement/[controller]/[action]")]
    public class ProductAndChannelController : MvcControllerBase
    {
        private readonly IProductAndChannelBLL _iProductAndChannelBLL;
        /// <summary>
        /// The business-layer dependency is supplied by constructor injection and kept for the
        /// controller's lifetime, so every action shares this one instance.
        /// </summary>
        public ProductAndChannelController(IProductAndChannelBLL iProductAndChannelBLL)
        {
            _iProductAndChannelBLL = iProductAndChannelBLL;
        }

        /// <summary>
        /// 获取产品及渠道表列表
        /// </summary>
        /// <param name="queryJson">查询参数 例:{"condition":"ID|CODE|NAME|DESCRIPTION","keyword":"关键字"}</param>
        /// <returns></returns>
        [HttpGet]
        public async Task<IActionResult> GetList(string queryJson)
        {
            // queryJson is handed over unparsed; filtering by condition and keyword happens in the
            // business layer.
            var data = await _iProductAndChannelBLL.GetList(queryJson);
            return Success(data);
        }
        /// <summary>
        /// 获取产品及渠道表列表(带分页)
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数 例:{"condition":"ID|CODE|NAME|DESCRIPTION","keyword":"关键字"}</param>
        /// <returns></returns>
        [HttpGet]
        public async Task<IActionResult> GetPageList([FromQuery]Pagination pagination, [FromQuery]string queryJson)
        {
            // The pagination object is bound from the query string and passed in before its totals
            // are read below.
            var data = await _iProductAndChannelBLL.GetPageList(pagination,queryJson);
            // total, page and records are read after the awaited call, so whatever the business
            // layer writes into pagination during the query is what the client receives beside
            // rows.
            var jsonData = new {
                rows = data,
                total = pagination.total,
                page = pagination.page,
                records = pagination.records
            };
            return Success(jsonData);
        }
        /// <summary>
        /// 获取产品及渠道表实体
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        [HttpGet]
        public async Task<IActionResult> GetForm(string keyValue)
        {
            var data = await _iProductAndChannelBLL.GetEntity(keyValue);
            // When no record matches the key, null is returned directly rather than wrapped, so
            // the client gets no entity property to read.
            if (data == null)
            {
                return Success(data);   
            }
            // A found record is nested under entity, giving the client a fixed property name for
            // the form data.
            var jsonData = new
            {
                entity = data
            };
            return Success(jsonData);
        }
        /// <summary>
        /// 删除产品及渠道表
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        [HttpPost]
        public async Task<IActionResult> DeleteForm([FromForm]string keyValue)
        {
            // The success message is only reached once the delete completes; an exception from the
            // business layer skips it.
            await _iProductAndChannelBLL.Delete(keyValue);
            return SuccessInfo("删除成功！");
        }
        /// <summary>
        /// 提交产品及渠道表
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="dl_mm_productandchannelEntity">产品及渠道表实体</param>
        /// <returns></returns>
        [HttpPost]
        public async Task<IActionResult> SaveForm([FromForm]string keyValue, Dl_mm_productandchannelEntity dl_mm_productandchannelEntity)
        {
            // An empty or absent keyValue is left to the business layer to treat as insert or
            // update; whatever it returns is sent back after the save message.
            var data = await _iProductAndChannelBLL.SaveEntity(keyValue, dl_mm_productandchannelEntity);
            return Success("保存成功！", data);
        }
    }
}
