/*
 * Registers the AppManager MVC area with one route, AppManager/{controller}/{action}/{id}. In that
 * route the action defaults to Index and the id may be left out.
 */
using System.Web.Mvc;

namespace Obmevex.Application.Web.Areas.AppManager
{
    public class AppManagerAreaRegistration : AreaRegistration 
    {
        public override string AreaName 
        {
            get 
            {
                return "AppManager";
            }
        }

        public override void RegisterArea(AreaRegistrationContext context) 
        {
            context.MapRoute(
                "AppManager_default",
                "AppManager/{controller}/{action}/{id}",
                new { action = "Index", id = UrlParameter.Optional }
            );
        }
    }
}
