/*
 * Maps one row of dlf_stationinfo: a station keyed by SationId, with a name, a code, a description
 * and five spare text columns.
 */
using obmevex.util;
using cd.dapper.extension;

namespace obmevex.iappdev
{
    /// <summary>
    /// 工站信息表
    /// </summary>
    [Table("dlf_stationinfo")]
    public class Dlf_stationinfoEntity
    {
        /// <summary>
        /// 工站Id
        /// </summary>
        [Key]
        public string SationId { get; set; }
        /// <summary>
        /// 工站名称
        /// </summary>
        public string SationName { get; set; }
        /// <summary>
        /// 工站编码
        /// </summary>
        public string SationCode { get; set; }
        /// <summary>
        /// 工站描述
        /// </summary>
        public string StationDescription { get; set; }
        /// <summary>
        /// S_Param1 to S_Param5 are spare strings with no declared meaning. Whatever reads them
        /// defines what they hold, and an unset one is null.
        /// </summary>
        public string S_Param1 { get; set; }
        public string S_Param2 { get; set; }
        public string S_Param3 { get; set; }
        public string S_Param4 { get; set; }
        public string S_Param5 { get; set; }
    }
}
