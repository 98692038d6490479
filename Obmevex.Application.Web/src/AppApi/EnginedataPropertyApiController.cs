/*
 * Serves a project's engine-data properties over Web API, under a class marked with login and
 * token attributes. Two POST actions, for updating and inserting properties by default, take a
 * project id and pass it to a shared business-logic field, turning any exception into a Fail
 * response. A GET action reads the properties of one engine in a project through a separate
 * business-logic instance.
 */
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Util;
using System;
using System.Web.Http;

namespace Obmevex.Application.Web.AppApi
{
    /// <summary>
    /// 设备属性
    /// </summary>
    [RoutePrefix("api/EnginedataPropertyApi")]
    [HandlerApiLogin(FilterMode.Enforce)]
    [TokenAuthorize]
    public class EnginedataPropertyApiController : WebApiControllerBase
    {
        #region 获取数据
        /// <summary>
        /// The UpdateEnginePropByDefault and InsertEnginePropByDefault actions both use this
        /// instance.
        /// </summary>
        ec_enginedata_propertyIBLL ec_enginedata_propertyIBLL = new ec_enginedata_propertyBLL();
        [HttpPost]
        public IHttpActionResult UpdateEnginePropByDefault(string ProjId)
        {
            try
            {
                this.ec_enginedata_propertyIBLL.UpdateEnginePropByDefault(ProjId);
                return Success("更新成功");
            }
            catch (Exception ex)
            {
                // The exception message goes back to the caller in the Fail result instead of
                // propagating.
                return Fail(ex.Message);
            }
        }
        [HttpPost]
        public IHttpActionResult InsertEnginePropByDefault(string ProjId)
        {
            try
            {
                this.ec_enginedata_propertyIBLL.InsertEnginePropByDefault(ProjId);
                return Success("插入成功");
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        /// <summary>
        /// 获取设备属性
        /// </summary>
        [HttpGet]
        public IHttpActionResult GetTagPropsById(string ProjId, string engineId)
        {
            // This action has no try/catch, so unlike the POST actions an exception here is not
            // turned into a Fail result.
            var ec_enginedata_propertyBLL = new ec_enginedata_propertyBLL();
            var res = ec_enginedata_propertyBLL.GetEnginePropById(ProjId, engineId);
            return Success(res);
        }
        #endregion

    }
}
