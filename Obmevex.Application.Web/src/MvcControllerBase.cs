using System.Web.Mvc;
using Obmevex.Loger;
using Obmevex.Util;
using Obmevex.Util.Operat;

namespace Obmevex.Application.Web
{
    /// <summary>
    /// 页面控制器基类：回复统一为 ResParameter 的 JSON
    /// </summary>
    public abstract class MvcControllerBase : Controller
    {
        private Log _logger;
        /// <summary>
        /// 日志（按具体控制器命名）
        /// </summary>
        public Log Logger
        {
            // Created on first use per controller instance and named after the concrete controller
            // type, so entries show which controller logged them.
            get { return _logger ?? (_logger = LogFactory.GetLogger(this.GetType().ToString())); }
        }

        protected virtual ActionResult Success(string info)
        {
            // Data is an empty object rather than null, so clients reading data always get {}.
            return Content(new ResParameter { code = ResponseCode.success, info = info, data = new { } }.ToJson(), "application/json");
        }
        /// <summary>
        /// A separate name is needed because a string argument would otherwise bind to
        /// Success(string info) and be sent as the message, not as data.
        /// </summary>
        protected virtual ActionResult SuccessString(string data)
        {
            return Content(new ResParameter { code = ResponseCode.success, info = "响应成功", data = data }.ToJson(), "application/json");
        }
        protected virtual ActionResult Success(object data)
        {
            return Content(new ResParameter { code = ResponseCode.success, info = "响应成功", data = data }.ToJson(), "application/json");
        }
        /// <summary>
        /// 返回成功信息并写操作日志
        /// </summary>
        protected virtual ActionResult Success(string info, string moduleName, OperationType operationType)
        {
            // The info text is stored as the log's source content, alongside the request URL.
            OperatorHelper.Instance.WriteOperateLog(new OperateLogModel
            {
                title = moduleName,
                type = operationType,
                url = Request.RawUrl,
                sourceContentJson = info
            });
            return Success(info);
        }
        protected virtual ActionResult Fail(string info)
        {
            return Content(new ResParameter { code = ResponseCode.fail, info = info }.ToJson(), "application/json");
        }
    }
}
