/*
 * Gives the current local time cut to whole seconds, rebuilt from its parts so milliseconds and
 * finer ticks are dropped. The result's Kind is Unspecified.
 */
using System;

namespace Obmevex.Util
{
    /// <summary>
    /// 时间
    /// </summary>
    public static partial class Time
    {
        /// <summary>
        /// MySql 可存的当前时间（去掉毫秒以下部分）
        /// </summary>
        public static DateTime MySqlTime
        {
            get
            {
                DateTime now = DateTime.Now;
                return new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
            }
        }
    }
}
