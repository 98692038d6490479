/*
 * Holds one dl_cm_itemcodelist row keyed by i_itemId; i_isFalg is the only nullable int, and every
 * other property is a string that starts as null.
 */
using cd.dapper.extension;

namespace obmevex.iappdev
{
    [Table("dl_cm_itemcodelist")]
    public class Dl_cm_itemcodelistEntity
    {
        [Key]
        public string i_itemId { get; set; }
        public string i_itemCode { get; set; }
        public string i_technolgyFk { get; set; }
        public string i_remark { get; set; }
        public int? i_isFalg { get; set; }
        public string i_param1 { get; set; }
        public string i_param2 { get; set; }
    }
}
