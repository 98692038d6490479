using System.Web.Mvc;

namespace Obmevex.Application.Web.Areas.LR_OrganizationModule
{
    public class LR_OrganizationModuleAreaRegistration : AreaRegistration
    {
        public override string AreaName
        {
            get
            {
                // MVC looks up this area's views under Areas/ plus this name, so it must match the
                // area's folder name.
                return "LR_OrganizationModule";
            }
        }

        public override void RegisterArea(AreaRegistrationContext context)
        {
            // Same URL shape as the other areas: controller required, action defaults to Index, id
            // optional.
            context.MapRoute(
                "LR_OrganizationModule_default",
                "LR_OrganizationModule/{controller}/{action}/{id}",
                new { action = "Index", id = UrlParameter.Optional }
            );
        }
    }
}
