/*
 * Returns a project's property tree with one extra tag-number branch appended, built in code from
 * a project setting rather than from stored properties. The constructor creates the property
 * business object that the single action uses.
 */
namespace Obmevex.Application.Web.AppApi
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web;
    using System.Net.Http;
    using System.Web.Http;
    using Obmevex.Application.TwoDevelopment.DORVADOR;
    using Obmevex.Util;
    using System.Web.Http.Description;

    /// <summary>
    /// 属性类接口
    /// </summary>
    [RoutePrefix("api/PropertyApi")]
    [Obmevex.Util.HandlerApiLoginAttribute(FilterMode.Ignore)]
    [Obmevex.Util.TokenAuthorize]
    public class PropertyApiController : WebApiControllerBase
    {
        private ec_propertyIBLL ec_propertyIBLL;
        public PropertyApiController()
        {
            this.ec_propertyIBLL = new ec_propertyBLL();

        }

        /// <summary>
        /// 获取全部属性列表（属性树型结构）
        /// </summary>
        /// <param name="ProjectId">项目Id</param>
        /// <returns>属性列表</returns>
        [HttpGet]
        public IHttpActionResult GetAllProps(string ProjectId)
        {
            try
            {
                
                // The stored properties come back as a list of top-level tree nodes, and the extra
                // branch is appended to this list.
                var jsonData = ec_propertyIBLL.GetPropTreeData(ProjectId, false);
                //构造 位号
                var tableName = ProjectSugar.TableName<ec_projectSettingsEntity>(ProjectId);
                // First with a predicate yields null when no setting is named
                // TagNumber_CADBlockAlias; the next line checks for this.
                var tagNumberSettInfo = Obmevex.Util.SqlSugar.SqlSugarHelper.Db.Queryable<ec_projectSettingsEntity>().AS(tableName).First(x => x.SettingName == "TagNumber_CADBlockAlias");
                // The tag-number property is not a stored row. It uses -8624 as both PropertyID
                // and PropertyGID, and its CADBlockAlias is the setting's value or empty when the
                // setting is missing.
                var tagNumberProp = new ec_propertyEntity { PropertyID = "-8624", PropertyName = "TagNumber", PropertyGID = "-8624", CADBlockAlias = tagNumberSettInfo == null ? "" : tagNumberSettInfo.SettingValue };
                // The parent reuses -8624 as its id, so the child's parentId points at it.
                var parentNode = new TreeModel { id = "-8624", text = "位号" };
                parentNode.ChildNodes = new List<TreeModel>();
                // NodeExtData carries only the alias and id, not the whole entity.
                parentNode.ChildNodes.Add(new TreeModel { id = tagNumberProp.PropertyID, parentId = tagNumberProp.PropertyGID, text = tagNumberProp.PropertyName, NodeExtData = new { tagNumberProp.CADBlockAlias, tagNumberProp.PropertyID } });
                // Because it is appended last, the tag-number branch follows the stored property
                // groups.
                jsonData.Add(parentNode);
                return Success(jsonData);
            }
            catch (Exception ex)
            {
                // Any failure, including in the settings query, returns only the exception
                // message.
                return Fail(ex.Message);
            }
        }
    }
}
