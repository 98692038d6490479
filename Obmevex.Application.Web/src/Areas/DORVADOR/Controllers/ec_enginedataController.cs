/*
 * Serves the engineering-data (tag) pages. The view actions return pages, and the AJAX actions
 * list, page, fetch, save, delete and approve records by forwarding each call to the BLL held in
 * one field, together with the caller's ProjectId. Saving first rejects a TagNumber already used
 * in the project, then derives SerialNumber from the tag text. Deleting first checks the project's
 * cable table and refuses the whole batch if any record in it is bound to a cable. The paged
 * actions read the counts back from the Pagination object after the query and return them with the
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Obmevex.Util;
using Obmevex.Util.SqlSugar;
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Application.Web;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

namespace Obmevex.Application.Web.Areas.DORVADOR.Controllers
{
    public class ec_enginedataController : MvcControllerBase
    {
        /// <summary>
        /// One BLL instance is created per controller instance, and every data action below goes
        /// through it.
        /// </summary>
        private ec_enginedataIBLL ec_enginedataIBLL = new ec_enginedataBLL();

        #region 视图功能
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
        public ActionResult RecycleBin()
        {
            return View();
        }

        #endregion
        #region  获取数据
        /// <summary>
        /// Deserializes the grid's pagination JSON and passes that object to the query. It then
        /// reads total, page and records from the same object after the query, so the client gets
        /// whatever values it holds once the rows are fetched.
        /// </summary>
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetPageList(string pagination, string queryJson)
        {
            Pagination paginationobj = pagination.ToObject<Pagination>();
            var data = ec_enginedataIBLL.GetList(queryJson, paginationobj, true, true);
            var JsonData = new
            {
                rows = data,
                total = paginationobj.total,
                page = paginationobj.page,
                records = paginationobj.records
            };
            return Success(JsonData);
        }
        /// <summary>
        /// 回收站分页查询数据
        /// </summary>
        /// <param name="pagination"></param>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetRecycleBinPageList(string pagination, string queryJson)
        {
            Pagination paginationobj = pagination.ToObject<Pagination>();

            // The argument order here is the reverse of GetList: the Pagination object comes
            // first, then the query JSON.
            var data = ec_enginedataIBLL.GetRecycleBinPageList(paginationobj, queryJson);
            var JsonData = new
            {
                rows = data,
                total = paginationobj.total,
                page = paginationobj.page,
                records = paginationobj.records
            };
            return Success(JsonData);
        }

        /// <summary>
        /// Wraps the record under an 'entity' key, the shape the form reads. It passes through
        /// whatever GetEntity returns for an unknown key.
        /// </summary>
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetFormData(string keyValue, string ProjectId)
        {
            var data = ec_enginedataIBLL.GetEntity(keyValue, ProjectId);

            var JsonData = new
            {
                entity = data,
            };
            return Success(JsonData);
        }
        #endregion
        #region  提交数据
        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly]
        public ActionResult DeleteForm(string strEntity, string ProjectId)
        {
            // strEntity is a JSON array of records; only EngineDataID and TagNumber are used from
            // each one.
            var entitys = strEntity.ToObject<List<ec_enginedataEntity>>();
            var ids = entitys.Select(x=>x.EngineDataID).ToList();
            // Cables are stored in a per-project table whose name is derived from ProjectId, so
            // the query is pointed at it with AS.
            var tableName = ProjectSugar.TableName<ec_CableEntity>(ProjectId);
            List<ec_CableEntity> cableIdList = SqlSugarHelper.Db.Queryable<ec_CableEntity>().AS(tableName).Where(x => ids.Contains(x.EngineerDataID)).ToList();
            string res = "";
            // Adds one message line per bound cable, so a tag bound to two cables is listed twice.
            // First always finds a match because the ids were taken from entitys itself.
            cableIdList.ForEach(x=> {
                var d = entitys.First(y => x.EngineerDataID == y.EngineDataID);
                res += "位号" + d?.TagNumber + "，已绑定电缆,无法删除\n";
            });

            // Any bound cable rejects the whole request before anything is deleted.
            if(!string.IsNullOrEmpty(res))
            {
                return Fail(res);
            }
            // Each record is deleted by its own BLL call, one after another.
            foreach (var item in entitys)
            {
                ec_enginedataIBLL.DeleteEntity(item.EngineDataID, ProjectId);
            }

            return Success("删除成功！");
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly]
        public ActionResult SaveForm(string keyValue, string strEntity, string ProjectId)
        {
            var entity = strEntity.ToObject<ec_enginedataEntity>();
            // Looks up records in the same project with the same TagNumber, passing null instead
            // of a Pagination object.
            var entity_Temp = ec_enginedataIBLL.GetList(JsonConvert.SerializeObject(new { ProjectId = ProjectId, TagNumber = entity.TagNumber }), null, true, false).ToList();
            if (entity_Temp != null && entity_Temp.Count > 0)
            {
                // When editing (keyValue set), the record being edited is removed from the
                // matches, and any remaining match is a duplicate. When creating, any match at all
                // is a duplicate, and the first match's FullPathCN tells the user where that tag
                // already lives.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    entity_Temp = entity_Temp.FindAll(x => x.EngineDataID != keyValue);
                    if (entity_Temp != null && entity_Temp.Count > 0)
                    {
                        return Fail("位号不允许重复！");
                    }
                }
                else
                {
                    return Fail("位号不允许重复！在" + entity_Temp[0].FullPathCN + "中有一个相同位号的设备或电缆。");
                }
            }
            // SerialNumber is the tag with every occurrence of the type's English name removed and
            // the rest trimmed. For example, tag 'PT 101' with type 'PT' leaves '101', giving 101,
            // while 'PT-A' leaves '-A', which is not all digits, giving 0. When ObjectTypeNameEN
            // is empty, SerialNumber is kept as sent.
            if (!string.IsNullOrEmpty(entity.ObjectTypeNameEN))
            {
                var strNum = entity.TagNumber.Replace(entity.ObjectTypeNameEN,"").Trim();
                if (IsInteger(strNum))
                {
                    entity.SerialNumber = strNum.ToInt();
                }
                else
                {
                    entity.SerialNumber = 0;
                }
            }
            ec_enginedataIBLL.SaveEntity(keyValue, entity, ProjectId);
            return Success("保存成功！");
        }
        /// <summary>
        /// 判断一个字符串是否只由数字组成
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsInteger(string value)
        {
            // Empty input must return false here because the pattern alone, with its *, also
            // matches an empty string. In .NET, \d also matches non-ASCII Unicode digits.
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }
            return Regex.IsMatch(value, @"^\d*$");
        }

        /// <summary>
        /// Deserializes the records with ToList and passes the whole list to the BLL in one call,
        /// then answers with an approval-success message.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly]
        public ActionResult UpdateDataStatus(string strEntity, string ProjectId)
        {
            var entitys = strEntity.ToList<ec_enginedataEntity>();
            ec_enginedataIBLL.UpdateDataStatus(entitys, ProjectId);
            return Success("审批成功！");
        }
        #endregion
    }
}
