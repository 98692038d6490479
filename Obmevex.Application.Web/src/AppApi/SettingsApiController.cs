/*
 * Exposes project settings through GET and POST actions under api/SettingsApi. Each action passes
 * its projId, along with the request data, to one shared ec_projectSettingsBLL and wraps the
 * result with Success. Reading returns either the whole list or one setting looked up by name.
 * Writing saves one entity bound from the request, saves a JSON array read from the raw body one
 * item at a time, or deletes a setting by key. No action catches exceptions itself.
 */
using Obmevex.Application.Organization;
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Cache.Factory;
using Obmevex.Util;
using System.Collections.Generic;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;

namespace Obmevex.Application.Web.AppApi
{
    /// <summary>
    /// 参数设置
    /// </summary>
    [RoutePrefix("api/SettingsApi")]
    [HandlerApiLogin(FilterMode.Enforce)]
    public class SettingsApiController : WebApiControllerBase
    {
        ec_projectSettingsBLL ec_projectSettingsBLL = new ec_projectSettingsBLL();

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public IHttpActionResult GetList(string projId)
        {
            var data = ec_projectSettingsBLL.GetList(projId);
            return Success(data);
        }

        /// <summary>
        /// 获取实体类
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public IHttpActionResult GetEntity(string settingName, string projId)
        {
            var data = ec_projectSettingsBLL.GetEntity(settingName,projId);
            return Success(data);
        }

        /// <summary>
        /// 保存实体
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public IHttpActionResult SaveEntity(ec_projectSettingsEntity entity, string projId)
        {
            ec_projectSettingsBLL.SaveEntity(entity,projId);
            return Success("");
        }

        /// <summary>
        /// 保存实体
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public IHttpActionResult SaveEntitys(string projId)
        {
            // The body is read as a raw string and waited on synchronously, because this action
            // binds no entity list as a parameter; projId is still bound from the URI.
            var postData = Request.Content.ReadAsStringAsync().Result;
            var list = postData.ToObject<List<ec_projectSettingsEntity>>();
            // Items are saved one call at a time in body order, so if one throws, the items before
            // it have already been passed to SaveEntity. An empty array saves nothing and still
            // returns Success.
            foreach (var item in list)
            {
                ec_projectSettingsBLL.SaveEntity(item, projId);
            }
            return Success("");
        }

        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        [HttpPost]
        public IHttpActionResult DeleteEntity(string keyValue, string projId)
        {
            ec_projectSettingsBLL.DeleteEntity(keyValue, projId);
            return Success("");
        }


    }
}
