/*
 * Maps one row of dl_bm_warehouseinfo, keyed by the string w_wareId, with a name, a code, a
 * station reference and three spare text columns.
 */
using obmevex.util;
using cd.dapper.extension;

namespace obmevex.iappdev
{
    /// <summary>
    /// 仓库信息
    /// </summary>
    [Table("dl_bm_warehouseinfo")]
    public class Dl_bm_warehouseinfoEntity
    {
        /// <summary>
        /// w_wareId and w_wareHouseName also appear under the same names on
        /// Dl_mm_onlinematerialinfoEntity, where they are marked NotWrited.
        /// </summary>
        [Key]
        public string w_wareId { get; set; }
        public string w_stationIdFK { get; set; }
        public string w_wareHouseName { get; set; }
        public string w_wareHouseCode { get; set; }
        public string w_param1 { get; set; }
        public string w_param2 { get; set; }
        public string w_param3 { get; set; }
    }
}
