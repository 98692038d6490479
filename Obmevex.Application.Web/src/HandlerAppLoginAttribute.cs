/*
 * A Web API authorization filter for app endpoints. It first requires a non-empty AppUserId
 * session value and then asks OperatorHelper whether the user is online. A missing session value
 * or a state code other than 1 ends in the same rejection: HTTP 200 with a JSON body carrying the
 * login-state error code. Ignore mode bypasses both checks.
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

namespace Obmevex.Application.Web
{
    [System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Method, AllowMultiple = false)]
    public class HandlerAppLoginAttribute : AuthorizeAttribute
    {
        private FilterMode _customMode;
        DataAuthorizeIBLL dataAuthorizeIBLL = new DataAuthorizeBLL();
        private bool IsApp = false;
        public HandlerAppLoginAttribute(FilterMode Mode, bool isApp = false)
        {
            this._customMode = Mode;
            this.IsApp = isApp;
        }

        public override void OnAuthorization(HttpActionContext filterContext)
        {
            // Ignore mode lets the request through with no session or online check.
            if (_customMode == FilterMode.Ignore) return;
            

            // An absent or empty AppUserId rejects the request at once, without asking whether the
            // user is online.
            string userid = WebHelper.GetSession("AppUserId");
            if (string.IsNullOrEmpty(userid))
            {

                HandleUnauthorizedRequest(filterContext);
                // The return keeps the online check from running after the rejection.
                return;
            }
            else
            {
                int state = -1;
                #region 判断用户是否在线
                // Here the online check has no token or key arguments, unlike the header-based
                // retry in HandlerApiLoginAttribute.
                state = OperatorHelper.Instance.IsOnLine().stateCode;
                #endregion
                if (state != 1)
                {
                    HandleUnauthorizedRequest(filterContext);
                }
            }
           
        }


        protected override void HandleUnauthorizedRequest(HttpActionContext actionContext)
        {
            // The base call builds a 401 response. The lines below keep that response object but
            // change its status and replace its body.
            base.HandleUnauthorizedRequest(actionContext);
            actionContext.Response = actionContext.Response ?? new HttpResponseMessage();
            var resultMessage = actionContext.Response;
            // The status is forced to 200, so clients must read the code and info in the body to
            // see the login failure.
            resultMessage.StatusCode = HttpStatusCode.OK;
            string strResult = new ResParameter { code = ResponseCode.登录状态异常, info = "登录过期或者未登录" }.ToJson();
            resultMessage.Content = new StringContent(strResult);
        }
    }
}
