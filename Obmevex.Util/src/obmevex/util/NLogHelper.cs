/*
 * Sends a message to the NLog logger named "logfile", attaching the configured file path, the
 * current user id and a timestamp as event properties.
 */
using NLog;

namespace obmevex.util
{
    public class NLogHelper
    {
        #region 属性构造
        private static readonly Logger FileLogger = LogManager.GetLogger("logfile");
        #endregion

        #region 文件日志

        /// <summary>
        /// 文件日志
        /// </summary>
        /// <param name="logLevel"></param>
        /// <param name="message"></param>
        public static void WriteFileLog(LogLevel logLevel, string message)
        {
            var newlog = new LogEventInfo(logLevel, FileLogger.Name, message);
            // A missing context item gives null here, and an empty string also falls back to
            // "soft" below.
            var userId = ContextHelper.GetItem("userId")?.ToString();
            if (string.IsNullOrEmpty(userId))
            {
                userId = "soft";
            }
            newlog.Properties["path"] = ConfigHelper.GetConfig().FilePath;
            newlog.Properties["userId"] = userId;
            // Minute precision with hours and minutes unseparated, so events in the same minute
            // share this value.
            newlog.Properties["dateTime"] = System.DateTime.Now.ToString("yyyy-MM-dd--HHmm");
            newlog.Properties["message"] = message;
            FileLogger.Log(newlog);
        }

        #endregion
    }
}
