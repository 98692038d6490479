/*
 * Renders three error views; only ErrorMessage supplies data to its view, taken from the
 * application-wide "error" entry.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;

namespace Obmevex.Application.Web.Controllers
{
    /// <summary>
    /// 服 务 名:错误页面 
    /// 功能说明:错误页面
    /// </summary>
    public class ErrorController : Controller
    {
        // GET: Error
        public ActionResult ErrorMessage(string message)
        {
            //异常信息（仅供测试）
            Dictionary<string, string> dic = (Dictionary<string, string>)HttpContext.Application["error"]; //get error message
            // A missing "error" entry leaves the dictionary null, and a value of any other type
            // makes the cast throw.
            ViewData["Message"] = dic;
            return View();
        }
        public ActionResult ErrorPath404()
        {
            return View();
        }
        public ActionResult ErrorBrowser()
        {
            return View();
        }
	}
}
