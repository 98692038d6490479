/*
 * Exposes HTTP endpoints for a project's cases: listing them, saving a case catalogue entry, and
 * switching the active case for a set of engineering data. Every action delegates to
 * business-layer classes and wraps any exception into a failure result carrying only the exception
 * message. The catalogue save depends on a per-project parent data item with code
 * Be_CaseCatalogue, creating it on first use before adding the named entry under it.
 */
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Web.Http;

namespace Obmevex.Application.Web.AppApi
{
    /// <summary>
    /// 工况相关接口
    /// </summary>
    [RoutePrefix("api/CaseApi")]
    [HandlerApiLogin(FilterMode.Login)]
    [TokenAuthorize]
    public class CaseApiController : WebApiControllerBase
    {
        #region 服务依赖穿件
        /// <summary>
        /// Created once per controller instance in the constructor and shared by GetCases and
        /// SwitchCase.
        /// </summary>
        private ec_CaseBLL ec_CaseBLL;

        public CaseApiController(  )
        {
            this.ec_CaseBLL = new ec_CaseBLL();
        }
        #endregion

        #region 获取工况列表
        [HttpGet]
        public IHttpActionResult GetCases(string ProjectId)
        {
            try
            {
                // The filter is a JSON string built by concatenation, so a ProjectId of P1 becomes
                // {"ProjectId":"P1"}.
                var cases = this.ec_CaseBLL.GetList("{\"ProjectId\":\""+ ProjectId + "\"}", null);
                return Success(cases);
            }
            catch(Exception ex)
            {
                return Fail(ex.Message);
            }
        }
        #endregion

        [HttpPost]
        public IHttpActionResult SaveLoadCatalogue(string ProjectId, string Id, string Name)
        {
            try
            {
                ec_dataitemBLL dataitemBLL = new ec_dataitemBLL();
                // Looks up the project's catalogue parent item; a missing one means no catalogue
                // entry has been saved for this project yet.
                var dataitem = dataitemBLL.GetEntity("Be_CaseCatalogue", ProjectId);
                if (dataitem == null)
                {// 创建父项
                    dataitem = new ec_dataitemEntity
                    {
                        DataItemCode = "Be_CaseCatalogue",
                        DataItemName = "Be_CaseCatalogue"
                    };
                    dataitemBLL.SaveEntity("", dataitem,ProjectId);
                    // Re-reads the parent after saving because the detail below needs its
                    // DataItemID, which the in-memory object built here does not set.
                    dataitem = dataitemBLL.GetEntity("Be_CaseCatalogue", ProjectId);
                }
                // Name fills the code, Chinese and English name fields alike, and the entry is
                // saved as enabled.
                var dataitemdetail = new ec_dataitemdetailEntity
                {
                    DataItemID = dataitem.DataItemID,
                    DataItemCode = Name,
                    DataItemName = Name,
                    DataItemNameEN = Name,
                    IsEnabled=1
                };
                dataitemBLL.SaveDetailEntity(Id, dataitemdetail, ProjectId);
                return Success("OK");
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }
        [HttpPost]
        public IHttpActionResult SwitchCase(string ProjectId,string NewCaseId, [FromBody] List<string> EngineDatas)
        {
            try
            {
                // The body carries the engineering data IDs to switch, and the result of the
                // business call is returned unchanged.
                var caseThing = this.ec_CaseBLL.SwitchCase(ProjectId,EngineDatas,NewCaseId);
                return Success(caseThing);
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }
    }
}
