using cd.dapper.extension;
using System;
using System.Threading.Tasks;

namespace obmevex.iapplication
{
    /// <summary>
    /// 系统日志。The program creates it; it is not an IBLL.
    /// </summary>
    public interface LogIBLL
    {
        /// <summary>
        /// 写一条日志（主键与操作时间未给时补上）
        /// </summary>
        Task Write(LogEntity logEntity);
        /// <summary>
        /// 异常的文字形式（含内部异常）
        /// </summary>
        string ExceptionFormat(Exception ex);
    }

    /// <summary>
    /// 系统日志。F_CategoryId 1 登录、2 访问、3 操作、4 异常；F_ExecuteResult 1 成功、0 失败、-1 异常
    /// </summary>
    [Table("lr_base_log")]
    public class LogEntity
    {
        [Key]
        public string F_LogId { get; set; }
        public int? F_CategoryId { get; set; }
        public string F_OperateTypeId { get; set; }
        public string F_OperateType { get; set; }
        public string F_OperateAccount { get; set; }
        public string F_OperateUserId { get; set; }
        public DateTime? F_OperateTime { get; set; }
        public string F_IPAddress { get; set; }
        public string F_Module { get; set; }
        public int? F_ExecuteResult { get; set; }
        public string F_ExecuteResultJson { get; set; }
    }
}
