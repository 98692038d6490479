/*
 * Report folders form a tree through UpReportCatalogueID, and each report file belongs to a folder
 * through ReportCatalogueID; both tables are reached per project through ProjectDb and the
 * ProjTable helpers. The folder list can leave out a chosen folder and everything below it, which
 * ProjTable.Subtree works out from the flat list of all folders. Deleting a folder uses the same
 * subtree to remove the files in it and below it before removing the folders themselves. Saves go
 * through ProjTable.Save, with the entity's Create and Modify passed in as callbacks.
 */
using Obmevex.Util;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>报表目录</summary>
    [SugarTable("ec_report_catalogue")]
    public class ec_report_catalogueEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string ReportCatalogueID { get; set; }
        public string UpReportCatalogueID { get; set; }
        public string ReportCatalogueName { get; set; }
        public int? OrderID { get; set; }
        public string Remark { get; set; }
        public string CreateUserID { get; set; }
        public DateTime? CreateTime { get; set; }
        public string UpdateUserID { get; set; }
        public DateTime? UpdateTime { get; set; }

        public void Create()
        {
            ReportCatalogueID = Guid.NewGuid().ToString();
            // A null parent becomes an empty string, which is the root value GetTreeData builds
            // its tree from.
            UpReportCatalogueID = UpReportCatalogueID ?? "";
            CreateUserID = ProjTable.UserId;
            CreateTime = Time.MySqlTime;
        }
        public void Modify(string keyValue)
        {
            // Sets the key and the update stamps only, leaving the creation fields as the entity
            // carries them.
            ReportCatalogueID = keyValue;
            UpdateUserID = ProjTable.UserId;
            UpdateTime = Time.MySqlTime;
        }
    }

    /// <summary>报表文件: an Excel report template kept as an annex in folder FolderId.</summary>
    [SugarTable("ec_report_file")]
    public class ec_report_fileEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string ReportFileID { get; set; }
        public string ReportCatalogueID { get; set; }
        public string ReportFileName { get; set; }
        public string FolderId { get; set; }
        public int? OrderID { get; set; }
        public string Remark { get; set; }
        public string CreateUserID { get; set; }
        public DateTime? CreateTime { get; set; }
        public string UpdateUserID { get; set; }
        public DateTime? UpdateTime { get; set; }

        public void Create()
        {
            ReportFileID = Guid.NewGuid().ToString();
            CreateUserID = ProjTable.UserId;
            CreateTime = Time.MySqlTime;
        }
        public void Modify(string keyValue)
        {
            ReportFileID = keyValue;
            UpdateUserID = ProjTable.UserId;
            UpdateTime = Time.MySqlTime;
        }
    }

    public interface ec_report_catalogueIBLL
    {
        IEnumerable<ec_report_catalogueEntity> GetList(string queryJson, Pagination pagination);
        List<TreeModel> GetTreeData(string queryJson);
        ec_report_catalogueEntity GetEntity(string ProjectId, string keyValue);
        void DeleteEntity(string ProjectId, string keyValue);
        void SaveEntity(string ProjectId, string keyValue, ec_report_catalogueEntity entity);
    }

    public class ec_report_catalogueBLL : ec_report_catalogueIBLL
    {
        /// <summary>Query keys: ProjectId; CurReportCatalogueID leaves out that folder and all under it.</summary>
        public IEnumerable<ec_report_catalogueEntity> GetList(string queryJson, Pagination pagination)
        {
            var args = ProjTable.Args(queryJson);
            string cur = args.Str("CurReportCatalogueID");
            var query = ProjectDb.Query<ec_report_catalogueEntity>(args.Str("ProjectId"));
            // With no folder to exclude, the list is paged in the database; otherwise pagination
            // is not used and all remaining folders come back, sorted by OrderID.
            if (string.IsNullOrEmpty(cur)) return ProjectSugarPage.Page(query, pagination, "OrderID ASC");
            var all = query.OrderBy(x => x.OrderID).ToList();
            // Subtree yields cur and every folder below it; for example, with A > B > C and a
            // separate D, cur = B leaves A and D.
            var skip = ProjTable.Subtree(all, cur, x => x.ReportCatalogueID, x => x.UpReportCatalogueID);
            return all.Where(x => !skip.Contains(x.ReportCatalogueID)).ToList();
        }

        public List<TreeModel> GetTreeData(string queryJson)
            => GetList(queryJson, null).Select(x => ec_drawing_catalogueBLL.Node(x.ReportCatalogueID, x.ReportCatalogueName, x.UpReportCatalogueID, "0", x)).ToList().ToTree("");

        public ec_report_catalogueEntity GetEntity(string ProjectId, string keyValue)
            => ProjTable.Get<ec_report_catalogueEntity>(ProjectId, x => x.ReportCatalogueID == keyValue);

        /// <summary>Deletes the folder, the folders under it and the report files in them.</summary>
        public void DeleteEntity(string ProjectId, string keyValue)
        {
            // ids holds keyValue and every folder below it; files go first, so no file row is left
            // with a removed ReportCatalogueID.
            var ids = ProjTable.Subtree(ProjectDb.Query<ec_report_catalogueEntity>(ProjectId).ToList(), keyValue, x => x.ReportCatalogueID, x => x.UpReportCatalogueID);
            ProjectDb.Delete<ec_report_fileEntity>(ProjectId, x => ids.Contains(x.ReportCatalogueID));
            ProjectDb.Delete<ec_report_catalogueEntity>(ProjectId, x => ids.Contains(x.ReportCatalogueID));
        }

        public void SaveEntity(string ProjectId, string keyValue, ec_report_catalogueEntity entity)
            => ProjTable.Save(ProjectId, keyValue, entity, entity.Create, entity.Modify, x => x.ReportCatalogueID == keyValue);
    }

    public interface ec_report_fileIBLL
    {
        IEnumerable<ec_report_fileEntity> GetList(string queryJson, Pagination pagination);
        ec_report_fileEntity GetEntity(string ProjectId, string keyValue);
        void DeleteEntity(string ProjectId, string keyValue);
        void SaveEntity(string ProjectId, string keyValue, ec_report_fileEntity entity);
    }

    public class ec_report_fileBLL : ec_report_fileIBLL
    {
        /// <summary>Query keys: ProjectId, ReportCatalogueID, ReportFileNameFull (exact name), ReportFileName (part of it).</summary>
        public IEnumerable<ec_report_fileEntity> GetList(string queryJson, Pagination pagination)
        {
            var args = ProjTable.Args(queryJson);
            string folder = args.Str("ReportCatalogueID"), fullName = args.Str("ReportFileNameFull"), name = args.Str("ReportFileName");
            // Files sort by OrderID, then by name within equal OrderID. ReportFileNameFull needs
            // an exact match while ReportFileName matches any part, and both can narrow the list
            // together.
            return ProjectSugarPage.Page(ProjectDb.Query<ec_report_fileEntity>(args.Str("ProjectId"))
                .WhereIF(!string.IsNullOrEmpty(folder), x => x.ReportCatalogueID == folder)
                .WhereIF(!string.IsNullOrEmpty(fullName), x => x.ReportFileName == fullName)
                .WhereIF(!string.IsNullOrEmpty(name), x => x.ReportFileName.Contains(name)), pagination, "OrderID ASC,ReportFileName ASC");
        }

        public ec_report_fileEntity GetEntity(string ProjectId, string keyValue)
            => ProjTable.Get<ec_report_fileEntity>(ProjectId, x => x.ReportFileID == keyValue);

        public void DeleteEntity(string ProjectId, string keyValue)
            => ProjectDb.Delete<ec_report_fileEntity>(ProjectId, x => x.ReportFileID == keyValue);

        public void SaveEntity(string ProjectId, string keyValue, ec_report_fileEntity entity)
            => ProjTable.Save(ProjectId, keyValue, entity, entity.Create, entity.Modify, x => x.ReportFileID == keyValue);
    }
}
