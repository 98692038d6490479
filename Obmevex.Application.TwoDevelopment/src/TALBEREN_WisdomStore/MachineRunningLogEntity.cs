/*
 * Holds one running-log record for a machine. The Column attributes map each stored property to
 * its upper-case column, and the four NotMapped properties stay out of that mapping. Create should
 * run before a new record is inserted, since it sets a fresh GUID key and the creation time.
 * Modify only copies the given key into RunningLogId before an update.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 日 期：2019-12-27 17:34
    /// 描 述：机器人运行日志实体类
    /// </summary>
    public class MachineRunningLogEntity
    {
        #region 实体成员

        [Column("RUNNINGLOGID")]
        public string RunningLogId { get; set; }

        [Column("MACHINEID")]
        public string MachineId { get; set; }

        [Column("STATISTICSDATE")]
        public DateTime? StatisticsDate { get; set; }

        [Column("STARTDATE")]
        public DateTime? StartDate { get; set; }

        [Column("ENDDATE")]
        public DateTime? EndDate { get; set; }

        [Column("TAKEMINUTE")]
        public int? TakeMinute { get; set; }

        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }

        [NotMapped]
        public string CustomerId { get; set; }
        [NotMapped]
        public string LoginName { get; set; }
        [NotMapped]
        public string UserName { get; set; }
        [NotMapped]
        public string Nickname { get; set; }

        #endregion

        #region 扩展操作

        public void Create()
        {
            this.RunningLogId = Guid.NewGuid().ToString();
            // DateTime.Now is the server's local time, not UTC.
            this.CreateDate = DateTime.Now;
        }
        public void Modify(string keyValue)
        {
            this.RunningLogId = keyValue;
        }

        #endregion
    }
}
