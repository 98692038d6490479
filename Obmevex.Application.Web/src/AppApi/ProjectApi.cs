/*
 * Serves two HTTP GET endpoints under api/ProjectApi. One pages through the projects returned for
 * a user id. The other gathers a project's drawing, template and object-type trees plus a user's
 * notifications into one response.
 */
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;

namespace Obmevex.Application.Web.AppApi
{
    /// <summary>
    /// 项目相关Api
    /// </summary>
    [RoutePrefix("api/ProjectApi")]
    public class ProjectApiController : WebApiControllerBase
    {
        /// <summary>
        /// 获取登录用户参与的项目列表
        /// </summary>
        [HttpGet]
        public IHttpActionResult GetProjectSelectPageList(int pageNo, int pageSize)
        {
            try
            {
                ec_projectIBLL bll = new ec_projectBLL();
                string UserId = "{}";
                // Page number and size come straight from the query string, and results are
                // ordered by CreateTime descending.
                Pagination pagination = new Pagination();
                pagination.page = pageNo;
                pagination.rows = pageSize;
                pagination.sidx = "CreateTime ";
                pagination.sord = "DESC";
                // Records starts at zero and is read back after the query, so the response reports
                // whatever total and record count the business layer leaves on this object.
                pagination.records = 0;
                Logger.Info("开始GetProjectSelectPageList" + "\r\n");
                var list = bll.GetListUnderUser(pagination, UserId);
                var result = new { list, total = pagination.total, records = pagination.records };
                Logger.Info("返回GetProjectSelectPageList，共：" + list.Count().ToString() + "个项目" + "\r\n");
                return Success(result);
            }
            catch (Exception ex)
            {
                // Any exception becomes a Fail result that carries only the exception message.
                return Fail(ex.Message);
            }
        }

        /// <summary>
        /// Runs six lookups for the project and returns them as Name/Value pairs in a fixed order.
        /// It has no catch, so a failing lookup is not turned into a Fail result.
        /// </summary>
        [HttpGet]
        public IHttpActionResult InitProjInfo(string ProjId, string User)
        {
            ec_drawing_catalogueBLL dc_bll = new ec_drawing_catalogueBLL();
            ec_template_catalogueBLL tc_bll = new ec_template_catalogueBLL();
            ec_objecttypeBLL ot_bll = new ec_objecttypeBLL();
            ec_notificationBLL nofic_bll = new ec_notificationBLL();
            List<TreeModel> DrawingCataTree = dc_bll.GetDrawingCategory(ProjId, "0");
            List<TreeModel> DrawingTypeTree = dc_bll.GetDrawingCategoryByType(ProjId);
            List<TreeModel> DrawingSysTree = dc_bll.GetDrawingCatalogueBySystem(ProjId);
            List<TreeModel> TemplateData = tc_bll.GetTemplateCategory(ProjId);
            List<TreeModel> ObjTypeData = ot_bll.GetObjectTypeData3Level(ProjId, "0", "");
            // Notifications are the only data filtered by the User argument as well as the
            // project.
            var notify = nofic_bll.GetUserAllNotification(ProjId, User);
            List<object> ans = new List<object>() {
                new { Name = "图纸树（按目录）", Value = DrawingCataTree },
                new { Name = "图纸树（按类型）", Value = DrawingTypeTree },
                new { Name = "图纸树（按系统）", Value = DrawingSysTree },
                new { Name = "样板文件树", Value = TemplateData },
                new { Name = "对象类型树", Value = ObjTypeData },
                new { Name = "对象类型树（带位号和图纸信息）", Value = "后续独立查询" },
                new { Name = "通知", Value = notify },
            };
            return Success(ans);

        }
    }

}
