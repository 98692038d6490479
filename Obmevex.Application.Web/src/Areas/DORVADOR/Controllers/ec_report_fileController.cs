/*
 * An MVC controller for report-file records. It serves views, JSON list, page and detail
 * endpoints, and delete and save actions; save rejects a name already used in the same catalogue
 * and project. It also builds an Excel export: it loads a template workbook from an attached file,
 * appends sheets for engineering data, project details and relations, hides them when the workbook
 * then has more than two sheets, and sends the result to the client. Filter queries go to the
 * business layer as hand-built JSON strings, with each value passed through JavaScriptStringEncode
 * so quotes or backslashes in input cannot break the JSON. The remaining members are a range test
 * for cables, a drawing-name lookup, a transactional extract-date stamp, and entity shapes for
 * SqlSugar.
 */
using Obmevex.Application.TwoDevelopment.DORVADOR;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.UI;
using Obmevex.Application.Base.SystemModule;
using Obmevex.Util;
using Obmevex.Util.SqlSugar;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace Obmevex.Application.Web.Areas.DORVADOR.Controllers
{
    public class ec_report_fileController : MvcControllerBase
    {
        /// <summary>
        /// One business-layer instance per controller instance; every list, detail, delete and save
        /// action goes through it.
        /// </summary>
        private ec_report_fileIBLL ec_report_fileIBLL = new ec_report_fileBLL();
        /// <summary>
        /// Each access builds a new Repository, so no repository state carries over between uses;
        /// updateExtractDate is the only reader in this controller.
        /// </summary>
        private Repository<ec_drawing_synEntity> _drawingSynRepository
        {
            get { return new Repository<ec_drawing_synEntity>(); }
        }
        #region 视图功能

        /// <summary>
        /// Each view action only returns the view of the same name; the pages fetch their data from
        /// the JSON actions below.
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
        public ActionResult ParamSelect()
        {
            return View();
        }
        [HttpGet]
        public ActionResult SystemSelect()
        {
            return View();
        }
        [HttpGet]
        public ActionResult SignalParamSelect()
        {
            return View();
        }

        [HttpGet]
        public ActionResult CloudListParamSelect()
        {
            return View();
        }

        [HttpGet]
        public ActionResult SelectDrawings()
        {
            return View();
        }
        #endregion

        #region 获取数据
        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetPageList(string pagination, string queryJson)
        {
            // The response reads total, page and records back from this same Pagination object
            // after GetList, so whatever the query leaves in them is what the grid receives.
            Pagination paginationobj = pagination.ToObject<Pagination>();
            var data = ec_report_fileIBLL.GetList(queryJson, paginationobj);
            var JsonData = new
            {
                rows = data,
                total = paginationobj.total,
                page = paginationobj.page,
                records = paginationobj.records,
            };
            return Success(JsonData);
        }
        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetList(string queryJson)
        {
            // Passes null instead of a Pagination object, unlike GetPageList, and returns the rows
            // without paging fields.
            var data = ec_report_fileIBLL.GetList(queryJson, null);
            return Success(data);
        }
        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetFormData(string ProjectId, string keyValue)
        {
            // The project ID goes along with the key, so the lookup is scoped to one project.
            var data = ec_report_fileIBLL.GetEntity(ProjectId, keyValue);
            var jsonData = new
            {
                entity = data
            };
            return Success(jsonData);
        }
        #endregion

        #region 提交数据

        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly(false)]
        public ActionResult DeleteForm(string ProjectId, string keyValue)
        {
            ec_report_fileIBLL.DeleteEntity(ProjectId, keyValue);
            return Success("删除成功！");
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly(false)]
        public ActionResult SaveForm(string ProjectId, string keyValue, string strEntity)
        {
            // The posted form arrives as a JSON string and is turned into the entity before the
            // name check, which needs its catalogue ID and file name.
            ec_report_fileEntity entity = strEntity.ToObject<ec_report_fileEntity>();

            //同一目录下不允许名称相同
            var allReports = ec_report_fileIBLL.GetList("{ReportCatalogueID:\"" + HttpUtility.JavaScriptStringEncode(entity.ReportCatalogueID) + "\",ProjectId:\"" + HttpUtility.JavaScriptStringEncode(ProjectId) + "\",ReportFileNameFull:\"" + HttpUtility.JavaScriptStringEncode(entity.ReportFileName) + "\"}", null).ToList();
            // The filter asks for reports with this catalogue, project and full file name. A new
            // record (empty keyValue) fails on any match. An edit fails only when a match has a
            // different ReportFileID. Example: editing report A, still named "X", returns only A,
            // so Find gives null and the save goes ahead; if report B is also named "X", B is
            // found and the save is refused.
            if (allReports != null && allReports.Count > 0)
            {
                if (!string.IsNullOrEmpty(keyValue))
                {

                    if (allReports.Find(x => x.ReportFileID != keyValue) != null)
                    {
                        return Fail("同一目录下不允许有名称相同的报表文件！");
                    }
                }
                else
                {
                    return Fail("同一目录下不允许有名称相同的报表文件！");
                }

            }


            // Reached only when no other report in that catalogue and project holds the name.
            ec_report_fileIBLL.SaveEntity(ProjectId, keyValue, entity);
            return Success("保存成功！");
        }
        #endregion

        #region 导出 工程数据

        /// <summary>
        /// 导出 工程数据
        /// </summary>
        /// <param name="ProjectId"></param>
        /// <param name="folderId"></param>
        /// <param name="reportFileName"></param>
        /// <param name="objectTypeIDs"></param>
        /// <param name="propertyIDs"></param>
        /// <param name="relTypeIDs"></param>
        public void ExportToExcel(string ProjectId, string folderId, string reportFileName, string objectTypeIDs, string propertyIDs, string relTypeIDs)
        {
            
            string reportFileURL = "";
            // The template is the first annex filed under folderId. If there is none, its path is
            // empty, or the file is missing on disk, the method returns without writing any
            // response.
            var reportFile = new AnnexesFileBLL().GetList(folderId).FirstOrDefault();
            reportFileURL = reportFile?.F_FilePath;
            if (!string.IsNullOrEmpty(reportFileURL))
            {
                var fileInfo = new System.IO.FileInfo(reportFileURL);
                if (fileInfo.Exists)
                {
                    IWorkbook wb;
                    // FileShare.ReadWrite allows the template to be opened while another process
                    // holds it for writing. The NPOI constructors read the whole stream, so the
                    // stream can close before any sheet is added.
                    using (var stream = new FileStream(reportFileURL, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        // Only the exact extension ".xls" selects the binary HSSF format; every
                        // other value, ".xlsx" included, is opened as XSSF.
                        if (reportFile.F_FileExtensions == ".xls")
                        {
                            wb = new HSSFWorkbook(stream);
                        }
                        else
                        {
                            wb = new XSSFWorkbook(stream);
                        }
                    }


                    //------------工程数据-------------
                    var sheet1 = wb.CreateSheet("工程数据");
                    // Column 0 holds the object-type path and column 1 the tag number. Property
                    // columns start at index 2, which is why i begins there.
                    var header = sheet1.CreateRow(0);
                    header.CreateCell(0).SetCellValue("对象类型");
                    header.CreateCell(1).SetCellValue("位号");


                    //列头赋值
                    int i = 2;
                    // The order of the returned properties sets the column order, and each header
                    // cell holds the property's display name, which is later used to match values.
                    var properties = new ec_propertyBLL().GetList("{PropertyIDs:\"" + HttpUtility.JavaScriptStringEncode(propertyIDs) + "\",ProjectId:\"" + HttpUtility.JavaScriptStringEncode(ProjectId) + "\"}", "", null);
                    foreach (var item in properties)
                    {
                        header.CreateCell(i).SetCellValue(item.PropertyName);

                        i++;
                    }

                    // Rows are grouped by object type, in the order the IDs appear in the
                    // comma-separated argument.
                    var objectTypeIdCos = objectTypeIDs.Split(',').ToList();
                    // All engineering data for the listed types is fetched in one query, then
                    // split per type in memory.
                    var dataList = new ec_enginedataBLL().GetList("{ProjectId:\"" + HttpUtility.JavaScriptStringEncode(ProjectId) + "\",ObjectTypeIDs:\"" + HttpUtility.JavaScriptStringEncode(objectTypeIDs) + "\"}", null, true, false).ToList();


                    var engineDataIds = dataList.Select(x => x.EngineDataID).ToList();
                    // The IDs are joined with commas so that one query fetches property values for
                    // every exported record.
                    var engineDataIdsString = string.Join(",", engineDataIds.Select(tb => tb).ToList());
                    //数据赋值
                    var listEngineProp = new ec_enginedata_propertyBLL().GetEnginePropById(ProjectId, engineDataIdsString).ToList();
                    //Row行

                    int r = 1;
                    // r starts at 1 because row 0 is the header.
                    foreach (var item in objectTypeIdCos)
                    {
                        var temp = dataList.FindAll((x => x.ObjectTypeID == item)).ToList();
                        foreach (var itemEngineData in temp)
                        {
                            // Narrows the pre-fetched property values to the current record.
                            var tempProp = listEngineProp.FindAll(x => x.EngineDataID == itemEngineData.EngineDataID).ToList();
                            var dataRow = sheet1.CreateRow(r);

                            // LastCellNum is one past the last cell index. With three properties
                            // the header holds cells 0 to 4, LastCellNum is 5, and j runs from 0
                            // to 4, so every header column gets a cell.
                            for (int j = 0; j < header.LastCellNum; j++)
                            {
                                if (j == 0)
                                {
                                    dataRow.CreateCell(0).SetCellValue(itemEngineData.FullPathCN);
                                }
                                else if (j == 1)
                                {
                                    dataRow.CreateCell(1).SetCellValue(itemEngineData.TagNumber);
                                }
                                else
                                {
                                    // Values are matched by the header's display text, not by
                                    // property ID. A record lacking that property gets a null
                                    // value, and if two properties share a name, the first match
                                    // fills both columns.
                                    dataRow.CreateCell(j).SetCellValue(tempProp.Find(x => x.PropertyName == header.GetCell(j).ToString())?.PropertyValue);
                                }
                            }

                            r++;
                        }

                    }
                    //设置列宽
                    ExcelHelper.AutoColumnWidth(sheet1, header.LastCellNum.ToInt());
                    //------------项目信息-------------
                    var projectEntity = new ec_projectBLL().GetList("{ProjectId:\"" + HttpUtility.JavaScriptStringEncode(ProjectId) + "\"}", null).FirstOrDefault();
                    // A two-column label/value sheet with one row per project field; the project
                    // is the first one returned for ProjectId.
                    var sheet2 = wb.CreateSheet("项目信息");
                    var proHeader = sheet2.CreateRow(0);
                    proHeader.CreateCell(0).SetCellValue("项目名称");
                    proHeader.CreateCell(1).SetCellValue(projectEntity.ProjectName);

                    var proHeader1 = sheet2.CreateRow(1);
                    proHeader1.CreateCell(0).SetCellValue("项目代号");
                    proHeader1.CreateCell(1).SetCellValue(projectEntity.ProjectCode);

                    var proHeader2 = sheet2.CreateRow(2);
                    proHeader2.CreateCell(0).SetCellValue("船名（中文）");
                    proHeader2.CreateCell(1).SetCellValue(projectEntity.ShipNameCN);

                    var proHeader3 = sheet2.CreateRow(3);
                    proHeader3.CreateCell(0).SetCellValue("船名（英文）");
                    proHeader3.CreateCell(1).SetCellValue(projectEntity.ShipNameEN);

                    var proHeader4 = sheet2.CreateRow(4);
                    proHeader4.CreateCell(0).SetCellValue("船型（中文）");
                    proHeader4.CreateCell(1).SetCellValue(projectEntity.ShipTypeCNName);

                    var proHeader5 = sheet2.CreateRow(5);
                    proHeader5.CreateCell(0).SetCellValue("船型（英文）");
                    proHeader5.CreateCell(1).SetCellValue(projectEntity.ShipTypeENName);

                    var proHeader6 = sheet2.CreateRow(6);
                    proHeader6.CreateCell(0).SetCellValue("船级社");
                    proHeader6.CreateCell(1).SetCellValue(projectEntity.ShipSocietyName);

                    var proHeader7 = sheet2.CreateRow(7);
                    proHeader7.CreateCell(0).SetCellValue("船东");
                    proHeader7.CreateCell(1).SetCellValue(projectEntity.ShipOwner);

                    var proHeader8 = sheet2.CreateRow(8);
                    proHeader8.CreateCell(0).SetCellValue("挂旗国（船籍国）");
                    proHeader8.CreateCell(1).SetCellValue(projectEntity.FlagStateName);

                    var proHeader9 = sheet2.CreateRow(9);
                    proHeader9.CreateCell(0).SetCellValue("IMO编号");
                    proHeader9.CreateCell(1).SetCellValue(projectEntity.IMONumber);

                    var proHeader10 = sheet2.CreateRow(10);
                    proHeader10.CreateCell(0).SetCellValue("项目更多描述一");
                    proHeader10.CreateCell(1).SetCellValue(projectEntity.Describe1);

                    var proHeader11 = sheet2.CreateRow(11);
                    proHeader11.CreateCell(0).SetCellValue("项目更多描述二");
                    proHeader11.CreateCell(1).SetCellValue(projectEntity.Describe2);

                    var proHeader12 = sheet2.CreateRow(12);
                    proHeader12.CreateCell(0).SetCellValue("项目更多描述三");
                    proHeader12.CreateCell(1).SetCellValue(projectEntity.Describe3);

                    var proHeader13 = sheet2.CreateRow(13);
                    proHeader13.CreateCell(0).SetCellValue("创建人");
                    proHeader13.CreateCell(1).SetCellValue(projectEntity.CreateUserName);
                    // Widths are sized over proHeader's cell count, which is two, so only the
                    // label and value columns are adjusted.
                    ExcelHelper.AutoColumnWidth(sheet2, proHeader.LastCellNum.ToInt());

                    var proHeader14 = sheet2.CreateRow(14);
                    proHeader14.CreateCell(0).SetCellValue("创建时间");
                    // The creation time is written as text at minute precision rather than as a
                    // date cell.
                    proHeader14.CreateCell(1).SetCellValue(Convert.ToDateTime(projectEntity.CreateTime).ToString("yyyy-MM-dd HH:mm"));
                    ExcelHelper.AutoColumnWidth(sheet2, proHeader.LastCellNum.ToInt());

                    //------------关联关系-------------
                    var sheet4 = wb.CreateSheet("关联关系");
                    // The relations sheet keeps its header even when no relation rows follow.
                    var relHeader = sheet4.CreateRow(0);
                    relHeader.CreateCell(0).SetCellValue("位号");
                    relHeader.CreateCell(1).SetCellValue("关联数据类型");
                    relHeader.CreateCell(2).SetCellValue("关联工程数据");
                    //数据赋值

                    //Row行

                    int relR = 1;
                    // Relation rows are filled only when relation types were requested and at
                    // least one relation exists.
                    if (!string.IsNullOrEmpty(relTypeIDs))
                    {
                        var allRelation = new ec_enginedata_relBLL().GetList("{ProjectId:\"" + HttpUtility.JavaScriptStringEncode(ProjectId) + "\",RelTypeIDs:\"" + HttpUtility.JavaScriptStringEncode(relTypeIDs) + "\"}", null).ToList();
                        if (allRelation != null && allRelation.Count > 0)
                        {
                            // A record can be on either end of a relation, and column 2 shows the
                            // tag at the other end. Example: a relation with end 1 = A (tag P-1)
                            // and end 2 = B (tag V-2) gives V-2 on A's row and P-1 on B's row, so
                            // a relation between two exported records appears twice.
                            foreach (var item in dataList)
                            {
                                var temp = allRelation.FindAll(x =>
                                    x.RelEngineData1ID == item.EngineDataID || x.RelEngineData2ID == item.EngineDataID).ToList();
                                foreach (var rel in temp)
                                {
                                    var dataRow = sheet4.CreateRow(relR);
                                    dataRow.CreateCell(0).SetCellValue(item.TagNumber);
                                    dataRow.CreateCell(1).SetCellValue(rel.RelTypeName);
                                    if (rel.RelEngineData1ID == item.EngineDataID)
                                    {
                                        dataRow.CreateCell(2).SetCellValue(rel.TagNumber2);
                                    }
                                    else
                                    {
                                        dataRow.CreateCell(2).SetCellValue(rel.TagNumber1);
                                    }

                                    relR++;
                                }
                            }
                        }
                    }

                    //设置列宽
                    ExcelHelper.AutoColumnWidth(sheet4, relHeader.LastCellNum.ToInt());

                    // Because the three sheets were just added, the count includes them. Hiding
                    // them leaves only the template's own sheets visible.
                    if (wb.NumberOfSheets > 2)
                    {
                        wb.SetSheetHidden(wb.GetSheetIndex("工程数据"), SheetState.Hidden);
                        wb.SetSheetHidden(wb.GetSheetIndex("项目信息"), SheetState.Hidden);
                        wb.SetSheetHidden(wb.GetSheetIndex("关联关系"), SheetState.Hidden);
                    }

                    // A 12-digit timestamp from the two-digit year to the seconds is appended with
                    // no separator. The template's extension is reused, so the download keeps its
                    // format.
                    var fileName = reportFileName + DateTime.Now.ToString("yyMMddHHmmss");
                    //生成excel文件
                    ExcelHelper.DownloadIWorkbook(wb, fileName, reportFile.F_FileExtensions);

                }

            }
        }
        #endregion

        #region 复制自电缆表Controller


        /// <summary>
        /// Tests whether one cable's engineering data falls within validRange. Mode 1 checks the
        /// owning system, mode 2 checks the drawings it appears on, and any other mode passes. The
        /// ref lists are only read here. dwgIds holds the distinct drawings where the cable has
        /// pixels.
        /// </summary>
        private bool TagInRange(int model, string PropValue, ec_enginedataEntity cable, 
            List<string> validRange, ref List<ec_enginedata_pixelEntity> pixels, 
            ref List<ec_drawing_fileEntity> allDwgs, ref List<ec_dataitemdetailEntity> allSystems)
        {
            var dwgIds = pixels.Where(x => x.EngineDataID == cable.EngineDataID).Select(x => x.DrawingFileID).Distinct().ToList();
            switch (model)
            {
                case 1://所属系统
                    {
                        // With no system value, the system is taken from the drawings instead.
                        // Drawings that map to no system are skipped, and the loop stops at the
                        // first one that maps.
                        if (string.IsNullOrEmpty(PropValue))
                        {
                            if (dwgIds.Count() > 0)
                            {
                                var dwgs = allDwgs.Where(x => dwgIds.Contains(x.DrawingFileID)).ToList();
                                if (dwgs.Count() != 0)
                                {
                                    var anyDwgMatch = new List<string>();
                                    foreach (var dwg in dwgs)
                                    {
                                        // Replace removes every ".dwg" in the name,
                                        // case-sensitively, before it is compared with a system's
                                        // name, English name or code.
                                        string dwgName = dwg.DrawingFileName.Replace(".dwg", "");
                                        ec_dataitemdetailEntity system_dwg = allSystems.FirstOrDefault(x => x.DataItemName == dwgName || x.DataItemNameEN == dwgName || x.DataItemCode == dwgName);
                                        if (system_dwg == null)
                                        {
                                            // This fallback is used only when the file name
                                            // matches no system: the drawing's own DrawingSystem
                                            // ID is then looked up.
                                            system_dwg = allSystems.FirstOrDefault(x => x.DataItemDetailID == dwg.DrawingSystem); //从布置图映射所属系统
                                            if (system_dwg == null)
                                                continue;
                                            else
                                            {
                                                anyDwgMatch.Add(system_dwg.DataItemDetailID); //至少1张布置图的所属系统范围符合
                                                break;
                                            }
                                        }

                                        anyDwgMatch.Add(system_dwg.DataItemDetailID); //至少1张布置图的所属系统范围符合
                                        break;
                                    }

                                    // Only the first mapped drawing's system is tested. Example:
                                    // D1 "ABC.dwg" maps to nothing and is skipped, D2 "Fuel.dwg"
                                    // maps to S7, and the cable passes only if validRange contains
                                    // S7, whatever later drawings map to.
                                    if (anyDwgMatch.Count > 0)
                                    {
                                        if (validRange.Any(x => anyDwgMatch.Contains(x)))
                                        {
                                            Console.WriteLine("");
                                        }
                                        else
                                            return false;
                                    }
                                    else
                                        return false;
                                }
                                else
                                    return false;

                            }
                            else
                                return false;
                        }
                        else
                        {
                            // An explicit system value must match a system's name, English name or
                            // code; no match means the cable is out of range.
                            ec_dataitemdetailEntity system_dwg = allSystems.FirstOrDefault(x => x.DataItemName == PropValue || x.DataItemNameEN == PropValue || x.DataItemCode == PropValue);
                            if (system_dwg == null)
                            {
                                return false;
                            }
                            if (validRange.Any(x => x == system_dwg.DataItemDetailID))
                            {
                                return true;
                            }
                            return false;
                        }
                        break;
                    }
                case 2://应用范围
                    {
                        // Mode 2 passes when any drawing the cable appears on is in validRange. A
                        // cable on no drawing fails.
                        if (dwgIds.Count() > 0)
                        {
                            if (validRange.Any(x => dwgIds.Contains(x)))
                            {
                                Console.WriteLine("");
                            }
                            else
                                return false;
                        }
                        else
                            return false;
                        break;
                    }
                case 0:
                case 999:
                default:
                    {
                        return true;
                    }
            }
            // Passing branches in modes 1 and 2 fall through to here.
            return true;
        }
        /// <summary>
        /// NonAction keeps this helper from being routed as a request. An empty ID returns an empty
        /// string without a query. AS redirects the query to the table named by the caller. Errors
        /// are logged to the console and rethrown with their stack kept.
        /// </summary>
        [NonAction]
        public string GetDrawingFileName(string strDwgFileID, string drawingfileEntityTableName)
        {
            try
            {
                if (strDwgFileID.IsEmpty())
                    return string.Empty;
                var name = SqlSugarHelper.Db.Queryable<ec_drawing_fileEntity>().AS(drawingfileEntityTableName)
                    .Where(x => x.DrawingFileID.Equals(strDwgFileID)).Select(x => x.DrawingFileName).First();
                return name;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message + e.StackTrace);
                throw;
            }
        }


        /// <summary>
        /// A plain data holder with no behaviour; the nullable dates can mark a value that was
        /// never set.
        /// </summary>
        public class MarkInfo
        {
            public string DrawingNo { get; set; }

            public string DrawingFileName { get; set; }
            public string PageNo { get; set; }
            public string CableNo { get; set; }
            public int IsMaterial { get; set; }
            public string Remark { get; set; }
            public string Type { get; set; }
            public DateTime? CreateTime { get; set; }

            public string CreateUserId { get; set; }
            public int IsProcess { get; set; }
            public string RelDrawingFileID { get; set; }

            public DateTime? ExtractDate { get; set; }

            public MarkInfo()
            {
            }
        }
        /// <summary>
        /// Stamps the current time into ExtractDate on rows of the per-project table
        /// ec_drawing_syn_{ProjectIndex} that have a non-empty cloud value and no date yet, so each
        /// row is stamped once and repeat calls leave it alone. For example, ProjectIndex 12
        /// targets ec_drawing_syn_12. A blank ProjectId commits an empty transaction. Any exception
        /// rolls the transaction back, then rethrows.
        /// </summary>
        public void updateExtractDate(string ProjectId)
        {
            SqlSugarHelper.Db.BeginTran();
            try
            {
                var projectEntity = new ec_projectBLL().GetEntity(ProjectId);
              
                if (!string.IsNullOrWhiteSpace(ProjectId))
                {
                    // The filter requires both a non-empty, non-null cloud value and a null
                    // ExtractDate, so rows that were already stamped are skipped.
                    var updatecount2 = _drawingSynRepository.AsUpdateable().SetColumns(x => new ec_drawing_synEntity
                    {
                        ExtractDate = Time.MySqlTime
                    })
                        .Where(b => b.cloud != string.Empty && b.cloud != null && b.ExtractDate == null)
                        .AS($"ec_drawing_syn_{projectEntity.ProjectIndex}")
                        .ExecuteCommand();
                }

                SqlSugarHelper.Db.CommitTran();
            }
            catch (Exception e)
            {
                SqlSugarHelper.Db.RollbackTran();
                Console.WriteLine(e.Message + e.StackTrace);
                throw;
            }
        }


        #endregion


        #region 复制自彩电缆表Controller
        /// <summary>
        /// SqlSugar uses EngineDataID as the key. The initialisers make new instances carry "" or
        /// "0" rather than null for fields that are never set.
        /// </summary>
        public class ec_enginedataEntity2
        {
            [SugarColumn(IsPrimaryKey = true)]
            public string EngineDataID { get; set; }
            public  string TagNumber { get; set; } = "";
            public  string ObjectTypeID { get; set; } = "";
            /// <summary>
            /// Both CaseID and Locked start as "0", unlike the empty-string defaults around them.
            /// </summary>
            public  string CaseID { get; set; } = "0";
            public  string DataStatus { get; set; } = "";
            public  string Locked { get; set; } = "0";
            public int? SerialNumber { get; set; }

            public string CreateUserID { get; set; } 
            public DateTime? CreateTime { get; set; } 
            public string UpdateUserID { get; set; } 
            public DateTime? UpdateTime { get; set; } 
        }

       
        /// <summary>
        /// Same shape as the object-type entity, with SqlSugar keyed on ObjectTypeID and
        /// empty-string defaults on the text fields.
        /// </summary>
        public class ec_objecttypeEntity2
        {
            [SugarColumn(IsPrimaryKey = true)]
            public string ObjectTypeID { get; set; }
            public string UpObjectTypeID { get; set; } = "";
            public string DefaultLayoutLibFileID { get; set; } = "";
            public string ObjectTypeName { get; set; } = "";
            public string ObjectTypeNameEN { get; set; } = "";
            public string FullPath { get; set; } = "";
            public string FullPathCN { get; set; } = "";
            public specialType specialType { get; set; }
            public int? IsSerialNumber { get; set; }
            public int? IsOOTB { get; set; }
            public int? OrderID { get; set; }
            public  string CreateUserID { get; set; }
            public DateTime? CreateTime { get; set; }
            public  string UpdateUserID { get; set; }
            public DateTime? UpdateTime { get; set; }
        }

        /// <summary>
        /// CAT6 has no explicit value, so it takes 2, one more than the member before it.
        /// </summary>
        private enum CableTypeEnum
        {
            动力 = 0,
            信号 = 1,
            CAT6
        }

        #endregion
    }
}
