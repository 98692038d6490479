/*
 * Registers the LR_NewWorkFlow MVC area, so its controllers are reached under the LR_NewWorkFlow/
 * URL prefix.
 */
using System.Web.Mvc;

namespace Obmevex.Application.Web.Areas.LR_NewWorkFlow
{
    public class LR_NewWorkFlowAreaRegistration : AreaRegistration 
    {
        public override string AreaName 
        {
            get 
            {
                return "LR_NewWorkFlow";
            }
        }

        public override void RegisterArea(AreaRegistrationContext context) 
        {
            // The action defaults to Index and id may be left out, but controller has no default,
            // so a URL with no controller segment does not match.
            context.MapRoute(
                "LR_NewWorkFlow_default",
                "LR_NewWorkFlow/{controller}/{action}/{id}",
                new { action = "Index", id = UrlParameter.Optional }
            );
        }
    }
}
