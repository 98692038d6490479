/*
 * Provides web actions for product BOM records, each forwarding to the injected IProductBOMInfoBLL
 * and returning through the base controller's Success helpers. Beyond the usual list, paged list,
 * single record, delete and save actions, SaveDatas builds a large batch of generated BOM entities
 * in memory. It then hands that batch to the business layer in one call. No state is kept between
 * requests other than the business-layer reference.
 */
using System.Net.Http;
using System.Threading.Tasks;
using obmevex.iappdev;
using obmevex.util;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;

namespace obmevex.webapi.Controllers
{
    /// <summary>
    /// For instance, SaveDatas is reached by POST at
    /// Dl_BasicDataManagement/ProductBOMInfo/SaveDatas.
    /// </summary>
    [Route("Dl_BasicDataManagement/[controller]/[action]")]
    public class ProductBOMInfoController : MvcControllerBase
    {
        private readonly IProductBOMInfoBLL _iProductBOMInfoBLL;
        /// <summary>
        /// 构造函数注入
        /// </summary>
        /// <param name="iProductBOMInfoBLL"></param>
        public ProductBOMInfoController(IProductBOMInfoBLL iProductBOMInfoBLL)
        {
             _iProductBOMInfoBLL = iProductBOMInfoBLL;
        }

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">条件json</param>
        /// <returns></returns>
        [HttpGet]
        public async Task<IActionResult> GetList(string queryJson)
        {
            var data = await _iProductBOMInfoBLL.GetList(queryJson);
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
            var data = await _iProductBOMInfoBLL.GetPageList(pagination, queryJson);
            // The page counts are read from pagination after the query has awaited. Whatever the
            // business layer leaves on that object is what the client receives beside rows.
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
            var data = await _iProductBOMInfoBLL.GetEntity(keyValue);
            // A missing BOM record is sent as a null payload. A found one is wrapped as { entity
            // }, so the client must check for both.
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
            await _iProductBOMInfoBLL.Delete(keyValue);
            return SuccessInfo("删除成功！");
        }
        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="dl_bm_productbominfoEntity">实体对象</param>
        /// <returns></returns>
        [HttpPost]
        public async Task<IActionResult> SaveForm([FromForm]string keyValue, Dl_bm_productbominfoEntity dl_bm_productbominfoEntity)
        {
            var data = await _iProductBOMInfoBLL.SaveEntity(keyValue, dl_bm_productbominfoEntity);
            // The value SaveEntity returns is passed back along with the message, so callers can
            // read it from the response.
            return Success("保存成功！", data);
        }  

        /// <summary>
        /// 测试插入数据
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public async Task<IActionResult> SaveDatas()
        {
            List<Dl_bm_productbominfoEntity> list = new List<Dl_bm_productbominfoEntity>();

            // The loop creates exactly 10000 entities, and all of them are held in the list before
            // any business-layer call is made.
            for (int i = 0; i < 10000; i++)
            {
                // Only b_id differs between entities, each getting a fresh GUID string. Every
                // other text field is "1" and quanity is 0.
                Dl_bm_productbominfoEntity newob = new Dl_bm_productbominfoEntity
                {
                    b_id = System.Guid.NewGuid().ToString(),
                    bomHeaderId = "1",
                    materialName = "1",
                    quanity = 0,
                    keyFlag = "1",
                    operationId = "1",
                    operationCode = "1",
                    assginedSupplierId = "1",
                    assginedSupplierCode="1",
                    materialCode = "1",
                    materialId ="1",
                    productcode="1"
                };
                list.Add(newob);
            }
            // The whole list goes to AddInBomDatas in one awaited call. The reply text is fixed
            // and does not depend on what that call returns.
            await _iProductBOMInfoBLL.AddInBomDatas(list);
            return Success("插入成功！");
        }
    }
}
