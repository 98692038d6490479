using System.Web.Mvc;

namespace Obmevex.Application.Web.Controllers
{
    /// <summary>
    /// 登录页：表单交给 api/LoginApi/CheckLogin，它同时建立页面用的会话
    /// </summary>
    public class LoginController : Controller
    {
        /// <summary>
        /// Only serves the login view. No credentials are handled in this controller.
        /// </summary>
        [HttpGet]
        public ActionResult Index()
        {
            return View();
        }
    }
}
