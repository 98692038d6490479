/*
 * Keeps each project's folder tree for drawings and builds the trees shown to users. Every folder
 * stores FullPath, the chain of ids from its top folder down to itself. SetFullPath computes it
 * from the parent's stored path on insert and edit. When an edit changes a folder's path, the
 * paths of all folders under it are rewritten. Top-level folders have an empty-string parent, and
 * the tree builders use "" as root. The tree builders make TreeModel nodes for folders (nodeType
 * "0") or data-item details, and hang drawings (nodeType "1") beneath them.
 */
using Obmevex.Util;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>
    /// 图纸目录. FullPath holds the ids from the top folder down to this one, comma separated.
    /// </summary>
    [SugarTable("ec_drawing_catalogue")]
    public class ec_drawing_catalogueEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string DrawingCatalogueID { get; set; }
        public string UpDrawingCatalogueID { get; set; }
        public string DrawingCatalogueName { get; set; }
        /// <summary>
        /// Example: folder C under B under top folder A has FullPath "A,B,C". It is recomputed on
        /// every insert or edit, so a value sent by the caller is not kept.
        /// </summary>
        public string FullPath { get; set; }
        public int? OrderID { get; set; }
        public string Remark { get; set; }
        public string CreateUserID { get; set; }
        public DateTime? CreateTime { get; set; }
        public string UpdateUserID { get; set; }
        public DateTime? UpdateTime { get; set; }

        public void Create()
        {
            // The key must exist before SetFullPath runs, because the path ends with this id.
            DrawingCatalogueID = Guid.NewGuid().ToString();
            CreateUserID = ProjTable.UserId;
            CreateTime = Time.MySqlTime;
        }
        public void Modify(string keyValue)
        {
            DrawingCatalogueID = keyValue;
            UpdateUserID = ProjTable.UserId;
            UpdateTime = Time.MySqlTime;
        }
    }

    public interface ec_drawing_catalogueIBLL
    {
        IEnumerable<ec_drawing_catalogueEntity> GetList(string queryJson, Pagination pagination = null);
        ec_drawing_catalogueEntity GetEntity(string keyValue, string ProjectId);
        void DeleteEntity(string keyValue, string ProjectId);
        void SaveEntity(string keyValue, ec_drawing_catalogueEntity entity, string ProjectId);
        void InertEntity(ec_drawing_catalogueEntity entity, string projectId);
        void EditEntity(ec_drawing_catalogueEntity entity, string projectId);
    }

    public class ec_drawing_catalogueBLL : ec_drawing_catalogueIBLL
    {
        /// <summary>
        /// Query keys: ProjectId; UpDrawingCatalogueID (when present, only that folder's children, "" = top);
        /// CurDrawingCatalogueID (leaves out that folder and all under it); EngineDataID (only folders
        /// holding a drawing on which that engineering data is drawn).
        /// </summary>
        public IEnumerable<ec_drawing_catalogueEntity> GetList(string queryJson, Pagination pagination = null)
        {
            var args = ProjTable.Args(queryJson);
            // An absent UpDrawingCatalogueID key leaves the list unfiltered, while "" selects
            // top-level folders.
            string projectId = args.Str("ProjectId"), up = args.Str("UpDrawingCatalogueID"), cur = args.Str("CurDrawingCatalogueID"), engineDataId = args.Str("EngineDataID");
            // All folders are loaded once; the subtree exclusion needs the whole set, not just the
            // filtered part.
            var all = ProjectDb.Query<ec_drawing_catalogueEntity>(projectId).OrderBy(x => x.OrderID).ToList();
            IEnumerable<ec_drawing_catalogueEntity> list = all;
            // A null parent is compared as "", so top-level folders stored with null still match
            // up = "".
            if (up != null) list = list.Where(x => (x.UpDrawingCatalogueID ?? "") == up);
            if (!string.IsNullOrEmpty(cur))
            {
                var skip = ProjTable.Subtree(all, cur, x => x.DrawingCatalogueID, x => x.UpDrawingCatalogueID);
                list = list.Where(x => !skip.Contains(x.DrawingCatalogueID));
            }
            if (!string.IsNullOrEmpty(engineDataId))
            {
                // DeleteFlg is compared in memory, so pixel rows with a null flag count as not
                // deleted.
                var dwgIds = ProjectDb.Query<ec_enginedata_pixelEntity>(projectId).Where(x => x.EngineDataID == engineDataId).ToList().Where(x => x.DeleteFlg != 1).Select(x => x.DrawingFileID).ToList();
                // Only the folders that directly hold such drawings are kept; a folder whose
                // matching drawings sit only in its sub-folders is dropped.
                var folders = ProjectDb.Query<ec_drawing_fileEntity>(projectId).Where(x => dwgIds.Contains(x.DrawingFileID)).Select(x => x.DrawingCatalogueID).ToList();
                list = list.Where(x => folders.Contains(x.DrawingCatalogueID));
            }
            // Materialized once so that Count and the page slice below do not run the filters
            // again.
            list = list.ToList();
            if (pagination == null) return list;
            pagination.records = list.Count();
            // Pages are 1-based; page 2 with 20 rows skips 20 and takes 20.
            return list.Skip((pagination.page - 1) * pagination.rows).Take(pagination.rows).ToList();
        }

        public ec_drawing_catalogueEntity GetEntity(string keyValue, string ProjectId)
            => ProjTable.Get<ec_drawing_catalogueEntity>(ProjectId, x => x.DrawingCatalogueID == keyValue);

        /// <summary>Deletes the folder with every folder under it; the drawings in them stay.</summary>
        public void DeleteEntity(string keyValue, string ProjectId)
        {
            var all = ProjectDb.Query<ec_drawing_catalogueEntity>(ProjectId).ToList();
            // The subtree is worked out in memory from every folder's parent link, so the one
            // delete removes the folder and all its descendants.
            var ids = ProjTable.Subtree(all, keyValue, x => x.DrawingCatalogueID, x => x.UpDrawingCatalogueID);
            ProjectDb.Delete<ec_drawing_catalogueEntity>(ProjectId, x => ids.Contains(x.DrawingCatalogueID));
        }

        public void SaveEntity(string keyValue, ec_drawing_catalogueEntity entity, string ProjectId)
        {
            // An empty keyValue inserts with a new id; otherwise the entity is stamped with
            // keyValue and edited.
            if (string.IsNullOrEmpty(keyValue))
            {
                entity.Create();
                InertEntity(entity, ProjectId);
            }
            else
            {
                entity.Modify(keyValue);
                EditEntity(entity, ProjectId);
            }
        }

        public void InertEntity(ec_drawing_catalogueEntity entity, string projectId)
        {
            // The path has to be set before the insert; it depends on the parent already being
            // stored.
            SetFullPath(entity, projectId);
            ProjectDb.Insert(projectId, entity);
        }

        public void EditEntity(ec_drawing_catalogueEntity entity, string projectId)
        {
            // The stored row is read before the update; its old FullPath is needed afterwards to
            // find the folders to move, and it supplies the creator fields.
            var old = GetEntity(entity.DrawingCatalogueID, projectId);
            SetFullPath(entity, projectId);
            entity.CreateUserID = old?.CreateUserID;
            entity.CreateTime = old?.CreateTime;
            ProjectDb.Update(projectId, entity);
            // Nothing more to do if the folder did not exist before or its parent did not change.
            if (old == null || old.FullPath == entity.FullPath) return;
            // moved: the folders under it take the new path too
            foreach (var child in ProjectDb.Query<ec_drawing_catalogueEntity>(projectId).Where(x => x.FullPath.StartsWith(old.FullPath + ",")).ToList())
            {
                // The old prefix is swapped for the new one. With old "A,B", new "X,B" and child
                // "A,B,C", the child becomes "X,B,C".
                child.FullPath = entity.FullPath + child.FullPath.Substring(old.FullPath.Length);
                ProjectDb.Update(projectId, child);
            }
        }

        private void SetFullPath(ec_drawing_catalogueEntity entity, string projectId)
        {
            // A null parent is stored as "", the top-level marker the tree builders root at.
            entity.UpDrawingCatalogueID = entity.UpDrawingCatalogueID ?? "";
            var up = entity.UpDrawingCatalogueID == "" ? null : GetEntity(entity.UpDrawingCatalogueID, projectId);
            // If the parent id cannot be found, the folder is treated as top level and its path is
            // its own id.
            entity.FullPath = up == null ? entity.DrawingCatalogueID : up.FullPath + "," + entity.DrawingCatalogueID;
        }

        /// <summary>Folder tree (nodeType 0) with the drawings in it (nodeType 1) unless onlyFolderFlag is "1".</summary>
        public List<TreeModel> GetDrawingCategory(string projectId, string onlyFolderFlag)
        {
            var nodes = ProjectDb.Query<ec_drawing_catalogueEntity>(projectId).OrderBy(x => x.OrderID).ToList()
                .Select(x => Node(x.DrawingCatalogueID, x.DrawingCatalogueName, x.UpDrawingCatalogueID, "0", x)).ToList();
            // Drawings hang under their DrawingCatalogueID, so they appear inside the folder nodes
            // when the tree is built.
            if (onlyFolderFlag != "1")
                nodes.AddRange(Drawings(projectId).Select(x => Node(x.DrawingFileID, x.DrawingFileName, x.DrawingCatalogueID, "1", x)));
            return nodes.ToTree("");
        }

        /// <summary>Drawings grouped under the details of the Be_DrawingType data item.</summary>
        public List<TreeModel> GetDrawingCategoryByType(string projectId) => ByDataItem(projectId, "Be_DrawingType", x => x.DrawingType);

        /// <summary>Drawings grouped under the details of the Be_DrawingSystem data item.</summary>
        public List<TreeModel> GetDrawingCatalogueBySystem(string projectId) => ByDataItem(projectId, "Be_DrawingSystem", x => x.DrawingSystem);

        private List<TreeModel> ByDataItem(string projectId, string dataItemCode, Func<ec_drawing_fileEntity, string> groupOf)
        {
            // If the project has no data item with this code, there are no group nodes and no
            // drawing is added.
            var item = ProjTable.Get<ec_dataitemEntity>(projectId, x => x.DataItemCode == dataItemCode);
            var details = item == null ? new List<ec_dataitemdetailEntity>()
                : ProjectDb.Query<ec_dataitemdetailEntity>(projectId).Where(x => x.DataItemID == item.DataItemID).OrderBy(x => x.OrderID).ToList();
            // Every detail becomes a top-level group node; the detail's own parent links are not
            // used here.
            var nodes = details.Select(x => Node(x.DataItemDetailID, x.DataItemName, "", "0", x)).ToList();
            // A drawing is kept only when its type or system value equals one of the detail ids,
            // and it is hung under that detail. Drawings with other values are left out.
            nodes.AddRange(Drawings(projectId).Where(x => details.Any(d => d.DataItemDetailID == groupOf(x)))
                .Select(x => Node(x.DrawingFileID, x.DrawingFileName, groupOf(x), "1", x)));
            return nodes.ToTree("");
        }

        private static List<ec_drawing_fileEntity> Drawings(string projectId)
            => ProjectDb.Query<ec_drawing_fileEntity>(projectId).OrderBy(x => x.OrderID).ToList().Where(x => x.IsDelete != 1).ToList();

        internal static TreeModel Node(string id, string text, string parentId, string nodeType, object data)
            => new TreeModel { id = id, text = text, value = id, parentId = parentId ?? "", nodeType = nodeType, showcheck = false, checkstate = 0, isexpand = false, NodeExtData = data };
    }
}
