/*
 * Stores which cable wire sits on which strip terminal, with lookups by terminal or cable and a
 * batch save. The batch save keeps each terminal to one wire and each wire to one terminal: it
 * deletes any row that shares the terminal or the wire before inserting the new one. A connection
 * with no WireID therefore only clears that terminal.
 */
using Obmevex.Util;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>接线: a cable wire connected to a strip terminal.</summary>
    [SugarTable("ec_Wire_Terminal")]
    public class ec_WireTerminalEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string WireTerminalID { get; set; }
        public string TermID { get; set; }
        public string WireID { get; set; }
        public string CableID { get; set; }
        public string CreateUserID { get; set; }
        public DateTime? CreateTime { get; set; }
    }

    public class ec_WireTerminalService
    {
        /// <summary>Query keys: ProjectId, TermID, CableID; OnlyConnected leaves out rows without a wire.</summary>
        public List<ec_WireTerminalEntity> GetList(string queryJson, bool OnlyConnected)
        {
            var args = ProjTable.Args(queryJson);
            string term = args.Str("TermID"), cable = args.Str("CableID");
            // The terminal and cable filters run in SQL only when they are given. The
            // OnlyConnected filter runs in memory after the rows are loaded.
            return ProjectDb.Query<ec_WireTerminalEntity>(args.Str("ProjectId"))
                .WhereIF(!string.IsNullOrEmpty(term), x => x.TermID == term)
                .WhereIF(!string.IsNullOrEmpty(cable), x => x.CableID == cable).ToList()
                .Where(x => !OnlyConnected || !string.IsNullOrEmpty(x.WireID)).ToList();
        }

        public ec_WireTerminalEntity GetEntity(string projId, string ID)
            => ProjTable.Get<ec_WireTerminalEntity>(projId, x => x.WireTerminalID == ID);
    }

    public class ec_WireTerminalBLL
    {
        /// <summary>
        /// Each connection replaces what its terminal was connected to; one without a wire only frees the
        /// terminal. The saved connections come back with their ids.
        /// </summary>
        public void SaveConnections(string projId, ref List<ec_WireTerminalEntity> conns)
        {
            foreach (var conn in conns ?? new List<ec_WireTerminalEntity>())
            {
                string term = conn.TermID, wire = conn.WireID;
                // This runs before the insert, so the wire also leaves any other terminal it was
                // on and the terminal loses its old wire.
                ProjectDb.Delete<ec_WireTerminalEntity>(projId, x => x.TermID == term || x.WireID == wire);
                // With no wire nothing is inserted, and the delete above has freed the terminal.
                if (string.IsNullOrEmpty(wire)) continue;
                // A missing cable is taken from the cable-set row of the same wire; it stays null
                // when there is no such row.
                if (string.IsNullOrEmpty(conn.CableID))
                    conn.CableID = ProjTable.Get<ec_CableSetWireEntity>(projId, x => x.WireID == wire)?.CableID;
                // An id the caller supplies is kept, so a re-saved connection keeps its key.
                conn.WireTerminalID = string.IsNullOrEmpty(conn.WireTerminalID) ? Guid.NewGuid().ToString() : conn.WireTerminalID;
                conn.CreateUserID = ProjTable.UserId;
                conn.CreateTime = Time.MySqlTime;
                ProjectDb.Insert(projId, conn);
            }
        }
    }
}
