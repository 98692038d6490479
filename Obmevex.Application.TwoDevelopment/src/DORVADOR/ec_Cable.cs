/*
 * Stores a cable's profile with its sets and wires in per-project tables and reads them back as
 * one tree. Fill loads the tag numbers, sets and wires for a whole batch of cables in three
 * queries, then hangs sets on cables and wires on sets by id. SaveEntity writes the profile
 * through ProjTable.Save; when Sets is given, it then rebuilds the sets and wires wholesale,
 * keeping the wire connections of wires whose ids are still sent. DeleteEntity removes the tree
 * from the wire connections upward.
 */
using Obmevex.Util;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>电缆 profile of a cable's engineering data; PanelID is the panel it is pre-assigned to.</summary>
    [SugarTable("ec_Cable")]
    public class ec_CableEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string CableID { get; set; }
        public string EngineerDataID { get; set; }
        public string PanelID { get; set; }
        public string PreAssignIOType { get; set; }
        public string Remarks { get; set; }
        public string CreateUserID { get; set; }
        public DateTime? CreateTime { get; set; }
        public string UpdateUserID { get; set; }
        public DateTime? UpdateTime { get; set; }
        /// <summary>
        /// TagNumber, Sets and ToPanel are filled on read and are not columns.
        /// </summary>
        [SugarColumn(IsIgnore = true)] public string TagNumber { get; set; }
        [SugarColumn(IsIgnore = true)] public List<ec_CableSetEntity> Sets { get; set; }
        [SugarColumn(IsIgnore = true)] public ec_PanelEntity ToPanel { get; set; }

        /// <summary>
        /// ProjTable.Save calls Create only for rows that are being inserted.
        /// </summary>
        public void Create()
        {
            CableID = Guid.NewGuid().ToString();
            CreateUserID = ProjTable.UserId;
            CreateTime = Time.MySqlTime;
        }
        public void Modify(string keyValue)
        {
            CableID = keyValue;
            UpdateUserID = ProjTable.UserId;
            UpdateTime = Time.MySqlTime;
        }
    }

    /// <summary>A set (pair, triple…) of wires in a cable.</summary>
    [SugarTable("ec_cable_set")]
    public class ec_CableSetEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string CableSetID { get; set; }
        public string CableID { get; set; }
        public string CableSetName { get; set; }
        public int? CableSetSeq { get; set; }
        public string IO_Type { get; set; }
        [SugarColumn(IsIgnore = true)] public List<ec_CableSetWireEntity> Wires { get; set; }
    }

    /// <summary>A wire of a cable set.</summary>
    [SugarTable("ec_cable_set_wire")]
    public class ec_CableSetWireEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string WireID { get; set; }
        public string CableSetID { get; set; }
        public string CableID { get; set; }
        public string Wire_Tag { get; set; }
        public string Polarity { get; set; }
        public int? WireSeq { get; set; }
    }

    public class ec_CableSetService
    {
        /// <summary>
        /// Returns the sets of one cable in CableSetSeq order.
        /// </summary>
        public List<ec_CableSetEntity> GetList(string projId, string cableId)
            => ProjectDb.Query<ec_CableSetEntity>(projId).Where(x => x.CableID == cableId).OrderBy(x => x.CableSetSeq).ToList();
    }

    public class ec_CableSetWireService
    {
        public List<ec_CableSetWireEntity> GetList(string projId, string cableId)
            => ProjectDb.Query<ec_CableSetWireEntity>(projId).Where(x => x.CableID == cableId).OrderBy(x => x.WireSeq).ToList();
    }

    public class ec_CableBLL
    {
        /// <summary>The cable profile of the engineering data, with tag number, sets and wires (null when it has none).</summary>
        public ec_CableEntity GetCableByEngID(string projId, string EngineerDataID, bool OnlySelf = false)
        {
            // Only the first cable row with this EngineerDataID is read.
            var cable = ProjTable.Get<ec_CableEntity>(projId, x => x.EngineerDataID == EngineerDataID);
            return cable == null ? null : Fill(projId, new List<ec_CableEntity> { cable })[0];
        }

        /// <summary>As GetCableByEngID, with the panel the cable is pre-assigned to.</summary>
        public ec_CableEntity GetCablePreAssign(string projId, string EngineerDataID)
        {
            var cable = GetCableByEngID(projId, EngineerDataID);
            // The panel is looked up only when PanelID is set; otherwise ToPanel stays null.
            if (cable != null && !string.IsNullOrEmpty(cable.PanelID)) cable.ToPanel = new ec_PanelBLL().GetEntity(projId, cable.PanelID);
            return cable;
        }

        /// <summary>Cable profiles with tag numbers, sets and wires; homerun false: only those pre-assigned to a panel.</summary>
        public List<ec_CableEntity> GetCables(string projId, bool homerun)
        {
            // The homerun filter runs in memory after every cable row is loaded: true keeps all of
            // them, false keeps those with a PanelID.
            var cables = ProjectDb.Query<ec_CableEntity>(projId).ToList().Where(x => homerun || !string.IsNullOrEmpty(x.PanelID)).ToList();
            return Fill(projId, cables);
        }

        private static List<ec_CableEntity> Fill(string projId, List<ec_CableEntity> cables)
        {
            var ids = cables.Select(x => x.CableID).ToList();
            var engIds = cables.Select(x => x.EngineerDataID).ToList();
            // Three queries serve the whole batch rather than one per cable, and sets and wires
            // come back already ordered, so the in-memory grouping below keeps that order.
            var tags = ProjectDb.Query<ec_enginedataEntity>(projId).Where(x => engIds.Contains(x.EngineDataID)).ToList();
            var sets = ProjectDb.Query<ec_CableSetEntity>(projId).Where(x => ids.Contains(x.CableID)).OrderBy(x => x.CableSetSeq).ToList();
            var wires = ProjectDb.Query<ec_CableSetWireEntity>(projId).Where(x => ids.Contains(x.CableID)).OrderBy(x => x.WireSeq).ToList();
            // Wires are attached to sets before sets are attached to cables, so each cable
            // receives sets that already hold their wires.
            sets.ForEach(s => s.Wires = wires.Where(w => w.CableSetID == s.CableSetID).ToList());
            cables.ForEach(c =>
            {
                // A cable whose engineering data row is missing gets a null TagNumber.
                c.TagNumber = tags.FirstOrDefault(t => t.EngineDataID == c.EngineerDataID)?.TagNumber;
                c.Sets = sets.Where(s => s.CableID == c.CableID).ToList();
            });
            return cables;
        }

        /// <summary>Saves the cable; when it carries Sets they replace its stored sets and wires (ids and sequence numbers are kept or given in the order sent).</summary>
        public void SaveEntity(string projId, string CableID, ec_CableEntity entity)
        {
            // After Save, entity.CableID holds the key on every path, including a new key from
            // Create, which is why id below is read from entity and not from CableID.
            ProjTable.Save(projId, CableID, entity, entity.Create, entity.Modify, x => x.CableID == CableID);
            // A null Sets leaves the stored sets and wires as they are, while an empty list
            // removes them all.
            if (entity.Sets == null) return;
            string id = entity.CableID;
            var keepWires = entity.Sets.SelectMany(s => s.Wires ?? new List<ec_CableSetWireEntity>()).Select(w => w.WireID).Where(w => !string.IsNullOrEmpty(w)).ToList();
            // Wire connections are deleted only for wires missing from the sent tree, so the
            // connections of re-sent wires survive the delete and reinsert below. For example,
            // with stored wires A, B and C and sent wires A and C, only B's connections go.
            ProjectDb.Delete<ec_WireTerminalEntity>(projId, x => x.CableID == id && !keepWires.Contains(x.WireID));
            // Sets and wires are all deleted and inserted again rather than compared, and a wire
            // sent with an id keeps that id.
            ProjectDb.Delete<ec_CableSetWireEntity>(projId, x => x.CableID == id);
            ProjectDb.Delete<ec_CableSetEntity>(projId, x => x.CableID == id);
            foreach (var set in entity.Sets)
            {
                set.CableID = id;
                set.CableSetID = string.IsNullOrEmpty(set.CableSetID) ? Guid.NewGuid().ToString() : set.CableSetID;
                // A missing sequence number becomes the 1-based position in the sent list, so the
                // third set sent without CableSetSeq gets 3.
                set.CableSetSeq = set.CableSetSeq ?? entity.Sets.IndexOf(set) + 1;
                foreach (var wire in set.Wires ?? new List<ec_CableSetWireEntity>())
                {
                    // Wires follow the same rule within their set, and a wire sent with WireSeq 5
                    // keeps 5 even if it comes first.
                    wire.WireSeq = wire.WireSeq ?? set.Wires.IndexOf(wire) + 1;
                    wire.CableID = id;
                    wire.CableSetID = set.CableSetID;
                    wire.WireID = string.IsNullOrEmpty(wire.WireID) ? Guid.NewGuid().ToString() : wire.WireID;
                }
                // Each set is inserted before its wires, and a null Wires inserts nothing because
                // the list overload returns 0 when empty.
                ProjectDb.Insert(projId, set);
                ProjectDb.Insert(projId, set.Wires ?? new List<ec_CableSetWireEntity>());
            }
        }

        /// <summary>Deletes the cable with its sets, wires and wire connections.</summary>
        public void DeleteEntity(string ProjectId, string CableID)
        {
            // Deletion runs from connections to wires, then sets, then the cable, so no child row
            // is left pointing at a parent that is already gone.
            ProjectDb.Delete<ec_WireTerminalEntity>(ProjectId, x => x.CableID == CableID);
            ProjectDb.Delete<ec_CableSetWireEntity>(ProjectId, x => x.CableID == CableID);
            ProjectDb.Delete<ec_CableSetEntity>(ProjectId, x => x.CableID == CableID);
            ProjectDb.Delete<ec_CableEntity>(ProjectId, x => x.CableID == CableID);
        }
    }
}
