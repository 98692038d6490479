/*
 * Manages per-project settings records. Listing, delete and save go through the settings business
 * object. The paged list and the single-record lookup instead query the database directly through
 * SqlSugar. They use a table name that ProjectSugar derives from the ProjectId, so each project's
 * settings are read from their own table.
 */
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Util;
using Obmevex.Util.SqlSugar;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Newtonsoft.Json.Linq;

namespace Obmevex.Application.Web.Areas.DORVADOR.Controllers
{
    public class ec_ProjectSettingsController : MvcControllerBase
    {
        /// <summary>
        /// Typed as the concrete BLL class rather than an interface, and shared by GetList,
        /// DeleteForm and SaveForm.
        /// </summary>
        ec_projectSettingsBLL ec_projectSettingsIBLL = new ec_projectSettingsBLL();

        [HttpGet]
        public ActionResult Index()
        {
            return View();
        }

        [HttpGet]
        public ActionResult Form()
        {
            return View();
        }

        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetList(string queryJson)
        {
            IEnumerable<ec_projectSettingsEntity> data = ec_projectSettingsIBLL.GetList(queryJson);
            return Success(data);
        }

        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetPageList(string pagination, string queryJson)
        {
            Pagination paginationobj = pagination.ToObject<Pagination>();
            paginationobj.sidx = "OrderID ";
            paginationobj.sord = "ASC";
            // ProjectId and SettingName come from the query JSON. The ?. operator turns a missing
            // key into null instead of throwing.
            JObject jObject = queryJson.ToJObject();
            var ProjectId = jObject["ProjectId"]?.ToString();
            var SettingName = jObject["SettingName"]?.ToString();

            // Resolves the settings table for this project. The queries below use it through AS in
            // place of the entity's default table.
            var TableName = ProjectSugar.TableName<ec_projectSettingsEntity>(ProjectId);

            
            int TotalCount = 0;
            // WhereIF adds the SettingName substring filter only when a name was given, so an
            // empty name lists every setting. ToPageList skips (page-1)*rows rows and takes rows
            // of them; page 2 with 20 rows returns rows 21 to 40. TotalCount is set through ref to
            // the count of all matching rows.
            var data=SqlSugarHelper.Db.Queryable<ec_projectSettingsEntity>().AS(TableName).WhereIF(!String.IsNullOrEmpty(SettingName),a=>a.SettingName.Contains(SettingName)).ToPageList(paginationobj.page, paginationobj.rows, ref TotalCount);

            // Copies the count of all matching rows into records before the response object is
            // built from paginationobj.
            paginationobj.records = TotalCount;
            var jsonData = new
            {
                rows = data,
                total = paginationobj.total,
                page = paginationobj.page,

                records = paginationobj.records
            };
            return Success(jsonData);
        }

        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetFormData(string keyValue, string ProjectId)
        {
            var TableName = ProjectSugar.TableName<ec_projectSettingsEntity>(ProjectId);

            // Fetches the single setting whose SettingID equals the key from the project's table.
            // When none matches, setting is sent as null.
            ec_projectSettingsEntity data = SqlSugarHelper.Db.Queryable<ec_projectSettingsEntity>().AS(TableName).First(x => x.SettingID   == keyValue);
            var jsonData = new
            {
                
                setting = data
            };

            return Success(jsonData);
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly(false)]
        public ActionResult DeleteForm(string keyValue, string ProjectId)
        {
            // Unlike the other controllers here, this BLL takes the key first and the project id
            // second.
            ec_projectSettingsIBLL.DeleteEntity(keyValue, ProjectId);
            return Success("删除成功！");
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly(false)]
        public ActionResult SaveForm(string keyValue, string strEntity, string ProjectId)
        {
            ec_projectSettingsEntity entity = strEntity.ToObject<ec_projectSettingsEntity>();
            // The key from the request overwrites any SettingID in the posted JSON, so the
            // request's key always decides which record is saved.
            entity.SettingID = keyValue;
            ec_projectSettingsIBLL.SaveEntity(entity, ProjectId);
            return Success("保存成功！");
        }
    }
}
