/*
 * Exposes lookup-table endpoints for a project: listing tables, adding a table, adding data rows,
 * and reading a table's structure or its data records. Each action passes its arguments to one
 * shared business object and wraps the result in a success response. None of the actions catch
 * exceptions, so failures propagate to the framework's handling instead of producing a Fail
 * result.
 */
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Util;
using System.Collections.Generic;
using System.Web;
using System.Web.Http;
using Obmevex.Application.TwoDevelopment.DORVADOR.ec_lookup;

namespace Obmevex.Application.Web.AppApi
{
    /// <summary>
    /// 查找表相关Api
    /// </summary>
    [RoutePrefix("api/LookupTableApi")]
    [HandlerApiLogin(FilterMode.Enforce)]
    public class LookupTableApiController : WebApiControllerBase
    {
        private ec_REFLOOKUPTABLEBLL bll = new ec_REFLOOKUPTABLEBLL();
        [HttpGet]
        public IHttpActionResult GetAll(string ProjectId)
        {
            var res = bll.GetList(ProjectId);
            return Success(res);
        }

        [HttpPost]
        public IHttpActionResult AddLookupTable(string ProjectId)
        {
            // Reads the raw request body synchronously and deserializes it with ToObject rather
            // than using model binding; a body that does not parse throws.
            var strResult = Request.Content.ReadAsStringAsync().Result;
            var data = strResult.ToObject<EC_REFLOOKUPTABLE>();
            var res = bll.AddLookupTable(ProjectId,data);
            return Success(res);
        }
        [HttpPost]
        public IHttpActionResult AddLookupTableData(string ProjectId)
        {
            var strResult = Request.Content.ReadAsStringAsync().Result;
            // The body must be a JSON array of rows, added in a single call for the given project.
            var data = strResult.ToObject<List<ec_REFLOOKUPTABLEData>>();
            var res=bll.AddLookupTableData(ProjectId, data);
            return Success(res);
        }
        [HttpGet]
        public IHttpActionResult GetStructure(string ProjectId, string lookupTableId)
        {
            var res= bll.GetLookupTableStructure(ProjectId, lookupTableId);
            return Success(res);
        }
        [HttpGet]
        public IHttpActionResult GetData(string ProjectId, string lookupTableId)
        {
            var res = bll.GetLookupDataRecord(ProjectId, lookupTableId);
            return Success(res);
        }

    }
}
