/*
 * Registers an MVC area with one default route, so URLs of the form
 * LR_WorkFlowModule/{controller}/{action}/{id} reach its controllers, with Index as the default
 * action and an optional id.
 */
using System.Web.Mvc;

namespace Obmevex.Application.Web.Areas.LR_WorkFlowModule
{
    public class LR_WorkFlowModuleAreaRegistration : AreaRegistration 
    {
        public override string AreaName 
        {
            get 
            {
                return "LR_WorkFlowModule";
            }
        }

        public override void RegisterArea(AreaRegistrationContext context) 
        {
            // There is no controller default, so a URL must name a controller to match this route.
            context.MapRoute(
                "LR_WorkFlowModule_default",
                "LR_WorkFlowModule/{controller}/{action}/{id}",
                new { action = "Index", id = UrlParameter.Optional }
            );
        }
    }
}
