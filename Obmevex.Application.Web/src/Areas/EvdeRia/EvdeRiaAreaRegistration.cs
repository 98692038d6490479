using System.Web.Mvc;

namespace Obmevex.Application.Web.Areas.EvdeRia
{
    public class EvdeRiaAreaRegistration : AreaRegistration
    {
        public override string AreaName
        {
            get
            {
                // MVC looks up this area's views under Areas/ plus this name, so it must match the
                // folder name.
                return "EvdeRia";
            }
        }

        public override void RegisterArea(AreaRegistrationContext context)
        {
            // "EvdeRia/X" with no action resolves to X's Index. The id segment is optional.
            context.MapRoute(
                "EvdeRia_default",
                "EvdeRia/{controller}/{action}/{id}",
                new { action = "Index", id = UrlParameter.Optional }
            );
        }
    }
}
