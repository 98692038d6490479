/*
 * Provides create, read, update and delete for relation type settings through MVC actions. There
 * are two views, full and paged lists, a single record, a tree, delete and save. Unlike the
 * measuring unit controllers, every action that takes both ids passes ProjectId first and keyValue
 * second, so reordering arguments here would mix them up. Save needs an anti-forgery token and
 * takes the entity as a JSON string.
 */
using System.Web.Mvc;
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Util;
using Obmevex.Application.Web.Controllers;

namespace Obmevex.Application.Web.Areas.DORVADOR.Controllers
{
    /// <summary>
    /// 描 述：关系类型设置表
    /// </summary>
    public class ec_reltypeController : MvcControllerBase
    {
        private ec_reltypeIBLL ec_reltypeIBLL = new ec_reltypeBLL();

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
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetList(string queryJson)
        {
            var data = ec_reltypeIBLL.GetList(queryJson);
            return Success(data);
        }
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetPageList(string pagination, string queryJson)
        {
            Pagination paginationobj = pagination.ToObject<Pagination>();
            // Any client sort is replaced, so relation types come newest first by CreateTime.
            paginationobj.sidx = "CreateTime";
            paginationobj.sord = "DESC";
            var data = ec_reltypeIBLL.GetList(queryJson, paginationobj);
            var JsonData = new
            {
                rows = data,
                total = paginationobj.total,
                page = paginationobj.page,
                records = paginationobj.records
            };
            return Success(JsonData);
        }
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetFormData(string ProjectId, string keyValue)
        {
            var data = ec_reltypeIBLL.GetEntity(ProjectId, keyValue);
            var JsonData = new
            {
                entity = data,
            };
            return Success(JsonData);
        }
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetTreeData(string ProjectId, bool isShowCheck = false)
        {
            var data = ec_reltypeIBLL.GetTreeData(ProjectId, isShowCheck);
            return Success(data);
        }
        [HttpPost]
        [AjaxOnly]
        public ActionResult DeleteForm(string ProjectId, string keyValue)
        {
            // ProjectId comes first, then keyValue, matching the other actions in this controller.
            ec_reltypeIBLL.DeleteEntity(ProjectId, keyValue);
            return Success("删除成功！");
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly]
        public ActionResult SaveForm(string ProjectId, string keyValue, string strEntity)
        {
            // strEntity is parsed before the save; a malformed string throws and nothing is saved.
            ec_reltypeEntity entity = strEntity.ToObject<ec_reltypeEntity>();
            ec_reltypeIBLL.SaveEntity(ProjectId, keyValue, entity);
            return Success("保存成功！");
        }
    }
}
