/*
 * Lets the web client read and save the pixel entries linked to an engineering-data record,
 * forwarding every call to the BLL field along with the caller's ProjectId. Saving sends the whole
 * deserialized list for one EngineDataID in a single call.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Obmevex.Util;
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Application.Web;

namespace Obmevex.Application.Web.Areas.DORVADOR.Controllers
{
    public class ec_enginedata_pixelController : MvcControllerBase
    {
        private ec_enginedata_pixelIBLL ec_enginedata_pixelIBLL = new ec_enginedata_pixelBLL();

        #region 视图功能
        [HttpGet]
        public ActionResult Index()
        {
            return View();
        }
        #endregion
        #region  获取数据
        /// <summary>
        /// Returns the BLL list for the raw query JSON directly, with no paging wrapper.
        /// </summary>
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetList(string queryJson)
        {
            var data = ec_enginedata_pixelIBLL.GetList(queryJson);
            return Success(data);
        }

        [HttpGet]
        [AjaxOnly]
        public ActionResult GetEnginePixelById(string ProjectId, string EngineDataID)
        {
            var data = ec_enginedata_pixelIBLL.GetEnginePixelById( ProjectId, EngineDataID);

            return Success(data);
        }
        #endregion
        #region  提交数据
        /// <summary>
        /// strEntity is a JSON array. The list and its owning engineDataID go to SavePixelsWeb
        /// together, so the BLL receives the full set for that record at once.
        /// </summary>
        [HttpPost]
        [AjaxOnly]
        public ActionResult SaveEnginePixel(string engineDataID, string strEntity, string ProjectId)
        {
            var entity = strEntity.ToList<ec_enginedata_pixelEntity>();
            ec_enginedata_pixelIBLL.SavePixelsWeb(engineDataID, entity, ProjectId);
            return Success("保存成功！");
        }
        #endregion
    }
}
