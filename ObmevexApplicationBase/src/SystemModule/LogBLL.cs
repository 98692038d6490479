/*
 * Writes one log row after filling in its key, time and client address.
 */
using System;
using System.Web;
using Obmevex.Util.SqlSugar;

namespace Obmevex.Application.Base.SystemModule
{
    /// <summary>
    /// 描 述：系统日志
    /// </summary>
    public static class LogBLL
    {
        /// <summary>
        /// 写日志：补上主键、时间和请求方地址后插入
        /// </summary>
        public static void WriteLog(LogEntity logEntity)
        {
            // Replaces any key the caller set.
            logEntity.F_LogId = Guid.NewGuid().ToString();
            logEntity.F_OperateTime = DateTime.Now;
            // Null outside a web request.
            logEntity.F_IPAddress = HttpContext.Current?.Request.UserHostAddress;
            SqlSugarHelper.Db.Insertable(logEntity).ExecuteCommand();
        }
    }
}
