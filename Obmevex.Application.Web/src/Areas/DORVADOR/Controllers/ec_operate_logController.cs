/*
 * Exposes ec_operate_log records through paired list views, a full and a paged JSON list, a
 * single-record lookup scoped by ProjectId, and anti-forgery-protected POST actions for deleting
 * and saving. Each action forwards its arguments to the business-layer field and returns the
 * outcome through Success.
 */
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Util;
using System.Collections.Generic;
using System.Web.Mvc;

namespace Obmevex.Application.Web.Areas.DORVADOR.Controllers
{
    public class ec_operate_logController : MvcControllerBase
    {
        ec_operate_logIBLL ec_operate_logIBLL = new ec_operate_logBLL();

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
            IEnumerable<ec_operate_logEntity> data = ec_operate_logIBLL.GetList(queryJson);
            return Success(data);
        }
        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetPageList(string pagination, string queryJson)
        {
            Pagination paginationobj = pagination.ToObject<Pagination>();
            // rows is evaluated before the counts, so the counts sent back come from paginationobj
            // after the paged list call has used it.
            var data = new
            {
                rows = ec_operate_logIBLL.GetList(queryJson, paginationobj),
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
var data = ec_operate_logIBLL.GetEntity(keyValue, ProjectId);
            // The entity property wrapper matches what the form page reads.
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
// Deletion is scoped by ProjectId as well as the key.
ec_operate_logIBLL.DeleteEntity(keyValue, ProjectId);
            return Success("删除成功！");
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly(false)]
        public ActionResult SaveForm(string keyValue, string strEntity, string ProjectId)
        {
// strEntity is the JSON text of the submitted form, deserialized into the entity before saving.
ec_operate_logEntity entity = strEntity.ToObject<ec_operate_logEntity>();
            ec_operate_logIBLL.SaveEntity(keyValue, entity, ProjectId);
            return Success("保存成功！");
        }
        #endregion
    }
}
