/*
 * An MVC action filter that calls DataAuthorizeBLL.SetWhereSql before each action it decorates,
 * using a new business-layer instance every time. It does nothing after the action.
 */
using Obmevex.Application.Base.AuthorizeModule;
using System.Web.Mvc;

namespace Obmevex.Application.Web
{
    /// <summary>
    /// 数据权限过滤器
    /// </summary>
    public class DepartAuthFillters : FilterAttribute, IActionFilter
    {
        /// <summary>
        /// action执行后
        /// </summary>
        /// <param name="filterContext"></param>
        public void OnActionExecuted(ActionExecutedContext filterContext)
        {
        }
        /// <summary>
        /// action执行前
        /// </summary>
        /// <param name="filterContext"></param>
        public void OnActionExecuting(ActionExecutingContext filterContext)
        {
            // Nothing from the filter context is passed in, and the call's result is not used.
            DataAuthorizeIBLL dataAuthorizeIBLL = new DataAuthorizeBLL();
            dataAuthorizeIBLL.SetWhereSql();
        }
    }
}
