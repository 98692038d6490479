/*
 * An MVC authorization filter that checks anti-forgery tokens on POST requests only. For AJAX
 * posts it matches the anti-forgery cookie against the __RequestVerificationToken header. Other
 * posts are passed to the standard ValidateAntiForgeryTokenAttribute, which reads the token from
 * the form. No user authorization check is made here.
 */
using Obmevex.Util;
using System.Web;
using System.Web.Helpers;
using System.Web.Http.Filters;
using System.Web.Mvc;

namespace Obmevex.Application.Web
{
    public class HandlerValidateAntiForgeryTokenAttribute : AuthorizeAttribute
    {
        public override void OnAuthorization(AuthorizationContext filterContext)
        {
            HttpRequestBase request = filterContext.HttpContext.Request;
            // GET and other non-POST requests pass through without any token check.
            if (request.HttpMethod == "POST")
            {
                if (request.IsAjaxRequest())
                {
                    HttpCookie cookie = request.Cookies[AntiForgeryConfig.CookieName];
                    // A missing cookie is passed on as null, leaving AntiForgery.Validate to
                    // reject the request.
                    string cookieValue = cookie != null ? cookie.Value : null;
                    AntiForgery.Validate(cookieValue, request.Headers["__RequestVerificationToken"]);
                }
                else
                {
                    // For form posts, the built-in attribute does the cookie-to-form-field
                    // comparison.
                    new ValidateAntiForgeryTokenAttribute().OnAuthorization(filterContext);
                }
            }
        }
    }
}
