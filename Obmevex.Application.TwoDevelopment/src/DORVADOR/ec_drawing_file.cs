/*
 * Keeps a project's drawing-file records. The entity stamps keys, users and times on create and
 * modify, and the BLL lists, saves and deletes drawings and moves them through check-out,
 * check-in, publish and revision. Every call works on the per-project store through ProjectDb and
 * ProjTable, using the project id passed in. Each state change loads the drawing through Must,
 * changes its check-out or version fields, writes it back and then logs the operation through
 * OperateLog. Check-in also writes a check-in record and per-user notifications. Publish writes a
 * publish record and hands the copy of the drawing's contents to ec_Archive.
 */
using Obmevex.Util;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>
    /// 图纸文件. The file itself is an annex in folder FolderId; a drawing is checked out by one user at a time.
    /// </summary>
    [SugarTable("ec_drawing_file")]
    public class ec_drawing_fileEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string DrawingFileID { get; set; }
        public string DrawingCatalogueID { get; set; }
        public string DrawingFileName { get; set; }
        public string DrawingType { get; set; }
        public string DrawingSystem { get; set; }
        public string DrawingStage { get; set; }
        public int? MaterialCensus { get; set; }
        public string MaterialRange { get; set; }
        public string FileVersion { get; set; }
        public int? OrderID { get; set; }
        public int? IsEngineDWG { get; set; }
        public string Describe1 { get; set; }
        public string Describe2 { get; set; }
        public string Describe3 { get; set; }
        public string FolderId { get; set; }
        public string FileMD5 { get; set; }
        public int? IsCheckOut { get; set; }
        public string CheckOutUserID { get; set; }
        public DateTime? CheckOutTime { get; set; }
        public string PCInfo { get; set; }
        public int? IsDelete { get; set; }
        public string CreateUserID { get; set; }
        public DateTime? CreateTime { get; set; }
        public string UpdateUserID { get; set; }
        public DateTime? UpdateTime { get; set; }
        /// <summary>Id of the annex that holds the file (filled for the drawing client).</summary>
        [SugarColumn(IsIgnore = true)]
        public string FileId { get; set; }

        /// <summary>
        /// Fills a new row with a fresh GUID key and the current user and time. IsCheckOut keeps
        /// any value the caller set and becomes 0 only when it is null. IsDelete is always reset to
        /// 0, so a new drawing never starts in the recycle bin.
        /// </summary>
        public void Create()
        {
            DrawingFileID = Guid.NewGuid().ToString();
            CreateUserID = ProjTable.UserId;
            CreateTime = Time.MySqlTime;
            IsCheckOut = IsCheckOut ?? 0;
            IsDelete = 0;
        }
        /// <summary>
        /// Forces the key to keyValue and stamps the updating user and time. The create stamps are
        /// left as they are.
        /// </summary>
        public void Modify(string keyValue)
        {
            DrawingFileID = keyValue;
            UpdateUserID = ProjTable.UserId;
            UpdateTime = Time.MySqlTime;
        }
    }

    public class ec_drawing_fileBLL
    {
        /// <summary>
        /// Query keys: ProjectId, DrawingCatalogueID, DrawingFileNameFull (exact name), DrawingFileIDUnequal,
        /// DrawingFileName (part of the name), DrawingType, IsDelete ("1" lists the recycle bin, otherwise
        /// deleted drawings are left out).
        /// </summary>
        public IEnumerable<ec_drawing_fileEntity> GetList(string queryJson, string engineDataID = "", Pagination pagination = null)
        {
            // Every filter below is applied only when its value is non-empty, so an empty
            // queryJson lists all live drawings of the project.
            var args = ProjTable.Args(queryJson);
            string projectId = args.Str("ProjectId"), catalogue = args.Str("DrawingCatalogueID"), fullName = args.Str("DrawingFileNameFull"),
                notId = args.Str("DrawingFileIDUnequal"), name = args.Str("DrawingFileName"), type = args.Str("DrawingType");
            // Any IsDelete value other than "1", including a missing key, selects the live list,
            // so exactly one of the two IsDelete filters applies.
            int deleted = args.Str("IsDelete") == "1" ? 1 : 0;
            List<string> dwgIds = null;
            // When an engineering-data id is given, drawings are narrowed to those holding a pixel
            // of it. DeleteFlg is tested in memory after ToList. If no pixel matches, the id list
            // is empty but not null, so every drawing is filtered out rather than none.
            if (!string.IsNullOrEmpty(engineDataID))
                dwgIds = ProjectDb.Query<ec_enginedata_pixelEntity>(projectId).Where(x => x.EngineDataID == engineDataID).ToList()
                    .Where(x => x.DeleteFlg != 1).Select(x => x.DrawingFileID).Distinct().ToList();
            // A null IsDelete counts as live. Example: stored rows with IsDelete null, 0 and 1
            // give two rows when deleted is 0, and one row when deleted is 1.
            var query = ProjectDb.Query<ec_drawing_fileEntity>(projectId)
                .WhereIF(!string.IsNullOrEmpty(catalogue), x => x.DrawingCatalogueID == catalogue)
                .WhereIF(!string.IsNullOrEmpty(fullName), x => x.DrawingFileName == fullName)
                .WhereIF(!string.IsNullOrEmpty(notId), x => x.DrawingFileID != notId)
                .WhereIF(!string.IsNullOrEmpty(name), x => x.DrawingFileName.Contains(name))
                .WhereIF(!string.IsNullOrEmpty(type), x => x.DrawingType == type)
                .WhereIF(dwgIds != null, x => dwgIds.Contains(x.DrawingFileID))
                .WhereIF(deleted == 1, x => x.IsDelete == 1)
                .WhereIF(deleted == 0, x => x.IsDelete == null || x.IsDelete != 1);
            return ProjectSugarPage.Page(query, pagination, "OrderID ASC,DrawingFileName ASC");
        }

        public ec_drawing_fileEntity GetEntity(string keyValue, string ProjectId)
            => ProjTable.Get<ec_drawing_fileEntity>(ProjectId, x => x.DrawingFileID == keyValue);

        /// <summary>Removes the drawing with its pixels, check-in and publish records.</summary>
        public void DeleteEntity(string keyValue, string ProjectId)
        {
            // Dependent rows go first (pixels, then check-in records, then publish records), and
            // the drawing row is removed last.
            ProjectDb.Delete<ec_enginedata_pixelEntity>(ProjectId, x => x.DrawingFileID == keyValue);
            ProjectDb.Delete<ec_drawing_synEntity>(ProjectId, x => x.DrawingFileID == keyValue);
            ProjectDb.Delete<ec_drawing_publishEntity>(ProjectId, x => x.DrawingFileID == keyValue);
            ProjectDb.Delete<ec_drawing_fileEntity>(ProjectId, x => x.DrawingFileID == keyValue);
        }

        /// <summary>Moves the drawing into the recycle bin.</summary>
        public void LogicDelete(string keyValue, string ProjectId) => SetDeleted(keyValue, ProjectId, 1);

        /// <summary>Brings the drawing back from the recycle bin.</summary>
        public void RepeatLogicDelete(string keyValue, string ProjectId) => SetDeleted(keyValue, ProjectId, 0);

        /// <summary>
        /// Shared by LogicDelete and RepeatLogicDelete. Must throws on an unknown id before
        /// anything is written, and Modify stamps the update before the whole entity is stored.
        /// </summary>
        private void SetDeleted(string keyValue, string projectId, int flag)
        {
            var entity = Must(keyValue, projectId);
            entity.IsDelete = flag;
            entity.Modify(keyValue);
            ProjectDb.Update(projectId, entity);
        }

        /// <summary>
        /// ProjTable.Save receives the entity's own Create and Modify as stamping callbacks and a
        /// predicate on the given key.
        /// </summary>
        public void SaveEntity(string keyValue, ec_drawing_fileEntity entity, string ProjectId)
            => ProjTable.Save(ProjectId, keyValue, entity, entity.Create, entity.Modify, x => x.DrawingFileID == keyValue);

        /// <summary>
        /// Inserts the entity exactly as given and does not call Create, so the caller must set the
        /// key and stamps, as ImportDrawing does.
        /// </summary>
        public void InertEntity(ec_drawing_fileEntity file, string projectId) => ProjectDb.Insert(projectId, file);

        public void EditEntity(ec_drawing_fileEntity file, string projectId)
        {
            // The id is read before any callback runs. A lambda on file.DrawingFileID itself would
            // see the new GUID if Create ran first.
            string id = file.DrawingFileID;
            ProjTable.Save(projectId, id, file, file.Create, file.Modify, x => x.DrawingFileID == id);
        }

        /// <summary>Checks the drawing out to the current user; refused while another user holds it.</summary>
        public void CheckOutDrawingFile(string drawingFileID, string projectId, string PCInfo)
        {
            var file = Must(drawingFileID, projectId);
            string userId = ProjTable.UserId;
            // Refused only when three things all hold: the drawing is checked out, a holder is
            // recorded, and that holder is another user. Example: IsCheckOut 1 with an empty
            // CheckOutUserID passes, and a repeat check-out by the holder just refreshes the time
            // and PCInfo.
            if (file.IsCheckOut == 1 && !string.IsNullOrEmpty(file.CheckOutUserID) && file.CheckOutUserID != userId)
                throw new Exception("图纸已被其他用户检出，不能检出！");
            file.IsCheckOut = 1;
            file.CheckOutUserID = userId;
            file.CheckOutTime = Time.MySqlTime;
            file.PCInfo = PCInfo;
            // Written without Modify, so UpdateUserID and UpdateTime keep their earlier values.
            ProjectDb.Update(projectId, file);
            OperateLog(projectId, file, "检出");
        }

        /// <summary>Releases a check-out without a check-in.</summary>
        public void FreeDrawingFile(string drawingFileID, string projectId)
        {
            // Clears the check-out whichever user holds it. It is also written without Modify, so
            // the update stamps stay unchanged.
            var file = Must(drawingFileID, projectId);
            file.IsCheckOut = 0;
            file.CheckOutUserID = "";
            file.CheckOutTime = null;
            ProjectDb.Update(projectId, file);
            OperateLog(projectId, file, "释放");
        }

        public void CheckInDrawingFile(string drawingFileID, string remark, string folderId, string fileMD5, string projectId, string UsersNotified)
        {
            // Builds a check-in record from plain arguments and runs CheckInDrawingFileNew. cloud
            // and ExtractDate stay unset.
            var syn = new ec_drawing_synEntity { DrawingFileID = drawingFileID, FolderId = folderId, Remark = remark };
            CheckInDrawingFileNew(syn, fileMD5, projectId, UsersNotified);
        }

        /// <summary>
        /// Check-in: the new file (folder syn.FolderId) replaces the drawing's, the check-out ends, a check-in
        /// record is written and each user in UsersNotified (comma separated) is notified of it.
        /// </summary>
        public void CheckInDrawingFileNew(ec_drawing_synEntity syn, string fileMD5, string projectId, string UsersNotified)
        {
            var file = Must(syn.DrawingFileID, projectId);
            string userId = ProjTable.UserId;
            // Uses the same holder rule as check-out: a drawing that is free, or held by the
            // current user, can be checked in.
            if (file.IsCheckOut == 1 && !string.IsNullOrEmpty(file.CheckOutUserID) && file.CheckOutUserID != userId)
                throw new Exception("图纸已被其他用户检出，不能检入！");
            // An empty syn.FolderId keeps the drawing's current folder. The record later copies
            // file.FolderId, so it always names the folder the drawing uses after check-in.
            if (!string.IsNullOrEmpty(syn.FolderId)) file.FolderId = syn.FolderId;
            // The MD5 is overwritten even when the new value is null or empty.
            file.FileMD5 = fileMD5;
            file.IsCheckOut = 0;
            file.CheckOutUserID = "";
            file.CheckOutTime = null;
            file.Modify(file.DrawingFileID);
            ProjectDb.Update(projectId, file);
            // Create must run before the notifications, because they carry the DrawingSynID it
            // generates. It also defaults ApproveByAdmin to 0, so the check-in shows as pending.
            syn.Create();
            syn.FolderId = file.FolderId;
            ProjectDb.Insert(projectId, syn);
            OperateLog(projectId, file, "检入");
            // Notifying is optional; the drawing update, the check-in record and the log are
            // already stored at this point.
            if (string.IsNullOrEmpty(UsersNotified)) return;
            // Accepts '|', the ASCII comma and the full-width comma as separators and drops empty
            // pieces. Example: "u1|u2，,u3" gives u1, u2 and u3. Repeated ids are not merged, so a
            // repeated user gets one notification per occurrence.
            foreach (var user in UsersNotified.Replace("|", ",").Replace("，", ",").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // SenderUserID holds the login user's realName, and it is null when
                // LoginUserInfo.Get returns null.
                var notification = new ec_notificationEntity { SenderUserID = LoginUserInfo.Get()?.realName, RetrieveUserID = user, DrawingSynID = syn.DrawingSynID, CheckFLG = 0 };
                new ec_notificationBLL().SaveEntity("", notification, projectId);
            }
        }

        /// <summary>
        /// Publishes the drawing at revision/version: a publish record pointing at the current file, and a
        /// copy of what is drawn on it (pixels, their engineering data, properties and relations).
        /// </summary>
        public void PublishDrawingFile(string drawingFileID, string revision, string version, string remark, string projectId)
        {
            // The publish record is inserted first so that its DrawingPublishID exists when
            // ec_Archive.Save copies the drawing's contents under it.
            var file = Must(drawingFileID, projectId);
            var publish = new ec_drawing_publishEntity { DrawingFileID = drawingFileID, FileRevision = revision, FileVersion = version, Remark = remark, FolderId = file.FolderId };
            publish.Create();
            ProjectDb.Insert(projectId, publish);
            ec_Archive.Save(projectId, publish.DrawingPublishID, drawingFileID);
            // Only the version is copied onto the drawing; the revision is stored on the publish
            // record alone.
            file.FileVersion = version;
            file.Modify(drawingFileID);
            ProjectDb.Update(projectId, file);
            OperateLog(projectId, file, "发布");
        }

        /// <summary>Starts a revision of the drawing: it takes the new version.</summary>
        public void ModifyDrawingFile(string drawingFileID, string fileVersion, string projectId)
        {
            // Sets the new version without a holder check and without writing a publish record.
            // Only the operation log marks the revision.
            var file = Must(drawingFileID, projectId);
            file.FileVersion = fileVersion;
            file.Modify(drawingFileID);
            ProjectDb.Update(projectId, file);
            OperateLog(projectId, file, "修订");
        }

        /// <summary>Adds the drawings (JSON list, each with its name and file folder) to a folder; returns what was refused.</summary>
        public string ImportDrawing(string drawingCatalogueID, string ProjectId, string strEntity)
        {
            // Each refused name adds one line to the returned text, so an empty string means every
            // item was inserted.
            string error = "";
            // A null parse result imports nothing.
            foreach (var file in strEntity.ToList<ec_drawing_fileEntity>() ?? new List<ec_drawing_fileEntity>())
            {
                var name = file.DrawingFileName;
                // Names must match exactly. Drawings in the recycle bin also block a name, because
                // there is no IsDelete filter here. Each item is inserted before the next is
                // checked, so a duplicate within the same import is also refused.
                if (ProjectDb.Query<ec_drawing_fileEntity>(ProjectId).Where(x => x.DrawingCatalogueID == drawingCatalogueID && x.DrawingFileName == name).Count() > 0)
                {
                    error += "同一目录下不允许有名称相同的图纸文件：" + name + "\n";
                    continue;
                }
                // Create gives each item a new GUID in place of any id in the JSON, and sets
                // IsDelete to 0. The target folder is then set over whatever the item carried.
                file.Create();
                file.DrawingCatalogueID = drawingCatalogueID;
                InertEntity(file, ProjectId);
            }
            return error;
        }

        /// <summary>
        /// Loads the drawing or throws, so every state change stops before writing anything when
        /// the id is unknown.
        /// </summary>
        private ec_drawing_fileEntity Must(string drawingFileID, string projectId)
            => GetEntity(drawingFileID, projectId) ?? throw new Exception("图纸不存在！");

        /// <summary>
        /// OwnerID is the drawing id, and the operation word also starts the content. Example: "检入"
        /// gives "检入图纸：" followed by the drawing name.
        /// </summary>
        private static void OperateLog(string projectId, ec_drawing_fileEntity file, string operate)
            => new ec_operate_logBLL().SaveEntity("", new ec_operate_logEntity { OwnerID = file.DrawingFileID, OperateType = operate, OperateContent = operate + "图纸：" + file.DrawingFileName }, projectId);
    }
}
