/*
 * Serves ec_drawing_publish records over HTTP. Index and Form return views, while the JSON actions
 * pass a query string, paging object or key plus ProjectId straight to the business-layer object
 * held in the field, and their results go back through the base class's Success. Delete and save
 * accept POST only and carry ValidateAntiForgeryToken, so the calling page must send a token with
 * them.
 */
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Util;
using System.Collections.Generic;
using System.Web.Mvc;

namespace Obmevex.Application.Web.Areas.DORVADOR.Controllers
{
    /// <summary>
    /// 描述：发图记录
    /// </summary>
    public class ec_drawing_publishController : MvcControllerBase
    {
        ec_drawing_publishIBLL ec_drawing_publishIBLL = new ec_drawing_publishBLL();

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
            IEnumerable<ec_drawing_publishEntity> data = ec_drawing_publishIBLL.GetList(queryJson);
            return Success(data);
        }
        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetPageList(string pagination, string queryJson)
        {
            // The pagination argument arrives as JSON text and is turned into a Pagination object
            // before the list call uses it.
            Pagination paginationobj = pagination.ToObject<Pagination>();
            // Initializers run in order, so rows is evaluated before total, page and records; any
            // counts the list call writes into paginationobj are the ones sent back.
            var data = new
            {
                rows = ec_drawing_publishIBLL.GetList(queryJson, paginationobj),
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
var data = ec_drawing_publishIBLL.GetEntity(keyValue, ProjectId);
            // The record is nested under an entity property, so the form script reads it as
            // result.entity rather than as the top-level object.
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
ec_drawing_publishIBLL.DeleteEntity(keyValue, ProjectId);
            return Success("删除成功！");
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly(false)]
        public ActionResult SaveForm(string keyValue, string strEntity, string ProjectId)
        {
// keyValue travels to SaveEntity separately from the deserialized entity rather than being read
// from the posted fields.
ec_drawing_publishEntity entity = strEntity.ToObject<ec_drawing_publishEntity>();
            ec_drawing_publishIBLL.SaveEntity(keyValue, entity, ProjectId);
            return Success("保存成功！");
        }
        #endregion
    }
}
