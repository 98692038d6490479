/*
 * Serves panel records for a project. The Index and Form actions return views. The GET data
 * actions send query JSON, paging or a key with ProjectId to the panel business object and return
 * its result with Success. The POST delete and save actions run through the same object and need
 * an anti-forgery token.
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
    public class ec_panelController : MvcControllerBase
    {
        /// <summary>
        /// One business object per controller instance, shared by every data action.
        /// </summary>
        private ec_PanelIBLL ec_panelIBLL = new ec_PanelBLL();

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
            IEnumerable<ec_PanelEntity> data = ec_panelIBLL.GetList(queryJson);
            return Success(data);
        }
        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetPageList(string pagination, string queryJson)
        {
            Pagination paginationObj = pagination.ToObject<Pagination>();
            // The client's sort choice is replaced, so every page is ordered by OrderID ascending.
            paginationObj.sidx = "OrderID ";
            paginationObj.sord = "ASC";
            IEnumerable<ec_PanelEntity> data = ec_panelIBLL.GetList(queryJson, paginationObj);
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
            ec_PanelEntity data = ec_panelIBLL.GetEntity(keyValue, ProjectId);
            // The entity is nested under the key panel, so the client reads it as data.panel.
            var jsonData = new
            {
                panel = data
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
            // The project id is passed first and the key second, reversing this action's parameter
            // order to match the BLL.
            ec_panelIBLL.DeleteEntity(ProjectId, keyValue);
            return Success("删除成功！");
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly(false)]
        public ActionResult SaveForm(string keyValue, string strEntity, string ProjectId)
        {
            // The posted JSON becomes a panel entity. It is saved with the key passed by value, so
            // the response cannot carry back a newly assigned key.
            var entity = strEntity.ToObject<ec_PanelEntity>();
            ec_panelIBLL.SaveEntity(ProjectId, keyValue, entity);
            return Success("保存成功！");
        }
        #endregion

    }
}
