using obmevex.util;
using cd.dapper.extension;
using System;

namespace obmevex.iappdev
{
    /// <summary>
    /// 单机仿线 历史报警
    /// </summary>
    [Table("dl_offline_alarmmonitor")]
    public class Dl_offline_alarmmonitorEntity
    {
        /// <summary>
        /// String key used by IHisAlarmMonitorBLL to fetch and delete a row, while its
        /// UpdateIfExists looks rows up by alarm name instead.
        /// </summary>
        [Key]
        public string s_id { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime? d_createtime { get; set; }
        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime? d_finishtime { get; set; }
        /// <summary>
        /// 报警标识 0报警 1待处理 2已完成 3报警恢复
        /// </summary>
        public int? n_state { get; set; }
        /// <summary>
        /// 报警类型
        /// </summary>
        public string s_alarmname_f { get; set; }
        /// <summary>
        /// Spare text columns with no meaning assigned in this class.
        /// </summary>
        public string s_spare1 { get; set; }
        public string s_spare2 { get; set; }
        public string s_spare3 { get; set; }
    }
}
