/*
 * Maps one row of dl_online_alarmmonitor, with the same columns as Dl_offline_alarmmonitorEntity.
 */
using obmevex.util;
using cd.dapper.extension;
using System;

namespace obmevex.iappdev
{
    /// <summary>
    /// 联机仿线 报警
    /// </summary>
    [Table("dl_online_alarmmonitor")]
    public class Dl_online_alarmmonitorEntity
    {
        [Key]
        public string s_id { get; set; }
        public DateTime? d_createtime { get; set; }
        public DateTime? d_finishtime { get; set; }
        /// <summary>
        /// n_state is a nullable int. The offline entity's comment lists states 0 to 3, but nothing
        /// here limits the value.
        /// </summary>
        public int? n_state { get; set; }
        public string s_alarmname_f { get; set; }
        public string s_spare1 { get; set; }
        public string s_spare2 { get; set; }
        public string s_spare3 { get; set; }
    }
}
