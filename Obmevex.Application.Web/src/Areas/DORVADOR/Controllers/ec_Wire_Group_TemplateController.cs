/*
 * Handles the wire group template pages and AJAX actions, where records sit in a table chosen per
 * project by ProjectId. The plain list reads that project table directly through SqlSugar. Paging,
 * loading, saving and deleting go through the ec_Wire_Group_TemplateIBLL instance, and all but
 * paging pass ProjectId along.
 */
using Obmevex.Util;
using Obmevex.Application.TwoDevelopment.DORVADOR;
using System;
using System.Web.Mvc;
using Obmevex.Util.SqlSugar;

namespace Obmevex.Application.Web.Areas.DORVADOR.Controllers
{
    public class ec_Wire_Group_TemplateController : MvcControllerBase
    {
		private ec_Wire_Group_TemplateIBLL ec_Wire_Group_TemplateIBLL = new ec_Wire_Group_TemplateBLL();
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
        [AjaxOnly]
        public ActionResult GetList(string ProjectId)
        {
            // ProjectSugar.TableName builds the table name for this project, and AS makes the
            // query read that table instead of the entity's default one. The whole table is
            // returned, with no filter or paging.
            string TableName = ProjectSugar.TableName<ec_Wire_Group_TemplateEntity>(ProjectId);
            var data = SqlSugarHelper.Db.Queryable<ec_Wire_Group_TemplateEntity>().AS(TableName).ToList();
            return Success(data);
        }
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetPageList(string pagination, string queryJson)
        {
            var paginationobj = pagination.ToObject<Pagination>();
            // Sorting is fixed to OrderID ascending, whatever the client sent.
            paginationobj.sidx = "OrderID ";
            paginationobj.sord = "ASC";
            // No ProjectId parameter exists here, so any project selection can only arrive inside
            // queryJson.
            var data = ec_Wire_Group_TemplateIBLL.GetList(queryJson, paginationobj);
            var jsonData = new
            {
                rows = data,
                total = paginationobj.total,
                page = paginationobj.page,
                records = paginationobj.records
            };
            return Success(jsonData);
        }
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetFormData(string keyValue,string ProjectId)
        {
            // ProjectId goes to the BLL together with the key, as in the save and delete actions.
            var data = ec_Wire_Group_TemplateIBLL.GetEntity(keyValue, ProjectId);
            var jsonData = new
            {
                entity = data
            };
            return Success(jsonData);
        }
        #endregion
        #region 提交数据
        [HttpPost]
        [AjaxOnly]
        public ActionResult DeleteForm(string keyValue,string ProjectId)
        {
            ec_Wire_Group_TemplateIBLL.DeleteEntity(keyValue, ProjectId);
            return Success("删除成功！");
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly]
        public ActionResult SaveForm(string keyValue, string strEntity, string ProjectId)
        {
            // The posted JSON becomes the entity, and keyValue is passed on unchanged, so any
            // choice between insert and update is left to the BLL.
            var entity = strEntity.ToObject<ec_Wire_Group_TemplateEntity>();
            ec_Wire_Group_TemplateIBLL.SaveEntity(keyValue, entity, ProjectId);
            return Success("保存成功！");
        }

		#endregion
    }
}
