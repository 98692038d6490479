/*
 * Manages relation rows between engineering data items through MVC actions: two views, a full
 * list, a paged list, delete and save. Paged results keep whatever sort the client sends. Save
 * takes a JSON array of strings plus a relation type and a first engineering data id, and passes
 * them all in one call.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Util;
using Obmevex.Application.Web.Controllers;

namespace Obmevex.Application.Web.Areas.DORVADOR.Controllers
{
    /// <summary>
    /// 描 述：工程数据关系表
    /// </summary>
    public class ec_enginedata_relController : MvcControllerBase
    {
        private ec_enginedata_relIBLL ec_enginedata_relIBLL = new ec_enginedata_relBLL();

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
            var data = ec_enginedata_relIBLL.GetList(queryJson);
            return Success(data);
        }
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetPageList(string pagination, string queryJson)
        {
            Pagination paginationobj = pagination.ToObject<Pagination>();
            // No sidx or sord is set here, so ordering comes only from the client's pagination
            // JSON.
            var data = ec_enginedata_relIBLL.GetList(queryJson, paginationobj);
            var JsonData = new
            {
                rows = data,
                total = paginationobj.total,
                page = paginationobj.page,
                records = paginationobj.records
            };
            return Success(JsonData);
        }
        [HttpPost]
        [AjaxOnly]
        public ActionResult DeleteForm(string ProjectId, string keyValue)
        {
            // Arguments go in ProjectId, keyValue order, the reverse of the measuring unit
            // controllers.
            ec_enginedata_relIBLL.DeleteEntity(ProjectId, keyValue);
            return Success("删除成功！");
        }
        [HttpPost]
        [AjaxOnly]
        public ActionResult SaveForm(string ProjectId, string RelTypeID, string RelEngineData1ID, string strEntity)
        {
            // strEntity must be a JSON array of strings, e.g. ["a","b"]. That list, RelTypeID and
            // RelEngineData1ID go to SaveEntitys together.
            List<string> newparameterjson = strEntity.ToList<string>();
            ec_enginedata_relIBLL.SaveEntitys(ProjectId, RelTypeID, RelEngineData1ID, newparameterjson);
            return Success("保存成功！");
        }
    }
}
