/*
 * Handles the pages and AJAX actions for object type naming convention records and hands all data
 * work to one ec_objecttypenamingconvBLL instance. The list queries take only queryJson. Loading,
 * saving and deleting also pass a ProjectId to the BLL.
 */
using Obmevex.Util;
using Obmevex.Application.TwoDevelopment.DORVADOR;
using System;
using System.Web.Mvc;

namespace Obmevex.Application.Web.Areas.DORVADOR.Controllers
{
    public class ec_objecttypenamingconvController : MvcControllerBase
    {
		private ec_objecttypenamingconvBLL ec_objecttypenamingconvIBLL = new ec_objecttypenamingconvBLL();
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
        public ActionResult GetList(string queryJson)
        {
            // The same BLL GetList serves both list actions. Here it gets null instead of a
            // Pagination, so no page values are requested or returned.
            var data =ec_objecttypenamingconvIBLL.GetList(queryJson,null);
            return Success(data);
        }
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetPageList(string pagination, string queryJson)
        {
            var paginationobj = pagination.ToObject<Pagination>();
            // sidx and sord are not overridden here, so the client's own sort settings reach the
            // BLL.
            var data = ec_objecttypenamingconvIBLL.GetList(queryJson, paginationobj);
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
        public ActionResult GetFormData(string keyValue, string ProjectId)
        {
            var data = ec_objecttypenamingconvIBLL.GetEntity( keyValue, ProjectId);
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
        public ActionResult DeleteForm(string keyValue, string ProjectId)
        {
            // Deletes by keyValue within the given project and returns success once the BLL call
            // finishes without throwing.
            ec_objecttypenamingconvIBLL.DeleteEntity(keyValue, ProjectId);
            return Success("删除成功！");
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly]
        public ActionResult SaveForm(string keyValue, string strEntity, string ProjectId)
        {
            // The posted JSON becomes the entity, and keyValue and ProjectId go to the BLL
            // unchanged, so the handling of insert and update happens there.
            var entity = strEntity.ToObject<ec_objecttypenamingconvEntity>();
            ec_objecttypenamingconvIBLL.SaveEntity(keyValue, entity, ProjectId);
            return Success("保存成功！");
        }

		#endregion
    }
}
