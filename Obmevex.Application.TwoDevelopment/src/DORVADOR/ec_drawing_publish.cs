/*
 * Stores drawing publish records and serves them through ec_drawing_publishIBLL. Records are
 * listed per drawing with the newest first and are loaded by key. They are saved through
 * ProjTable.Save, with the entity's Create and Modify as the stamping callbacks. A record is
 * deleted together with the archive that ec_Archive keeps under its id, which
 * ec_drawing_fileBLL.PublishDrawingFile wrote when it created the record.
 */
using Obmevex.Util;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>图纸发布记录: a drawing published at a revision (FileRevision) and version, with its file folder.</summary>
    [SugarTable("ec_drawing_publish")]
    public class ec_drawing_publishEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string DrawingPublishID { get; set; }
        public string DrawingFileID { get; set; }
        public string FileRevision { get; set; }
        public string FileVersion { get; set; }
        public string FolderId { get; set; }
        public string Remark { get; set; }
        public string CreateUserID { get; set; }
        public DateTime? CreateTime { get; set; }
        public string UpdateUserID { get; set; }
        public DateTime? UpdateTime { get; set; }
        /// <summary>
        /// Marked IsIgnore, so it is never stored; nothing in this file fills it.
        /// </summary>
        [SugarColumn(IsIgnore = true)]
        public string PubDrawingName { get; set; }
        /// <summary>
        /// Also not stored, and left for callers to fill.
        /// </summary>
        [SugarColumn(IsIgnore = true)]
        public string FullPath { get; set; }

        /// <summary>
        /// Sets only the new key and the creator stamps. The revision, version and folder come from
        /// the caller, as in PublishDrawingFile.
        /// </summary>
        public void Create()
        {
            DrawingPublishID = Guid.NewGuid().ToString();
            CreateUserID = ProjTable.UserId;
            CreateTime = Time.MySqlTime;
        }
        /// <summary>
        /// Forces the key to keyValue and stamps the updating user and time, leaving the create
        /// stamps as they were.
        /// </summary>
        public void Modify(string keyValue)
        {
            DrawingPublishID = keyValue;
            UpdateUserID = ProjTable.UserId;
            UpdateTime = Time.MySqlTime;
        }
    }

    public interface ec_drawing_publishIBLL
    {
        IEnumerable<ec_drawing_publishEntity> GetList(string queryJson, Pagination pagination = null);
        ec_drawing_publishEntity GetEntity(string keyValue, string ProjectId);
        void DeleteEntity(string keyValue, string ProjectId);
        void SaveEntity(string keyValue, ec_drawing_publishEntity entity, string ProjectId);
    }

    public class ec_drawing_publishBLL : ec_drawing_publishIBLL
    {
        /// <summary>Query keys: ProjectId, DrawingFileID. Newest first.</summary>
        public IEnumerable<ec_drawing_publishEntity> GetList(string queryJson, Pagination pagination = null)
        {
            var args = ProjTable.Args(queryJson);
            string dwg = args.Str("DrawingFileID");
            // With no DrawingFileID, every publish record of the project is returned, sorted by
            // CreateTime with the newest first.
            return ProjectSugarPage.Page(ProjectDb.Query<ec_drawing_publishEntity>(args.Str("ProjectId"))
                .WhereIF(!string.IsNullOrEmpty(dwg), x => x.DrawingFileID == dwg), pagination, "CreateTime DESC");
        }

        public ec_drawing_publishEntity GetEntity(string keyValue, string ProjectId)
            => ProjTable.Get<ec_drawing_publishEntity>(ProjectId, x => x.DrawingPublishID == keyValue);

        /// <summary>Deletes the publish record with the copy archived for it.</summary>
        public void DeleteEntity(string keyValue, string ProjectId)
        {
            // The archive keyed by this publish id is removed first, and the record row after it.
            ec_Archive.Delete(ProjectId, keyValue);
            ProjectDb.Delete<ec_drawing_publishEntity>(ProjectId, x => x.DrawingPublishID == keyValue);
        }

        public void SaveEntity(string keyValue, ec_drawing_publishEntity entity, string ProjectId)
            => ProjTable.Save(ProjectId, keyValue, entity, entity.Create, entity.Modify, x => x.DrawingPublishID == keyValue);
    }
}
