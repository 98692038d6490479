/*
 * Serves the report-catalogue pages: two actions return views, and every data action hands its
 * parameters to ec_report_catalogueIBLL and wraps the result with Success. ProjectId is passed as
 * a separate argument everywhere except GetTreeData, which packs it into a JSON query string.
 */
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Util;
using System.Web.Mvc;

namespace Obmevex.Application.Web.Areas.DORVADOR.Controllers
{
    public class ec_report_catalogueController : MvcControllerBase
    {
        /// <summary>
        /// Business-layer instance created per controller instance; every data action below goes
        /// through it.
        /// </summary>
        private ec_report_catalogueIBLL ec_report_catalogueIBLL = new ec_report_catalogueBLL();

        #region 视图功能

        [HttpGet]
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// 表单
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public ActionResult Form()
        {
            return View();
        }
        #endregion
        #region 获取数据

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetList(string queryJson)
        {
            // The unpaged variant passes null where GetPageList passes its Pagination object.
            var data = ec_report_catalogueIBLL.GetList(queryJson, null);
            return Success(data);
        }
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetPageList(string pagination, string queryJson)
        {
            // The Pagination object is passed into GetList and its total, page and records are
            // read back afterwards, so they carry what GetList set.
            Pagination paginationobj = pagination.ToObject<Pagination>();
            var data = ec_report_catalogueIBLL.GetList(queryJson, paginationobj);
            var JsonData = new
            {
                rows = data,
                paginationobj.total,
                paginationobj.page,
                paginationobj.records
            };
            return Success(JsonData);
        }
        /// <summary>
        /// 获取表单
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetFormData(string ProjectId, string keyValue)
        {
            var data =
            ec_report_catalogueIBLL.GetEntity(ProjectId, keyValue);
            var JsonData = new
            {
                formData = data,
            };
            return Success(JsonData);
        }

        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetTreeData(string ProjectId,string ReportCatalogueID)
        {
            // The JSON is built by hand. JavaScriptStringEncode escapes quotes and backslashes in
            // each value, so an ID like a"b is written as a\"b and the query string stays valid
            // JSON.
            var data =
               ec_report_catalogueIBLL.GetTreeData("{\"ProjectId\":\"" + System.Web.HttpUtility.JavaScriptStringEncode(ProjectId) + "\",\"CurReportCatalogueID\":\"" + System.Web.HttpUtility.JavaScriptStringEncode(ReportCatalogueID) + "\"}");


            return Success(data);
        }

        /// <summary>
        /// 删除表单
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        [HttpPost]
        [AjaxOnly(false)]
        public ActionResult DeleteForm(string ProjectId, string keyValue)
        {
            // Argument order here is ProjectId then keyValue, the reverse of the order used by
            // ec_dataitemController's actions.
            ec_report_catalogueIBLL.DeleteEntity(ProjectId, keyValue);
            return Success("删除成功！");
        }

        /// <summary>
        /// 保存表单（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly(false)]
        public ActionResult SaveForm(string ProjectId, string keyValue, string strEntity)
        {
            // strEntity is the form's JSON payload. The ValidateAntiForgeryToken attribute rejects
            // a post that does not carry a valid token.
            var entity = strEntity.ToObject<ec_report_catalogueEntity>();
            ec_report_catalogueIBLL.SaveEntity(ProjectId, keyValue, entity);
            return Success("保存成功！");
        }
        #endregion
    }
}
