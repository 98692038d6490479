/*
 * Holds drawing check-in records. Each row points at one check-in of a drawing and names the file
 * folder checked in, with its approval state and revision clouds.
 * ec_drawing_fileBLL.CheckInDrawingFileNew creates these rows. This BLL lists them per drawing
 * with the newest first, can limit the list to records still waiting for approval, and loads,
 * saves and deletes single records by key through ProjTable and ProjectDb.
 */
using Obmevex.Util;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>
    /// 图纸入库(检入)记录. cloud holds the revision clouds marked at check-in; ApproveByAdmin is 1 once approved.
    /// </summary>
    [SugarTable("ec_drawing_syn")]
    public class ec_drawing_synEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string DrawingSynID { get; set; }
        public string DrawingFileID { get; set; }
        public string FolderId { get; set; }
        public string Remark { get; set; }
        public string cloud { get; set; }
        public int? ApproveByAdmin { get; set; }
        public DateTime? ExtractDate { get; set; }
        public string CreateUserID { get; set; }
        public DateTime? CreateTime { get; set; }
        public string UpdateUserID { get; set; }
        public DateTime? UpdateTime { get; set; }

        /// <summary>
        /// ApproveByAdmin keeps any value the caller set and becomes 0 when it is null, so a new
        /// record counts as pending in GetList.
        /// </summary>
        public void Create()
        {
            DrawingSynID = Guid.NewGuid().ToString();
            CreateUserID = ProjTable.UserId;
            CreateTime = Time.MySqlTime;
            ApproveByAdmin = ApproveByAdmin ?? 0;
        }
        /// <summary>
        /// Forces the key to keyValue and stamps the updating user and time; the create stamps are
        /// not touched.
        /// </summary>
        public void Modify(string keyValue)
        {
            DrawingSynID = keyValue;
            UpdateUserID = ProjTable.UserId;
            UpdateTime = Time.MySqlTime;
        }
    }

    public interface ec_drawing_synIBLL
    {
        IEnumerable<ec_drawing_synEntity> GetList(string queryJson, Pagination pagination = null);
        ec_drawing_synEntity GetEntity(string keyValue, string ProjectId);
        void DeleteEntity(string keyValue, string ProjectId);
        void SaveEntity(string keyValue, ec_drawing_synEntity entity, string ProjectId);
    }

    public class ec_drawing_synBLL : ec_drawing_synIBLL
    {
        /// <summary>Query keys: ProjectId, DrawingFileID, IsProcess ("1": only check-ins not yet approved). Newest first.</summary>
        public IEnumerable<ec_drawing_synEntity> GetList(string queryJson, Pagination pagination = null)
        {
            var args = ProjTable.Args(queryJson);
            string dwg = args.Str("DrawingFileID");
            // A record is pending when ApproveByAdmin is anything but 1, including null. Example:
            // rows holding null, 0, 1 and 2 give three pending rows. Any IsProcess value other
            // than "1" lists every record.
            bool pending = args.Str("IsProcess") == "1";
            return ProjectSugarPage.Page(ProjectDb.Query<ec_drawing_synEntity>(args.Str("ProjectId"))
                .WhereIF(!string.IsNullOrEmpty(dwg), x => x.DrawingFileID == dwg)
                .WhereIF(pending, x => x.ApproveByAdmin == null || x.ApproveByAdmin != 1), pagination, "CreateTime DESC");
        }

        public ec_drawing_synEntity GetEntity(string keyValue, string ProjectId)
            => ProjTable.Get<ec_drawing_synEntity>(ProjectId, x => x.DrawingSynID == keyValue);

        /// <summary>
        /// Removes only this record; notifications that refer to its id are not touched here.
        /// </summary>
        public void DeleteEntity(string keyValue, string ProjectId)
            => ProjectDb.Delete<ec_drawing_synEntity>(ProjectId, x => x.DrawingSynID == keyValue);

        /// <summary>
        /// ProjTable.Save receives the record's Create and Modify as stamping callbacks and a
        /// predicate on the given key.
        /// </summary>
        public void SaveEntity(string keyValue, ec_drawing_synEntity entity, string ProjectId)
            => ProjTable.Save(ProjectId, keyValue, entity, entity.Create, entity.Modify, x => x.DrawingSynID == keyValue);
    }
}
