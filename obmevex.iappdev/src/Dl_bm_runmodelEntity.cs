/*
 * Maps one row of dl_bm_runmodel, keyed by the string RunID, with a nullable integer flag and a
 * mark text.
 */
using obmevex.util;
using cd.dapper.extension;

namespace obmevex.iappdev
{
    /// <summary>
    /// 连接模式
    /// </summary>
    [Table("dl_bm_runmodel")]
    public class Dl_bm_runmodelEntity
    {
        [Key]
        public string RunID { get; set; }
        public int? Run_flag { get; set; }
        public string Run_Mark { get; set; }
    }
}
