/*
 * Serves a paged, filterable view of wire group property history rows for one project. GetPageList
 * parses the paging and filter JSON, picks the project's own history table and lets SqlSugar count
 * and page the rows.
 */
using Obmevex.Util;
using Obmevex.Application.TwoDevelopment.DORVADOR;
using System;
using System.Web.Mvc;
using Obmevex.Util.SqlSugar;
using Newtonsoft.Json.Linq;

namespace Obmevex.Application.Web.Areas.DORVADOR.Controllers
{
    public class ec_wire_group_propertyhisController : MvcControllerBase
    {
        // GET: DORVADOR/ec_wire_group_propertyhis
        [HttpGet]
        public ActionResult Index()
        {
            return View();
        }
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetPageList(string pagination, string queryJson)
        {
            Pagination paginationobj = pagination.ToObject<Pagination>();
            JObject jObject = queryJson.ToJObject();
            // ProjectId is required: without that key the indexer returns null and ToString
            // throws. The two filters below use ?. and may be absent.
            string ProjectId = jObject["ProjectId"].ToString();
            string WireGroupID = jObject["WireGroupID"]?.ToString();
            string PropertyName = jObject["PropertyName"]?.ToString();
            string TableName = ProjectSugar.TableName<ec_wire_group_propertyhisEntity>(ProjectId);
            int totalnum = 0;//返回总记录数
            int totalpage = 0;//返回可以分多少页
            // WhereIF adds each filter only when its value is non-empty, and PropertyName matches
            // as a substring. ToPageList fills totalnum with the matching row count and totalpage
            // with the page count; for example, 45 rows at 20 per page give 3.
            var list = SqlSugarHelper.Db.Queryable<ec_wire_group_propertyhisEntity>().AS(TableName)
                .WhereIF(!string.IsNullOrEmpty(WireGroupID), x => x.WireGroupID == WireGroupID)
                .WhereIF(!string.IsNullOrEmpty(PropertyName),x=>x.PropertyName.Contains(PropertyName))
                .ToPageList(paginationobj.page, paginationobj.rows, ref totalnum, ref totalpage);
            // records holds the row count and total holds the page count, matching the fields the
            // other list actions return.
            paginationobj.records = totalnum;
            paginationobj.total = totalpage;
            var jsonData = new
            {
                rows = list,
                total = paginationobj.total,
                page = paginationobj.page,
                records = paginationobj.records
            };
            return Success(jsonData);
        }
    }
}
