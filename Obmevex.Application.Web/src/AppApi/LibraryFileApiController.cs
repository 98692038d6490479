/*
 * Serves a project's document library. One action flattens catalogues and their files into a
 * single node list and then nests it into a tree. The other returns one file record with the id of
 * its first attachment filled in. Both actions use the three business-layer fields created with
 * each controller instance. Both turn any exception into a Fail result that carries only the
 * message.
 */
namespace Obmevex.Application.Web.AppApi
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Http;
    using System.Web;
    using System.Web.Http;
    using Obmevex.Application.TwoDevelopment.DORVADOR;
    using Obmevex.Util;
    using System.Web.Http.Description;
    using Obmevex.Application.Base.SystemModule;

    /// <summary>
    /// 资料文件类接口
    /// </summary>
    [RoutePrefix("api/LibraryFileApi")]
    [Obmevex.Util.HandlerApiLoginAttribute(FilterMode.Enforce)]
    [Obmevex.Util.TokenAuthorize]
    public class LibraryFileApiController : WebApiControllerBase
    {
        /// <summary>
        /// 获取资料目录树
        /// </summary>
        /// <param name="projectId">项目Id</param>
        /// <returns>节点列表</returns>
        [HttpGet]
        [ResponseType(typeof(List<Obmevex.Util.TreeModel>))]
        public IHttpActionResult GetTemplateCatalogue(string projectId)
        {
            try
            {
                // Catalogues and files are both queried with this one filter string, and projectId
                // is inserted unescaped, e.g. abc gives {"ProjectId":"abc"}.
                var queryParamObj = "{\"ProjectId\":\"" + projectId + "\"}";
                IEnumerable<ec_library_catalogueEntity> catalogueList = ec_library_catalogueIBLL.GetList(queryParamObj);
                // All files of the project are loaded at once and then matched to catalogues in
                // memory, rather than queried once per catalogue.
                IEnumerable<ec_library_fileEntity> fileList = ec_library_fileIBLL.GetList(queryParamObj);
                List<Obmevex.Util.TreeModel> nodeList = new List<Obmevex.Util.TreeModel>();
                foreach (ec_library_catalogueEntity itemCatalogue in catalogueList)
                {
                    Obmevex.Util.TreeModel tree = new Obmevex.Util.TreeModel();
                    tree.id = itemCatalogue.LibraryCatalogueID;
                    tree.text = itemCatalogue.LibraryCatalogueName;
                    tree.value = itemCatalogue.LibraryCatalogueID;
                    // nodeType "0" marks a catalogue and "1" a file, so the two kinds can be told
                    // apart in the shared list.
                    tree.nodeType = "0";
                    tree.showcheck = false;
                    tree.checkstate = 0;
                    tree.isexpand = false;
                    // The list stays flat here; UpLibraryCatalogueID is only recorded as parentId
                    // and the nesting is done later by ToTree.
                    tree.parentId = itemCatalogue.UpLibraryCatalogueID;
                    tree.NodeExtData = itemCatalogue;
                    nodeList.Add(tree);

                    // Files whose LibraryCatalogueID matches no catalogue are never added and so
                    // do not appear in the tree. The Where scans every file for each catalogue, so
                    // the work grows with catalogues times files.
                    List<ec_library_fileEntity> fileEntitys = fileList.Where(x => x.LibraryCatalogueID == itemCatalogue.LibraryCatalogueID).ToList();
                    foreach (var item in fileEntitys)
                    {
                        var tree1 = new Obmevex.Util.TreeModel();
                        tree1.id = item.LibraryFileID;
                        tree1.text = item.LibraryFileName;
                        tree1.value = item.LibraryFileID;
                        tree1.nodeType = "1";
                        tree1.showcheck = false;
                        tree1.checkstate = 0;
                        tree1.isexpand = false;
                        // Files are parented to their catalogue's id, not to another file.
                        tree1.parentId = itemCatalogue.LibraryCatalogueID;
                        tree1.NodeExtData = item;
                        nodeList.Add(tree1);
                    }
                }
                // ToTree nests the nodes using id and parentId; each catalogue is added just
                // before its own files.
                return Success(TreeDataMake.ToTree(nodeList));
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        /// <summary>
        /// These business objects are created with each controller instance and shared by both
        /// actions.
        /// </summary>
        private ec_library_catalogueIBLL ec_library_catalogueIBLL = new ec_library_catalogueBLL();
        private ec_library_fileIBLL ec_library_fileIBLL = new ec_library_fileBLL();
        private AnnexesFileIBLL annexesFileIBLL = new AnnexesFileBLL();

        /// <summary>
        /// 资料实体
        /// </summary>
        /// <param name="projectId">项目Id</param>
        /// <param name="libraryFileID">资料Id</param>
        /// <returns></returns>
        [HttpGet]
        [ResponseType(typeof(ec_library_fileEntity))]
        public IHttpActionResult GetEntity(string projectId, string libraryFileID)
        {
            try
            {
                ec_library_fileEntity fileEntity = ec_library_fileIBLL.GetEntity(libraryFileID, projectId);
                // Attachments are found by the record's FolderId.
                List<AnnexesFileEntity> annexes = annexesFileIBLL.GetList(fileEntity.FolderId).ToList();
                if (annexes != null && annexes.Count > 0)
                {
                    // Only the first attachment's id is copied into FileId, so a folder with
                    // several attachments still reports one.
                    fileEntity.FileId = annexes[0].F_Id;//获得附件Id
                }
                
                return Success(fileEntity);
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }
    }
}
