/*
 * Manages ec_template_catalogue records and also serves them as a tree. GetTreeData queries with a
 * ProjectId and a current catalogue ID, maps each row to a TreeModel whose id is
 * TemplateCatalogueID and whose parent is UpTemplateCatalogueID, and lets TreeDataMake.ToTree nest
 * them. Delete and save pass a module label and an OperationType to Success along with the
 * message, while the list and form actions return plain results.
 */
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Util;
using Obmevex.Util.Operat;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;

namespace Obmevex.Application.Web.Areas.DORVADOR.Controllers
{
    /// <summary>
    /// 描述：样板文件目录
    /// </summary>
    public class ec_template_catalogueController : MvcControllerBase
    {
        ec_template_catalogueIBLL ec_template_catalogueIBLL = new ec_template_catalogueBLL();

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
            IEnumerable<ec_template_catalogueEntity> data = ec_template_catalogueIBLL.GetList(queryJson);
            return Success(data);
        }
        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetPageList(string pagination, string queryJson)
        {
            Pagination paginationobj = pagination.ToObject<Pagination>();
            var data = new
            {
                rows = ec_template_catalogueIBLL.GetList(queryJson, paginationobj),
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
            var data = ec_template_catalogueIBLL.GetEntity(keyValue, ProjectId);
            var obj = new
            {
                entity = data
            };
            return Success(obj);
        }
        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetTreeData(string ProjectId, string TemplateCatalogueID)
        {
           
            // Both IDs are escaped with JavaScriptStringEncode before being spliced into the JSON
            // text, so a quote or backslash cannot end the string early; for example a"b becomes
            // a\"b, and a null ID becomes an empty string.
            string condition = "{\"ProjectId\":\"" + HttpUtility.JavaScriptStringEncode(ProjectId) + "\",\"CurTemplateCatalogueID\":\"" + HttpUtility.JavaScriptStringEncode(TemplateCatalogueID) + "\"}";

           var objData=  ec_template_catalogueIBLL.GetList(condition);

            // One node is added per returned row; an empty query result gives an empty list to
            // ToTree.
            List<TreeModel> treeList = new List<TreeModel>();
            foreach (var item in objData)
            {
                TreeModel treeModel = new TreeModel();
                treeModel.id = item.TemplateCatalogueID;
                treeModel.text = item.TemplateCatalogueName;
                treeModel.value = item.TemplateCatalogueID;
                // Every node starts without a checkbox, unchecked and collapsed, leaving the tree
                // closed until the user opens it.
                treeModel.showcheck = false;
                treeModel.checkstate = 0;
                treeModel.isexpand = false;
                treeModel.parentId = item.UpTemplateCatalogueID;
                // The whole row rides along in NodeExtData, so the client gets every column of the
                // catalogue alongside the tree fields.
                treeModel.NodeExtData = item;
                treeList.Add(treeModel);
            }
             // ToTree receives the flat list and relies on parentId to place each node under its
             // parent.
             var treeData =  TreeDataMake.ToTree(treeList);
            return Success(treeData);
        }
        #endregion

        #region 提交数据
        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly(false)]
        public ActionResult DeleteForm(string keyValue, string ProjectId)
        {
            ec_template_catalogueIBLL.DeleteEntity(keyValue, ProjectId);
            return Success("删除成功！", "样板文件目录", OperationType.Delete);
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly(false)]
        public ActionResult SaveForm(string keyValue, string strEntity, string ProjectId)
        {
            ec_template_catalogueEntity  entity = strEntity.ToObject<ec_template_catalogueEntity>();
            ec_template_catalogueIBLL.SaveEntity(keyValue, entity, ProjectId);
            // A null or empty keyValue is reported as Add and any other key as Edit, matching a
            // create versus an update from the form.
            return Success("保存成功！", "样板文件目录", string.IsNullOrEmpty(keyValue) ? OperationType.Add : OperationType.Edit);
        }
        #endregion
    }
}
