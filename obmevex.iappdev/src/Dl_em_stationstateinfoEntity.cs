/*
 * Maps a dl_em_stationstateinfo row keyed by Id, with nullable start, end and update times.
 */
using cd.dapper.extension;
using System;

namespace obmevex.iappdev
{
    [Table("dl_em_stationstateinfo")]
    public class Dl_em_stationstateinfoEntity
    {
        [Key]
        public string Id { get; set; }
        public string StationFK { get; set; }
        public string StationStatus { get; set; }
        public DateTime? StartTime { get; set; }
        public DateTime? EndTime { get; set; }
        /// <summary>
        /// SpendSeconds, OEE and Beat are strings, so any numeric use needs parsing, and int.Parse
        /// or double.Parse throws on a null or non-numeric value.
        /// </summary>
        public string SpendSeconds { get; set; }
        public string OEE { get; set; }
        public string Beat { get; set; }
        public DateTime? UpdateTime { get; set; }
        public string PlanID_FK { get; set; }
    }
}
