/*
 * Carries the four string columns of dl_bm_messtaionmanage plus its Key-marked m_id, all null
 * until assigned.
 */
using cd.dapper.extension;

namespace obmevex.iappdev
{
    [Table("dl_bm_messtaionmanage")]
    public class Dl_bm_messtaionmanageEntity
    {
        [Key]
        public string m_id { get; set; }
        public string m_operationIdFK { get; set; }
        public string m_operationCodeFk { get; set; }
        public string m_param1 { get; set; }
        public string m_param2 { get; set; }
    }
}
