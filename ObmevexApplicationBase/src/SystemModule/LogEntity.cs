/*
 * Maps a row of lr_base_log, one logged operation. LogBLL.WriteLog sets the key, time and IP
 * address; the caller fills in the rest.
 */
using System;
using SqlSugar;

namespace Obmevex.Application.Base.SystemModule
{
    /// <summary>
    /// 描 述：系统日志（lr_base_log）。F_CategoryId 1 = 登录日志.
    /// </summary>
    [SugarTable("lr_base_log")]
    public class LogEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string F_LogId { get; set; }
        public int? F_CategoryId { get; set; }
        public string F_OperateTypeId { get; set; }
        public string F_OperateType { get; set; }
        public string F_OperateAccount { get; set; }
        public string F_OperateUserId { get; set; }
        /// <summary>
        /// Set by WriteLog to the server's local time.
        /// </summary>
        public DateTime? F_OperateTime { get; set; }
        /// <summary>
        /// The client address of the current request; null when written outside a request.
        /// </summary>
        public string F_IPAddress { get; set; }
        public string F_Module { get; set; }
        /// <summary>1 成功，0 失败</summary>
        public int? F_ExecuteResult { get; set; }
        public string F_ExecuteResultJson { get; set; }
    }
}
