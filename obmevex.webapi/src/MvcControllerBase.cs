using Microsoft.AspNetCore.Mvc;
using Obmevex.Util;
using obmevex.iapplication;
using obmevex.util;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace obmevex.webapi.Controllers
{
    /// <summary>
    /// 控制器基类: every answer is a ResParameter as JSON (code 200 success, 400 fail), HTTP status 200.
    /// </summary>
    public abstract partial class MvcControllerBase : Controller
    {
        protected virtual IActionResult Success()
        {
            return Answer(ResponseCode.success, "响应成功", null);
        }

        protected virtual IActionResult Success(object data)
        {
            return Answer(ResponseCode.success, "响应成功", data);
        }

        protected virtual IActionResult Success(string info, object data)
        {
            return Answer(ResponseCode.success, info, data);
        }

        protected virtual IActionResult SuccessInfo(string info)
        {
            return Answer(ResponseCode.success, info, null);
        }

        protected virtual IActionResult Fail(string info)
        {
            return Answer(ResponseCode.fail, info, null);
        }

        /// <summary>
        /// 当前用户: the account and user id of the request context (null when the context holds none).
        /// </summary>
        protected Task<UserEntity> CurrentUser()
        {
            return Task.FromResult(new UserEntity { F_UserId = ContextHelper.GetItem("userId") as string, F_Account = ContextHelper.GetItem("account") as string });
        }

        /// <summary>
        /// Post json to url with the token header; the answer's text comes back.
        /// </summary>
        protected Task<string> HttpPostWithBack(string url, string json, string token)
        {
            return HttpMethods.Post(url, new Dictionary<string, string> { { "token", token } }, "application/json", json);
        }

        private IActionResult Answer(ResponseCode code, string info, object data)
        {
            return Content(new ResParameter { code = code, info = info, data = data }.ToJson(), "application/json; charset=utf-8");
        }
    }
}
