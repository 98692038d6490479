/*
 * Reads, saves and deletes the terminals of terminal strips in a project, each terminal optionally
 * tied to a channel. GetList filters by strip, by channel, by both or by neither, and pages in
 * Term_Seq order. Deleting a terminal removes its wire connections before the terminal row. Saving
 * goes through ProjTable.Save with the entity's Create and Modify stamps.
 */
using Obmevex.Util;
using SqlSugar;
using System;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>端子 of a strip, in one of its channels.</summary>
    [SugarTable("ec_panel_strip_term")]
    public class ec_PanelStripTermEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string TermID { get; set; }
        public string StripID { get; set; }
        /// <summary>
        /// Empty when the terminal is in no channel; ec_PanelChannelBLL.DeleteEntity clears it this
        /// way.
        /// </summary>
        public string ChannelID { get; set; }
        public string Term_No { get; set; }
        public int? Term_Seq { get; set; }
        public int? OrderID { get; set; }
        public string Remarks { get; set; }
        public string CreateUserID { get; set; }
        public DateTime? CreateTime { get; set; }
        public string UpdateUserID { get; set; }
        public DateTime? UpdateTime { get; set; }

        /// <summary>
        /// Gives a terminal a fresh GUID key and stamps the creator and creation time. Modify keeps
        /// the given key and stamps the updater and update time.
        /// </summary>
        public void Create()
        {
            TermID = Guid.NewGuid().ToString();
            CreateUserID = ProjTable.UserId;
            CreateTime = Time.MySqlTime;
        }
        public void Modify(string keyValue)
        {
            TermID = keyValue;
            UpdateUserID = ProjTable.UserId;
            UpdateTime = Time.MySqlTime;
        }
    }

    public interface ec_PanelStripTermIBLL
    {
        IEnumerable<ec_PanelStripTermEntity> GetList(string queryJson, Pagination pagination = null);
        ec_PanelStripTermEntity GetEntity(string keyValue, string ProjectId);
        void DeleteEntity(string ProjectId, string keyValue);
        void SaveEntity(string ProjectId, string keyValue, ec_PanelStripTermEntity entity);
    }

    public class ec_PanelStripTermBLL : ec_PanelStripTermIBLL
    {
        /// <summary>Query keys: ProjectId, StripID, ChannelID.</summary>
        public IEnumerable<ec_PanelStripTermEntity> GetList(string queryJson, Pagination pagination = null)
        {
            var args = ProjTable.Args(queryJson);
            string strip = args.Str("StripID"), channel = args.Str("ChannelID");
            // The two optional filters combine with AND. For example, a StripID with an empty
            // ChannelID gives every terminal of that strip.
            return ProjectSugarPage.Page(ProjectDb.Query<ec_PanelStripTermEntity>(args.Str("ProjectId"))
                .WhereIF(!string.IsNullOrEmpty(strip), x => x.StripID == strip)
                .WhereIF(!string.IsNullOrEmpty(channel), x => x.ChannelID == channel), pagination, "Term_Seq ASC");
        }

        public ec_PanelStripTermEntity GetEntity(string keyValue, string ProjectId)
            => ProjTable.Get<ec_PanelStripTermEntity>(ProjectId, x => x.TermID == keyValue);

        /// <summary>Deletes the terminal with its wire connections.</summary>
        public void DeleteEntity(string ProjectId, string keyValue)
        {
            // Wire connections are removed first so that none is left referring to the deleted
            // TermID.
            ProjectDb.Delete<ec_WireTerminalEntity>(ProjectId, x => x.TermID == keyValue);
            ProjectDb.Delete<ec_PanelStripTermEntity>(ProjectId, x => x.TermID == keyValue);
        }

        public void SaveEntity(string ProjectId, string keyValue, ec_PanelStripTermEntity entity)
            => ProjTable.Save(ProjectId, keyValue, entity, entity.Create, entity.Modify, x => x.TermID == keyValue);
    }
}
