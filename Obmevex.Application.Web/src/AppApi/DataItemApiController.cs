/*
 * Serves data dictionary endpoints: saving and deleting dictionary detail rows in a project's
 * tables, reading detail lists, and reading measuring units. Project tables are resolved from the
 * project id with ProjectSugar.TableName and queried through SqlSugarHelper.Db, while saves,
 * deletes and list reads go to the business-layer objects held in the fields. GetDetails with a
 * project id first creates the standard dictionary categories that are missing, all in one
 * transaction. For the signal-group code it also adds a detail row for each wire-group signal
 * value that has none. It then returns the list read through the business layer.
 */
using Obmevex.Application.Base.SystemModule;
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Util;
using Obmevex.Util.SqlSugar;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Description;

namespace Obmevex.Application.Web.AppApi
{
    /// <summary>
    /// 数据字典接口
    /// </summary>
    [RoutePrefix("api/DataItemApi")]
    [HandlerApiLogin(Obmevex.Util.FilterMode.Enforce)]
    public class DataItemApiController : WebApiControllerBase
    {
        /// <summary>
        /// These business-layer objects are created once per controller instance. dataItemIBLL
        /// serves the detail list when no project id is given, and ec_dataitemIBLL serves the
        /// project-scoped tables.
        /// </summary>
        private DataItemIBLL dataItemIBLL = new DataItemBLL();
        private ec_dataitemIBLL ec_dataitemIBLL = new ec_dataitemBLL();

        /// <summary>
        /// 手动添加字典
        /// </summary>
        /// <param name="strEntity"></param>
        /// <returns></returns>
        [HttpPost]
        [HandlerApiLogin(FilterMode.Enforce)]
        public IHttpActionResult SaveDetailForm(ec_dataitemdetailEntity strEntity, string ProjectId)
        {
            // Looks up a category in the project's category table that matches the detail's
            // DataItemID or its ItemCode. The save goes ahead only when such a category exists and
            // the entity has both a name and a code; otherwise the request fails with a 'category
            // does not exist' message.
            var tableName = ProjectSugar.TableName<ec_dataitemEntity>(ProjectId);
            var list = SqlSugarHelper.Db.Queryable<ec_dataitemEntity>().AS(tableName).Where(x => x.DataItemID == strEntity.DataItemID || x.DataItemCode == strEntity.ItemCode).ToList();
            if (list!=null&&list.Count>0&&!string.IsNullOrEmpty(strEntity.DataItemName)&&!string.IsNullOrEmpty(strEntity.DataItemCode))
            {
                // Saved details are always marked enabled. DataItemDetailID is passed as the key
                // argument, and the key string returned by the business layer is sent back to the
                // caller.
                strEntity.IsEnabled = 1;
                string keyValue = ec_dataitemIBLL.SaveDetailEntity(strEntity.DataItemDetailID, strEntity, ProjectId);
                return Success(keyValue);
            }
            else
            {
                return Fail("分类不存在");
            }
        }
        /// <summary>
        /// 删除字典详情
        /// </summary>
        /// <param name="DetailID">子节点的DataItemDetailID</param>
        /// <returns></returns>
        [HttpPost]
        [HandlerApiLogin(FilterMode.Enforce)]
        public IHttpActionResult DeleteDetail(string DetailID, string ProjectId)
        {
            // This action has no try/catch of its own, so the success message is returned once
            // DeleteDetail returns without throwing.
            ec_dataitemIBLL.DeleteDetail(DetailID, ProjectId);
            return Success("保存成功！");
        }

       /// <summary>
       /// 获取字典详情
       /// </summary>
       /// <param name="projectId">工程Id</param>
       /// <param name="itemCode"></param>
       /// <returns></returns>
        [HttpGet]
        [HandlerApiLogin(FilterMode.Ignore)]
        public IHttpActionResult GetDetails(string projectId, string itemCode)
        {
            try
            {
                // Without a project id, the list comes from the global dictionary through
                // dataItemIBLL, with no seeding and no transaction.
                if (string.IsNullOrEmpty(projectId))
                {
                    List<DataItemDetailEntity> data = dataItemIBLL.GetDetailList(itemCode);
                    return Success(data);
                }
                else
                {
                    // Seeding and the signal-group sync run in one transaction. It is committed
                    // before the list is read and rolled back by the catch block if any step
                    // throws.
                    SqlSugarHelper.Db.BeginTran();
                    //先查询有没有基础的分类，没有就新增一个
                    var tableName = ProjectSugar.TableName<ec_dataitemEntity>(projectId);
                    List<string> itemcodes = new List<string> { "自动化平台", "Be_Signal_Group","Exten_Alarm_Group" ,"Alarm_Blocking_Group","Maker","Alarm" };
                    // One query loads whichever of the six standard codes already exist. Each
                    // block below inserts only the codes still missing, so calling the action
                    // again adds no duplicate categories.
                    var list = SqlSugarHelper.Db.Queryable<ec_dataitemEntity>().AS(tableName).Where(x => itemcodes.Contains(x.DataItemCode)).ToList();
                    var gnxh = list.FirstOrDefault(x => x.DataItemCode == "自动化平台");
                    // The root category has parent "0". If it already exists, its DataItemID is
                    // reused as the parent of the five child categories below.
                    if (gnxh == null)
                    {
                        gnxh = new ec_dataitemEntity();
                        gnxh.Create();
                        gnxh.UpDataItemID = "0";
                        gnxh.DataItemName = "自动化平台";
                        gnxh.DataItemCode = "自动化平台";
                        gnxh.OrderID = 6;
                        gnxh.IsEnabled = 1;
                        gnxh.IsAllowEdit = 1;
                        SqlSugarHelper.Db.Insertable<ec_dataitemEntity>(gnxh).AS(tableName).ExecuteCommand();
                    }
                    

                    // Each missing child is inserted with a fixed OrderID (1, 2, 4, 10 and 6 in
                    // the order below). A child that already exists is left untouched.
                    if (!list.Any(x => x.DataItemCode == "Be_Signal_Group"))
                    {
                        var gln = new ec_dataitemEntity();
                        gln.Create();
                        gln.UpDataItemID = gnxh.DataItemID;
                        gln.DataItemName = "信号分组";
                        gln.DataItemCode = "Be_Signal_Group";
                        gln.OrderID = 1;
                        gln.IsEnabled = 1;
                        gln.IsAllowEdit = 1;
                        SqlSugarHelper.Db.Insertable<ec_dataitemEntity>(gln).AS(tableName).ExecuteCommand();
                    }

                    if (!list.Any(x => x.DataItemCode == "Exten_Alarm_Group"))
                    {
                        var gbc = new ec_dataitemEntity();
                        gbc.Create();
                        gbc.UpDataItemID = gnxh.DataItemID;
                        gbc.DataItemName = "延伸报警组";
                        gbc.DataItemCode = "Exten_Alarm_Group";
                        gbc.OrderID = 2;
                        gbc.IsEnabled = 1;
                        gbc.IsAllowEdit = 1;
                        SqlSugarHelper.Db.Insertable<ec_dataitemEntity>(gbc).AS(tableName).ExecuteCommand();
                    }

                    if (!list.Any(x => x.DataItemCode == "Alarm_Blocking_Group"))
                    {
                        var kpj = new ec_dataitemEntity();
                        kpj.Create();
                        kpj.UpDataItemID = gnxh.DataItemID;
                        kpj.DataItemName = "报警阻断组";
                        kpj.DataItemCode = "Alarm_Blocking_Group";
                        kpj.OrderID = 4;
                        kpj.IsEnabled = 1;
                        kpj.IsAllowEdit = 1;
                        SqlSugarHelper.Db.Insertable<ec_dataitemEntity>(kpj).AS(tableName).ExecuteCommand();
                    }

                    if (!list.Any(x => x.DataItemCode == "Maker"))
                    {
                        var sbsx = new ec_dataitemEntity();
                        sbsx.Create();
                        sbsx.UpDataItemID = gnxh.DataItemID;
                        sbsx.DataItemName = "厂商";
                        sbsx.DataItemCode = "Maker";
                        sbsx.OrderID = 10;
                        sbsx.IsEnabled = 1;
                        sbsx.IsAllowEdit = 1;
                        SqlSugarHelper.Db.Insertable<ec_dataitemEntity>(sbsx).AS(tableName).ExecuteCommand();
                    }


                    if (!list.Any(x => x.DataItemCode == "Alarm"))
                    {
                        var bj = new ec_dataitemEntity();
                        bj.Create();
                        bj.UpDataItemID = gnxh.DataItemID;
                        bj.DataItemName = "报警";
                        bj.DataItemCode = "Alarm";
                        bj.OrderID = 6;
                        bj.IsEnabled = 1;
                        bj.IsAllowEdit = 1;
                        SqlSugarHelper.Db.Insertable<ec_dataitemEntity>(bj).AS(tableName).ExecuteCommand();
                    }

                    // Only for the signal-group code: each distinct non-empty Signal_Group value
                    // in the project's wire-group table gets a detail row under the signal-group
                    // category if it has none yet.
                    if (itemCode == "Be_Signal_Group")
                    {
                        //查询信号分组里面有分组编码，但是字典详情里面没有的  自动添加
                        var group = ProjectSugar.TableName<ec_Wire_GroupEntity>(projectId);
                        List<string> groups = SqlSugarHelper.Db.Queryable<ec_Wire_GroupEntity>()
                            .AS(group)
                            .Where(x => !String.IsNullOrEmpty(x.Signal_Group))
                            .GroupBy(x => x.Signal_Group).Select(x => x.Signal_Group)
                            .ToList();
                        var tables = ProjectSugar.TableName<ec_dataitemdetailEntity>(projectId);

                        // This read comes after the inserts above, inside the same transaction. If
                        // it finds nothing, a top-level signal-group category with parent "0" and
                        // OrderID 5 is created instead.
                        var item = SqlSugarHelper.Db.Queryable<ec_dataitemEntity>().AS(tableName).First(x => x.DataItemCode == "Be_Signal_Group");
                        if(item == null)
                        {
                            item = new ec_dataitemEntity();
                            item.Create();
                            item.UpDataItemID = "0";
                            item.DataItemName = "信号分组";
                            item.DataItemCode = "Be_Signal_Group";
                            item.OrderID = 5;
                            item.IsEnabled = 1;
                            SqlSugarHelper.Db.Insertable<ec_dataitemEntity>(item).AS(tableName).ExecuteCommand();
                        }
                        // Only details whose code is one of the wire-group values are loaded, so
                        // max is the highest OrderID among those matches.
                        var details = SqlSugarHelper.Db.Queryable<ec_dataitemdetailEntity>()
                       .AS(tables).Where(x => x.DataItemID == item.DataItemID && groups.Contains(x.DataItemCode)).ToList();

                        List<ec_dataitemdetailEntity> list2 = new List<ec_dataitemdetailEntity>();
                        int? max = details.Max(x => x.OrderID);
                        // Missing codes are added after that maximum, in list order. With groups
                        // A, B and C and an existing detail for A at OrderID 3, B gets 4 and C
                        // gets 5. Each new row gets a placeholder name asking the user to edit its
                        // meaning.
                        groups.ForEach(x =>
                        {
                            if (!details.Any(y => y.DataItemID == item.DataItemID && y.DataItemCode == x))
                            {
                                var dtl = new ec_dataitemdetailEntity();
                                dtl.Create();
                                dtl.DataItemID = item.DataItemID;
                                dtl.UpDataItemDetailID = "0";
                                dtl.DataItemName = "excel导入时新增，请编辑其正确含义";
                                dtl.DataItemCode = x;
                                dtl.OrderID = ++max;
                                dtl.IsEnabled = 1;
                                list2.Add(dtl);
                            }
                        });
                        // All new details are written in a single batch insert.
                        SqlSugarHelper.Db.Insertable<ec_dataitemdetailEntity>(list2).AS(tables).ExecuteCommand();
                    }
                    SqlSugarHelper.Db.CommitTran();
                    //查询字典详情
                    List<ec_dataitemdetailEntity> data = ec_dataitemIBLL.GetDetailList(itemCode,"",projectId);

                    return Success(data);
                }
            }
            catch (Exception ex)
            {
                // Any failure rolls back the pending inserts and returns the exception message as
                // the failure response.
                SqlSugarHelper.Db.RollbackTran();
                return Fail(ex.Message);
            }
        }

        /// <summary>
        /// 获取计量单位
        /// </summary>
        /// <param name="projectId"></param>
        /// <param name="measuringUnitTypeID"></param>
        /// <returns></returns>
        [HttpGet]
        [ResponseType(typeof(List<ec_measuring_unitEntity>))]
        public IHttpActionResult GetMeasuringUnitList(string projectId, string measuringUnitTypeID = "")
        {
            try
            {

                ec_measuring_unitBLL bll = new ec_measuring_unitBLL();
                // The filter for GetList is a JSON-like string built by concatenation. Project id
                // p1 and an empty type give { ProjectId :"p1",MeasuringUnitTypeID :""}.
                string queryJson = "{ ProjectId :\"" + projectId + "" + "\",MeasuringUnitTypeID :\"" + measuringUnitTypeID + "\"}";
                List<ec_measuring_unitEntity> data = bll.GetList(queryJson);
                return Success(data);
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }
    }
}
