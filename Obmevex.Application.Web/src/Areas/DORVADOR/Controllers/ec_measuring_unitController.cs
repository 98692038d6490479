/*
 * Provides project-scoped create, read, update and delete for measuring units through MVC actions.
 * There are two views, full and paged lists, a single record, delete and save. Every data action
 * except the lists passes ProjectId straight through to the business object. Save needs an
 * anti-forgery token and takes the entity as a JSON string; keyValue and ProjectId go to
 * SaveEntity unchanged.
 */
using System.Web.Mvc;
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Util;
using Obmevex.Application.Web.Controllers;

namespace Obmevex.Application.Web.Areas.DORVADOR.Controllers
{
    /// <summary>
    /// 描 述：计量单位表
    /// </summary>
    public class ec_measuring_unitController : MvcControllerBase
    {
        private ec_measuring_unitIBLL ec_measuring_unitIBLL = new ec_measuring_unitBLL();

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
            var data = ec_measuring_unitIBLL.GetList(queryJson);
            return Success(data);
        }
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetPageList(string pagination, string queryJson)
        {
            Pagination paginationobj = pagination.ToObject<Pagination>();
            // Any client sort is replaced by OrderID ascending, so paged rows follow the stored
            // order number.
            paginationobj.sidx = "OrderID";
            paginationobj.sord = "ASC";
            var data = ec_measuring_unitIBLL.GetList(queryJson, paginationobj);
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
        public ActionResult GetFormData(string keyValue, string ProjectId)
        {
            // The key comes first and the project id second; DeleteForm and SaveForm keep the same
            // order.
            var data = ec_measuring_unitIBLL.GetEntity(keyValue, ProjectId);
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
            // Only the two ids are passed; the reply is the same fixed success message whatever
            // the business object does.
            ec_measuring_unitIBLL.DeleteEntity(keyValue, ProjectId);
            return Success("删除成功！");
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly]
        public ActionResult SaveForm(string keyValue, string strEntity, string ProjectId)
        {
            // The JSON in strEntity is parsed into an entity first; a malformed string raises an
            // exception before anything is saved.
            ec_measuring_unitEntity entity = strEntity.ToObject<ec_measuring_unitEntity>();
            ec_measuring_unitIBLL.SaveEntity(keyValue, entity, ProjectId);
            return Success("保存成功！");
        }
    }
}
