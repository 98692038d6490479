/*
 * Registers HandlerErrorAttribute as a global MVC filter, so it wraps every controller action.
 */
using System.Web;
using System.Web.Mvc;

namespace Obmevex.Application.Web
{
    public class FilterConfig
    {
        public static void RegisterGlobalFilters(GlobalFilterCollection filters)
        {
            filters.Add(new HandlerErrorAttribute());
        }
    }
}
