/*
 * Stores cabinets (panels) per project and assembles a panel with its strips, channels and
 * terminals. GetList pages panels in OrderID order, optionally for one location, and attaches each
 * panel's tag number from the engineering data with one extra query per page. GetEntity loads a
 * single panel and pulls its strips through ec_PanelStripBLL with channels included. DeleteEntity
 * uses the same class to remove every strip before the panel row. Saving goes through
 * ProjTable.Save with the entity's Create and Modify stamps.
 */
using Obmevex.Util;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>Object types with a role of their own; a panel's systempanel holds the name.</summary>
    public enum specialType { None, Panel }

    /// <summary>箱柜: the engineering data (EngineerDataID) of a cabinet, at a location (Panel_Loc_ID, a data item detail).</summary>
    [SugarTable("ec_Panel")]
    public class ec_PanelEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string PanelID { get; set; }
        public string EngineerDataID { get; set; }
        public string Panel_Loc_ID { get; set; }
        /// <summary>The cabinet kind: the specialType name, "Panel" for IO cabinets.</summary>
        public string systempanel { get; set; }
        public int? OrderID { get; set; }
        public string Remarks { get; set; }
        public string CreateUserID { get; set; }
        public DateTime? CreateTime { get; set; }
        public string UpdateUserID { get; set; }
        public DateTime? UpdateTime { get; set; }
        [SugarColumn(IsIgnore = true)] public string TagNumber { get; set; }
        [SugarColumn(IsIgnore = true)] public List<ec_CircuitBreakerEntity> Breakers { get; set; }
        [SugarColumn(IsIgnore = true)] public List<ec_PanelStripEntity> Strips { get; set; }

        /// <summary>
        /// Gives a panel a fresh GUID key and stamps the creator and creation time. Modify instead
        /// keeps the given key and stamps the updater and update time.
        /// </summary>
        public void Create()
        {
            PanelID = Guid.NewGuid().ToString();
            CreateUserID = ProjTable.UserId;
            CreateTime = Time.MySqlTime;
        }
        public void Modify(string keyValue)
        {
            PanelID = keyValue;
            UpdateUserID = ProjTable.UserId;
            UpdateTime = Time.MySqlTime;
        }
    }

    public interface ec_PanelIBLL
    {
        IEnumerable<ec_PanelEntity> GetList(string queryJson, Pagination pagination = null);
        ec_PanelEntity GetEntity(string keyValue, string ProjectId);
        void DeleteEntity(string ProjectId, string keyValue);
        void SaveEntity(string ProjectId, string keyValue, ec_PanelEntity entity);
    }

    public class ec_PanelBLL : ec_PanelIBLL
    {
        /// <summary>Query keys: ProjectId, Panel_Loc_ID. Each panel carries the tag number of its engineering data.</summary>
        public IEnumerable<ec_PanelEntity> GetList(string queryJson, Pagination pagination = null)
        {
            var args = ProjTable.Args(queryJson);
            string projectId = args.Str("ProjectId"), loc = args.Str("Panel_Loc_ID");
            // An empty or absent Panel_Loc_ID skips the filter and pages over all of the project's
            // panels.
            var list = ProjectSugarPage.Page(ProjectDb.Query<ec_PanelEntity>(projectId).WhereIF(!string.IsNullOrEmpty(loc), x => x.Panel_Loc_ID == loc), pagination, "OrderID ASC");
            var ids = list.Select(x => x.EngineerDataID).ToList();
            var tags = ProjectDb.Query<ec_enginedataEntity>(projectId).Where(x => ids.Contains(x.EngineDataID)).ToList();
            // A panel whose engineering data is not found keeps a null TagNumber.
            list.ForEach(x => x.TagNumber = tags.FirstOrDefault(t => t.EngineDataID == x.EngineerDataID)?.TagNumber);
            return list;
        }

        /// <summary>
        /// The interface takes (keyValue, ProjectId) while the public method takes (ProjectId,
        /// keyValue). This forwarder swaps them, so callers through the interface and callers of
        /// the class use opposite argument orders.
        /// </summary>
        ec_PanelEntity ec_PanelIBLL.GetEntity(string keyValue, string ProjectId) => GetEntity(ProjectId, keyValue);

        /// <summary>The panel with its tag number and its strips, each with its channels and terminals.</summary>
        public ec_PanelEntity GetEntity(string ProjectId, string keyValue)
        {
            var panel = ProjTable.Get<ec_PanelEntity>(ProjectId, x => x.PanelID == keyValue);
            if (panel == null) return null;
            panel.TagNumber = ProjTable.Get<ec_enginedataEntity>(ProjectId, x => x.EngineDataID == panel.EngineerDataID)?.TagNumber;
            // The strip query is passed as a JSON string to ec_PanelStripBLL.GetList with
            // HaveChannel true, so each strip comes back with its channels and their terminals.
            panel.Strips = new ec_PanelStripBLL().GetList("{ProjectId:\"" + ProjectId + "\",PanelID:\"" + keyValue + "\"}", null, true).ToList();
            return panel;
        }

        /// <summary>Deletes the panel with its strips (and their channels and terminals).</summary>
        public void DeleteEntity(string ProjectId, string keyValue)
        {
            var stripBLL = new ec_PanelStripBLL();
            // Strips are deleted one by one through ec_PanelStripBLL so that each also loses its
            // terminals' wire connections, terminals and channels. The strip query is materialized
            // first, and the panel row is removed last.
            foreach (var strip in ProjectDb.Query<ec_PanelStripEntity>(ProjectId).Where(x => x.PanelID == keyValue).ToList())
                stripBLL.DeleteEntity(ProjectId, strip.StripID);
            ProjectDb.Delete<ec_PanelEntity>(ProjectId, x => x.PanelID == keyValue);
        }

        /// <summary>
        /// ProjTable.Save receives both stamping methods of the entity and the PanelID filter that
        /// identifies the row.
        /// </summary>
        public void SaveEntity(string ProjectId, string keyValue, ec_PanelEntity entity)
            => ProjTable.Save(ProjectId, keyValue, entity, entity.Create, entity.Modify, x => x.PanelID == keyValue);
    }
}
