/*
 * Maps one row of cw_scan_history: the scanned and product codes, the station, the outcome and the
 * time.
 */
using cd.dapper.extension;
using System;

namespace obmevex.iappdev
{
    [Table("cw_scan_history")]
    public class Cw_scan_historyEntity
    {
        [IKey]
        public int? ID { get; set; }
        public string ScanCode { get; set; }
        public string ProductCode { get; set; }
        public string mCode { get; set; }
        public string Station { get; set; }
        /// <summary>
        /// A new instance starts with IsSuccess set to the string "1", so an insert that leaves it
        /// unset stores "1" rather than null.
        /// </summary>
        public string IsSuccess { get; set; } = "1";
        public DateTime? CreateTime { get; set; }
        public string ProductType { get; set; }

        public string Param2 { get; set; }

    }
}
