/*
 * Web API filter that lets a request through only when its headers or Session hold a live login.
 * Otherwise it answers with a JSON ResParameter instead of running the action.
 */
using Obmevex.Util.Operat;
using System.Net;
using System.Net.Http;
using System.Web;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;

namespace Obmevex.Util
{
    /// <summary>
    /// Web API 令牌验证：请求头 logintoken/loginkey（没有时看 Session）须是在线的登录，
    /// 否则回 200 与 code 登录状态异常；通过时本次请求的 LoginUserInfo.Get() 就是该用户
    /// </summary>
    public class TokenAuthorizeAttribute : AuthorizationFilterAttribute
    {
        public override void OnAuthorization(HttpActionContext actionContext)
        {
            var request = HttpContext.Current.Request;
            var result = OperatorHelper.Instance.IsOnLine(request.Headers["logintoken"] ?? "", request.Headers["loginkey"] ?? "");
            // The headers are tried first, then Session, and a state of 1 from either one passes.
            if (result.stateCode != 1) result = OperatorHelper.Instance.IsOnLine();
            if (result.stateCode == 1) return;
            string body = new ResParameter { code = ResponseCode.登录状态异常, info = "登录过期或者未登录" }.ToJson();
            // The status is 200, so clients must read code in the body to detect a failed check.
            actionContext.Response = new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent(body) };
        }
    }
}
