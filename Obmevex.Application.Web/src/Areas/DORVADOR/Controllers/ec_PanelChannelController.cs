/*
 * Serves panel channel records for a project. The Index and Form actions return views. The GET
 * actions hand query JSON, paging settings or a key with ProjectId to the channel business object
 * and wrap what it returns with Success. The POST delete and save actions go through the same
 * object and need an anti-forgery token.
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
    public class ec_PanelChannelController : MvcControllerBase
    {
        /// <summary>
        /// A single business object per controller instance, which every data action shares.
        /// </summary>
        private ec_PanelChannelIBLL ec_PanelChannelIBLL = new ec_PanelChannelBLL();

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
            IEnumerable<ec_PanelChannelEntity> data = ec_PanelChannelIBLL.GetList(queryJson);
            return Success(data);
        }
        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetPageList(string pagination, string queryJson)
        {
            Pagination paginationObj = pagination.ToObject<Pagination>();
            // The sort fields from the client are replaced, so paging always orders by OrderID
            // ascending. A client cannot choose another column or direction.
            paginationObj.sidx = "OrderID ";
            paginationObj.sord = "ASC";
            IEnumerable<ec_PanelChannelEntity> data = ec_PanelChannelIBLL.GetList(queryJson, paginationObj);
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
            ec_PanelChannelEntity data = ec_PanelChannelIBLL.GetEntity(keyValue, ProjectId);
            // The entity is wrapped under panelChannel, so the client reads data.panelChannel.
            var jsonData = new
            {
                panelChannel = data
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
            // The arguments are passed to the BLL as project id and then key, the opposite of the
            // order in this action's signature.
            ec_PanelChannelIBLL.DeleteEntity(ProjectId, keyValue);
            return Success("删除成功！");
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly(false)]
        public ActionResult SaveForm(string keyValue, string strEntity, string ProjectId)
        {
            // The posted JSON is turned into a channel entity. The key travels separately by
            // value, so nothing the BLL does to it comes back here.
            var entity = strEntity.ToObject<ec_PanelChannelEntity>();
            ec_PanelChannelIBLL.SaveEntity(ProjectId, keyValue, entity);
            return Success("保存成功！");
        }
        #endregion

    }
}
