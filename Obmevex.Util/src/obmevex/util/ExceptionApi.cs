/*
 * Wraps errors in an Exception subclass that can carry a result code in Data, and offers static
 * factories that build instances for coded, business-layer and system-layer failures without
 * throwing them.
 */
using System;

namespace Obmevex.Util
{
    [Serializable]
    public class ExceptionApi : Exception
    {
        public ExceptionApi(string message,Exception inner, EnumCode code=0) : base(message,inner)
        { 
          
            // A zero code leaves Data without a ResultCode entry, so code that reads Data must
            // handle the key being absent.
            if (code!=0)
            {
                Data.Add("ResultCode",code);
            }
        } 

        /// <summary>
        /// 自定义异常
        /// </summary>
        /// <param name="code">状态值</param>
        /// <param name="msg">信息</param>
        public static ExceptionApi ThrowException(EnumCode code, string msg = "")
        {
            return new ExceptionApi(msg, new Exception(),code);
        }

       
        /// <summary>
        /// 业务逻辑层异常
        /// </summary>
        public static ExceptionApi ThrowBusinessException(Exception e, string msg = "")
        {
            return new ExceptionApi("业务逻辑层异常，详情请查看日志信息。", e, 0);
        }

        /// <summary>
        /// 数据访问层异常
        /// </summary>
        public static ExceptionApi ThrowSystemException(Exception e, string msg = "")
        {
            return new ExceptionApi("平台系统层出错，联系技术处理！", e, 0);
        }
    
    }
}
