/*
 * Manages the library catalogue: pages, a flat list, a single record, a tree for the catalogue
 * picker, and save and delete. All of these are forwarded to the BLL field with the caller's
 * ProjectId. The tree action builds its own query JSON, turns each returned catalogue into a
 * TreeModel whose parent is its UpLibraryCatalogueID, and nests the nodes with ToTree.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using Obmevex.Util;
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Application.Web;
using Newtonsoft.Json;

namespace Obmevex.Application.Web.Areas.DORVADOR.Controllers
{
    public class ec_library_catalogueController : MvcControllerBase
    {
        private ec_library_catalogueIBLL ec_library_catalogueIBLL = new ec_library_catalogueBLL();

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
            var data = ec_library_catalogueIBLL.GetList(queryJson);
            return Success(data);
        }
        /// <summary>
        /// The record is wrapped under an 'entity' key for the form.
        /// </summary>
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetFormData(string keyValue, string ProjectId)
        {
            var data = ec_library_catalogueIBLL.GetEntity(keyValue, ProjectId);
            var JsonData = new
            {
                entity = data,
            };
            return Success(JsonData);
        }

        [HttpGet]
        [AjaxOnly]
        public ActionResult GetTreeData(string ProjectId, string LibraryCatalogueID)
        {
          
            // The query is built on the server from ProjectId and the current catalogue id, which
            // is sent under the key CurLibraryCatalogueID.
            string json = JsonConvert.SerializeObject(new { ProjectId = ProjectId, CurLibraryCatalogueID = LibraryCatalogueID });
            var data = ec_library_catalogueIBLL.GetList(json);
            List<TreeModel> treeModelList = new List<TreeModel>();
            foreach (var item in data)
            {
                // Each node uses the catalogue id as both id and value, starts unchecked and
                // collapsed, and carries the whole entity in NodeExtData for the client.
                TreeModel treeModel = new TreeModel();
                treeModel.id = item.LibraryCatalogueID;
                treeModel.text = item.LibraryCatalogueName;
                treeModel.value = item.LibraryCatalogueID;
                treeModel.showcheck = false;
                treeModel.checkstate = 0;
                treeModel.isexpand = false;
                treeModel.parentId = item.UpLibraryCatalogueID;
                treeModel.NodeExtData = item;
                treeModelList.Add(treeModel);
            }

            // ToTree is given an empty string as the root key that the parent ids are nested from.
            var treeJson = treeModelList.ToTree("");

            return Success(treeJson);
        }

        #endregion
        #region  提交数据
        /// <summary>
        /// Deletes the single catalogue named by keyValue through the BLL.
        /// </summary>
        [HttpPost]
        [AjaxOnly]
        public ActionResult DeleteForm(string keyValue,string ProjectId )
        {
            ec_library_catalogueIBLL.DeleteEntity(keyValue, ProjectId);
            return Success("删除成功！");
        }
        /// <summary>
        /// Hands the deserialized entity and keyValue to the BLL unchanged; this action makes no
        /// name check of its own.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly]
        public ActionResult SaveForm(string keyValue, string strEntity, string ProjectId)
        {
            var entity = strEntity.ToObject<ec_library_catalogueEntity>();
            ec_library_catalogueIBLL.SaveEntity(keyValue, entity, ProjectId);
            return Success("保存成功！");
        }
        #endregion
    }
}
