/*
 * Serves drawing catalogue endpoints for a project: reading one catalogue, adding one and editing
 * one. Add and edit both read the raw request body as JSON. They then load the catalogues that
 * share the entity's parent UpDrawingCatalogueID in that project and compare names. Add returns an
 * existing entry with the same name instead of inserting a second one. Edit refuses a name already
 * used by a different catalogue under the same parent.
 */
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Description;
using Obmevex.Util;
using Obmevex.Application.Base.SystemModule;
using Obmevex.Util.SqlSugar;

namespace Obmevex.Application.Web.AppApi
{
    /// <summary>
    /// 图纸目录接口
    /// </summary>
    [RoutePrefix("api/DrawingCatalogueApi")]
    [HandlerApiLogin(Obmevex.Util.FilterMode.Ignore)]
    [TokenAuthorize]
    public class DrawingCatalogueApiController : WebApiControllerBase
    {
        private ec_drawing_catalogueIBLL ec_drawing_catalogueIBLL = new ec_drawing_catalogueBLL();

        /// <summary>
        /// 获取图纸目录详情
        /// </summary>
        /// <param name="drawingCatalogueID"></param>
        /// <returns></returns>
        [HttpGet]
        [ResponseType(typeof(ec_drawing_catalogueEntity))]
        public IHttpActionResult GetEntity(string projectId, string drawingCatalogueID)
        {
            try
            {
                // The catalogue is looked up by its id within the given project, and the business
                // layer's result is wrapped in the success response.
                ec_drawing_catalogueEntity data = ec_drawing_catalogueIBLL.GetEntity(drawingCatalogueID, projectId);
                return Success(data);
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        /// <summary>
        /// 新增图纸目录
        /// </summary>
        /// <param name="projectId"></param>
        /// <returns></returns>
        [HttpPost]
        public IHttpActionResult AddDrawingCatalogue(string projectId)
        {
            try
            {
                String strCont;
                // The body is read synchronously through .Result and deserialized into the entity,
                // rather than bound from parameters.
                strCont = Request.Content.ReadAsStringAsync().Result;
                ec_drawing_catalogueEntity entity=   strCont.ToObject<ec_drawing_catalogueEntity>() ;
                List<ec_drawing_catalogueEntity> list = ec_drawing_catalogueIBLL.GetList("{UpDrawingCatalogueID:\""+ entity.UpDrawingCatalogueID + "\",\"ProjectId\":\""+ projectId + "\"}").ToList();
                // Names are compared with plain string equality, so the match is exact and
                // case-sensitive. If a match exists, the first one is returned with its stored id
                // and nothing is inserted.
                list=list.FindAll(x => x.DrawingCatalogueName == entity.DrawingCatalogueName);
                if (list!=null&&list.Count>0)
                {
                    entity = list[0];
                }
                else {
                    // Only a name not yet used under this parent leads to Create and insertion,
                    // and the inserted entity is returned.
                    entity.Create();
                    ec_drawing_catalogueIBLL.InertEntity(entity, projectId);
                }
                return Success(entity);
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }


        /// <summary>
        /// 编辑图纸目录
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public IHttpActionResult EditDrawingCatalogue(string projectId)
        {
            try
            {
                String strCont;
                strCont = Request.Content.ReadAsStringAsync().Result;
                ec_drawing_catalogueEntity entity = strCont.ToObject<ec_drawing_catalogueEntity>();
                List<ec_drawing_catalogueEntity> list = ec_drawing_catalogueIBLL.GetList("{UpDrawingCatalogueID:\"" + entity.UpDrawingCatalogueID + "\",\"ProjectId\":\"" + projectId + "\"}").ToList();
                list = list.FindAll(x => x.DrawingCatalogueName == entity.DrawingCatalogueName);
                if (list != null && list.Count > 0)
                {
                    // A match carrying the edited entity's own DrawingCatalogueID is allowed, so
                    // saving without renaming succeeds. Only a same-name sibling with a different
                    // id blocks the edit.
                    list = list.FindAll(x => x.DrawingCatalogueID!= entity.DrawingCatalogueID);
                    if (list != null && list.Count > 0)
                    {
                        return Fail("该图纸目录名称已经存在！");
                    }
                }

                // The entity is passed to EditEntity as deserialized from the body; the name check
                // above is the only validation in this action.
                ec_drawing_catalogueIBLL.EditEntity(entity, projectId);
                return Success("保存成功！");

            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }
    }
}
