using System;

namespace Obmevex.Util
{
    /// <summary>
    /// 分层异常：服务层、业务层把底层异常包一次，上层见到 ExceptionEx 就原样抛出，不再重包
    /// </summary>
    public class ExceptionEx : Exception
    {
        public ExceptionEx(string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// 服务层（数据访问）异常
        /// </summary>
        public static Exception ThrowServiceException(Exception ex, string message = "")
        {
            // An empty message keeps the inner exception's message, and ex must not be null. The
            // exception is returned rather than thrown, so callers write "throw".
            return new ExceptionEx(string.IsNullOrEmpty(message) ? ex.Message : message, ex);
        }

        /// <summary>
        /// 业务层异常
        /// </summary>
        public static Exception ThrowBusinessException(Exception ex, string message = "")
        {
            return new ExceptionEx(string.IsNullOrEmpty(message) ? ex.Message : message, ex);
        }
    }
}
