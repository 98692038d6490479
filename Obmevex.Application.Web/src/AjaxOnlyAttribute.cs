/*
 * Restricts an MVC action to AJAX requests. As an action method selector, it lets MVC pick the
 * method only for an AJAX request, unless the Ignore flag set through the constructor turns the
 * check off.
 */
using System;
using System.Reflection;
using System.Web.Mvc;

namespace Obmevex.Application.Web
{
    /// <summary>
    /// AJAX请求验证
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class AjaxOnlyAttribute : ActionMethodSelectorAttribute
    {
        /// <summary>
        /// 初始化AJAX请求验证类
        /// </summary>
        /// <param name="ignore">是否忽略AJAX请求验证</param>
        public AjaxOnlyAttribute(bool ignore = false)
        {
            Ignore = ignore;
        }
        /// <summary>
        /// 是否忽略AJAX请求验证
        /// </summary>
        public bool Ignore { get; set; }
        /// <summary>
        /// AJAX请求验证
        /// </summary>
        /// <param name="controllerContext">上下文</param>
        /// <param name="methodInfo">方法对象</param>
        /// <returns>是否通过验证</returns>
        public override bool IsValidForRequest(ControllerContext controllerContext, MethodInfo methodInfo)
        {
            // With Ignore set, the method stays selectable for every request, AJAX or not.
            if (Ignore)
                return true;
            // A false result makes MVC pass over this method when it chooses which action handles
            // the request.
            return controllerContext.RequestContext.HttpContext.Request.IsAjaxRequest();
        }
    }
}
