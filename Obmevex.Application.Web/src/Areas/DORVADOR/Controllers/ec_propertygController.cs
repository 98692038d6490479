/*
 * Serves property groups: views, a list, a paged list, a single record, save and delete, each
 * forwarding to the BLL field with the caller's ProjectId. The list action appends a fixed extra
 * group after the query, and the paged action forces its own sort order.
 */
using System;
using System.Web;
using System.Web.Mvc;
using Obmevex.Util;
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Application.Web;

namespace Obmevex.Application.Web.Areas.DORVADOR.Controllers
{
    public class ec_propertygController : MvcControllerBase
    {
        private ec_propertygIBLL ec_propertygIBLL = new ec_propertygBLL();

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
        #region  获取数据
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetList(string queryJson)
        {
            // An entry with PropertyGID '-8624' and group name 位号 (tag number) is appended after
            // the query. It is therefore always the last item and appears even when the query
            // returns nothing.
            var data = ec_propertygIBLL.GetList(queryJson); 
            data.Add(new ec_propertygEntity() { PropertyGID = "-8624", PropertyGroupName = "位号" });
            return Success(data);
        }

        [HttpGet]
        [AjaxOnly]
        public ActionResult GetPageList(string pagination, string queryJson)
        {
            // Any sort the client asked for is replaced by OrderID ascending before the query. The
            // counts are read back from the same Pagination object afterwards.
            Pagination paginationobj = pagination.ToObject<Pagination>();
            paginationobj.sidx = "OrderID ";
            paginationobj.sord = "ASC";
            var data = ec_propertygIBLL.GetList(queryJson, paginationobj);
            var JsonData = new
            {
                rows = data,
                total = paginationobj.total,
                page = paginationobj.page,
                records = paginationobj.records
            };
            return Success(JsonData);
        }
        /// <summary>
        /// The record is wrapped under an 'entity' key for the form.
        /// </summary>
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetFormData(string keyValue, string ProjectId)
        {
            var data = ec_propertygIBLL.GetEntity(keyValue, ProjectId);
            var JsonData = new
            {
                entity = data,
            };
            return Success(JsonData);
        }
        #endregion
        #region  提交数据
        /// <summary>
        /// Deletes the group named by keyValue through the BLL.
        /// </summary>
        [HttpPost]
        [AjaxOnly]
        public ActionResult DeleteForm(string keyValue, string ProjectId)
        {
            ec_propertygIBLL.DeleteEntity(keyValue, ProjectId);
            return Success("删除成功！");
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly]
        public ActionResult SaveForm(string keyValue, string strEntity, string ProjectId)
        {
            // The deserialized entity goes to the BLL with keyValue unchanged; this action makes
            // no name check.
            var entity = strEntity.ToObject<ec_propertygEntity>();
            ec_propertygIBLL.SaveEntity(keyValue, entity, ProjectId);
            return Success("保存成功！");
        }
        #endregion
    }
}
