/*
 * A plain property bag tied through the Table attribute to dl_basedata_alarmdefine, with the
 * string s_id marked Key; it holds no logic.
 */
using cd.dapper.extension;

namespace obmevex.iappdev
{
    [Table("dl_basedata_alarmdefine")]
    public class Dl_basedata_alarmdefineEntity
    {
        [Key]
        public string s_id { get; set; }
        public string s_alarmname { get; set; }
        public string s_alarmcode { get; set; }
        /// <summary>
        /// n_startbyte, n_bytelength and n_startbit are int?, so an unset value reads as null
        /// rather than 0, and reading .Value on an unset one throws InvalidOperationException.
        /// </summary>
        public int? n_startbyte { get; set; }
        public int? n_bytelength { get; set; }
        public int? n_startbit { get; set; }
        public string s_description { get; set; }
        public string s_stationname { get; set; }
        public int? n_eflag { get; set; }
        public string s_spare1 { get; set; }
        public string s_spare2 { get; set; }
        public string s_spare3 { get; set; }
    }
}
