using System.Collections.Generic;
using System.Web.Mvc;
using Obmevex.Loger;
using Obmevex.Util;

namespace Obmevex.Application.Web
{
    /// <summary>
    /// MVC 异常处理（FilterConfig 全局注册）：写错误日志；AJAX 请求得到 JSON，页面请求转到错误页
    /// </summary>
    public class HandlerErrorAttribute : HandleErrorAttribute
    {
        public override void OnException(ExceptionContext context)
        {
            LogFactory.GetLogger(context.Controller.GetType().ToString()).Error(context.Exception.ToString());
            // Marking the exception handled stops ASP.NET from rendering its own error page, so
            // the result set below is what the client gets.
            context.ExceptionHandled = true;
            // Status 200 lets AJAX callers read the body and check its code field (exception)
            // instead of treating the reply as a failed request.
            context.HttpContext.Response.StatusCode = 200;
            if (context.HttpContext.Request.IsAjaxRequest())
            {
                context.Result = new ContentResult { Content = new ResParameter { code = ResponseCode.exception, info = context.Exception.Message }.ToJson(), ContentType = "application/json" };
                return;
            }
            // ErrorController.ErrorMessage shows this dictionary.
            context.HttpContext.Application["error"] = new Dictionary<string, string>
            {
                { "message", context.Exception.Message },
                { "type", context.Exception.GetType().FullName },
                { "url", context.HttpContext.Request.RawUrl }
            };
            // The redirect is issued after the details are stored, so the error page can read them
            // from application state.
            context.Result = new RedirectResult("~/Error/ErrorMessage");
        }
    }
}
