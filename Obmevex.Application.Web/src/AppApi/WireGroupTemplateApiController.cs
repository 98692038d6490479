/*
 * Exposes wire group templates over a Web API: each action calls one shared template
 * business-logic object and returns its result as Success, or any exception message as Fail.
 */
using Obmevex.Application.Organization;
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Util;
using System;
using System.Web.Http;

namespace Obmevex.Application.Web.AppApi
{
    [TokenAuthorize]
    [HandlerApiLogin(FilterMode.Ignore)]
    public class WireGroupTemplateApiController : WebApiControllerBase
    {
        /// <summary>
        /// 线组模板
        /// </summary>
        ec_Wire_Group_TemplateIBLL ec_Wire_Group_TemplateIBLL = new ec_Wire_Group_TemplateBLL();


        /// <summary>
        /// /获取线组模板
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public IHttpActionResult GetList()
        {
            try
            {
                // The query is a fixed JSON string and the second argument is null, so the result
                // never depends on the request.
                var data = ec_Wire_Group_TemplateIBLL.GetList("{\"ProjectId\":\"\"}", null);
                return Success(data);
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        /// <summary>/// 初始化项目设计线组模板/// </summary>
        [HttpPost]
        public IHttpActionResult InitProjectWireGroupTemplate(string WireGroupTemplateID, string projId)
        {
            try
            {
                // A null, empty or whitespace-only project id is refused before the business layer
                // runs; WireGroupTemplateID is passed on unchecked.
                if (string.IsNullOrWhiteSpace(projId))
                {
                    return Fail("请选择项目！");
                }

                ec_Wire_Group_TemplateIBLL.InitProjectWireGroupTemplate(WireGroupTemplateID, projId);
                // The reply carries only "OK", not the initialized data.
                return Success("OK");
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

    }
}
