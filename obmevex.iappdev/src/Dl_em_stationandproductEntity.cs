/*
 * Maps a dl_em_stationandproduct row keyed by EqProuctid; Dl_em_stationandproducthisEntity has the
 * same fields with an h_ prefix.
 */
using cd.dapper.extension;
using System;

namespace obmevex.iappdev
{
    [Table("dl_em_stationandproduct")]
    public class Dl_em_stationandproductEntity
    {
        [Key]
        public string EqProuctid { get; set; }
        public string StationId { get; set; }
        public string StationName { get; set; }
        public string ProductCode { get; set; }
        public int? TrayId { get; set; }
        /// <summary>
        /// EnterDateTime and EndDateTime are both nullable, so either one can stay null when it is
        /// not set.
        /// </summary>
        public DateTime? EnterDateTime { get; set; }
        public DateTime? EndDateTime { get; set; }
        public string Eq_Param1 { get; set; }
        public string Eq_Param2 { get; set; }
        public string Eq_Param3 { get; set; }
    }
}
