/*
 * Manages library files: paged or unpaged lists, single records, a tree of files grouped under
 * catalogues for one object type, save with a duplicate-name check, delete, and batch import. It
 * uses this controller's file BLL plus new catalogue and object-type-link BLL instances. The tree
 * is assembled from two flat sources. Every catalogue becomes a root-level node, and every file
 * linked to the object type becomes a child of its catalogue, before ToTreeHide nests them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Obmevex.Util;
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Application.Web;
using Newtonsoft.Json;

namespace Obmevex.Application.Web.Areas.DORVADOR.Controllers
{
    public class ec_library_fileController : MvcControllerBase
    {
        private ec_library_fileIBLL ec_library_fileIBLL = new ec_library_fileBLL();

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

        [HttpGet]
        public ActionResult SelectIndex()
        {
            return View();
        }

        #endregion
        #region  获取数据

        [HttpGet]
        [AjaxOnly]
        public ActionResult GetPageList(string pagination, string queryJson)
        {
            // When the pagination text yields no object, the bare list is returned. Otherwise the
            // rows are wrapped with the counts read back from the Pagination object after the
            // query.
            Pagination paginationobj = pagination.ToObject<Pagination>();
            var data = ec_library_fileIBLL.GetList(queryJson, paginationobj);
            if (paginationobj == null)
            {
                return Success(data);
            }
            else
            {
                var JsonData = new
                {
                    rows = data,
                    total = paginationobj?.total,
                    page = paginationobj?.page,
                    records = paginationobj?.records
                };
                return Success(JsonData);
            }
        }

        [HttpGet]
        [AjaxOnly]
        public ActionResult GetFormData(string keyValue, string ProjectId)
        {
            var data = ec_library_fileIBLL.GetEntity(keyValue, ProjectId);
            var JsonData = new
            {
                entity = data,
            };
            return Success(JsonData);
        }
        /// <summary>
        /// Node type '0' marks catalogues and '1' marks files. ToTreeHide receives the empty root
        /// key and the catalogue node type.
        /// </summary>
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetTreeDataByObjectType(string ProjectId, string ObjectTypeID)
        {
            var objTypeLib = new ec_objecttypelibBLL().GetObjectTypeLib(ObjectTypeID, ProjectId);
            List<TreeModel> libTree = new List<TreeModel>();


            // All catalogues in the project are loaded, and each is placed at root level (empty
            // parentId) whatever its own parent is, so nested catalogues appear side by side in
            // this tree.
            var listCategory = new ec_library_catalogueBLL().GetList(JsonConvert.SerializeObject(new { ProjectId = ProjectId }));
    
            foreach (var item in listCategory)
            {
                TreeModel treeModel = new TreeModel();
                treeModel.id = item.LibraryCatalogueID;
                treeModel.text = item.LibraryCatalogueName;
                treeModel.value = item.LibraryCatalogueID;
                treeModel.showcheck = false;
                treeModel.checkstate = 0;
                treeModel.isexpand = false;
                treeModel.parentId = "";
                treeModel.NodeExtData = item;
                treeModel.nodeType = "0";
                libTree.Add(treeModel);
            }
            // Each object-type link is resolved to its file record, and links whose lookup returns
            // null are skipped. A file's parentId is its LibraryCatalogueID, which hangs it under
            // the matching catalogue node.
            foreach (var item in objTypeLib)
            {
                var data = ec_library_fileIBLL.GetEntity(item.LibraryFileID, ProjectId);
                if (data != null)
                {
                    TreeModel treeModel = new TreeModel();
                    treeModel.id = data.LibraryFileID;
                    treeModel.text = data.LibraryFileName;
                    treeModel.value = data.LibraryFileID;
                    treeModel.showcheck = false;
                    treeModel.checkstate = 0;
                    treeModel.isexpand = false;
                    treeModel.parentId = data.LibraryCatalogueID;
                    treeModel.NodeExtData = data;
                    treeModel.nodeType = "1";
                    libTree.Add(treeModel);
                }
            }
            var treeModelList = libTree.ToTreeHide("", "0");

            return Success(treeModelList);
        }
        #endregion
        #region  提交数据
        [HttpPost]
        [AjaxOnly]
        public ActionResult DeleteForm(string keyValue,string ProjectId )
        {
            ec_library_fileIBLL.DeleteEntity(keyValue, ProjectId);
            return Success("删除成功！");
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly]
        public ActionResult SaveForm(string keyValue, string strEntity, string ProjectId)
        {
            // A file name may appear only once per catalogue within a project, checked by querying
            // LibraryFileNameFull with the entered name. When creating, any match rejects the
            // save. When editing, only a match with a different LibraryFileID rejects it, so
            // re-saving a file under its own name passes. For example, renaming file A to 'Pump'
            // fails if file B in the same catalogue is already named 'Pump'.
            var entity = strEntity.ToObject<ec_library_fileEntity>();
            var txtLibraryFileName = entity.LibraryFileName;
            var libFiles = ec_library_fileIBLL.GetList(JsonConvert.SerializeObject(new
            {
                LibraryCatalogueID = entity.LibraryCatalogueID,
                ProjectId = ProjectId,
                LibraryFileNameFull = txtLibraryFileName
            })).ToList();
            if (libFiles != null && libFiles.Count > 0)
            {
                if(!string.IsNullOrEmpty(keyValue))
                {
                    var data = libFiles.Find(x => x.LibraryFileID != keyValue);
                    if (data != null)
                    {
                        return Fail("同一目录下不允许有名称相同的元件库文件！");
                    }
                }
                else
                {
                    return Fail("同一目录下不允许有名称相同的元件库文件！");
                }
            }
            ec_library_fileIBLL.SaveEntity(keyValue, entity, ProjectId);
            return Success("保存成功！");
        }
        /// <summary>
        /// Passes the file id and project to the BLL's import and reports success once that call
        /// returns.
        /// </summary>
        [HttpPost]
        [AjaxOnly]
        public ActionResult MuliteImport(string fileId, string ProjectId)
        {
            ec_library_fileIBLL.MuliteImport(fileId, ProjectId);
            return Success("批量导入数据成功！");
        }
        #endregion
    }
}
