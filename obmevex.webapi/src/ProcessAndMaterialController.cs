/*
 * Handles HTTP requests for process-and-material records by handing each one to the injected
 * IProcessAndMaterialBLL and wrapping what it returns with the base class's Success helpers. GET
 * actions list records, return one page with paging counts, or fetch one record by key. POST
 * actions delete by key or save an entity bound from the request. Nothing is cached between calls;
 * the one shared piece is the business-layer reference fixed at construction.
 */
using System.Threading.Tasks;
using obmevex.iappdev;
using obmevex.util;
using Microsoft.AspNetCore.Mvc;

namespace obmevex.webapi.Controllers
{
    /// <summary>
    /// For example, GetPageList on this controller resolves to
    /// Dl_BasicDataManagement/ProcessAndMaterial/GetPageList, because the tokens take the class
    /// name minus Controller and the method name.
    /// </summary>
    [Route("Dl_BasicDataManagement/[controller]/[action]")]
    public class ProcessAndMaterialController : MvcControllerBase
    {
        private readonly IProcessAndMaterialBLL _iProcessAndMaterialBLL;
        /// <summary>
        /// 构造函数注入
        /// </summary>
        /// <param name="iProcessAndMaterialBLL"></param>
        public ProcessAndMaterialController(IProcessAndMaterialBLL iProcessAndMaterialBLL)
        {
             _iProcessAndMaterialBLL = iProcessAndMaterialBLL;
        }

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">条件json</param>
        /// <returns></returns>
        [HttpGet]
        public async Task<IActionResult> GetList(string queryJson)
        {
            var data = await _iProcessAndMaterialBLL.GetList(queryJson);
            return Success(data);
        }

        /// <summary>
        /// 获取分页列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        [HttpGet]
        public async Task<IActionResult> GetPageList([FromQuery]Pagination pagination, [FromQuery]string queryJson)
        {
            var data = await _iProcessAndMaterialBLL.GetPageList(pagination, queryJson);
            // The paging numbers come from the same Pagination instance that was passed into the
            // query and are read after it finishes. The response nests the rows under rows beside
            // total, page and records.
            var jsonData = new
            {
                rows = data,
                total = pagination.total,
                page = pagination.page,
                records = pagination.records
            };
            return Success(jsonData);
        }

        /// <summary>
        /// 获取表单数据
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        [HttpGet]
        public async Task<IActionResult> GetForm(string keyValue)
        {
            var data = await _iProcessAndMaterialBLL.GetEntity(keyValue);
            // When nothing is found the bare null goes to Success instead of being wrapped, so
            // callers see either null or an object with an entity property.
            if (data == null)
            {
                return Success(data);
            }
            var jsonData = new
            {
                entity = data
            };
            return Success(jsonData);
        }
        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        [HttpPost]
        public async Task<IActionResult> DeleteForm([FromForm]string keyValue)
        {
            await _iProcessAndMaterialBLL.Delete(keyValue);
            return SuccessInfo("删除成功！");
        }
        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="dl_bm_processandmaterialEntity">实体对象</param>
        /// <returns></returns>
        [HttpPost]
        public async Task<IActionResult> SaveForm([FromForm]string keyValue, Dl_bm_processandmaterialEntity dl_bm_processandmaterialEntity)
        {
            // keyValue is read from the form, while the entity is bound without an explicit source
            // attribute. Whatever SaveEntity returns is sent back together with the save message.
            var data = await _iProcessAndMaterialBLL.SaveEntity(keyValue, dl_bm_processandmaterialEntity);
            return Success("保存成功！", data);
        }
    }
}
