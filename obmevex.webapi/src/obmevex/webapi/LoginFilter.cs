using obmevex.operat;
using obmevex.util;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using System.Linq;
using System.Threading.Tasks;

namespace obmevex.webapi {
    /// <summary>
    /// 登录过滤器: the signed-in user of the "token" header (ComeMaterialRecord/ConfirmUserInfo) goes into
    /// the request context as userId and account; without such a token only AllowAnonymous actions run,
    /// the others answer nologin. It wraps the rest of the request, so the items reach the action and
    /// the exception filter.
    /// </summary>
    public class LoginFilter : IAsyncResourceFilter {
        private readonly IOperator _operator;

        public LoginFilter(IOperator iOperator) {
            _operator = iOperator;
        }

        public async Task OnResourceExecutionAsync(ResourceExecutingContext context, ResourceExecutionDelegate next) {
            var user = _operator.DecodeToken(context.HttpContext.Request.Headers["token"]);
            if (user != null) {
                ContextHelper.SetItem("userId", user.F_UserId);
                ContextHelper.SetItem("account", user.F_Account);
            }
            else if (!context.ActionDescriptor.EndpointMetadata.Any(m => m is IAllowAnonymous)) {
                context.Result = new ContentResult {
                    Content = new ResParameter() { code = ResponseCode.nologin, info = "未登录或登录已过期", data = "" }.ToJson(),
                    ContentType = "application/json; charset=utf-8"
                };
                return;
            }
            await next();
        }
    }
}
