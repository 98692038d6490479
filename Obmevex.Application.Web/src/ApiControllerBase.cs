/*
 * Base class for Web API controllers that wraps replies in a common envelope. Each Success and
 * Fail helper builds an object with a success or fail code, info and data, turns it into JSON text
 * with ToJson, and returns that through ApiController.Json. The class-level app login check covers
 * every derived controller, and one Success overload also writes an operation log before replying.
 */
using Obmevex.Loger;
using Obmevex.Util;
using System.Net.Http.Formatting;
using System.Web.Http;
using System.Web.Mvc;
using System.Web.Http.Results;
using Obmevex.Util.Operat;

namespace Obmevex.Application.Web
{
    /// <summary>
    /// Inherited by derived controllers, so their actions go through the app login check in Enforce
    /// mode with the app flag set.
    /// </summary>
    [HandlerAppLogin(Util.FilterMode.Enforce, true)]
    public abstract class ApiControllerBase : ApiController
    {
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
            // Unlike the other helpers, the object is serialized as it is, with no code and info
            // envelope and no ToJson step.
            return Json(data);
        }
        /// <summary>
        /// 返回成功信息
        /// </summary>
        /// <param name="info">响应信息</param>
        protected virtual IHttpActionResult Success(string info)
        {
            // The data member is an empty object rather than left unset.
            return Json(new { code = Util.ResponseCode.success, info = info, data = new { } }.ToJson());
        }
        /// <summary>
        /// 返回成功信息
        /// </summary>
        /// <param name="data">成功返回的数据</param>
        protected virtual IHttpActionResult SuccessString(string data)
        {
            return Json(new ResParameter { code = ResponseCode.success, info = "响应成功", data = data }.ToJson());
        }
        /// <summary>
        /// 返回成功信息
        /// </summary>
        /// <param name="data">成功返回的数据</param>
        protected virtual IHttpActionResult Success(object data)
        {
            return Json(new ResParameter { code = ResponseCode.success, info = "响应成功", data = data }.ToJson());
        }
        /// <summary>
        /// 返回成功信息
        /// </summary>
        /// <param name="info">响应信息</param>
        /// <param name="data">成功返回的数据</param>
        protected virtual IHttpActionResult Success(string info, object data)
        {
            return Json(new ResParameter { code = ResponseCode.success, info = info, data = data }.ToJson());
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
            // and an empty data object, not the logged title, key or content.
            OperateLogModel Model = new OperateLogModel();

            Model.title = title;
            Model.type = type;
            // The URL is taken from the request item named currentUrl rather than read from the
            // request itself.
            Model.url = WebHelper.GetHttpItems("currentUrl");
            Model.sourceObjectId = keyValue;
            Model.sourceContentJson = content;

            OperatorHelper.Instance.WriteOperateLog(Model);

            return Json(new ResParameter { code = ResponseCode.success, info = info, data = new { } }.ToJson());
        }
        /// <summary>
        /// 返回失败信息
        /// </summary>
        /// <param name="info">响应信息</param>
        protected virtual IHttpActionResult Fail(string info)
        {
            // No data is set here, so data keeps whatever default ResParameter gives it.
            return Json(new ResParameter { code = ResponseCode.fail, info = info }.ToJson());
        }
        /// <summary>
        /// 返回失败信息
        /// </summary>
        /// <param name="info">响应信息</param>
        /// <param name="data">失败返回的数据</param>
        protected virtual IHttpActionResult Fail(string info, object data)
        {
            return Json(new ResParameter { code = ResponseCode.fail, info = info, data = data }.ToJson());
        }
        #endregion
    }
}
