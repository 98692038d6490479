/*
 * Manages ec_template_file records with list, paged list, single-record and delete actions.
 * SaveForm also refuses to save when a file with the same TemplateFileName already exists in the
 * same TemplateCatalogueID and project: it queries for matches first and returns Fail instead of
 * calling SaveEntity.
 */
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Util;
using Obmevex.Util.Operat;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Obmevex.Application.Web.Areas.DORVADOR.Controllers
{
    /// <summary>
    /// 描述：样板文件
    /// </summary>
    public class ec_template_fileController : MvcControllerBase
    {
        ec_template_fileIBLL ec_template_fileIBLL = new ec_template_fileBLL();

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
            IEnumerable<ec_template_fileEntity> data = ec_template_fileIBLL.GetList(queryJson);
            return Success(data);
        }
        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetPageList(string pagination, string queryJson)
        {
            Pagination paginationobj = pagination.ToObject<Pagination>();
            var data = new
            {
                rows = ec_template_fileIBLL.GetList(queryJson, paginationobj),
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
            var data = ec_template_fileIBLL.GetEntity(keyValue, ProjectId);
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
            ec_template_fileIBLL.DeleteEntity(keyValue, ProjectId);
            return Success("删除成功！", "样板文件", OperationType.Delete);
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly(false)]
        public ActionResult SaveForm(string keyValue, string strEntity, string ProjectId)
        {
            ec_template_fileEntity entity = strEntity.ToObject<ec_template_fileEntity>();

            // The lookup is built from the posted entity's catalogue and file name plus ProjectId,
            // each escaped with JavaScriptStringEncode, so matches are limited to one catalogue
            // within one project.
            var existFileList = ec_template_fileIBLL.GetList("{TemplateCatalogueID:\"" + HttpUtility.JavaScriptStringEncode(entity.TemplateCatalogueID) +
                 "\",ProjectId:\"" + HttpUtility.JavaScriptStringEncode(ProjectId) + "\",TemplateFileNameFull:\"" + HttpUtility.JavaScriptStringEncode(entity.TemplateFileName) + "\"}").ToList();

            if (existFileList != null && existFileList.Count > 0)
            {
                // For a new record, meaning an empty keyValue, any match is a conflict. When
                // editing, only a match with a different TemplateFileID counts: editing F1 named
                // A.dwg passes when the list holds only F1, but fails when it holds F2.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    if (existFileList.Find(x => x.TemplateFileID != keyValue) != null)
                    {
                        return Fail("同一目录下不允许有名称相同的样板文件！");
                    }
                }
                else
                {
                    return Fail("同一目录下不允许有名称相同的样板文件！");
                }

            }

            // Reached only when no conflicting file with the same name was found in that
            // catalogue.
            ec_template_fileIBLL.SaveEntity(keyValue, entity, ProjectId);
            // An empty keyValue is reported as Add and a present one as Edit, the same rule the
            // duplicate check uses to tell new records from edits.
            return Success("保存成功！", "样板文件", string.IsNullOrEmpty(keyValue) ? OperationType.Add : OperationType.Edit);
        }
        #endregion
    }
}
