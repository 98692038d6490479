/*
 * Serves terminal records of panel strips for a project. Two view actions return the pages. The
 * GET data actions forward query JSON, paging or a key with ProjectId to the terminal business
 * object and return its result through Success. The POST delete and save actions also run through
 * that object and require an anti-forgery token.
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
    public class ec_PanelStripTermController : MvcControllerBase
    {
        /// <summary>
        /// Holds one business object per controller instance, and every data action below uses it.
        /// </summary>
        private ec_PanelStripTermIBLL ec_PanelStripTermIBLL = new ec_PanelStripTermBLL();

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
            IEnumerable<ec_PanelStripTermEntity> data = ec_PanelStripTermIBLL.GetList(queryJson);
            return Success(data);
        }
        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetPageList(string pagination, string queryJson)
        {
            Pagination paginationObj = pagination.ToObject<Pagination>();
            // Paging always sorts by OrderID ascending, because any sort sent by the client is
            // overwritten here before the BLL call.
            paginationObj.sidx = "OrderID ";
            paginationObj.sord = "ASC";
            IEnumerable<ec_PanelStripTermEntity> data = ec_PanelStripTermIBLL.GetList(queryJson, paginationObj);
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
            ec_PanelStripTermEntity data = ec_PanelStripTermIBLL.GetEntity(keyValue, ProjectId);
            // The entity is wrapped under the key termStrip, not under a name taken from the
            // class, so the client reads data.termStrip.
            var jsonData = new
            {
                termStrip = data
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
            // The BLL expects the project id before the key, so the two request values are swapped
            // relative to the signature.
            ec_PanelStripTermIBLL.DeleteEntity(ProjectId, keyValue);
            return Success("删除成功！");
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly(false)]
        public ActionResult SaveForm(string keyValue, string strEntity, string ProjectId)
        {
            // The form's JSON string becomes a terminal entity. The key and project id are passed
            // alongside it, by value, and the response is a fixed message.
            var entity = strEntity.ToObject<ec_PanelStripTermEntity>();
            ec_PanelStripTermIBLL.SaveEntity(ProjectId, keyValue, entity);
            return Success("保存成功！");
        }
        #endregion

    }
}
