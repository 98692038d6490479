/*
 * Writes system log entries and formats exceptions as text. LogBLL.Write forwards to
 * LogService.Write, which fills a missing id and operate time before inserting the entry.
 */
using obmevex.application;
using obmevex.iapplication;
using System;
using System.Text;
using System.Threading.Tasks;

namespace obmevex.appdev
{
    /// <summary>
    /// 描 述：系统日志（lr_base_log）
    /// </summary>
    public class LogBLL : BLLBase, LogIBLL
    {
        private readonly LogService logService = new LogService();

        public Task Write(LogEntity logEntity)
        {
            return logService.Write(logEntity);
        }
        public string ExceptionFormat(Exception ex)
        {
            var sb = new StringBuilder();
            // Walks from the outer exception through each InnerException. A wrapper around one
            // cause yields two type-and-message lines, each followed by its stack trace; a null ex
            // gives an empty string.
            for (var e = ex; e != null; e = e.InnerException)
            {
                sb.AppendLine(e.GetType().FullName + ": " + e.Message);
                sb.AppendLine(e.StackTrace);
            }
            return sb.ToString();
        }
    }

    public class LogService : ServiceBase
    {
        public async Task Write(LogEntity logEntity)
        {
            // A log id and operate time the caller already set are kept. Only missing ones are
            // filled, with a new GUID string and the local current time.
            logEntity.F_LogId = string.IsNullOrEmpty(logEntity.F_LogId) ? Guid.NewGuid().ToString() : logEntity.F_LogId;
            logEntity.F_OperateTime = logEntity.F_OperateTime ?? DateTime.Now;
            await this.BaseRepository().Insert(logEntity);
        }
    }
}
