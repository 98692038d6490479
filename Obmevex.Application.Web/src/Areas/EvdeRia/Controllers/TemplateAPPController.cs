/*
 * Renders this controller's Index view without a model.
 */
using Obmevex.Application.Base.SystemModule;
using Obmevex.Util;
using System;
using System.Web.Mvc;

namespace Obmevex.Application.Web.Areas.EvdeRia.Controllers
{
    public class TemplateAPPController : MvcControllerBase
    {
        /// <summary>
        /// With no HttpGet attribute, this action answers any HTTP verb.
        /// </summary>
        public ActionResult Index()
        {
            return View();
        }
    }
}
