/*
 * Provides project-scoped create, read, update and delete for measuring unit categories through
 * MVC actions. It mirrors the measuring unit controller: two views, full and paged lists, a single
 * record, delete and save. It adds a tree action that returns the categories of one project in the
 * shape the business object builds. Save needs an anti-forgery token, takes the entity as a JSON
 * string, and passes keyValue and ProjectId on unchanged.
 */
using System.Web.Mvc;
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Util;
using Obmevex.Application.Web.Controllers;

namespace Obmevex.Application.Web.Areas.DORVADOR.Controllers
{
    /// <summary>
    /// 描 述：计量单位分类表
    /// </summary>
    public class ec_measuring_unittypeController : MvcControllerBase
    {
        private ec_measuring_unittypeIBLL ec_measuring_unittypeIBLL = new ec_measuring_unittypeBLL();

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
            var data = ec_measuring_unittypeIBLL.GetList(queryJson);
            return Success(data);
        }
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetPageList(string pagination, string queryJson)
        {
            Pagination paginationobj = pagination.ToObject<Pagination>();
            // Any client sort is replaced by OrderID ascending, so category pages follow their
            // stored order number.
            paginationobj.sidx = "OrderID";
            paginationobj.sord = "ASC";
            var data = ec_measuring_unittypeIBLL.GetList(queryJson, paginationobj);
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
        public ActionResult GetTree(string ProjectId)
        {
            // Only ProjectId is passed; the tree comes back whole, with no paging or filter JSON.
            var data = ec_measuring_unittypeIBLL.GetTree(ProjectId);
            return Success(data);
        }


        [HttpGet]
        [AjaxOnly]
        public ActionResult GetFormData(string keyValue, string ProjectId)
        {
            // The key comes before the project id here and in delete and save.
            var data = ec_measuring_unittypeIBLL.GetEntity(keyValue, ProjectId);
            var JsonData = new
            {
                entity = data,
            };
            return Success(JsonData);
        }
        [HttpPost]
        [AjaxOnly]
        public ActionResult DeleteForm(string keyValue, string ProjectId)
        {
            ec_measuring_unittypeIBLL.DeleteEntity(keyValue, ProjectId);
            return Success("删除成功！");
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly]
        public ActionResult SaveForm(string keyValue, string strEntity, string ProjectId)
        {
            // strEntity is parsed into a category entity first; invalid JSON throws before
            // SaveEntity runs.
            ec_measuring_unittypeEntity entity = strEntity.ToObject<ec_measuring_unittypeEntity>();
            ec_measuring_unittypeIBLL.SaveEntity(keyValue, entity, ProjectId);
            return Success("保存成功！");
        }
    }
}
