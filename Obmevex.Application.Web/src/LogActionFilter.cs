/*
 * A Web API action filter that logs each call and keeps per-action statistics in the
 * ec_ActionEntity table. Before the action, it logs the arguments and, except for multipart
 * uploads, the raw body. It then adds one to the action's call count, inserting a row on the first
 * call. It also starts a stopwatch kept in the request's properties. After the action, it stops
 * that stopwatch, logs the elapsed time and the user, and folds the run into the stored mean time.
 */
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Loger;
using Obmevex.Util;
using Obmevex.Util.SqlSugar;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;

namespace Obmevex.Application.Web
{
    /// <summary>	
    /// LogActionFilter
    /// </summary>	
    public class LogActionFilter : ActionFilterAttribute
    {
        /// <summary>
        /// A request property key that hands the stopwatch from OnActionExecuting to
        /// OnActionExecuted for the same request.
        /// </summary>
        private const string Key = "__action_duration__";
        /// <summary>
        /// One static logger shared by all requests.
        /// </summary>
        private static Log _logger = LogFactory.GetLogger("Info");
        public override void OnActionExecuting(HttpActionContext actionContext)
        {
            //获取api请求action
            string controllerName = actionContext.ControllerContext.ControllerDescriptor.ControllerName;
            string actionName = actionContext.ActionDescriptor.ActionName;
            string ControllerNameAction = controllerName + "/" + actionName;
            HttpContent requestContent = actionContext.Request.Content;

            // Multipart bodies are left out of the log, so file uploads are not read as text. Only
            // controller, action and arguments are logged for them.
            if (requestContent.Headers?.ContentType?.MediaType == "multipart/form-data")
            {
                _logger.Info($"{DateTime.Now}--{ControllerNameAction},{JsonConvert.SerializeObject(actionContext.ActionArguments)}\n");
            }
            else
            {
                _logger.Info($"{DateTime.Now}--{ControllerNameAction},{JsonConvert.SerializeObject(actionContext.ActionArguments)}, {actionContext.Request.Content.ReadAsStringAsync().Result}\n");
            }
            // The row is matched on controller and action name together, so one counter row is
            // kept for each action.
            var obj = SqlSugarHelper.Db.Queryable<ec_ActionEntity>().First(x => x.ControllerName == controllerName && x.ActionName == actionName);
            if (obj == null)
            {
                obj = new ec_ActionEntity
                {
                    ControllerName = controllerName,
                    ActionName = actionName,
                    Count = 1
                };
                // On the first call the row starts with Count 1, so the mean time update
                // afterwards divides by 1.
                obj.Create();
                SqlSugarHelper.Db.Insertable(obj).ExecuteCommand();
            }
            else
            {
                // The count is raised before the action runs, so at OnActionExecuted it already
                // includes the current call.
                obj.Count += 1;
                obj.Modify(obj.ActionID);
                SqlSugarHelper.Db.Updateable(obj).ExecuteCommand();
            }
            var stopWatch = new Stopwatch();
            // The stopwatch is stored before it starts, so OnActionExecuted can find it even if
            // the action ends quickly.
            actionContext.Request.Properties[Key] = stopWatch;
            stopWatch.Start();

            base.OnActionExecuting(actionContext);
        }
        public override void OnActionExecuted(HttpActionExecutedContext actionExecutedContext)
        {
            base.OnActionExecuted(actionExecutedContext);

            // Without the key, for example when OnActionExecuting never ran for this request,
            // there is nothing to time.
            if (!actionExecutedContext.Request.Properties.ContainsKey(Key))
                return;

            var stopWatch = actionExecutedContext.Request.Properties[Key] as Stopwatch;
            if (stopWatch == null) return;
            stopWatch.Stop();

            var descriptor = actionExecutedContext.ActionContext.ActionDescriptor;
            string controllerName = descriptor.ControllerDescriptor.ControllerName;
            string actionName = descriptor.ActionName;
            // Duration and mean time are recorded only when a response exists.
            if (actionExecutedContext.Response != null)
            {
                UserInfo userInfo = LoginUserInfo.Get();
                _logger.Info($" 运行时长:{stopWatch.ElapsedMilliseconds.ToString(CultureInfo.InvariantCulture)} 发起:{userInfo?.realName}\r\n");
                var obj = SqlSugarHelper.Db.Queryable<ec_ActionEntity>().First(x => x.ControllerName == controllerName && x.ActionName == actionName);
                // This is a running average, in whole seconds, because ElapsedMilliseconds / 1000
                // is long integer division. For example, with Count 3, MeanTime 2 and 5400 ms
                // elapsed: 5400 / 1000 = 5, then (2 × 2 + 5) / 3 = 3.
                obj.MeanTime = (obj.MeanTime * (obj.Count - 1) + stopWatch.ElapsedMilliseconds / 1000) / obj.Count;
                obj.Modify(obj.ActionID);
                SqlSugarHelper.Db.Updateable(obj).ExecuteCommand();
            }
        }
    }
}
