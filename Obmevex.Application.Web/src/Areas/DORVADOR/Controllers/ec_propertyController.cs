/*
 * Serves the property-definition pages of a project and the JSON calls behind them, covering
 * queries, saves, deletes and the links between properties and object types. Most actions pass
 * their arguments to the two business-layer objects below and wrap the result with Success or
 * Fail. A few actions query SqlSugarHelper.Db directly, against a per-project table name that
 * ProjectSugar.TableName builds from ProjectId. The key "-8624" is handled apart from the property
 * table: its record is built in memory, and its one editable value, CADBlockAlias, is read from
 * and written to the project settings row named "TagNumber_CADBlockAlias".
 */
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Util;
using Obmevex.Util.SqlSugar;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
namespace Obmevex.Application.Web.Areas.DORVADOR.Controllers
{
    public class ec_propertyController : MvcControllerBase
    {
        /// <summary>
        /// Property-table operations go through ec_propertyIBLL; object-type-to-property link
        /// operations go through ec_objecttypepIBLL.
        /// </summary>
        ec_propertyIBLL ec_propertyIBLL = new ec_propertyBLL();
        ec_objecttypepIBLL ec_objecttypepIBLL = new ec_objecttypepBLL();

        #region 视图功能
        /// <summary>
        /// Each view action returns the view named after the action, with no model.
        /// </summary>
        [HttpGet]
        public ActionResult Index()
        {
            return View();
        }

        [HttpGet]
        public ActionResult Form()
        {
            return View();
        }

        [HttpGet]
        public ActionResult SelectProperty()
        {
            return View();
        }

        [HttpGet]
        public ActionResult PropertyDependent()
        {
            return View();
        }

        [HttpGet]
        public ActionResult SelectObjectType()
        {
            return View();
        }
        #endregion

        #region 获取数据

        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetPageList(string pagination, string queryJson, string engineDataID = "", string caseID = "")
        {
            Pagination paginationobj = pagination.ToObject<Pagination>();
            // Any sort column or direction sent by the client is overwritten, so rows come back
            // ascending by OrderID.
            paginationobj.sidx = "OrderID ";
            paginationobj.sord = "ASC";
            // total and records are read from paginationobj after this call, so the paging figures
            // in the response come from GetList.
            IEnumerable<ec_propertyEntity> list = ec_propertyIBLL.GetList(queryJson, engineDataID, paginationobj);
            var jsonData = new
            {
                rows = list,
                total = paginationobj.total,
                page = paginationobj.page,
                records = paginationobj.records
            };
            return Success(jsonData);
        }

        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetPageList2(string ProjectId, string ObjectTypeID, string PropertyGID)
        {
            // An empty or null PropertyGID returns a success response with null data and runs no
            // query.
            if (string.IsNullOrEmpty(PropertyGID))
            {
                return Success((string)null);
            }
            IEnumerable<ec_propertyEntity> list = ec_propertyIBLL.GetObjectLinkedProps(ProjectId, ObjectTypeID, PropertyGID);
            return Success(list);
        }

        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetFormData(string keyValue, string ProjectId)
        {
            // For this key no property row is loaded; a TagNumber record is assembled here
            // instead.
            if (keyValue == "-8624")
            {
                var tableName = ProjectSugar.TableName<ec_projectSettingsEntity>(ProjectId);
                // First yields null when the project has no such setting, and CADBlockAlias then
                // becomes an empty string.
                var projSetting = SqlSugarHelper.Db.Queryable<ec_projectSettingsEntity>().AS(tableName).First(x => x.SettingName == "TagNumber_CADBlockAlias");
                ec_propertyEntity entity = new ec_propertyEntity()
                {
                    PropertyID = "-8624",
                    PropertyGID = "-8624",
                    PropertyName = "TagNumber",
                    PropertyNameEN = "TagNumber",
                    PropertyType = "00001",
                    OrderID=1,
                    CADBlockAlias= projSetting==null?"": projSetting.SettingValue,
                    BasicGroup=1
                };
                // The record is wrapped under the member name "entity" so the response has the
                // same shape as the normal path below.
                var jsonData1 = new
                {
                    entity
                };
                return Success(jsonData1);

            }



            ec_propertyEntity entity1 = ec_propertyIBLL.GetEntity(keyValue,ProjectId);
            var jsonData = new
            {
                entity= entity1
            };
            return Success(jsonData);
        }

        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetTree(string ProjectId)
        {
            var data = ec_propertyIBLL.GetTree(ProjectId);
            return Success(data);
        }

        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetPropTreeData(string ProjectId, bool isShowCheck = false)
        {
            var data = ec_propertyIBLL.GetPropTreeData(ProjectId,isShowCheck);
            return Success(data);
        }
        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetPropTreeDataByType(string ProjectId,string ObjectTypeId, bool isShowCheck = false, string exceptionProp="")
        {
            var data = ec_propertyIBLL.GetPropTreeDataByType(ProjectId, ObjectTypeId, isShowCheck, exceptionProp);
            return Success(data);
        }

        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetObjectTypePById(string objectTypeID,string ProjectId)
        {
            IEnumerable<ec_objecttypepEntity> list = ec_objecttypepIBLL.GetObjectTypePById(objectTypeID,ProjectId, false);
            return Success(list);
        }
        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetObjectTypeP(string objectTypeID,string propertyID, string ProjectId)
        {
            var tableName = ProjectSugar.TableName<ec_objecttypepEntity>(ProjectId);
            // Returns the single link row for this object type and property, or null data if they
            // are not linked.
            var item= SqlSugarHelper.Db.Queryable<ec_objecttypepEntity>().AS(tableName).First(x=>x.ObjectTypeID== objectTypeID&&x.PropertyID== propertyID);
            return Success(item);
        }
        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetObjectTypeAssigned2Property(string propertyID, string ProjectId)
        {
            IEnumerable<ec_objecttypepEntity> list = ec_objecttypepIBLL.GetPropertyByObjectId(propertyID, ProjectId);
            return Success(list);
        }
        #endregion

        #region 提交数据
        [HttpPost]
        [AjaxOnly(false)]
        public ActionResult DeleteForm(string keyValue, string ProjectId)
        {
            // keyValue is the property ID; removal within the project's tables is done by
            // DeleteEntity.
            ec_propertyIBLL.DeleteEntity(keyValue, ProjectId);
            return Success("删除成功！");
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly(false)]
        public ActionResult SaveForm(string keyValue, string strEntity,string ProjectId)
        {
            ec_propertyEntity entity = strEntity.ToObject<ec_propertyEntity>();
            // For this key only CADBlockAlias from the posted entity is kept, stored as a project
            // setting; the other fields and the name check below are skipped.
            if (keyValue == "-8624")
            {
                ec_projectSettingsEntity projSetting = new ec_projectSettingsEntity();
                projSetting.SettingName = "TagNumber_CADBlockAlias";
                projSetting.SettingValue = entity.CADBlockAlias;
                var tableName = ProjectSugar.TableName<ec_projectSettingsEntity>(ProjectId);
                // Upsert by setting name: with no existing row, a new GUID becomes the SettingID
                // and the row is inserted; otherwise the existing SettingID is reused so the
                // update targets that row.
                var item = SqlSugarHelper.Db.Queryable<ec_projectSettingsEntity>().AS(tableName).First(x => x.SettingName == "TagNumber_CADBlockAlias");
                if (item == null)
                {
                    projSetting.SettingID = Guid.NewGuid().ToString();
                    SqlSugarHelper.Db.Insertable(projSetting).AS(tableName).ExecuteCommand();
                }
                else
                {
                    projSetting.SettingID = item.SettingID;
                    SqlSugarHelper.Db.Updateable(projSetting).AS(tableName).ExecuteCommand();
                }
                

                return Success("保存成功！");
            }

            // Loads every property of the project with no paging, using a queryJson string built
            // here, then keeps only those whose name equals the posted name.
            List<ec_propertyEntity> list = ec_propertyIBLL.GetList("{ProjectId:\"" + ProjectId + "\"}", "", null).ToList();
            list = list.FindAll(x => x.PropertyName == entity.PropertyName);
            if (list != null && list.Count > 0)
            {
                // An empty keyValue means a new property, so any match is a duplicate. When
                // editing, the property's own row is excluded first. For example, when property
                // "A1" is saved still named "Voltage", its own row is the only match, so the save
                // passes; if another property is also named "Voltage", the save fails.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    list = list.FindAll(x => x.PropertyID != keyValue);
                    if (list != null && list.Count > 0)
                    {
                        return Fail("属性名称不允许重复！");
                    }
                }
                else
                {
                    return Fail("属性名称不允许重复！");
                }
            }


            // Reached only when no other property in the project has the same name; an empty
            // keyValue is passed on to SaveEntity unchanged.
            ec_propertyIBLL.SaveEntity(keyValue, entity, ProjectId);
            return Success("保存成功！");
        }
        [HttpPost]
        [AjaxOnly(false)]
        public ActionResult SaveObjectTypeP(string objectTypeID, string ProjectId,[System.Web.Http.FromBody] List<ec_objecttypepEntity> entityList)
        {
            // A missing body binds to null, and the action then reports success with an empty
            // message without saving anything.
            if (entityList == null)
            {
                return Success("");
            }
            // Saves the posted link rows as the property set of one object type.
            ec_objecttypepIBLL.SaveEntityByObjectType(objectTypeID, entityList, ProjectId);
            return Success("保存成功！");
        }
        [HttpPost]
        [AjaxOnly(false)]
        public ActionResult SavePropertyO(string propertyID, string objectTypeIDs, string ProjectId)
        {
            // Links one property to the object types given in objectTypeIDs; that string is passed
            // unparsed to SaveEntityByProperty.
            ec_objecttypepIBLL.SaveEntityByProperty(propertyID, objectTypeIDs, ProjectId);
            return Success("保存成功！");
        }
        #endregion
    }
}
