/*
 * Maintains synchronization relation rows through MVC actions: a view, a full list, one record by
 * key, and a batch save. Lookups take only a key, with no project id. Save receives a JSON array
 * of entities and hands the whole list to the business object under one main business table id.
 * There is no delete action.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Util;
using Obmevex.Application.Web.Controllers;

namespace Obmevex.Application.Web.Areas.DORVADOR.Controllers
{
    /// <summary>
    /// 描 述：同步关系表
    /// </summary>
    public class ec_synrel_tableController : MvcControllerBase
    {
        private ec_synrel_tableIBLL ec_synrel_tableIBLL = new ec_synrel_tableBLL();

        [HttpGet]
        public ActionResult Index()
        {
            return View();
        }
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetList(string queryJson)
        {
            var data = ec_synrel_tableIBLL.GetList(queryJson);
            return Success(data);
        }
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetFormData(string keyValue)
        {
            // Only keyValue is used; unlike the sibling controllers, no project id is passed.
            var data = ec_synrel_tableIBLL.GetEntity(keyValue);
            var JsonData = new
            {
                entity = data,
            };
            return Success(JsonData);
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly]
        public ActionResult SaveForm(string mainBusinessTableID, string strEntityList)
        {
            // strEntityList must be a JSON array of entities; the whole list goes to SaveEntity
            // with mainBusinessTableID in one call.
            List<ec_synrel_tableEntity> entityList = strEntityList.ToList<ec_synrel_tableEntity>();
            ec_synrel_tableIBLL.SaveEntity(mainBusinessTableID, entityList);
            return Success("保存成功！");
        }
    }
}
