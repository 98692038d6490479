/*
 * Keeps a project's template folders and the template files filed in them, as SqlSugar entities
 * over ec_template_catalogue and ec_template_file, with one business class per table. Folders
 * point to their parent through UpTemplateCatalogueID, and files point to their folder through
 * TemplateCatalogueID. ProjTable.Subtree turns that parent chain into a set of folder ids. Folder
 * listing uses the set to filter results, and folder deletion uses it to cascade. Saving passes
 * each entity's Create and Modify to ProjTable.Save. Create stamps a new GUID key and creator, and
 * Modify fixes the key and stamps the updater.
 */
using Obmevex.Util;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>样板文件目录</summary>
    [SugarTable("ec_template_catalogue")]
    public class ec_template_catalogueEntity
    {
        /// <summary>
        /// Primary key, a GUID string that Create writes.
        /// </summary>
        [SugarColumn(IsPrimaryKey = true)]
        public string TemplateCatalogueID { get; set; }
        /// <summary>
        /// Parent folder id. Create turns null into "", so top-level folders hold "", the same root
        /// key that GetTemplateCategory passes to ToTree.
        /// </summary>
        public string UpTemplateCatalogueID { get; set; }
        public string TemplateCatalogueName { get; set; }
        /// <summary>
        /// Nullable sort key that GetList and GetTemplateCategory order by.
        /// </summary>
        public int? OrderID { get; set; }
        public string Remark { get; set; }
        public string CreateUserID { get; set; }
        public DateTime? CreateTime { get; set; }
        public string UpdateUserID { get; set; }
        public DateTime? UpdateTime { get; set; }

        /// <summary>
        /// Replaces any key the caller sent with a fresh GUID, so a new row never reuses an
        /// incoming id.
        /// </summary>
        public void Create()
        {
            TemplateCatalogueID = Guid.NewGuid().ToString();
            // Keeps a parent id the caller gave and only fills in "" when it is null.
            UpTemplateCatalogueID = UpTemplateCatalogueID ?? "";
            CreateUserID = ProjTable.UserId;
            CreateTime = Time.MySqlTime;
        }
        /// <summary>
        /// Takes the key from keyValue rather than from the posted body, so the update lands on the
        /// row the caller named. It leaves the create stamps untouched.
        /// </summary>
        public void Modify(string keyValue)
        {
            TemplateCatalogueID = keyValue;
            UpdateUserID = ProjTable.UserId;
            UpdateTime = Time.MySqlTime;
        }
    }

    /// <summary>样板文件: a drawing template kept as an annex in folder FolderId.</summary>
    [SugarTable("ec_template_file")]
    public class ec_template_fileEntity
    {
        /// <summary>
        /// Primary key, a GUID string that Create writes.
        /// </summary>
        [SugarColumn(IsPrimaryKey = true)]
        public string TemplateFileID { get; set; }
        /// <summary>
        /// Owning folder. Folder deletion removes files by this column, and the tree hangs each
        /// file under this id.
        /// </summary>
        public string TemplateCatalogueID { get; set; }
        public string TemplateFileName { get; set; }
        public string FolderId { get; set; }
        public int? OrderID { get; set; }
        public string Remark { get; set; }
        public string CreateUserID { get; set; }
        public DateTime? CreateTime { get; set; }
        public string UpdateUserID { get; set; }
        public DateTime? UpdateTime { get; set; }
        /// <summary>
        /// IsIgnore keeps FileId out of SqlSugar reads and writes, so it stays null on queried rows
        /// unless code sets it.
        /// </summary>
        [SugarColumn(IsIgnore = true)]
        public string FileId { get; set; }

        /// <summary>
        /// Unlike the folder Create, this one leaves TemplateCatalogueID as given, so a null folder
        /// id is kept.
        /// </summary>
        public void Create()
        {
            TemplateFileID = Guid.NewGuid().ToString();
            CreateUserID = ProjTable.UserId;
            CreateTime = Time.MySqlTime;
        }
        public void Modify(string keyValue)
        {
            TemplateFileID = keyValue;
            UpdateUserID = ProjTable.UserId;
            UpdateTime = Time.MySqlTime;
        }
    }

    /// <summary>
    /// Operations for template folders, all scoped to one project database by ProjectId.
    /// </summary>
    public interface ec_template_catalogueIBLL
    {
        IEnumerable<ec_template_catalogueEntity> GetList(string queryJson, Pagination pagination = null);
        ec_template_catalogueEntity GetEntity(string keyValue, string ProjectId);
        void DeleteEntity(string keyValue, string ProjectId);
        void SaveEntity(string keyValue, ec_template_catalogueEntity entity, string ProjectId);
    }

    public class ec_template_catalogueBLL : ec_template_catalogueIBLL
    {
        /// <summary>Query keys: ProjectId; CurTemplateCatalogueID leaves out that folder and all under it.</summary>
        public IEnumerable<ec_template_catalogueEntity> GetList(string queryJson, Pagination pagination = null)
        {
            // Parses queryJson so that args.Str can read its keys by name.
            var args = ProjTable.Args(queryJson);
            string cur = args.Str("CurTemplateCatalogueID");
            var query = ProjectDb.Query<ec_template_catalogueEntity>(args.Str("ProjectId"));
            // Without CurTemplateCatalogueID the query is paged in the database, ordered by
            // OrderID ascending.
            if (string.IsNullOrEmpty(cur)) return ProjectSugarPage.Page(query, pagination, "OrderID ASC");
            // With CurTemplateCatalogueID every folder is loaded into memory and pagination is not
            // applied. For example, with A and D at root, B under A and C under B, cur = B skips
            // {B, C} and returns A, D.
            var all = query.OrderBy(x => x.OrderID).ToList();
            var skip = ProjTable.Subtree(all, cur, x => x.TemplateCatalogueID, x => x.UpTemplateCatalogueID);
            return all.Where(x => !skip.Contains(x.TemplateCatalogueID)).ToList();
        }

        public ec_template_catalogueEntity GetEntity(string keyValue, string ProjectId)
            => ProjTable.Get<ec_template_catalogueEntity>(ProjectId, x => x.TemplateCatalogueID == keyValue);

        /// <summary>Deletes the folder, the folders under it and the template files in them.</summary>
        public void DeleteEntity(string keyValue, string ProjectId)
        {
            // Collects keyValue and every folder beneath it from the project's full folder list.
            var ids = ProjTable.Subtree(ProjectDb.Query<ec_template_catalogueEntity>(ProjectId).ToList(), keyValue, x => x.TemplateCatalogueID, x => x.UpTemplateCatalogueID);
            // Removes the files whose folder is any collected id, then the folders themselves.
            ProjectDb.Delete<ec_template_fileEntity>(ProjectId, x => ids.Contains(x.TemplateCatalogueID));
            ProjectDb.Delete<ec_template_catalogueEntity>(ProjectId, x => ids.Contains(x.TemplateCatalogueID));
        }

        /// <summary>
        /// ProjTable.Save gets both entity.Create and entity.Modify plus a key match, and chooses
        /// between them based on keyValue.
        /// </summary>
        public void SaveEntity(string keyValue, ec_template_catalogueEntity entity, string ProjectId)
            => ProjTable.Save(ProjectId, keyValue, entity, entity.Create, entity.Modify, x => x.TemplateCatalogueID == keyValue);

        /// <summary>Folder tree (nodeType 0) with the template files in it (nodeType 1).</summary>
        public List<TreeModel> GetTemplateCategory(string projectId)
        {
            // Folders become nodes of type "0" whose parent is UpTemplateCatalogueID.
            var nodes = ProjectDb.Query<ec_template_catalogueEntity>(projectId).OrderBy(x => x.OrderID).ToList()
                .Select(x => ec_drawing_catalogueBLL.Node(x.TemplateCatalogueID, x.TemplateCatalogueName, x.UpTemplateCatalogueID, "0", x)).ToList();
            // Files become nodes of type "1" whose parent is their folder id, so each file nests
            // under its folder.
            nodes.AddRange(ProjectDb.Query<ec_template_fileEntity>(projectId).OrderBy(x => x.OrderID).ToList()
                .Select(x => ec_drawing_catalogueBLL.Node(x.TemplateFileID, x.TemplateFileName, x.TemplateCatalogueID, "1", x)));
            return nodes.ToTree("");
        }
    }

    /// <summary>
    /// Operations for template files, all scoped to one project database by ProjectId.
    /// </summary>
    public interface ec_template_fileIBLL
    {
        IEnumerable<ec_template_fileEntity> GetList(string queryJson, Pagination pagination = null);
        ec_template_fileEntity GetEntity(string keyValue, string ProjectId);
        void DeleteEntity(string keyValue, string ProjectId);
        void SaveEntity(string keyValue, ec_template_fileEntity entity, string ProjectId);
    }

    public class ec_template_fileBLL : ec_template_fileIBLL
    {
        /// <summary>Query keys: ProjectId, TemplateCatalogueID, TemplateFileNameFull (exact name), TemplateFileName (part of it).</summary>
        public IEnumerable<ec_template_fileEntity> GetList(string queryJson, Pagination pagination = null)
        {
            var args = ProjTable.Args(queryJson);
            // Empty or missing keys add no filter. The filters that apply are ANDed together.
            string folder = args.Str("TemplateCatalogueID"), fullName = args.Str("TemplateFileNameFull"), name = args.Str("TemplateFileName");
            // Orders by OrderID and then by name, so files with equal OrderID come out
            // alphabetically. TemplateFileNameFull needs equality, while TemplateFileName matches
            // any name containing it, e.g. "pump" matches "pump_a".
            return ProjectSugarPage.Page(ProjectDb.Query<ec_template_fileEntity>(args.Str("ProjectId"))
                .WhereIF(!string.IsNullOrEmpty(folder), x => x.TemplateCatalogueID == folder)
                .WhereIF(!string.IsNullOrEmpty(fullName), x => x.TemplateFileName == fullName)
                .WhereIF(!string.IsNullOrEmpty(name), x => x.TemplateFileName.Contains(name)), pagination, "OrderID ASC,TemplateFileName ASC");
        }

        public ec_template_fileEntity GetEntity(string keyValue, string ProjectId)
            => ProjTable.Get<ec_template_fileEntity>(ProjectId, x => x.TemplateFileID == keyValue);

        /// <summary>
        /// Removes only the one file row. Its folder is left as it is.
        /// </summary>
        public void DeleteEntity(string keyValue, string ProjectId)
            => ProjectDb.Delete<ec_template_fileEntity>(ProjectId, x => x.TemplateFileID == keyValue);

        public void SaveEntity(string keyValue, ec_template_fileEntity entity, string ProjectId)
            => ProjTable.Save(ProjectId, keyValue, entity, entity.Create, entity.Modify, x => x.TemplateFileID == keyValue);
    }
}
