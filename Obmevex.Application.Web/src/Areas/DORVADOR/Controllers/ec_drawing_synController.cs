/*
 * Exposes ec_drawing_syn records through the same set of actions: two views, an unfiltered list
 * and a paged list driven by queryJson, a single-record fetch by key within a ProjectId, and
 * token-checked POST actions for delete and save. Each action forwards its arguments unchanged to
 * the business-layer field and wraps the result with Success.
 */
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Util;
using System.Collections.Generic;
using System.Web.Mvc;

namespace Obmevex.Application.Web.Areas.DORVADOR.Controllers
{
    public class ec_drawing_synController : MvcControllerBase
    {
        ec_drawing_synIBLL ec_drawing_synIBLL = new ec_drawing_synBLL();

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
        #region 数据列表
        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetList(string queryJson)
        {
            IEnumerable<ec_drawing_synEntity> data = ec_drawing_synIBLL.GetList(queryJson);
            return Success(data);
        }
        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetPageList(string pagination, string queryJson)
        {
            Pagination paginationobj = pagination.ToObject<Pagination>();
            // rows is computed first, so total, page and records reflect whatever the paged query
            // wrote back into paginationobj.
            var data = new
            {
                rows = ec_drawing_synIBLL.GetList(queryJson, paginationobj),
                total = paginationobj.total,
                page = paginationobj.page,
                records = paginationobj.records
            };
            return Success(data);
        }
        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetFormData(string keyValue, string ProjectId)
        {
var data = ec_drawing_synIBLL.GetEntity(keyValue, ProjectId);
            // Wrapping in an entity property keeps the response shape used by the form page.
            var obj = new
            {
                entity = data
            };
            return Success(obj);
        }
        #endregion

        #region 提交数据
        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly(false)]
        public ActionResult DeleteForm(string keyValue, string ProjectId)
        {
// Only keyValue and ProjectId reach DeleteEntity; the message returned afterwards is fixed.
ec_drawing_synIBLL.DeleteEntity(keyValue, ProjectId);
            return Success("删除成功！");
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly(false)]
        public ActionResult SaveForm(string keyValue, string strEntity, string ProjectId)
        {
// The form body comes in as a JSON string and is deserialized here; keyValue is passed separately
// to SaveEntity.
ec_drawing_synEntity entity = strEntity.ToObject<ec_drawing_synEntity>();
            ec_drawing_synIBLL.SaveEntity(keyValue, entity, ProjectId);
            return Success("保存成功！");
        }
        #endregion
    }
}
