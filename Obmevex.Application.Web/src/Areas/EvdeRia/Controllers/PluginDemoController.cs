/*
 * Serves one GET-only page in the EvdeRia area, rendering its Index view with no model.
 */
using Obmevex.Application.Base.SystemModule;
using Obmevex.Util;
using System;
using System.Web.Mvc;

namespace Obmevex.Application.Web.Areas.EvdeRia.Controllers
{
    public class PluginDemoController : MvcControllerBase
    {
        [HttpGet]
        public ActionResult Index()
        {
            return View();
        }
	}
}
