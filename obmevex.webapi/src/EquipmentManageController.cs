/*
 * Exposes equipment records over HTTP through thin actions. Each action makes one call to the
 * injected IEquipmentManageBLL and wraps the result with the base controller's Success helpers.
 * Reads are GET actions; DeleteForm and SaveForm are POST actions that take keyValue from form
 * data.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using obmevex.application;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using obmevex.iappdev;
using obmevex.util;

namespace obmevex.webapi.Controllers
{
    /// <summary>
    /// The template expands to DL_EquipementManage/EquipmentManage/{action}, so each public method
    /// name is its own URL segment and the prefix spelling is part of every client URL.
    /// </summary>
    [Route("DL_EquipementManage/[controller]/[action]")]
    public class EquipmentManageController : MvcControllerBase
    {
        private readonly IEquipmentManageBLL _iEquipmentManageBLL;
        /// <summary>
        /// The business service comes from dependency injection, and it is the controller's only
        /// state.
        /// </summary>
        public EquipmentManageController(IEquipmentManageBLL iEquipmentManageBLL)
        {
            _iEquipmentManageBLL = iEquipmentManageBLL;
        }
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        [HttpGet]
        public async Task<IActionResult> GetList(string queryJson)
        {
            var data = await _iEquipmentManageBLL.GetList(queryJson);
            return Success(data);
        }

        /// <summary>
        /// 获取分页列表
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public async Task<IActionResult> GetPageList([FromQuery] Pagination pagination, [FromQuery] string queryJson)
        {
            // The pagination object goes to the BLL first, and total, page and records are read
            // from it only after the await. The response therefore reports the values the object
            // holds once the query has run.
            var data = await _iEquipmentManageBLL.GetPageList(pagination, queryJson);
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
        /// 获取表单
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        [HttpGet]
        public async Task<IActionResult> GetForm(string keyValue)
        {
            var data = await _iEquipmentManageBLL.GetEntity(keyValue);
            // A missing record is still a success response with a null payload rather than an
            // error, so callers must check for null instead of for the entity wrapper.
            if (data == null)
            {
                return Success(null);
            }
            var jsonData = new
            {
                entity = data
            };
            return Success(jsonData);
        }

        /// <summary>
        /// 删除表单
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        [HttpPost]
        public async Task<IActionResult> DeleteForm(
            [FromForm]string keyValue
            )
        {

            await _iEquipmentManageBLL.Delete(keyValue);
            return SuccessInfo("删除成功！");
        }

        /// <summary>
        /// 添加修改表单
        /// </summary>
        /// <param name="keyValue"></param>
        /// <param name="dl_em_equipmentmanageEntity"></param>
        /// <returns></returns>
        [HttpPost]
        public async Task<IActionResult> SaveForm(
            [FromForm]string keyValue,
            Dl_em_equipmentmanageEntity dl_em_equipmentmanageEntity)
        {
            // One action serves both add and edit: keyValue and the bound entity are passed
            // through unchanged, and the BLL's return value is sent back with the message.
            var data = await _iEquipmentManageBLL.SaveEntity(keyValue, dl_em_equipmentmanageEntity);
            return Success("保存成功！", data);
        }
    }
}
