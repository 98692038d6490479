/*
 * Offers read-only MVC actions for engineering data property change history. There is a page view,
 * a full list, a paged list and a single record. Each action hands its query straight to the
 * history business object and wraps the result with Success. The controller has no save or delete
 * actions.
 */
using System.Web.Mvc;
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Util;
using Obmevex.Application.Web.Controllers;

namespace Obmevex.Application.Web.Areas.DORVADOR.Controllers
{
    /// <summary>
    /// 描 述：工程数据属性修改历史记录
    /// </summary>
    public class ec_enginedata_propertyhisController : MvcControllerBase
    {
        private ec_enginedata_propertyhisIBLL ec_enginedata_propertyhisIBLL = new ec_enginedata_propertyhisBLL();

        [HttpGet]
        public ActionResult Index()
        {
            return View();
        }
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetList(string queryJson)
        {
            var data = ec_enginedata_propertyhisIBLL.GetList(queryJson);
            return Success(data);
        }
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetPageList(string pagination, string queryJson)
        {
            Pagination paginationobj = pagination.ToObject<Pagination>();
            // Any sort sent by the client is replaced, so pages always come newest first by
            // CreateTime.
            paginationobj.sidx = "CreateTime";
            paginationobj.sord = "DESC";
            var data = ec_enginedata_propertyhisIBLL.GetList(queryJson, paginationobj);
            // total, page and records are read from the Pagination object after it has gone
            // through GetList, so any counts set there are returned with the rows.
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
            // The record key comes first and the project id second, as the business object's
            // GetEntity takes them.
            var data = ec_enginedata_propertyhisIBLL.GetEntity(keyValue, ProjectId);
            var JsonData = new
            {
                entity = data,
            };
            return Success(JsonData);
        }
    }
}
