/*
 * Serves two GET-only pages in the EvdeRia area, each rendering the view named after its action,
 * with no model.
 */
using System.Web.Mvc;

namespace Obmevex.Application.Web.Areas.EvdeRia.Controllers
{
    public class IconController : MvcControllerBase
    {
        [HttpGet]
        public ActionResult Index()
        {
            return View();
        }
        [HttpGet]
        public ActionResult AppIndex()
        {
            return View();
        }
	}
}
