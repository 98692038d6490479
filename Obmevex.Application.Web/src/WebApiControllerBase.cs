/*
 * Base class for Web API controllers. It puts every action behind the token-or-session login check
 * and the LogActionFilter call statistics. Success and Fail helpers wrap replies in a ResParameter
 * with a success or fail code and pass that object straight to Json. The Json overload here
 * serializes with the global JSON formatter's settings and UTF-8, so serialization happens once,
 * in the formatter. One Success overload also writes an operation log first.
 */
using Obmevex.Loger;
using Obmevex.Util;
using System.Net.Http.Formatting;
using System.Text;
using System.Web.Http;
using System.Web.Mvc;
using System.Web.Http.Results;
using Obmevex.Util.Operat;

namespace Obmevex.Application.Web
{
    /// <summary>
    /// Both attributes are inherited by derived controllers. Every action gets the login check and
    /// the logging and statistics filter.
    /// </summary>
    [HandlerApiLogin(Util.FilterMode.Enforce)]
    [LogActionFilter]
    public abstract class WebApiControllerBase : ApiController
    {
        /// <summary>
        /// This overload hides the single-argument Json so every helper here serializes with the
        /// globally configured JSON settings and UTF-8 encoding.
        /// </summary>
        protected JsonResult<T> Json<T>(T content)
        {
            return this.Json(content, GlobalConfiguration.Configuration.Formatters.JsonFormatter.SerializerSettings, Encoding.UTF8);
        }
        #region 属性
        private Log _logger;
        /// <summary>
        /// 日志
        /// </summary>
        public Log Logger
        {
            get
            {
                // Created on first access and then reused. It is named after the runtime type, so
                // each derived controller logs under its own class name.
                return _logger ?? (_logger = LogFactory.GetLogger(this.GetType().ToString()));
            }
        }
        #endregion

        #region 结果辅助类
        /// <summary>
        /// 返回成功信息
        /// </summary>
        /// <param name="info">响应信息</param>
        protected virtual IHttpActionResult ToJsonResult(object data)
        {
            // The object is returned as it is, with no ResParameter envelope.
            return Json(data);
        }
        /// <summary>
        /// 返回成功信息
        /// </summary>
        /// <param name="info">响应信息</param>
        protected virtual IHttpActionResult Success(string info)
        {
            // The ResParameter object itself goes to Json, not a ToJson string. The formatter
            // therefore serializes it directly, and the data member is an empty object.
            return Json(new ResParameter{ code = ResponseCode.success, info = info, data=new {} });
        }
        /// <summary>
        /// 返回成功信息
        /// </summary>
        /// <param name="data">成功返回的数据</param>
        protected virtual IHttpActionResult SuccessString(string data)
        {
            // Same shape as Success(object). The string overload only makes the data a string.
            return Json(new ResParameter { code = ResponseCode.success, info = "响应成功", data = data });
        }
        /// <summary>
        /// 返回成功信息
        /// </summary>
        /// <param name="data">成功返回的数据</param>
        protected virtual IHttpActionResult Success(object data)
        {
            // The default info text is used when the caller supplies only data.
            return Json(new ResParameter { code = ResponseCode.success, info = "响应成功", data = data });
        }
        /// <summary>
        /// 返回成功信息
        /// </summary>
        /// <param name="info">响应信息</param>
        /// <param name="data">成功返回的数据</param>
        protected virtual IHttpActionResult Success(string info, object data)
        {
            return Json(new ResParameter { code = ResponseCode.success, info = info, data=data });
        }
        /// <summary>
        /// 返回成功信息(有提示)
        /// </summary>
        /// <param name="info">响应信息</param>
        /// <param name="title">提示标题</param>
        /// <param name="content">提示内容</param>
        /// <param name="type">操作类型</param>
        /// <param name="keyValue">操作主键值</param>
        protected virtual IHttpActionResult Success(string info, string title, OperationType type, string keyValue, string content)
        {
            // The operation log is written before the reply is built. The client sees only info
            // and an empty data object.
            OperateLogModel Model = new OperateLogModel();

            Model.title = title;
            Model.type = type;
            // The URL is taken from the request item named currentUrl rather than read from the
            // request itself.
            Model.url = WebHelper.GetHttpItems("currentUrl");
            Model.sourceObjectId = keyValue;
            Model.sourceContentJson = content;

            OperatorHelper.Instance.WriteOperateLog(Model);

            return Json(new ResParameter { code = ResponseCode.success, info = info, data = new { } });
        }
        /// <summary>
        /// 返回失败信息
        /// </summary>
        /// <param name="info">响应信息</param>
        protected virtual IHttpActionResult Fail(string info)
        {
            // No data is set here, so data keeps whatever default ResParameter gives it.
            return Json(new ResParameter { code = ResponseCode.fail, info = info });
        }
        /// <summary>
        /// 返回失败信息
        /// </summary>
        /// <param name="info">响应信息</param>
        /// <param name="data">失败返回的数据</param>
        protected virtual IHttpActionResult Fail(string info, object data)
        {
            // Fail with data keeps the fail code but still returns a payload, for example details
            // the client can show.
            return Json(new ResParameter { code = ResponseCode.fail, info = info, data = data });
        }
        #endregion
    }
}
