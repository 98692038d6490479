/*
 * Serves the drawing catalogue pages and their AJAX endpoints by building JSON query strings and
 * handing them to the business object in ec_drawing_catalogueIBLL. Reads return flat lists, a
 * paged list, one entity, or a tree whose nodes are linked by the parent catalogue id. When an
 * engine data id is given, the tree is cut down to the catalogues on the paths of the matching
 * entries. Saving first checks the name: it rejects characters Windows does not allow in file
 * names and names already used by another catalogue under the same parent in the same project.
 */
using Obmevex.Util;
using System.Linq;
using System.Web.Mvc;
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Newtonsoft.Json;

namespace Obmevex.Application.Web.Areas.DORVADOR.Controllers
{
    /// <summary>
    ///  描 述：ec_drawing_catalogue
    /// </summary>
    public class ec_drawing_catalogueController : MvcControllerBase
    {
        /// <summary>
        /// A new instance is created for each controller instance, and every action in this
        /// controller goes through it.
        /// </summary>
        private ec_drawing_catalogueIBLL ec_drawing_catalogueIBLL = new ec_drawing_catalogueBLL();

        #region 视图功能

        [HttpGet]
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// 表单页面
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
        /// 获取列表数据
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetList(string queryJson)
        {
            var data = ec_drawing_catalogueIBLL.GetList(queryJson);
            return Success(data);
        }
        /// <summary>
        /// 获取页面显示列表数据
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetPageList(string pagination, string queryJson)
        {
            // The reply reads total, page and records from this same paginationobj after GetList,
            // so any counts set on it during the query are what the client receives.
            Pagination paginationobj = pagination.ToObject<Pagination>();
            var data = ec_drawing_catalogueIBLL.GetList(queryJson, paginationobj);
            var JsonData = new
            {
                rows = data,
                total = paginationobj.total,
                page = paginationobj.page,
                records = paginationobj.records,
            };
            return Success(JsonData);
        }
        /// <summary>
        /// 获取Entity
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetFormData(string keyValue, string ProjectId)
        {
            var data = ec_drawing_catalogueIBLL.GetEntity(keyValue, ProjectId);
            var JsonData = new
            {
                model = data,
            };
            return Success(JsonData);
        }

        [HttpGet]
        [AjaxOnly]
        public ActionResult GetTreeData(string ProjectId, string DrawingCatalogueID, string EngineDataID)
        {
            // Null arguments become empty strings, so the query JSON always carries both keys.
            string queryJson = JsonConvert.SerializeObject(new
            {
                ProjectId = ProjectId ?? "",
                CurDrawingCatalogueID = DrawingCatalogueID ?? ""
            });
            var data = ec_drawing_catalogueIBLL.GetList(queryJson, null);
            // With an engine data id, a second query finds the catalogues tied to that entry, and
            // the full list is narrowed to the catalogues whose id appears in the FullPath of some
            // match. For example, a match with FullPath "A/B/C" keeps A, B and C.
            if (!string.IsNullOrEmpty(EngineDataID))
            {
                queryJson = JsonConvert.SerializeObject(new
                {
                    ProjectId = ProjectId ?? "",
                    CurDrawingCatalogueID = DrawingCatalogueID ?? "",
                    EngineDataID = EngineDataID ?? ""
                });
                var result = ec_drawing_catalogueIBLL.GetList(queryJson, null);

                System.Collections.Generic.List<Obmevex.Application.TwoDevelopment.DORVADOR.ec_drawing_catalogueEntity> filterResult = new System.Collections.Generic.List<Obmevex.Application.TwoDevelopment.DORVADOR.ec_drawing_catalogueEntity>();
                // Each catalogue is checked against every match, so the cost grows as the product
                // of the two list sizes. The first hit stops the inner loop.
                foreach (var item in data)
                {
                    bool cando = false;
                    foreach (var item2 in result)
                    {
                        if (item2.FullPath.Contains(item.DrawingCatalogueID))
                        {
                            cando = true;
                            break;
                        }
                    }
                    if (cando)
                    {
                        filterResult.Add(item);
                    }
                }
                // data now holds only the catalogues on matching paths. The tree below is built
                // from this narrowed list.
                data = filterResult;
            }

            // Each entity becomes a collapsed node with no checkbox, linked to its parent through
            // UpDrawingCatalogueID. NodeExtData carries the whole entity to the client.
            System.Collections.Generic.List<Obmevex.Util.TreeModel> tree = new System.Collections.Generic.List<TreeModel>();
            foreach (var item in data)
            {
                Obmevex.Util.TreeModel node = new TreeModel();
                node.id = item.DrawingCatalogueID;
                node.text = item.DrawingCatalogueName;
                node.value = item.DrawingCatalogueID;
                node.showcheck = false;
                node.checkstate = 0;
                node.isexpand = false;
                node.parentId = item.UpDrawingCatalogueID;
                node.NodeExtData = item;
                tree.Add(node);
            }

            // The flat node list is nested by parentId, with an empty string passed as the root
            // id.
            return Success(tree.ToTree(""));
        }

        #endregion

        #region 提交数据

        /// <summary>
        /// 删除实体数据
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        [HttpPost]
        [AjaxOnly]
        public ActionResult DeleteForm(string keyValue, string ProjectId)
        {
            ec_drawing_catalogueIBLL.DeleteEntity(keyValue, ProjectId);
            return Success("删除成功！");
        }

        /// <summary>
        /// 保存实体数据（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="strEntity">实体对象</param>
        /// <returns></returns>
        [HttpPost]
        [AjaxOnly]
        [ValidateAntiForgeryToken]
        public ActionResult SaveForm(string keyValue, string strEntity, string ProjectId)
        {
            // The name is read before any check. A missing DrawingCatalogueName makes the Contains
            // calls below throw.
            var entity = strEntity.ToObject<ec_drawing_catalogueEntity>();

            // The nine characters rejected here are the ones Windows forbids in file names.
            if (entity.DrawingCatalogueName.Contains('/') || entity.DrawingCatalogueName.Contains('\\')
                 || entity.DrawingCatalogueName.Contains('*') || entity.DrawingCatalogueName.Contains(':')
                 || entity.DrawingCatalogueName.Contains('?') || entity.DrawingCatalogueName.Contains('"')
                 || entity.DrawingCatalogueName.Contains('<') || entity.DrawingCatalogueName.Contains('>')
                 || entity.DrawingCatalogueName.Contains('|'))
            {
                return Fail("不能有特殊字符！");
            }
            // The duplicate check covers only siblings, meaning catalogues with the same parent in
            // the same project. A null parent is sent as an empty string.
            string queryJson = JsonConvert.SerializeObject(new
            {
                UpDrawingCatalogueID = entity.UpDrawingCatalogueID ?? "",
                ProjectId = ProjectId ?? ""
            });
            var list = ec_drawing_catalogueIBLL.GetList(queryJson).ToList();
            // Names are compared exactly, so the check is case-sensitive and differences in
            // surrounding spaces make two names distinct.
            list = list.FindAll(x => x.DrawingCatalogueName == entity.DrawingCatalogueName);
            if (list != null && list.Count > 0)
            {
                // On an edit, the record being saved is left out. So saving catalogue K under its
                // current name passes, while taking a sibling's name fails. On a create, any match
                // fails.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    list = list.FindAll(x => x.DrawingCatalogueID != keyValue);
                    if (list != null && list.Count > 0)
                    {
                        return Fail("该图纸目录名称已经存在！");
                    }
                }
                else
                {
                    return Fail("该图纸目录名称已经存在！");
                }
            }
            // keyValue decides between create and update, the same distinction the duplicate check
            // above uses.
            ec_drawing_catalogueIBLL.SaveEntity(keyValue, entity, ProjectId);
            return Success("保存成功！");
        }

        #endregion
    }
}
