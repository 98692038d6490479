/*
 * Serves panel strip records for a project. The view actions return pages. The data actions route
 * list, paged-list and single-record requests through the strip business object keyed by
 * ProjectId. The POST actions delete or save through it and require an anti-forgery token. Save
 * differs from its sibling controllers because the key is handed over twice, once by value and
 * once by reference.
 */
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Util;
using Obmevex.Util.SqlSugar;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;

namespace Obmevex.Application.Web.Areas.DORVADOR.Controllers
{
    public class ec_PanelStripController : MvcControllerBase
    {
        /// <summary>
        /// One business object for the lifetime of the controller instance, used by every data
        /// action.
        /// </summary>
        private ec_PanelStripIBLL ec_PanelStripIBLL = new ec_PanelStripBLL();

        #region 视图功能
        [HttpGet]
        public ActionResult Index()
        {
            return View();
        }

        [HttpGet]
        public ActionResult Form()
        {
            return View();
        }
        #endregion

        #region 获取数据
        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetList(string queryJson)
        {
            IEnumerable<ec_PanelStripEntity> data = ec_PanelStripIBLL.GetList(queryJson);
            return Success(data);
        }
        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetPageList(string pagination, string queryJson)
        {
            Pagination paginationObj = pagination.ToObject<Pagination>();
            // The sort column and direction are forced, so pages come back ordered by OrderID
            // ascending regardless of the client's choice.
            paginationObj.sidx = "OrderID ";
            paginationObj.sord = "ASC";
            IEnumerable<ec_PanelStripEntity> data = ec_PanelStripIBLL.GetList(queryJson, paginationObj);
            var jsonData = new
            {
                rows = data,
                total = paginationObj.total,
                page = paginationObj.page,
                records = paginationObj.records
            };
            return Success(jsonData);
        }
        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetFormData(string keyValue, string ProjectId)
        {
            // Looks the strip up by key within the project. The result is sent nested as
            // panelStrip.
            ec_PanelStripEntity data = ec_PanelStripIBLL.GetEntity(keyValue, ProjectId);
            var jsonData = new
            {
                panelStrip = data
            };

            return Success(jsonData);
        }
        #endregion


        #region 提交数据

        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly(false)]
        public ActionResult DeleteForm(string keyValue, string ProjectId)
        {
            // The project id goes first and the key second, matching the BLL's parameter order
            // rather than this action's.
            ec_PanelStripIBLL.DeleteEntity(ProjectId, keyValue);
            return Success("删除成功！");
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly(false)]
        public ActionResult SaveForm(string keyValue, string strEntity, string ProjectId)
        {
            var entity = strEntity.ToObject<ec_PanelStripEntity>();
            // keyValue is passed once by value and once by ref. The by-value argument keeps the
            // key as it was at the call, while the ref argument lets SaveEntity write a new key
            // back into the variable. Only the fixed message is returned.
            ec_PanelStripIBLL.SaveEntity(ProjectId, keyValue, entity,ref keyValue);
            return Success("保存成功！");
        }
        #endregion

    }
}
