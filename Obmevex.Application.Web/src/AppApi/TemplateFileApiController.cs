/*
 * Serves template catalogue trees and template file records for a project. Each GET action calls a
 * business-layer object and turns any exception into a Fail response that carries only the
 * exception message. Getting a file record takes two lookups: the record is loaded first, and then
 * its FolderId selects the attached files that fill in FileId.
 */
using Obmevex.Application.Organization;
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Cache.Factory;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
using Obmevex.Application.Base.SystemModule;

namespace Obmevex.Application.Web.AppApi
{
    /// <summary>
    /// 报量模版文件
    /// </summary>
    [RoutePrefix("api/TemplateFileApi")]
    [HandlerApiLogin(FilterMode.Enforce)]
    [TokenAuthorize]
    public class TemplateFileApiController : WebApiControllerBase
    {

        ec_template_catalogueBLL ec_template_catalogueIBLL = new ec_template_catalogueBLL();
        ec_template_fileIBLL ec_template_fileIBLL = new ec_template_fileBLL();
        AnnexesFileIBLL annexesFileIBLL = new AnnexesFileBLL();

        /// <summary>
        /// 获取报量模版目录
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [ResponseType(typeof(List<TreeModel>))]
        public IHttpActionResult GetTemplateCatalogue(string projectId)
        {
            try
            {
                var data = ec_template_catalogueIBLL.GetTemplateCategory(projectId);
                return Success(data);
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        /// <summary>
        /// 获取文件实体
        /// </summary>
        /// <param name="templateFileID"></param>
        /// <param name="projectId"></param>
        /// <returns></returns>
        [HttpGet]
        [ResponseType(typeof(ec_template_fileEntity))]
        public IHttpActionResult GetEntity(string templateFileID, string projectId)
        {
            try
            {
                var entity = ec_template_fileIBLL.GetEntity(templateFileID, projectId);
                // If no record is found, reading entity.FolderId throws, and the catch returns
                // Fail with that message. With several attachments, only the first one in GetList
                // order supplies FileId. With none, FileId keeps whatever value GetEntity loaded.
                var filelist = annexesFileIBLL.GetList(entity.FolderId).ToList();
                if (filelist != null && filelist.Count>0)
                {
                    entity.FileId = filelist[0].F_Id;
                }
                return Success(entity);
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }




    }
}
