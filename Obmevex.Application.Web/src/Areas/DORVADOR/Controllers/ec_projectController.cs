/*
 * Serves the project pages and AJAX endpoints. Listing and lookups go through ec_projectIBLL.
 * Saving a project first rejects a name or code already used by another project. For a new project
 * it then copies the default roles and fills the project's tables, either freshly from the
 * business table definitions or by copying from a chosen source project. In the second case it
 * also resets drawing stages and check-out flags. SynData later copies selected tables plus their
 * related tables into a project, but only while it has no engine data. CopyRole clones the default
 * roles together with their user links and authorizations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Obmevex.Util;
using Obmevex.Application.Base.AuthorizeModule;
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Application.Organization;
using Obmevex.Util.SqlSugar;
using System.IO;
using System.IO.Compression;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Data;
using System.Drawing.Imaging;

namespace Obmevex.Application.Web.Areas.DORVADOR.Controllers
{
    /// <summary>
    ///  描 述：ec_project
    /// </summary>
    public class ec_projectController : MvcControllerBase
    {
        /// <summary>
        /// A new instance is created for each controller instance and is shared by all actions
        /// here.
        /// </summary>
        private ec_projectIBLL ec_projectIBLL = new ec_projectBLL();
        #region 视图功能

        [HttpGet]
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// 项目列表
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public ActionResult ProjectListIndex()
        {
            return View();
        }

        /// <summary>
        /// 表单页面
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public ActionResult Form()
        {
            return View();
        }

        /// <summary>
        /// 表单页面
        /// </summary>
        /// <returns></returns>

        public ActionResult SelectProjectForm()
        {
            return View();
        }

        #endregion

        #region 获取数据

        /// <summary>
        /// 获取页面显示列表数据
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetPageList(string pagination, string queryJson)
        {
            // The total, page and records returned are read from paginationobj after GetList has
            // run.
            Pagination paginationobj = pagination.ToObject<Pagination>();
            var data = ec_projectIBLL.GetList(queryJson, paginationobj);
            var JsonData = new
            {
                rows = data,
                total = paginationobj.total,
                page = paginationobj.page,
                records = paginationobj.records,
            };
            return Success(JsonData);
        }
        /// <summary>
        /// 获取页面显示列表数据
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetProjectSelectPageList(string pagination, string queryJson)
        {
            Pagination paginationobj = pagination.ToObject<Pagination>();
            // Note the argument order: pagination comes first and the query second, unlike
            // GetList.
            var data = ec_projectIBLL.GetListUnderUser(paginationobj, queryJson);
            var JsonData = new
            {
                rows = data,
                total = paginationobj.total,
                page = paginationobj.page,
                records = paginationobj.records,
            };
            return Success(JsonData);
        }
        /// <summary>
        /// 获取页面显示列表数据
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        public ActionResult GetProjectSelectList(string queryJson)
        {
            Pagination paginationobj = new Pagination();
            paginationobj.page = 1;
            paginationobj.rows = 10000;
            paginationobj.sidx = "CreateTime";
            paginationobj.sord = "DESC";
            var data = ec_projectIBLL.GetList("{}", null);
            return Success(data);
        }
        /// <summary>
        /// 获取Entity
        /// </summary>
        /// <param name="ProjectId">项目主键</param>
        /// <returns></returns>
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetProjectById(string ProjectId)
        {
            var data = ec_projectIBLL.GetEntity(ProjectId);
            var JsonData = new
            {
                model = data,
            };
            return Success(JsonData);
        }

        /// <summary>
        /// Performs the same lookup as GetProjectById, but takes the key under the parameter name
        /// keyValue.
        /// </summary>
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetFormData(string keyValue)
        {
            var data = ec_projectIBLL.GetEntity(keyValue);
            var JsonData = new
            {
                model = data,
            };
            return Success(JsonData);
        }

        #endregion
        #region 提交数据

        /// <summary>
        /// 删除实体数据
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        [HttpPost]
        [AjaxOnly]
        public ActionResult DeleteForm(string keyValue, string projectIndex)
        {
            // Convert.ToInt32 turns a null projectIndex into 0 and throws a FormatException on
            // non-numeric text.
            ec_projectIBLL.DeleteEntity(keyValue, Convert.ToInt32(projectIndex));
            return Success("删除成功！", "项目列表", OperationType.Delete);
        }

        /// <summary>
        /// 保存实体数据（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="strEntity">实体对象</param>
        /// <returns></returns>
        [HttpPost]
        [AjaxOnly]
        [ValidateAntiForgeryToken]
        public ActionResult SaveForm(string keyValue, string sourceProjId, string strEntity)
        {
            // All projects are loaded without a filter, so the uniqueness check below spans every
            // project.
            var entity = strEntity.ToObject<ec_projectEntity>();
            List<ec_projectEntity> list = ec_projectIBLL.GetList().ToList();

            //验证项目名称和编码是否存在
            list = list.FindAll(x => x.ProjectName == entity.ProjectName || x.ProjectCode == entity.ProjectCode);
            // A clash on either the name or the code is enough. For example, a new project reusing
            // only an existing code is rejected.
            if (list != null && list.Count > 0)
            {
                // On an edit, the project's own row is left out, so keeping its current name and
                // code passes.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    list = list.FindAll(x => x.ProjectId != keyValue);
                    if (list != null && list.Count > 0)
                    {
                        return Fail("项目名称或项目编号重复！");
                    }
                }
                else
                {
                    return Fail("项目名称或项目编号重复！");
                }
            }

            //保存项目信息
            ec_projectIBLL.SaveEntity(keyValue, entity);

            //如果是新增处理项目角色
            if (string.IsNullOrEmpty(keyValue))
            {
                //获取刚保存后的项目实体数据
                entity = ec_projectIBLL.GetEntity(entity.ProjectId);

                //拷贝角色
                CopyRole(entity.ProjectId);

                //项目同步实体
                var curProjEntity = ec_projectIBLL.GetEntity(sourceProjId);

                //获取单据表
                var tableList = new ec_business_tableBLL().GetList().ToList();
                // Holds every business table code, once each. All of them are passed on, whichever
                // branch runs.
                var tableCodeList = tableList.Select(x => x.BusinessTableCode).Distinct().ToList();

                //没有选择同步项目
                if (curProjEntity == null)
                {
                    //表单中的表名
                    if (tableList != null && tableList.Count > 0)
                    {
                        // Only tables flagged IsCopyData == 1 also have their data copied. The
                        // rest are passed only in the full code list.
                        var copyDataTables = tableList.FindAll(x => x.IsCopyData == 1).Select(x => x.BusinessTableCode).Distinct().ToList();
                        // Convert.ToInt16 throws an OverflowException if ProjectIndex does not fit
                        // in a short.
                        ec_projectIBLL.SynDataToProject(tableCodeList, Convert.ToInt16(entity.ProjectIndex), copyDataTables);
                        ec_projectIBLL.SaveDataAndAnnexes(entity.ProjectId);
                    }
                }
                else
                {
                    // With a source project, the tables are copied from the source project's index
                    // to the new project's index.
                    if (tableList != null && tableList.Count > 0)
                    {
                        ec_projectIBLL.SynDataSynDataToProjectToProject(tableCodeList, curProjEntity.ProjectIndex, entity.ProjectIndex);
                    }
                    // Unlike the branch without a source project, this call runs even when no
                    // business tables exist.
                    ec_projectIBLL.SaveDataAndAnnexes(entity.ProjectId);
                    // Each project has its own physical tables, named from its ProjectId, and the
                    // queries below use AS to target them.
                    string drawingTableName = ProjectSugar.TableName<ec_drawing_fileEntity>(entity.ProjectId);
                    string dataItemTableName = ProjectSugar.TableName<ec_dataitemEntity>(entity.ProjectId);
                    string dataItemDetailTableName = ProjectSugar.TableName<ec_dataitemdetailEntity>(entity.ProjectId);
                    // Looks up the drawing-stage dictionary by its code. If it is absent, the
                    // copied drawings keep their stage values.
                    var stage = SqlSugarHelper.Db.Queryable<ec_dataitemEntity>().AS(dataItemTableName).First(x => x.DataItemCode == "Be_DrawingStage");
                    if (stage != null)
                    {
                        //判断是否有出版图
                        List<ec_dataitemdetailEntity> dwgStages = SqlSugarHelper.Db.Queryable<ec_dataitemdetailEntity>().AS(dataItemDetailTableName).Where(x => x.DataItemID == stage.DataItemID).OrderBy(X => X.OrderID, SqlSugar.OrderByType.Asc).ToList();

                        // Every engine drawing (IsEngineDWG == 1) is set to the stage detail with
                        // the lowest OrderID.
                        int updRet = SqlSugarHelper.Db.Updateable<ec_drawing_fileEntity>()
                            .AS(drawingTableName)
                            .SetColumns(X => X.DrawingStage == dwgStages.FirstOrDefault().DataItemDetailID)
                            .Where(x => x.IsEngineDWG == 1)
                            .ExecuteCommand();
                    }
                    // Clears every check-out flag copied from the source project, so no drawing in
                    // the new project starts out checked out.
                    int ret = SqlSugarHelper.Db.Updateable<ec_drawing_fileEntity>()
                            .AS(drawingTableName)
                            .SetColumns(X => X.IsCheckOut == 0)
                            .Where(X => X.IsCheckOut != 0)
                            .ExecuteCommand();
                    // Returns early from the source-project branch with the same reply as the
                    // common exit below.
                    return Success("保存成功！", "项目列表", string.IsNullOrEmpty(keyValue) ? OperationType.Add : OperationType.Edit);
                }


            }

            // The logged operation is Add when no key was sent and Edit otherwise.
            return Success("保存成功！", "项目列表", string.IsNullOrEmpty(keyValue) ? OperationType.Add : OperationType.Edit);
        }

        [HttpPost]
        [AjaxOnly]
        public ActionResult SynData(string ProjectIndex, string strData, string ProjectId)
        {
            // Names this project's engine data table, which decides whether syncing is allowed.
            string tableName = ProjectSugar.TableName<ec_enginedataEntity>(ProjectId);

            var totalCount = SqlSugarHelper.Db.Queryable<ec_enginedataEntity>().AS(tableName).Count();
            // Any engine data row at all blocks the sync.
            if (totalCount > 0)
            {
                return Fail("该项目已经存在设计工程数据和位号，不允许同步数据！");
            }
            // strData holds the main table codes the user selected.
            List<string> list = strData.ToList<string>();
            var tableList = new ec_synrel_tableBLL().GetList("{}").ToList();

            List<string> table_syList_rel = new List<string>();
            // Each selected main table brings in its related tables. For example, selecting T with
            // relations T→U and T→V gives T, U and V.
            foreach (var item in list)
            {
                var resultTableList = tableList.FindAll(x => x.MainBusinessTableCode == item).Select(x => x.RelBusinessTableCode);
                table_syList_rel.AddRange(resultTableList);
            }

            // Union keeps each code once.
            var returnTableList = list.Union(table_syList_rel).Distinct().ToList();

            // The same list goes in both as the tables to create and as the tables whose data to
            // copy. In SaveForm, the second argument holds only the IsCopyData tables.
            ec_projectIBLL.SynDataToProject(returnTableList, Convert.ToInt32(ProjectIndex), returnTableList);
            ec_projectIBLL.SaveDataAndAnnexes(ProjectId);
            return Success("同步成功！");
        }


        /// <summary>
        /// Runs only when the project has no roles yet. Each role listed under the default-role key
        /// is saved again under this project together with its user links and authorization rows.
        /// </summary>
        private void CopyRole(string ProjectId)
        {
            RoleBLL roleBLL = new RoleBLL();
            UserRelationIBLL userRelationIBLL = new UserRelationBLL();
            List<RoleEntity> roleEntity = roleBLL.GetList(ProjectId);
            if (roleEntity == null || roleEntity.Count == 0)
            {
                UserInfo userInfo = LoginUserInfo.Get();
                List<RoleEntity> roleList = roleBLL.GetList(Obmevex.Application.Base.TableCode.DefaultRole.RoleId);
                foreach (var item in roleList)
                {
                    // Users and authorizations are read with the old role id before the save,
                    // because the new role's id is read from newRoleEntity.F_RoleId after
                    // SaveEntity returns.
                    var r_user = userRelationIBLL.GetUserIdList(item.F_RoleId, Obmevex.Application.Base.TableCode.DefaultRole.RoleId);
                    var resources = SqlSugarHelper.Db.Queryable<AuthorizeEntity>().Where(x => x.F_ObjectId == item.F_RoleId).ToList();

                    //项目角色
                    var newRoleEntity = item;
                    newRoleEntity.ProjectId = ProjectId;
                    // The empty key makes this a create, and the new role's id is read back
                    // through the ref argument.
                    roleBLL.SaveEntity("", ref newRoleEntity);

                    //项目角色用户
                    foreach (var user in r_user)
                    {
                        // Each user link is pointed at the new role and project and saved with an
                        // empty key as a new link.
                        var r = user;
                        r.F_ObjectId = newRoleEntity.F_RoleId;
                        r.ProjectId = ProjectId;
                        userRelationIBLL.SaveEntity("", r);
                    }

                    //项目角色资源
                    resources.ForEach(x => { x.Create(); x.F_ObjectId = newRoleEntity.F_RoleId; });
                    // All of the role's authorization rows, each re-created and pointed at the new
                    // role, are inserted in one batch.
                    SqlSugarHelper.Db.Insertable<AuthorizeEntity>(resources).ExecuteCommand();
                }
            }
        }

        #endregion

    }
}
