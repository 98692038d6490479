/*
 * Stores the component library: folders forming a tree through UpLibraryCatalogueID, and library
 * files that sit in a folder and reach the uploaded block through the annex folder in FolderId.
 * The catalogue BLL lists, reads, saves and deletes folders, cutting out or removing a whole
 * subtree; the file BLL lists files with optional folder, name and object type filters.
 * MuliteImport asks the catalogue BLL for the top "导入" folder, creating it when missing, then
 * moves each uploaded annex into a fresh annex folder and records a library file for it.
 * ec_library_fileService matches files to data item names.
 */
using Obmevex.Application.Base.SystemModule;
using Obmevex.Util;
using Obmevex.Util.SqlSugar;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>元件库目录</summary>
    [SugarTable("ec_library_catalogue")]
    public class ec_library_catalogueEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string LibraryCatalogueID { get; set; }
        public string UpLibraryCatalogueID { get; set; }
        public string LibraryCatalogueName { get; set; }
        public int? OrderID { get; set; }
        public string Remark { get; set; }
        public string CreateUserID { get; set; }
        public DateTime? CreateTime { get; set; }
        public string UpdateUserID { get; set; }
        public DateTime? UpdateTime { get; set; }

        /// <summary>
        /// New folders get a fresh GUID key, and a null parent becomes "" so top-level folders have
        /// an empty parent, which MuliteImport tests for.
        /// </summary>
        public void Create()
        {
            LibraryCatalogueID = Guid.NewGuid().ToString();
            UpLibraryCatalogueID = UpLibraryCatalogueID ?? "";
            CreateUserID = ProjTable.UserId;
            CreateTime = Time.MySqlTime;
        }
        /// <summary>
        /// Sets keyValue as the key and stamps updater and time; creation fields are left
        /// unchanged.
        /// </summary>
        public void Modify(string keyValue)
        {
            LibraryCatalogueID = keyValue;
            UpdateUserID = ProjTable.UserId;
            UpdateTime = Time.MySqlTime;
        }
    }

    /// <summary>元件库文件: a drawing block kept as an annex in folder FolderId.</summary>
    [SugarTable("ec_library_file")]
    public class ec_library_fileEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string LibraryFileID { get; set; }
        public string LibraryCatalogueID { get; set; }
        public string LibraryFileName { get; set; }
        /// <summary>
        /// Annex folder holding the stored block; MuliteImport gives each imported file a new one.
        /// </summary>
        public string FolderId { get; set; }
        public int? OrderID { get; set; }
        public string Remark { get; set; }
        public string CreateUserID { get; set; }
        public DateTime? CreateTime { get; set; }
        public string UpdateUserID { get; set; }
        public DateTime? UpdateTime { get; set; }
        /// <summary>
        /// Not stored in the table.
        /// </summary>
        [SugarColumn(IsIgnore = true)]
        public string FileId { get; set; }

        /// <summary>
        /// Fresh GUID key plus creator and time; LibraryCatalogueID and FolderId stay as given.
        /// </summary>
        public void Create()
        {
            LibraryFileID = Guid.NewGuid().ToString();
            CreateUserID = ProjTable.UserId;
            CreateTime = Time.MySqlTime;
        }
        public void Modify(string keyValue)
        {
            LibraryFileID = keyValue;
            UpdateUserID = ProjTable.UserId;
            UpdateTime = Time.MySqlTime;
        }
    }

    public interface ec_library_catalogueIBLL
    {
        IEnumerable<ec_library_catalogueEntity> GetList(string queryJson);
        ec_library_catalogueEntity GetEntity(string keyValue, string ProjectId);
        void DeleteEntity(string keyValue, string ProjectId);
        void SaveEntity(string keyValue, ec_library_catalogueEntity entity, string ProjectId);
    }

    public class ec_library_catalogueBLL : ec_library_catalogueIBLL
    {
        /// <summary>Query keys: ProjectId; CurLibraryCatalogueID leaves out that folder and all under it.</summary>
        public IEnumerable<ec_library_catalogueEntity> GetList(string queryJson)
        {
            var args = ProjTable.Args(queryJson);
            string cur = args.Str("CurLibraryCatalogueID");
            var all = ProjectDb.Query<ec_library_catalogueEntity>(args.Str("ProjectId")).OrderBy(x => x.OrderID).ToList();
            // Without CurLibraryCatalogueID every folder is returned, ordered by OrderID.
            if (string.IsNullOrEmpty(cur)) return all;
            // skip is what Subtree collects from cur through the parent links of the loaded
            // folders.
            var skip = ProjTable.Subtree(all, cur, x => x.LibraryCatalogueID, x => x.UpLibraryCatalogueID);
            return all.Where(x => !skip.Contains(x.LibraryCatalogueID)).ToList();
        }

        public ec_library_catalogueEntity GetEntity(string keyValue, string ProjectId)
            => ProjTable.Get<ec_library_catalogueEntity>(ProjectId, x => x.LibraryCatalogueID == keyValue);

        /// <summary>Deletes the folder, the folders under it and the library files in them.</summary>
        public void DeleteEntity(string keyValue, string ProjectId)
        {
            // Collects the folder and its descendants from the whole catalogue loaded in memory.
            var ids = ProjTable.Subtree(ProjectDb.Query<ec_library_catalogueEntity>(ProjectId).ToList(), keyValue, x => x.LibraryCatalogueID, x => x.UpLibraryCatalogueID);
            // Files in those folders are removed first, then the folders; annex rows reached
            // through FolderId are not touched here.
            ProjectDb.Delete<ec_library_fileEntity>(ProjectId, x => ids.Contains(x.LibraryCatalogueID));
            ProjectDb.Delete<ec_library_catalogueEntity>(ProjectId, x => ids.Contains(x.LibraryCatalogueID));
        }

        public void SaveEntity(string keyValue, ec_library_catalogueEntity entity, string ProjectId)
            => ProjTable.Save(ProjectId, keyValue, entity, entity.Create, entity.Modify, x => x.LibraryCatalogueID == keyValue);
    }

    public interface ec_library_fileIBLL
    {
        IEnumerable<ec_library_fileEntity> GetList(string queryJson, Pagination pagination = null);
        ec_library_fileEntity GetEntity(string keyValue, string ProjectId);
        void DeleteEntity(string keyValue, string ProjectId);
        void SaveEntity(string keyValue, ec_library_fileEntity entity, string ProjectId);
        void MuliteImport(string fileId, string ProjectId);
    }

    public class ec_library_fileBLL : ec_library_fileIBLL
    {
        /// <summary>Query keys: ProjectId, LibraryCatalogueID, LibraryFileNameFull (exact name), LibraryFileName (part of it), ObjectTypeID (the files ec_objecttypelib links to that type).</summary>
        public IEnumerable<ec_library_fileEntity> GetList(string queryJson, Pagination pagination = null)
        {
            var args = ProjTable.Args(queryJson);
            string folder = args.Str("LibraryCatalogueID"), fullName = args.Str("LibraryFileNameFull"), name = args.Str("LibraryFileName"), typeId = args.Str("ObjectTypeID");
            // null without ObjectTypeID; when the type links to no file it is an empty list and
            // the filter then returns no files.
            var typeFiles = string.IsNullOrEmpty(typeId) ? null : new ec_objecttypelibBLL().GetObjectTypeLib(typeId, args.Str("ProjectId")).Select(x => x.LibraryFileID).ToList();
            // Results are ordered by OrderID, then file name.
            return ProjectSugarPage.Page(ProjectDb.Query<ec_library_fileEntity>(args.Str("ProjectId"))
                .WhereIF(!string.IsNullOrEmpty(folder), x => x.LibraryCatalogueID == folder)
                .WhereIF(typeFiles != null, x => typeFiles.Contains(x.LibraryFileID))
                .WhereIF(!string.IsNullOrEmpty(fullName), x => x.LibraryFileName == fullName)
                .WhereIF(!string.IsNullOrEmpty(name), x => x.LibraryFileName.Contains(name)), pagination, "OrderID ASC,LibraryFileName ASC");
        }

        public ec_library_fileEntity GetEntity(string keyValue, string ProjectId)
            => ProjTable.Get<ec_library_fileEntity>(ProjectId, x => x.LibraryFileID == keyValue);

        public void DeleteEntity(string keyValue, string ProjectId)
            => ProjectDb.Delete<ec_library_fileEntity>(ProjectId, x => x.LibraryFileID == keyValue);

        public void SaveEntity(string keyValue, ec_library_fileEntity entity, string ProjectId)
            => ProjTable.Save(ProjectId, keyValue, entity, entity.Create, entity.Modify, x => x.LibraryFileID == keyValue);

        /// <summary>
        /// Every file uploaded into annex folder fileId becomes a library file of the same name (without its
        /// extension) in its own annex folder, in a top folder "导入" unless a file of that name is already there.
        /// </summary>
        public void MuliteImport(string fileId, string ProjectId)
        {
            var annexes = new AnnexesFileBLL().GetList(fileId).ToList();
            var catalogueBLL = new ec_library_catalogueBLL();
            // Only a "导入" folder with an empty parent counts; one of that name deeper in the tree
            // is not reused.
            var folder = catalogueBLL.GetList("{ProjectId:\"" + ProjectId + "\"}").FirstOrDefault(x => x.LibraryCatalogueName == "导入" && string.IsNullOrEmpty(x.UpLibraryCatalogueID));
            if (folder == null)
            {
                folder = new ec_library_catalogueEntity { LibraryCatalogueName = "导入" };
                // With no such folder, one is saved with an empty key; imports then go under
                // folder.LibraryCatalogueID.
                catalogueBLL.SaveEntity("", folder, ProjectId);
            }
            foreach (var annex in annexes)
            {
                // e.g. "PUMP-01.dwg" gives "PUMP-01".
                string name = System.IO.Path.GetFileNameWithoutExtension(annex.F_FileName);
                // Checked against the database for each annex, so a second annex with the same
                // name in one batch is skipped after the first is saved, and an existing name
                // keeps its annex where it is.
                if (ProjectDb.Query<ec_library_fileEntity>(ProjectId).Where(x => x.LibraryCatalogueID == folder.LibraryCatalogueID && x.LibraryFileName == name).Count() > 0) continue;
                string folderId = Guid.NewGuid().ToString(), id = annex.F_Id;
                // Moves the annex row into a new annex folder; the library file stores that folder
                // id, so each imported file owns its own annex folder.
                SqlSugarHelper.Db.Updateable<AnnexesFileEntity>().SetColumns(x => x.F_FolderId == folderId).Where(x => x.F_Id == id).ExecuteCommand();
                SaveEntity("", new ec_library_fileEntity { LibraryCatalogueID = folder.LibraryCatalogueID, LibraryFileName = name, FolderId = folderId }, ProjectId);
            }
        }
    }

    public class ec_library_fileService
    {
        /// <summary>Library files named (without extension) like one of the comma separated data item names.</summary>
        public List<ec_library_fileEntity> GetFileOnSystemDwgByTagId(string ProjectId, string DataItemNames)
        {
            // e.g. " A, B ,," gives [A, B]; null gives no names and so no files.
            var names = (DataItemNames ?? "").Split(',').Select(x => x.Trim()).Where(x => x != "").ToList();
            // All library files are loaded and matched in memory; stored names are compared
            // without extension, so "A.dwg" matches name A.
            return ProjectDb.Query<ec_library_fileEntity>(ProjectId).ToList()
                .Where(x => names.Contains(System.IO.Path.GetFileNameWithoutExtension(x.LibraryFileName ?? ""))).ToList();
        }
    }
}
