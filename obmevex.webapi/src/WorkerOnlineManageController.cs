/*
 * Exposes worker online records through CRUD actions. Each action forwards one call to the
 * injected IWorkerOnlineManageBLL and wraps the result with the base controller's Success helpers.
 * Reads are GET actions; DeleteForm and SaveForm are POST actions that take keyValue from form
 * data.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using obmevex.iappdev;
using obmevex.util;
using System;
using System.Threading.Tasks;
using static obmevex.iappdev.Dl_bm_productbominfoEntity;

namespace obmevex.webapi.Controllers
{
    /// <summary>
    /// The template expands to Dl_BasicDataManagement/WorkerOnlineManage/{action}, so each action's
    /// method name is its URL segment.
    /// </summary>
    [Route("Dl_BasicDataManagement/[controller]/[action]")]
    public class WorkerOnlineManageController : MvcControllerBase
    {
        private readonly IWorkerOnlineManageBLL _iWorkerOnlineManageBLL;
        public WorkerOnlineManageController(IWorkerOnlineManageBLL iWorkerOnlineManageBLL)
        {
            // The injected business service is the only state the controller holds.
            _iWorkerOnlineManageBLL = iWorkerOnlineManageBLL;
        }


        #region 获取数据

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        [HttpGet]
        public async Task<IActionResult> GetList(string queryJson)
        {
            var data = await _iWorkerOnlineManageBLL.GetList(queryJson);
            return Success(data);
        }

        /// <summary>
        /// 获取分页列表
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public async Task<IActionResult> GetPageList([FromQuery] Pagination pagination, [FromQuery] string queryJson)
        {
            // The pagination object is passed to the BLL first, and its total, page and records
            // are read only after the await, so the response shows the values the object holds
            // after the query.
            var data = await _iWorkerOnlineManageBLL.GetPageList(pagination, queryJson);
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
            var data = await _iWorkerOnlineManageBLL.GetEntity(keyValue);
            // A key with no record returns Success(null) rather than an error, so clients must
            // test the payload for null.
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

            // Deletion is delegated entirely to the BLL. The success message is sent only after
            // the await completes, so an exception thrown there surfaces instead of the message.
            await _iWorkerOnlineManageBLL.Delete(keyValue);
            return SuccessInfo("删除成功！");
        }

        /// <summary>
        /// 添加修改表单
        /// </summary>
        /// <param name="keyValue"></param>
        /// <param name="dl_wm_workeronlinemanageEntity"></param>
        /// <returns></returns>
        [HttpPost]
        public async Task<IActionResult> SaveForm(
            [FromForm]string keyValue,
            Dl_wm_workeronlinemanageEntity dl_wm_workeronlinemanageEntity)
        {
            // The same action covers add and edit: keyValue and the bound entity go to SaveEntity
            // unchanged, and its return value is sent back with the message.
            var data = await _iWorkerOnlineManageBLL.SaveEntity(keyValue, dl_wm_workeronlinemanageEntity);
            return Success("保存成功！", data);
        }


        #endregion
    }
}
