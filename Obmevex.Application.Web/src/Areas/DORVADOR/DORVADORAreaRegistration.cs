using System.Web.Mvc;

namespace Obmevex.Application.Web.Areas.DORVADOR
{
    public class DORVADORAreaRegistration : AreaRegistration
    {
        public override string AreaName
        {
            get
            {
                // MVC looks up this area's views under Areas/ plus this name, so it must match the
                // folder name.
                return "DORVADOR";
            }
        }

        public override void RegisterArea(AreaRegistrationContext context)
        {
            // Controller is required. Action falls back to Index and id may be left out, so
            // "DORVADOR/X" opens X's Index.
            context.MapRoute(
                "DORVADOR_default",
                "DORVADOR/{controller}/{action}/{id}",
                new { action = "Index", id = UrlParameter.Optional }
            );
        }
    }
}
