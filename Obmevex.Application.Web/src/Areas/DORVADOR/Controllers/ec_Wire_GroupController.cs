/*
 * Serves the pages and AJAX endpoints for a project's wire-group (signal) records. Read endpoints
 * pass a query JSON, and optionally grid pagination, to the business layer's GetList with
 * different flag combinations. The results are then either wrapped for a paged grid or turned into
 * a tree through each record's LinkedID parent link. Write endpoints save, delete, change status
 * and import Excel files according to an ImportMode. Export actions write generated workbooks
 * directly to the response. The project is supplied on every call as ProjectId or ProjId rather
 * than held in controller state.
 */
using Obmevex.Util;
using Obmevex.Application.TwoDevelopment.DORVADOR;
using System;
using System.Web.Mvc;
using System.Collections.Generic;
using Obmevex.Util.Operat;
using Obmevex.Application.Organization;
using System.IO;
using Obmevex.Application.Base.SystemModule;
using Obmevex.Util.SqlSugar;

namespace Obmevex.Application.Web.Areas.DORVADOR.Controllers
{
    /// <summary>
    /// 成品信号管理
    /// </summary>
    public class ec_Wire_GroupController : MvcControllerBase
    {
		/// <summary>
		/// Created without a project argument and used by the read, save and delete actions; the
		/// import and status-change actions build their own ec_Wire_GroupBLL with the ProjectId
		/// instead.
		/// </summary>
		private ec_Wire_GroupIBLL ec_Wire_GroupIBLL = new ec_Wire_GroupBLL();
        private ec_Wire_Group_TemplateIBLL ec_Wire_Group_TemplateIBLL = new ec_Wire_Group_TemplateBLL();
        #region 视图功能

        [HttpGet]
        public ActionResult Index()
        {
            return View();
        }
        [HttpGet]
        public ActionResult ProjectIndex()
        {
            return View();
        }

        [HttpGet]
        public ActionResult Form()
        {
            return View();
        }
        [HttpGet]
        public ActionResult SelectTemplate()
        {
            return View();
        }
        [HttpGet]
        public ActionResult ExportTemplate()
        {
            return View();
        }
        #endregion
        #region 获取数据

        [HttpGet]
        [AjaxOnly]
        public ActionResult GetTree(string ProjectId)
        {
            // The business layer's tree for the project is returned unchanged inside Success.
            var data = ec_Wire_GroupIBLL.GetTree(ProjectId);
            return Success(data);
        }
        /// <summary>
        /// 成品信号管理专用
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetList(string pagination, string queryJson)
        {
            try
            {
                // The client's sort column and direction are overwritten after deserializing, so
                // rows always come back ordered by OrderID ascending whatever the grid header
                // requests.
                var paginationobj = pagination.ToObject<Pagination>();
                paginationobj.sidx = "OrderID ";
                paginationobj.sord = "ASC";
                // Differs from the paged GetPageList only in the second flag, which is false here.
                // The total, page and records values below are read back from the same
                // paginationobj that was passed in.
                var data = ec_Wire_GroupIBLL.GetList(queryJson, false, false, true, paginationobj);
                var jsonData = new
                {
                    rows = data,
                    total = paginationobj.total,
                    page = paginationobj.page,
                    records = paginationobj.records
                };
                return Success(jsonData);
            }
            catch (Exception ex)
            {
                // Any failure, including bad pagination JSON, is returned to the caller as a Fail
                // message instead of an exception.
                return Fail(ex.Message);
            }
        }

        /// <summary>
        /// 成品信号管理真正调的接口
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        [HttpGet]
        [AjaxOnly]
        [NonAction]
        public ActionResult GetPageList(string queryJson)
        {
            try
            {
                // No Pagination is passed, so the whole matching list is returned as a bare array
                // rather than the rows/total/page/records wrapper.
                var data = ec_Wire_GroupIBLL.GetList(queryJson, true, false, true);
                return Success(data);
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }
        /// <summary>
        /// 接线表调的
        /// </summary>
        /// <param name="pagination"></param>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetPageList(string pagination, string queryJson)
        {
            // Only a null pagination takes this route; an empty string still goes on to ToObject.
            if (pagination == null) return GetPageList(queryJson); // without pagination: the signal management list
            var paginationobj = pagination.ToObject<Pagination>();
            var data = ec_Wire_GroupIBLL.GetList(queryJson, true, false, true, paginationobj);
            var jsonData = new
            {
                rows = data,
                total = paginationobj.total,
                page = paginationobj.page,
                records = paginationobj.records
            };
            return Success(jsonData);
        }
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetFormData(string keyValue, string ProjectId)
        {
            var data = ec_Wire_GroupIBLL.GetEntity(keyValue, ProjectId);
            var jsonData = new
            {
                entity = data
            };
            return Success(jsonData);
        }
        /// <summary>
        /// 选择信号列表树
        /// </summary>
        /// <param name="ProjectId"></param>
        /// <param name="isShowCheck">是否显示多选框</param>
        /// <param name="WireGroupTemplateID">信号表模板的ID</param>
        /// <param name="CurWireGroupID">当前要绑定到的信号定义ID（用于不重复绑定）</param>
        /// <returns></returns>
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetTreeData(string ProjectId, bool isShowCheck, string WireGroupTemplateID, string CurWireGroupID)
        {
            // The query JSON is built by concatenating the raw arguments. For example, ProjectId
            // "P1", WireGroupTemplateID "T1" and an empty CurWireGroupID give
            // {"ProjectId":"P1","WireGroupTemplateID":"T1","CurWireGroupID":""}.
            var queryJson = "{\"ProjectId\":\"" + ProjectId + "\",\"WireGroupTemplateID\":\""+ WireGroupTemplateID + "\",\"CurWireGroupID\":\""+ CurWireGroupID + "\"}";

            var list = ec_Wire_GroupIBLL.GetList(queryJson, true, false, true);
            var treeList = new List<TreeModel>();
            foreach (var item in list)
            {
                TreeModel node = new TreeModel();
                node.id = item.Wire_Group_ID;
                node.text = item.Group_Name;
                node.value = item.Wire_Group_ID;
                node.showcheck = isShowCheck;
                // Every node starts unchecked and collapsed; only the checkbox visibility comes
                // from the caller.
                node.checkstate = 0;
                node.isexpand = false;
                // LinkedID supplies the parent link, and ToTree is then given an empty string as
                // the root parent id.
                node.parentId = item.LinkedID;
                node.NodeExtData = item;
                treeList.Add(node);
            }
            var treeModel = treeList.ToTree("");
            return Success(treeModel);
        }

        #endregion
        #region 提交数据
        [HttpPost]
        [AjaxOnly]
        public ActionResult DeleteForm(string keyValue, string ProjectId)
        {
            // The business layer takes ProjectId first, the reverse of this action's parameter
            // order. An empty or null message means the delete went through, and any other text is
            // sent back as the failure reason.
            string msg = ec_Wire_GroupIBLL.DeleteEntity(ProjectId, keyValue);
            if (string.IsNullOrEmpty(msg))
            {
                return Success("删除成功！");
            }
            else
            {
                return Fail(msg);
            }
        }

        [HttpPost]
        [AjaxOnly]
        public ActionResult ExcelImport(string fileId, string ProjectId, string WireGroupTemplateID, ImportMode mode,int version,string singleColIndex="")
        {
            try
            {
                // This instance is bound to the project, unlike the shared field.
                ec_Wire_GroupBLL serv = new ec_Wire_GroupBLL(ProjectId);
                string msg = "";
                // Add and update share one call, single also passes the column index, and full
                // uses a separate method. Any other mode imports nothing and leaves msg empty, so
                // the client is told "导入完成".
                switch (mode)
                {
                    case ImportMode.add:
                    case ImportMode.update:
                        msg = serv.ImportSignals(ProjectId, WireGroupTemplateID, fileId, mode, version);
                        break;
                    case ImportMode.single:
                        msg = serv.ImportSignals(ProjectId, WireGroupTemplateID, fileId, mode, version, singleColIndex);
                        break;
                    case ImportMode.full:
                        msg = serv.ImportSignalsFullMode(ProjectId, WireGroupTemplateID, fileId, mode, version);
                        break;
                    default:
                        break;
                }
                // The import methods report problems through their return text, so any non-empty
                // message is a failure.
                if (!string.IsNullOrEmpty(msg))
                {
                    return Fail(msg);
                }
                else
                {
                    return Success("导入完成");
                }
                
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }
        public void ImportResult(string fileId)
        {
            // Looks up the stored result file by folder id. If there is no entity or its path is
            // blank, the action returns without writing anything to the response.
            AnnexesFileEntity fileEntity = new AnnexesFileBLL().GetByfolderIdEntity(fileId);
            if (string.IsNullOrWhiteSpace(fileEntity?.F_FilePath))
            {
                return;
            }
            else
            {
                // The download name is "导入结果" followed by the current time formatted as
                // yyyyMMddHHmmss and ".xlsx".
                FileDownHelper.DownLoad("", fileEntity.F_FilePath, "导入结果" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xlsx");
            }
        }
        public void ExportToExcel(string ProjectId,bool DeleteFlg,string folderId,string reportFileName,string DateFrom, string DateTo)
        {
            // The client can send the literal text "undefined" for an unset date, matched
            // case-insensitively, and it becomes an empty string. Both dates must be non-null
            // because ToLower is called on them.
            if (DateFrom.ToLower()=="undefined")
            {
                DateFrom = "";
            }
            if (DateTo.ToLower()=="undefined")
            {
                DateTo = "";
            }
            int mode = 0;
            byte[] file = null;
            // Each known report name maps to an ExportMode value. An unknown name fills file with
            // the UTF-8 bytes of a hint message, which skips ExportSignals and sends that text as
            // the download.
            switch (reportFileName)
            {
                case "信号清册（1642版）":
                    mode = (int)ExportMode.Report1642;
                    break;
                case "信号清册（8600版）":
                    mode = (int)ExportMode.Report8600;
                    break;
                case "信号修改清单":
                    mode = (int)ExportMode.UpdateList;
                    break;
                default:
                    file = System.Text.Encoding.UTF8.GetBytes("确保选择的报表名字为：信号清册（1642版）   或     信号清册（8600版）");
                    break;
            }
            if (file == null)
            {
                ec_Wire_GroupBLL serv = new ec_Wire_GroupBLL();

                file = serv.ExportSignals(ProjectId, DeleteFlg, mode, folderId,DateFrom,DateTo);
            }
            // The byte array is wrapped in a stream for FileDownHelper, and the file name gets the
            // same timestamp suffix as the other downloads.
            MemoryStream ms = new MemoryStream(file);
            FileDownHelper.DownLoad(ms, "成品导出" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xlsx", "application/octet-stream");
        }
        public void IOModuleExportExcel(string ProjId)
        {
            // Converts the project's panel channel table into a monitoring-system allocation
            // workbook.
            ec_PanelChannelBLL serv = new ec_PanelChannelBLL();
            //通道表 转监测系统分配表
            var file = serv.IOModuleExportExcel(ProjId);
            MemoryStream ms = new MemoryStream(file);
            FileDownHelper.DownLoad(ms, "监测系统分配表" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xlsx", "application/octet-stream");
        }
        public ActionResult IOModuleImportExcel(string keyValue, string ProjId)
        {
            // The uploaded file is found by folder id. When the entity is missing or its path is
            // blank, the failure text ends with an empty path.
            AnnexesFileEntity annexe = new AnnexesFileBLL().GetByfolderIdEntity(keyValue);
            if (string.IsNullOrWhiteSpace(annexe?.F_FilePath))
            {
                return Fail("找不到文件" + annexe?.F_FilePath);
            }

            string filePath = annexe?.F_FilePath;
            int successNum = 0;//新建数量
            int deleteNum = 0;//删除数量

            ec_PanelChannelBLL serv = new ec_PanelChannelBLL();
            // The business layer returns a summary of created, updated and deleted counts, which
            // is appended to the success message.
            var createUpdateDeleteNumString = serv.IOModuleImportExcel(ProjId, filePath);
            return Success($"导入成功！{createUpdateDeleteNumString}");
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly]
        public ActionResult SaveForm(string keyValue, string strEntity, string ProjectId)
        {
            // keyValue is passed by ref, so SaveEntity can change it.
            var entity = strEntity.ToObject<ec_Wire_GroupEntity>();
            ec_Wire_GroupIBLL.SaveEntity(ProjectId, ref keyValue, entity, "0");
            return Success("保存成功！");
        }

        [HttpPost]
        [AjaxOnly]
        public ActionResult SaveStatus(string ProjectId, string keyValue, WireGroupStatusEnum status)
        {
            // Records are stored in a per-project table, so the table name is resolved from
            // ProjectId and the query is pointed at it with AS. First yields null when no row has
            // that id.
            string TableName = ProjectSugar.TableName<ec_Wire_GroupEntity>(ProjectId);
            var entity = SqlSugarHelper.Db.Queryable<ec_Wire_GroupEntity>().AS(TableName).First(x => x.Wire_Group_ID == keyValue);
            if (entity==null)
            {
                return Fail("信号不存在！！！");
            }
            // Only the status changes; every other field of the loaded entity is saved back as it
            // was read.
            entity.Status = status;
            ec_Wire_GroupBLL serv = new ec_Wire_GroupBLL(ProjectId);
            string msg = serv.SaveEntity(ProjectId, ref keyValue, entity, "0");
            if (string.IsNullOrEmpty(msg))
            {
                return Success("修改成功！");
            }
            else
            {
                return Fail(msg);
            }

        }
        #endregion
	}
}
