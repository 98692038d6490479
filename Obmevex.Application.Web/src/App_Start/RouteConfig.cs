using System.Web.Mvc;
using System.Web.Routing;

namespace Obmevex.Application.Web
{
    public class RouteConfig
    {
        public static void RegisterRoutes(RouteCollection routes)
        {
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");
            // An empty path opens Login/Index. Only controllers in the listed namespace match, so
            // area controllers with the same name are not picked up here.
            routes.MapRoute(
                name: "Default",
                url: "{controller}/{action}/{id}",
                defaults: new { controller = "Login", action = "Index", id = UrlParameter.Optional },
                namespaces: new[] { "Obmevex.Application.Web.Controllers" }
            );
        }
    }
}
