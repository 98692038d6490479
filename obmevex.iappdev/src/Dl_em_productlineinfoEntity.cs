/*
 * Holds a dl_em_productlineinfo row keyed by ProductlineId; all properties are strings that start
 * as null.
 */
using cd.dapper.extension;

namespace obmevex.iappdev
{
    [Table("dl_em_productlineinfo")]
    public class Dl_em_productlineinfoEntity
    {
        [Key]
        public string ProductlineId { get; set; }
        public string ProductLineName { get; set; }
        /// <summary>
        /// ProductCode here is a plain column, and no link is declared to the ProductCode
        /// properties of other types.
        /// </summary>
        public string ProductCode { get; set; }
        public string ProductLineMark { get; set; }
        public string line_Prama1 { get; set; }
        public string line_Prama2 { get; set; }
        public string line_Prama3 { get; set; }
        public string line_Prama4 { get; set; }
    }
}
