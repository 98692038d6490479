/*
 * A Web API authorization filter that accepts a request when OperatorHelper reports the user
 * online. It first tries the default online check, then tries again with the logintoken and
 * loginkey request headers. When both checks fail, it answers with HTTP 200 and a JSON body
 * carrying the login-state error code, so clients must read the code rather than the HTTP status.
 */
using Obmevex.Application.Base.AuthorizeModule;
using Obmevex.Cache.Factory;
using Obmevex.Loger;
using Obmevex.Util;
using Obmevex.Util.Operat;
using System.Net;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using System.Web.Http.Controllers;

namespace Obmevex.Util
{
    [System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Method, AllowMultiple = false)]
    public class HandlerApiLoginAttribute : AuthorizeAttribute
    {
        private FilterMode _customMode;
        public HandlerApiLoginAttribute(FilterMode Mode = FilterMode.Enforce)
        {
            this._customMode = Mode;
        }

        public override void OnAuthorization(HttpActionContext filterContext)
        {
            // Ignore mode skips the check completely and lets the action run.
            if (_customMode == FilterMode.Ignore) return;

            // Missing headers become empty strings, so the token-based check below never receives
            // null.
            string token = HttpContext.Current.Request.Headers["logintoken"]==null? "": HttpContext.Current.Request.Headers["logintoken"];
            string key = HttpContext.Current.Request.Headers["loginkey"] == null ? "" : HttpContext.Current.Request.Headers["loginkey"];
            int state = -1;
            #region 判断用户是否在线
            // A stateCode of 1 means online. The header-based check is only tried when the default
            // check fails.
            state = OperatorHelper.Instance.IsOnLine().stateCode;
            if (state != 1)
            {
                state = OperatorHelper.Instance.IsOnLine(token, key).stateCode;
            }
            #endregion
            // Any code other than 1 after both attempts rejects the request.
            if (state != 1)
            {
                HandleUnauthorizedRequest(filterContext);
            }
        }


        protected override void HandleUnauthorizedRequest(HttpActionContext actionContext)
        {
            // The base call builds a 401 response. The lines below keep that response object but
            // change its status and replace its body.
            base.HandleUnauthorizedRequest(actionContext);
            actionContext.Response = actionContext.Response ?? new HttpResponseMessage();
            var resultMessage = actionContext.Response;
            // The status is forced to 200, so the failure shows only in the JSON code and info.
            resultMessage.StatusCode = HttpStatusCode.OK;
            string strResult = new ResParameter { code = ResponseCode.登录状态异常, info = "登录过期或者未登录"}.ToJson();
            resultMessage.Content = new StringContent(strResult);
        }
    }
}
