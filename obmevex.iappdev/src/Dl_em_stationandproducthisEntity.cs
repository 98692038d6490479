/*
 * Mirrors Dl_em_stationandproductEntity field for field under an h_ prefix, keyed by its own
 * EqProuctHisid, for dl_em_stationandproducthis.
 */
using cd.dapper.extension;
using System;

namespace obmevex.iappdev
{
    [Table("dl_em_stationandproducthis")]
    public class Dl_em_stationandproducthisEntity
    {
        [Key]
        public string EqProuctHisid { get; set; }
        public string h_StationId { get; set; }
        public string h_StationName { get; set; }
        public string h_ProductCode { get; set; }
        /// <summary>
        /// h_TrayId is int? and both time fields are DateTime?, matching the unprefixed properties,
        /// so values copy across without conversion.
        /// </summary>
        public int? h_TrayId { get; set; }
        public DateTime? h_EnterDateTime { get; set; }
        public DateTime? h_EndDateTime { get; set; }
        public string h_Eq_Param1 { get; set; }
        public string h_Eq_Param2 { get; set; }
        public string h_Eq_Param3 { get; set; }
    }
}
