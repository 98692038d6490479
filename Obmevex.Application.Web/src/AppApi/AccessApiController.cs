/*
 * Exposes two GET endpoints under api/AccessApi that read a project's access data through the
 * ec_access business layer and wrap the result in Success. The class sets its login filter mode to
 * Ignore, but each action carries its own attribute with Enforce.
 */
namespace Obmevex.Application.Web.AppApi
{
    using Obmevex.Application.TwoDevelopment.DORVADOR;
    using Obmevex.Util;
    using System.Net.Http;
    using System.Web;
    using System.Web.Http;
    using System.Web.Http.Description;

    /// <summary>
    /// 授权类接口
    /// </summary>
    [RoutePrefix("api/AccessApi")]
    [Obmevex.Util.HandlerApiLoginAttribute(FilterMode.Ignore)]
    public class AccessApiController : WebApiControllerBase
    {
        /// <summary>
        /// 按访问权限获得授权列表
        /// </summary>
        /// <param name="ProjectId">项目Id</param>
        /// <param name="EntityTableID">目标表TableId</param>
        /// <returns></returns>
        [HttpGet]
        [Obmevex.Util.HandlerApiLoginAttribute(FilterMode.Enforce)]
        public IHttpActionResult GetListByAccessType(string ProjectId, string EntityTableID)
        {
            // Builds the filter as a JSON-like string with unquoted keys and the two values
            // inserted as given, e.g. ProjectId p1 and table t2 give {ProjectId:"p1",
            // EntityTableID: "t2"}.
            var queryJson = "{ProjectId:\"" + ProjectId + "\", EntityTableID: \"" + EntityTableID + "\"}";
            // The true flag is passed straight through to GetList.
            var data = new ec_accessBLL().GetList(queryJson, true);
            return Success(data);
        }


        /// <summary>
        /// 获得能够编辑图纸的所有人，用于发送通知时选择，可以同时选择多个用户。
        /// </summary>
        /// <param name="ProjectId"></param>
        /// <param name="DrawingID"></param>
        /// <returns></returns>
        [HttpGet]
        [Obmevex.Util.HandlerApiLoginAttribute(FilterMode.Enforce)]
        public IHttpActionResult GetAllUsersCanEditDrawing(string ProjectId, string DrawingID)
        {
            // Both ids go to the business layer unchanged; no checks or error handling happen
            // here, so exceptions are not turned into Fail results.
            var data = new ec_accessBLL().GetAllUsersCanEditDrawing(ProjectId,DrawingID);
            return Success(data);
        }
    }
}
