/*
 * Reads and saves the property values of one engineering-data record, passing ProjectId and the
 * request data straight to the BLL field. Reading is keyed by ProjectId and EngineDataID. Saving
 * takes a JSON array of property entities and hands over the whole list in one call.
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
    public class ec_enginedata_propertyController : MvcControllerBase
    {
        private ec_enginedata_propertyIBLL ec_enginedata_propertyIBLL = new ec_enginedata_propertyBLL();

        #region 视图功能
        [HttpGet]
        public ActionResult Index()
        {
            return View();
        }
        #endregion
        #region  获取数据
        /// <summary>
        /// The result is returned as it is, not wrapped under an entity or rows key.
        /// </summary>
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetEnginePropById(string ProjectId, string EngineDataID)
        {
            var data = ec_enginedata_propertyIBLL.GetEnginePropById(ProjectId, EngineDataID);

            return Success(data);
        }
        #endregion
        #region  提交数据
        [HttpPost]
        [AjaxOnly]
        public ActionResult SaveEngineProp(string ProjectId, string strEntity)
        {
            var entityList = strEntity.ToList<ec_enginedata_propertyEntity>();
            ec_enginedata_propertyIBLL.SaveEngineProp(ProjectId, entityList);
            return Success("保存成功！");
        }
        #endregion
    }
}
