/*
 * Turns an unhandled MVC exception into a JSON ResParameter that carries the exception code and
 * message, sent with HTTP 200, and then writes an exception log entry through LogIBLL.
 */
using evtelio.autofac.extension;
using obmevex.iapplication;
using obmevex.operat;
using obmevex.util;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

namespace obmevex.webapi {
    /// <summary>
    /// 异常过滤器
    /// </summary>
    public class ExceptionFilter : IExceptionFilter {
        /// <summary>
        /// 全局异常
        /// </summary>
        /// <param name="context"></param>
        public void OnException(ExceptionContext context) {
            // If another filter already handled the exception, its result is kept, but the logging
            // below still runs.
            if (context.ExceptionHandled == false) {
                context.Result = new ContentResult {
                    Content = new ResParameter() {
                        code = ResponseCode.exception,
                        info = context.Exception.Message,
                        data = ""
                    }.ToJson(),
                    StatusCode = 200,
                    ContentType = "text/html;charset=utf-8"
                };
            }
            // Set whether or not this filter built the result, so the exception counts as handled
            // after this filter.
            context.ExceptionHandled = true;

            //记录日志
            var _logBLL = IocManager.Instance.GetService<LogIBLL>();

            // `as string` yields null when the stored account or user id item is missing or not a
            // string; the module field records the request path.
            var logModel = new LogEntity {
                F_CategoryId = 4,
                F_OperateTypeId = ((int)OperationType.Exception).ToString(),
                F_OperateType = OperationType.Exception.GetDescription(),
                F_OperateAccount = ContextHelper.GetItem("account") as string,
                F_OperateUserId = ContextHelper.GetItem("userId") as string,
                F_Module = context.HttpContext.Request.Path,
                F_IPAddress = context.HttpContext.Connection.RemoteIpAddress.ToString(),
                F_ExecuteResult = -1,
                F_ExecuteResultJson = _logBLL.ExceptionFormat(context.Exception),
            };
            // OnException is synchronous, so the async Write is blocked on, and the filter does
            // not return until the log write completes.
            _logBLL.Write(logModel).GetAwaiter().GetResult();
        }
    }
}
