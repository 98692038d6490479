using Obmevex.Application.Base.SystemModule;
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Util;
using Obmevex.Util.SqlSugar;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using System.Web.Mvc;
using Obmevex.Util.Operat;
using ClosedXML.Excel;
using log4net;
using SqlSugar;
namespace Obmevex.Application.Web.Areas.DORVADOR.Controllers
{
    /// <summary>
    /// 描 述：对象类型
    /// </summary>
    public class ec_objecttypeController : MvcControllerBase
    {

        private ec_objecttypeIBLL ec_objecttypeIBLL = new ec_objecttypeBLL();

        #region 视图功能
        /// <summary>
        /// 主页面
        /// </summary>
        [HttpGet]
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// 表单页
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public ActionResult Form()
        {
            return View();
        }

        [HttpGet]
        public ActionResult BatchSelctIndex()
        {
            return View();
        }

        [HttpGet]
        public ActionResult LayoutFilterIndex()
        {
            return View();
        }

        [HttpGet]
        public ActionResult FormLayoutFilter()
        {
            return View();
        }

        [HttpGet]
        public ActionResult RuleLayoutFilter()
        {
            return View();
        }

        #endregion

        #region 获取数据
        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetLayoutFilterList(string projId, string objectTypeId)
        {
            var data = ec_objecttypeIBLL.GetLayoutFilterList( projId,  objectTypeId);
            return Success(data);
        }

        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetFilterRules(string projId, string spid)
        {
            string TableName = ProjectSugar.TableName<ec_objTypeLayoutFilterP>(projId);
            List<ec_objTypeLayoutFilterP> data = SqlSugarHelper.Db.Queryable<ec_objTypeLayoutFilterP>().AS(TableName).Where(x=>x.FilterID==spid).ToList();
            return Success(data);
        }

        /// <summary>
        /// 获取列表
        /// </summary>
        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetList(string queryJson)
        {
            var data = ec_objecttypeIBLL.GetList(queryJson,null,true);
            return Success(data);
        }

        /// <summary>
        /// 获取分页列表
        /// </summary>
        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetPageList(string pagination, string queryJson)
        {
            Pagination paginationobj = pagination.ToObject<Pagination>();
            var data = ec_objecttypeIBLL.GetList(queryJson, paginationobj);
            var JsonData = new
            {
                rows = data,
                total = paginationobj.total,
                page = paginationobj.page,
                records = paginationobj.records
            };
            return Success(JsonData);
        }

        /// <summary>
        /// 获取表单数据（返回实体JSON）
        /// </summary>
        /// <param name="keyValue">主键值</param>
        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetFormData(string keyValue, string ProjectId)
        {
            var  data = ec_objecttypeIBLL.GetEntity(keyValue, ProjectId);
            var JsonData = new
            {
                entity = data
            };
            return Success(JsonData);
        }

        /// <summary>
        /// 获取表单数据（返回实体JSON）
        /// </summary>
        public ActionResult GetFormDataLayoutFilter(string spid, string projId, string objectTypeId)
        {
            var  data = ec_objecttypeIBLL.GetLayoutFilterList(projId, objectTypeId);
            var form = data.FirstOrDefault(x => x.SP_ID == spid);
            var JsonData = new
            {
                entity = form
            };
            return Success(JsonData);
        }


        /// <summary>
        /// 获取树状展示数据(不过滤)
        /// </summary>
        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetTreeData(string ProjectId, bool isShowCheck, string ObjectTypeID)
        {
            var insertQueryJson = "{\"ProjectId\":\"" + JsonText(ProjectId) + "\",\"CurObjectTypeID\":\"" + JsonText(ObjectTypeID) + "\"}";
            var data = ec_objecttypeIBLL.GetList(insertQueryJson);
            List<TreeModel> trees = new List<TreeModel>();
            foreach (ec_objecttypeEntity item in data)
            {
                TreeModel tree = new TreeModel();
                tree.id = item.ObjectTypeID;
                tree.text = item.ObjectTypeName;
                tree.value = item.ObjectTypeID;
                tree.showcheck = isShowCheck;
                tree.checkstate = 0;
                tree.isexpand = false;
                tree.parentId = item.UpObjectTypeID;
                tree.NodeExtData = item;
                trees.Add(tree);
            }
            var treeList = TreeDataMake.ToTree(trees, "");
            return Success(treeList);
        }

        /// <summary>
        /// 获取树状展示数据(过滤)
        /// </summary>
        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetTreeDataByFilter(string ProjectId, bool isShowCheck, string ObjectTypeName, string TagNumber)
        {
            var insertQueryJson = "{\"ProjectId\":\"" + JsonText(ProjectId) + "\",\"ObjectTypeName\":\"" + JsonText(ObjectTypeName) + "\",\"TagNumber\":\"" + JsonText(TagNumber) + "\"}";
            var data = ec_objecttypeIBLL.GetTree(insertQueryJson);
            List<TreeModel> trees = new List<TreeModel>();
            foreach (ec_objecttypeEntity item in data)
            {
                TreeModel tree = new TreeModel();
                tree.id = item.ObjectTypeID;
                tree.text = item.ObjectTypeName;
                tree.value = item.ObjectTypeID;
                tree.showcheck = isShowCheck;
                tree.checkstate = 0;
                tree.isexpand = false;
                tree.parentId = item.UpObjectTypeID;
                tree.NodeExtData = item;
                trees.Add(tree);
            }
            var treeList = TreeDataMake.ToTree(trees, "");
            return Success(treeList);
        }
        #endregion

        #region 提交数据

        /// <summary>
        /// 校验是否已经存在工程数据节点
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult IsHaveEngineData(string ProjectId, string objectTypeID)
        {
            bool flag = false;
            List<ec_enginedataEntity> engines=new ec_enginedataBLL().GetList("{ProjectId:\"" + JsonText(ProjectId) + "\",FullPath:\"" + JsonText(objectTypeID) + "\"}").ToList();
            if (engines != null && engines.Count > 0) {
                flag = true;
            }
            return Success( flag);
        }

        /// <summary>
        /// 保存维度筛选
        /// </summary>
        [HttpPost]
        [AjaxOnly(false)]
        public ActionResult SaveFilterRules( string spid,string Operator, string projId, string RulesJson)
        {
            List<ec_objTypeLayoutFilterP> list = RulesJson.ToObject<List<ec_objTypeLayoutFilterP>>();
            string TableName = ProjectSugar.TableName<ec_objTypeLayoutFilterP>(projId);
            if (list.Count() != list.Select(x => x.PropertyName).Distinct().Count())
            {
                return Fail($"属性名称不要重复。");
            }
            else
            {
                //校验每一个属性时都填，且属性在属性定义里
                string TableName2 = ProjectSugar.TableName<ec_propertyEntity>(projId);
                var allProps = SqlSugarHelper.Db.Queryable<ec_propertyEntity>().AS(TableName2).ToList();
                foreach (var FILTERPROP in list)
                {
                    var match = allProps.FirstOrDefault(x => x.PropertyName.ToLower() == FILTERPROP.PropertyName.ToLower());
                    if (match != null)
                    {
                        FILTERPROP.PropertyName = match.PropertyName;
                        FILTERPROP.PropertyID = match.PropertyID;
                        FILTERPROP.FilterID = spid;

                    }
                    else
                    {
                        return Fail($"属性名称在属性定义里不存在。");
                    }

                    if (string.IsNullOrEmpty(FILTERPROP.SP_ID))
                    {
                        FILTERPROP.Create();
                    }
                }
                SqlSugarHelper.Db.Deleteable<ec_objTypeLayoutFilterP>().Where(x => x.FilterID == spid).AS(TableName).ExecuteCommand();
                SqlSugarHelper.Db.Insertable<ec_objTypeLayoutFilterP>(list).AS(TableName).ExecuteCommand(); 

                return Success("保存成功。");
            }

        }
        /// <summary>
        /// 保存维度
        /// </summary>
        [HttpPost]
        [AjaxOnly(false)]
        public ActionResult SaveLayoutFilter(string sp_id, string Name, string ObjectTypeId,  string LayoutLibFileID, string ProjectId, string Operator)
        {
            ec_objTypeLayoutFilter model = new ec_objTypeLayoutFilter()
            {
                LayoutLibFileID = LayoutLibFileID,
                Name = Name,
                SP_ID = sp_id,
                ObjectTypeId = ObjectTypeId,
                Operator = Operator
            };
            if (LayoutLibFileID == "-1")
            {
                return Fail($"请选择一个图例。");
            }
            string TableName1 = ProjectSugar.TableName<ec_library_catalogueEntity>(ProjectId);
            var layoutId=SqlSugarHelper.Db.Queryable<ec_library_catalogueEntity>().AS(TableName1).First(x => x.LibraryCatalogueID == LayoutLibFileID);
            if (layoutId != null)
            {
                return Fail($"请选择一个图例，而非目录。");
            }

            string TableName = ProjectSugar.TableName<ec_objTypeLayoutFilter>(ProjectId);
            var dup = SqlSugarHelper.Db.Queryable<ec_objTypeLayoutFilter>().AS(TableName).First(x => x.Name == Name && x.SP_ID!= sp_id);
            if (dup != null)
            {
                return Fail($"不能和同类型下的其他细分名称相同。");
            }
            ec_objecttypeIBLL.SaveLayoutFilter(model, ProjectId);
            return Success("保存成功！");
        }

        /// <summary>
        /// 导出属性必填关系矩阵
        /// </summary>
        public void ExportPropsIfNeed(string ProjectId) {
            var workbook = new XSSFWorkbook();
            var cellStyle = workbook.CreateCellStyle();
            cellStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            cellStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            var sheet = workbook.CreateSheet("属性需求");
            var row = sheet.CreateRow(0);
            row.CreateCell(0).SetCellValue("序号");
            row.CreateCell(1).SetCellValue("类型分类");
            row.CreateCell(2).SetCellValue("属性类型");
            row.CreateCell(3).SetCellValue("属性");
            row.CreateCell(4).SetCellValue("必填阶段");
            string eotepTableName = ProjectSugar.TableName<ec_objecttypepEntity>(ProjectId);
            string eoteTableName = ProjectSugar.TableName<ec_objecttypeEntity>(ProjectId);
            string epeTableName = ProjectSugar.TableName<ec_propertyEntity>(ProjectId);

            var propData = SqlSugarHelper.Db.Queryable<ec_objecttypepEntity>().
                AS(eotepTableName).LeftJoin<ec_objecttypeEntity>((eotep, eote) => eotep.ObjectTypeID == eote.ObjectTypeID).AS<ec_objecttypeEntity>(eoteTableName).
                LeftJoin<ec_propertyEntity>((eotep, eote, epe) => eotep.PropertyID == epe.PropertyID).AS<ec_propertyEntity>(epeTableName).
                Where((eotep, eote, epe) =>  !string.IsNullOrEmpty(eote.FullPathCN)).
                OrderBy((eotep, eote, epe) => new {eote.FullPathCN,eote.ObjectTypeName}).
                Select((eotep, eote, epe) => new
                {
                    fullPathCN =eote.FullPathCN,
                    objectTypeName=eote.ObjectTypeName,
                    PropertyName=epe.PropertyName,
                    isRequired=eotep.IsRequired
                }).ToList();
            int beginrow = 1;
            int rowno = 1;
            foreach (var item in propData) {
                try
                {
                    row = sheet.CreateRow(beginrow++);
                    row.CreateCell(0).SetCellValue(rowno++);
                    row.CreateCell(1).SetCellValue(item.fullPathCN);
                    row.CreateCell(2).SetCellValue(item.objectTypeName);
                    row.CreateCell(3).SetCellValue(item.PropertyName);
                    row.CreateCell(4).SetCellValue(Convert.ToString(item.isRequired));
                }
                catch (Exception ex)
                {
                    LogManager.GetLogger("ERROR").Error($"属性必填矩阵 - {ex.Message}{ex.StackTrace}");
                }
            }
            var fileName = "属性必填矩阵" + System.DateTime.Now.ToString("yyMMddHHmmss");
            Obmevex.Util.ExcelHelper.DownloadIWorkbook(workbook, fileName, ".xlsx");
        }

        /// <summary>
        /// 导入属性必填的标注
        /// </summary>
        /// <param name="fileId">导入Exce文件后返回的fileId</param>
        /// <returns></returns>
        [HttpPost]
        [AjaxOnly(false)]
        public ActionResult ImportPropsIfNeed(string fileId, string ProjectId)
        {
            AnnexesFileEntity annexesFileEntity = new AnnexesFileBLL().GetByfolderIdEntity(fileId);
            if (string.IsNullOrWhiteSpace(annexesFileEntity?.F_FilePath))
            {
                return Fail($"服务器中找不到fileId为 {fileId} 的文件。");
            }
            var workbook = new XLWorkbook(annexesFileEntity.F_FilePath);
            #region sheet页选择
            var sheet = workbook.Worksheets.FirstOrDefault();
            if (sheet != null)
            {
                System.Console.WriteLine("ImportPropsIfNeed " + sheet.Name);
                #region 获取上传的excel数据 
                int fixedStartRow = 6;
                var rowsused = sheet.LastRowUsed();
                int maxRowNum = rowsused.RowNumber(); //excel文件中 行数
                int fixedStartCol = 7;
                var colsused = sheet.LastColumnUsed();
                int maxColNum = colsused.ColumnNumber(); //excel 文件中 列数
                #endregion
                #region 获取系统中数据 

                string ec_objecttypeTableName = ProjectSugar.TableName<ec_objecttypeEntity>(ProjectId);
                string ec_propertyTableName = ProjectSugar.TableName<ec_propertyEntity>(ProjectId);
                string ec_objecttypepTableName = ProjectSugar.TableName<ec_objecttypepEntity>(ProjectId);

                var objectTypeAll = SqlSugarHelper.Db.Queryable<ec_objecttypeEntity>().AS(ec_objecttypeTableName).ToList();

                var propertyAll = SqlSugarHelper.Db.Queryable<ec_propertyEntity>().AS(ec_propertyTableName).ToList();

                var objtepAll = SqlSugarHelper.Db.Queryable<ec_objecttypepEntity>().AS(ec_objecttypepTableName).ToList();

                List<ec_objecttypepEntity> forCreates = new List<ec_objecttypepEntity>();
                List<ec_objecttypepEntity> forModifys = new List<ec_objecttypepEntity>();
                #endregion
                for (int row = fixedStartRow; row <= maxRowNum; row++)
                {
                    var cell1 = sheet.Cell(row, 1);
                    string levelcell = cell1.IsEmpty() ? cell1.MergedRange()?.FirstCell().GetString() : cell1.GetString();
                    var cell2 = sheet.Cell(row, 2);
                    string levelcell2 = cell2.IsEmpty() ? cell2.MergedRange()?.FirstCell().GetString() : cell2.GetString();
                    var cell3 = sheet.Cell(row, 3);
                    string levelcell3 = cell3.IsEmpty() ? cell3.MergedRange()?.FirstCell().GetString() : cell3.GetString();
                    string TypeFullPath = string.Join("/", new string[] {
                        levelcell,
                        levelcell2,
                        levelcell3
                    });
                    if (TypeFullPath.EndsWith("/"))
                    {
                        TypeFullPath = TypeFullPath.TrimEnd('/');
                    }
                    var matchType = objectTypeAll.FirstOrDefault(x => x.FullPathCN == TypeFullPath);
                    if (matchType != null)
                    {
                        System.Console.WriteLine("");
                        for (int col = fixedStartCol; col <= maxColNum; col++)
                        {
                            var matchProp = propertyAll.FirstOrDefault(x => x.PropertyName == sheet.Cell(3, col)?.GetString());
                            if (matchProp != null)
                            {
                                var flag= sheet.Cell(row, col)?.GetString();
                                var model = objtepAll.FirstOrDefault(x => x.ObjectTypeID == matchType.ObjectTypeID && x.PropertyID == matchProp.PropertyID);

                                switch (flag)
                                {
                                    case "1":
                                        if (model != null) { 
                                            model.IsRequired = 1;
                                            forModifys.Add(model);
                                        }
                                        else
                                        {
                                            var forCreate = new ec_objecttypepEntity();
                                            forCreate.Create();
                                            forCreate.ObjectTypeID = matchType.ObjectTypeID;
                                            forCreate.PropertyID = matchProp.PropertyID;
                                            forCreate.IsRequired = 1;
                                            forCreates.Add(forCreate);
                                        }

                                        break;
                                    case "":
                                        if (model != null) { 
                                            model.IsRequired = 0;
                                            forModifys.Add(model);
                                        }
                                        break;
                                }


                            }

                        }

                        #region 保存到数据库 

                        SqlSugarHelper.Db.Insertable<ec_objecttypepEntity>(forCreates).AS(ec_objecttypepTableName).ExecuteCommand();
                        SqlSugarHelper.Db.Updateable<ec_objecttypepEntity>(forModifys).AS(ec_objecttypepTableName).ExecuteCommand();
                        forCreates.Clear();
                        forModifys.Clear();

                        #endregion
                    }  

                } //for end

                #endregion
            }
            else
            {
                return Fail($"上传的excel中没有sheet ");
            }

            return Success("批量导入数据成功！");
        }
        /// <summary>
        /// 删除实体数据
        /// </summary>
        /// <param name="keyValue">主键</param>
        [HttpPost]
        [AjaxOnly(false)]
        public ActionResult DeleteForm(string keyValue, string ProjectId)
        {
	            ec_objecttypeIBLL.DeleteEntity(keyValue, ProjectId);
            return Success("删除成功！");
        }

        /// <summary>
        /// 删除实体数据
        /// </summary>
        [HttpPost]
        [AjaxOnly(false)]
        public ActionResult DeleteLayoutFilter(string spid,  string projId)
        {
            ec_objecttypeIBLL.DeleteLayoutFilter(spid, projId);
            return Success("删除成功！");
        }

        /// <summary>
        /// 保存实体数据
        /// </summary>
        /// <param name="keyValue">主键</param>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly(false)]
        public ActionResult SaveForm(string keyValue, string strEntity, string ProjectId)
        {
            ec_objecttypeEntity ec_objecttypeEntity = strEntity.ToObject<ec_objecttypeEntity>();
            ec_objecttypeIBLL.SaveEntity(keyValue, ec_objecttypeEntity, ProjectId);
            return Success("保存成功！");
        }


        /// <summary>
        /// 导出Excel
        /// </summary>
        public void ExportToExcel(string ProjectId, bool IsExportData, string objectTypeIDs,string TagNumber, string dwgIds)
        {
            ec_enginedataBLL ec_enginedataBLL = new ec_enginedataBLL();
            var data = new ec_objecttypepBLL().GetObjectTypePById(objectTypeIDs, ProjectId, true).ToList();
            DataTable tb = ExcelHelper.ListToDataTable(data);
            var obs = ec_objecttypeIBLL.GetList($"{{ObjectTypeIDs:\"{JsonText(objectTypeIDs)}\",ProjectId:\"{JsonText(ProjectId)}\"}}", null, false);
            var engineDatas = ec_enginedataBLL.GetList($"{{ProjectId:\"{JsonText(ProjectId)}\",ObjectTypeIDs:\"{JsonText(objectTypeIDs)}\",TagNumberFilter:\"{JsonText(TagNumber)}\"}}",null,true,false).ToList();
            var muList= new ec_measuring_unitBLL().GetList($"{{ ProjectId:\"{JsonText(ProjectId)}\"}}", null).ToList();
            string id = "";
            int startrow = 1;
            int startcol = 0;

            int beginRow1 = 1;

            IWorkbook workbook = new XSSFWorkbook();

            var cellStyle = workbook.CreateCellStyle();
            cellStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            cellStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;

            var sheetHide = workbook.CreateSheet(sheetName4enum);
            workbook.SetSheetHidden(workbook.GetSheetIndex(sheetHide), SheetState.Hidden);
            int beginrow4hide = 0;
            Dictionary<string, string> refRename = new Dictionary<string, string>();
            foreach (var enumGrp in data.Where(x => x.PropertyType == "00003" && !string.IsNullOrEmpty(x.EnumDataCode)).Select(it => new { EnumData=it.EnumData,EnumDataCode=it.EnumDataCode}).Distinct())
            {
                var row = sheetHide.CreateRow(beginrow4hide);
                row.CreateCell(0).SetCellValue(enumGrp.EnumData);
                string[] enums = enumGrp.EnumDataCode.Split(',');
                for (int i = 0; i < (enums.Length); i++)
                {
                    row.CreateCell(i + 1).SetCellValue(enums[i]);
                }
                string rename = $"Range1{beginrow4hide}";
                //Defining a Name for a Specific Worksheet  
                IName namedCell = workbook.CreateName();
                //Referencing a range on a sheet  
                namedCell.RefersToFormula = sheetHide.SheetName + "!" + string.Format("$B${0}:${1}${2}", 1 + beginrow4hide, GetColumnChar(1 + enums.Length), 1 + beginrow4hide);
                namedCell.NameName = rename;
                refRename.Add(enumGrp.EnumData, rename);
                beginrow4hide++;
            }
            workbook.SetSheetHidden(workbook.GetSheetIndex(sheetHide), SheetState.Hidden);

            #region 处理tagId在Dwg上的布局的情况 
            var sugar4pixel = ProjectSugar.TableName<ec_enginedata_pixelEntity>(ProjectId);
            var TagIdOnDwg = SqlSugarHelper.Db.Queryable<ec_enginedata_pixelEntity>().AS(sugar4pixel).Where(x => dwgIds.Split(',').Contains(x.DrawingFileID)).Select(x => x.EngineDataID).Distinct().ToList();
            #endregion
            var engineData = engineDatas;
            if (IsExportData) {
                engineData = engineDatas.Where(x => TagIdOnDwg.Contains(x.EngineDataID)).ToList();
            }
            id = string.Join(",", engineData.Select(x => x.EngineDataID).Distinct());
            var enginData = new ec_enginedata_propertyBLL().GetEnginePropById(ProjectId, id).ToList();
            foreach (var item in obs)
            {

                var sheet = workbook.CreateSheet(item.ObjectTypeName);
                var row = sheet.CreateRow(0);
                row.CreateCell(0).SetCellValue("对象类型");
                row.CreateCell(1).SetCellValue(item.FullPathCN);
                var rowx = sheet.CreateRow(1);
                var row1 = sheet.CreateRow(2);
                var row2 = sheet.CreateRow(3);
                rowx.CreateCell(0).SetCellValue("位号");
                row1.CreateCell(0).SetCellValue("位号");
                sheet.AddMergedRegion(new CellRangeAddress(1, 3, 0, 0));
                var propDataById=data.FindAll(x => x.ObjectTypeID == item.ObjectTypeID);
                
                startrow = 1;
                startcol = 0;
                beginRow1 = 1;
                string row1Text = "";
                var hds = new XSSFDataValidationHelper((XSSFSheet)sheet);
                if (propDataById.Count > 0 && propDataById!=null)
                {
                    for (int i = 0; i < propDataById.Count; i++)
                    {
                        if (row1Text != propDataById[i].PropertyGroupName)
                        {

                            if (i != 0)
                            {
                                if (startrow < startcol)
                                {
                                    sheet.AddMergedRegion(new CellRangeAddress(1, 1, startrow, startcol));
                                }
                                startrow = startcol + 1;
                            }
                            rowx.CreateCell(startrow).SetCellValue(propDataById[i].PropertyGroupName);
                            row1Text = propDataById[i].PropertyGroupName;
                        }
                        startcol++;

                        if (!string.IsNullOrEmpty(propDataById[i].MeasuringUnitTypeID))
                        {
                            startcol++;
                        }
                        if (i == propDataById.Count - 1)
                        {
                            if (startrow < startcol)
                            {
                                sheet.AddMergedRegion(new CellRangeAddress(1, 1, startrow, startcol));
                            }
                        }
                        row1.CreateCell(beginRow1).SetCellValue(propDataById[i].PropertyName);
                        row2.CreateCell(beginRow1).SetCellValue("属性值");
                        var dptCSstmt = new CellRangeAddressList(4, 65535, beginRow1, beginRow1);
                        if (propDataById[i].PropertyType == "00002")
                        {
                            var colChar =GetColumnChar(beginRow1);
                            string formulaString = $"TRUNC({colChar}5,{propDataById[i].DecimalPoint})={colChar}5";

                            var constraint1 =hds.CreateCustomConstraint(formulaString);

                            var validation1 = hds.CreateValidation(constraint1, dptCSstmt);
                            validation1.CreateErrorBox("错误", $"只能输入小数点为:{propDataById[i].DecimalPoint}的数字！");
                            validation1.ShowErrorBox = true;
                            sheet.AddValidationData(validation1);
                        }
                        else if (propDataById[i].PropertyType == "00003" && !string.IsNullOrEmpty(propDataById[i].EnumDataCode))
                        {
                            IDataValidationConstraint constraint2 = hds.CreateFormulaListConstraint(refRename[propDataById[i].EnumData]);
                            var validation2 = hds.CreateValidation(constraint2, dptCSstmt);
                            validation2.CreateErrorBox("错误", "请按右侧下拉箭头选择!");
                            validation2.ShowErrorBox = true;
                            sheet.AddValidationData(validation2);
                        }
                        if (!string.IsNullOrEmpty(propDataById[i].MeasuringUnitTypeID))
                        {
                            var dptCSstmt2 = new CellRangeAddressList(4, 65535, beginRow1 + 1, beginRow1 + 1);
                            string[] strs2 = muList.FindAll(m => m.MeasuringUnitTypeID == propDataById[i].MeasuringUnitTypeID).Select(n => n.MeasuringUnitName).ToArray();
                            var validation2 = hds.CreateValidation(hds.CreateExplicitListConstraint(strs2), dptCSstmt2);

                            validation2.CreateErrorBox("错误", "请按右侧下拉箭头选择!");
                            validation2.ShowErrorBox = true;
                            sheet.AddValidationData(validation2);

                        }
                        if (!string.IsNullOrEmpty(propDataById[i].MeasuringUnitTypeID))
                        {
                            beginRow1 = beginRow1 + 1;
                            row2.CreateCell(beginRow1).SetCellValue("属性单位");
                            sheet.AddMergedRegion(new CellRangeAddress(2, 2, beginRow1 - 1, beginRow1));
                        }
                        beginRow1 = beginRow1 + 1;
                    }
                    if (startcol > 1)
                    {
                        sheet.AddMergedRegion(new CellRangeAddress(0, 0, 1, startcol));
                    }
                }
                if (IsExportData)
                {
                    #region 需要导出“工程数据”
                    var engineDataByObjectTypeId= engineData.FindAll(x => x.ObjectTypeID == item.ObjectTypeID);

                    var engineDataIDs = engineDataByObjectTypeId.Select(x => x.EngineDataID).Distinct().ToList(); //sheet1工程数据id  
                    var enginPr = enginData.FindAll(x => engineDataIDs.Contains(x.EngineDataID));  //根据id 查到工程数据对应的属性值 
                    IRow rowp = sheet.GetRow(2);

                    string propName = "";
                    ec_enginedata_propertyEntity propertyValue = new ec_enginedata_propertyEntity();
                    ICellStyle csMandatory = workbook.CreateCellStyle();

                    #region 工程数据
                    int rollNum = 0;
                    foreach (var itemengineData in engineDataByObjectTypeId)
                    {
                        var engineDataProper = enginPr.FindAll(m => m.EngineDataID == itemengineData.EngineDataID).ToList();//工程数据和属性根据id链接
                        IRow rowData = sheet.CreateRow(rollNum + 4);

                        for (int i = 0; i < rowp.LastCellNum; i++)
                        {
                            //表头第一列为位号列
                            if (i == 0)
                            {
                                rowData.CreateCell(0).SetCellValue(itemengineData.TagNumber);
                            }
                            else
                            {
                                //标题行该列有字段名(属性名)
                                if (rowp != null && rowp.GetCell(i) != null && !string.IsNullOrEmpty(rowp.GetCell(i).ToString()))
                                {
                                    propName = rowp.GetCell(i).ToString();
                                    propertyValue = engineDataProper.Find(x => x.PropertyName == propName);
                                    rowData.CreateCell(i).SetCellValue(propertyValue?.PropertyValue);
                                }                                
                                else
                                {
                                    //查看属性组下面该列是否有属性值
                                    if (sheet.GetRow(3)!=null && sheet.GetRow(3).GetCell(i)!=null && !string.IsNullOrEmpty(((ICell)sheet.GetRow(3).GetCell(i)).ToString()))
                                    {
                                        //将excel中录入的属性值写入工程数据
                                        string measuringUnit = propertyValue?.MeasuringUnit;
                                        if (!string.IsNullOrEmpty(measuringUnit))
                                        {
                                            rowData.CreateCell(i).SetCellValue(measuringUnit);
                                        }
                                        else
                                        {
                                            var defaultFind = propDataById.FirstOrDefault(x => x.PropertyName == propName);
                                            if (!string.IsNullOrEmpty(defaultFind?.DefaultUnitName))
                                            {
                                                rowData.CreateCell(i).SetCellValue(defaultFind.DefaultUnitName);
                                            }
                                        }
                                    }
                                }

                            }
                        }
                        rollNum++;//计数器》行数
                    }
                    #endregion 
                    #endregion
                }
                ExcelHelper.SetColumnWidth(tb, sheet, cellStyle);
            }
            var fileName = "工程数据模板导出" + System.DateTime.Now.ToString("yyMMddHHmmss");
            workbook.SetSheetHidden(workbook.GetSheetIndex(sheetHide), SheetState.Hidden);
                Obmevex.Util.ExcelHelper.DownloadIWorkbook(workbook, fileName, ".xlsx");

            
        }
        
        private static string JsonText(string value)
        {
            return System.Web.HttpUtility.JavaScriptStringEncode(value);
        }

        private string GetColumnChar(int col)
        {
            int v01 = col / 26;
            int v02 = col % 26;
            if (v01 > 0)
                return GetColumnChar(v01 - 1) + ((char)(v02 + 65)).ToString();
            else
                return ((char)(v02 + 65)).ToString();
        }
        
        const string sheetName4enum = "隐藏的下拉菜单";
        public class codelists
        {
            public string EnumData { get; set; }
            public string EnumDataCode { get; set; }
        }
        /// <summary>  
        /// 批量导入--外键设备组下所有【设备 的属性维度】的工程数据
        /// </summary>  
        /// <param name="fileId">导入Exce文件后返回的Id</param>  
        /// <returns></returns>  
        [HttpPost]
        [AjaxOnly(false)]
        public ActionResult MuliteImport(string fileId, string ProjectId)
        {
            string msg = "";
            AnnexesFileEntity annexesFileEntity = new AnnexesFileBLL().GetByfolderIdEntity(fileId);
            //外键 附件id
            if (string.IsNullOrWhiteSpace(annexesFileEntity?.F_FilePath))
            {
                return Fail(msg);
            }

            List<ec_enginedataEntity> listEngineData;
            using (FileStream fileStream = new FileStream(annexesFileEntity.F_FilePath, FileMode.Open, FileAccess.Read))
            {
                ExcelImport(fileStream, annexesFileEntity.F_FileExtensions, out listEngineData);
                fileStream.Close();
            }
            if (listEngineData == null || listEngineData.Count == 0)
            {
                return Fail("请上传有位号数据的Excel！");
            }
            var engineDataAll = new ec_enginedataBLL().GetList($"{{ProjectId:\"{JsonText(ProjectId)}\"}}").ToList();
            var propDataForProp = new ec_objecttypepBLL().GetObjectTypePById("", ProjectId, true).ToList();
            var objectTypeAll = new ec_objecttypeBLL().GetList($"{{ProjectId:\"{JsonText(ProjectId)}\"}}").ToList();

            foreach (var item in listEngineData)
            {
                var engindataMatched = engineDataAll.Find(x => x.TagNumber.ToUpper() == item.TagNumber.ToUpper());
                if (engindataMatched != null)
                {
                    item.EngineDataID = engindataMatched.EngineDataID;
                    item.CaseID = engindataMatched.CaseID;
                    item.DataStatus = engindataMatched.DataStatus;
                    item.CreateUserID = engindataMatched.CreateUserID;
                    item.CreateTime = engindataMatched.CreateTime;
                    item.SerialNumber = engindataMatched.SerialNumber;
                    item.Locked = engindataMatched.Locked;
                }
                var objecttypeMatched = objectTypeAll.Find(x => x.FullPathCN == item.FullPathCN);
                item.ObjectTypeID = objecttypeMatched?.ObjectTypeID;
                item.TagNumber = item.TagNumber?.ToUpper();
                var propMatcheds = propDataForProp.FindAll(x => x.ObjectTypeID == item.ObjectTypeID);
                foreach (var it in item.EngineDataProperty)
                {
                    var propMatched = propMatcheds.FindAll(x => x.PropertyName == it.PropertyName);
                    if (propMatched == null || propMatched.Count == 0)
                    {
                        msg = $"位号{item.TagNumber},{it.PropertyName}属性没有配置";
                        return Fail(msg);
                    }
                }
                if (objecttypeMatched?.IsSerialNumber == 1)
                {
                    if (!string.IsNullOrEmpty(objecttypeMatched.ObjectTypeNameEN))
                    {
                        string seriNum = item.TagNumber.Replace(objecttypeMatched.ObjectTypeNameEN, "").Trim();
                        if (IsInteger(seriNum))
                        {
                            item.SerialNumber = seriNum.ToInt();
                        }
                        else
                        {
                            item.SerialNumber = 0;
                        }
                    }
                }
            }

            new ec_enginedataBLL().SaveImportData(listEngineData, ProjectId);
            if (string.IsNullOrEmpty(msg))
            {
                return Success("批量导入数据成功！");
            }
            else
            {
                return Fail(msg);
            }
        }

        /// <summary>  
        /// 批量导入--外键设备组下所有【设备 的属性维度】的工程数据，根据导出的EXCEL，修改某几个属性
        /// </summary>  
        /// <param name="fileId">导入Exce文件后返回的Id</param>  
        /// <returns></returns>  
        [HttpPost]
        [AjaxOnly(false)]
        public ActionResult PropertyCheckResImport(string fileId, string ProjectId)
        {
            try
            {
                string msg = "";
                AnnexesFileEntity annexesFileEntity = new AnnexesFileBLL().GetByfolderIdEntity(fileId);
                //外键 附件id
                if (string.IsNullOrWhiteSpace(annexesFileEntity?.F_FilePath))
                {
                    return Fail(msg);
                }

                List<ec_enginedataEntity> listEngineData;
                using (FileStream fileStream = new FileStream(annexesFileEntity.F_FilePath, FileMode.Open, FileAccess.Read))
                {
                    ExcelImport2(fileStream, annexesFileEntity.F_FileExtensions, out listEngineData);
                    fileStream.Close();
                }
                if (listEngineData == null || listEngineData.Count == 0)
                {
                    return Fail("请上传有位号数据的Excel！");
                }
                var engineDataAll = new ec_enginedataBLL().GetList($"{{ProjectId:\"{JsonText(ProjectId)}\"}}", null).ToList();
                foreach (var item in listEngineData)
                {
                    var engindataMatched = engineDataAll.Find(x => x.TagNumber.ToUpper() == item.TagNumber.ToUpper());
                    if (engindataMatched != null)
                    {
                        item.EngineDataID = engindataMatched.EngineDataID;
                        item.CaseID = engindataMatched.CaseID;
                        item.DataStatus = engindataMatched.DataStatus;
                        item.CreateUserID = engindataMatched.CreateUserID;
                        item.CreateTime = engindataMatched.CreateTime;
                        item.SerialNumber = engindataMatched.SerialNumber;
                        item.Locked = engindataMatched.Locked;
                    }
                    else
                    {
                        continue;
                    }
                    item.ObjectTypeID = engindataMatched?.ObjectTypeID;
                    item.TagNumber = item.TagNumber?.ToUpper();
                }

                new ec_enginedataBLL().SaveImportData(listEngineData, ProjectId);
                if (string.IsNullOrEmpty(msg))
                {
                    return Success("批量导入数据成功！");
                }
                else
                {
                    return Fail(msg);
                }
            }
            catch (Exception ex) {
            LogManager.GetLogger("ERROR").Error($"属性导入问题 - {ex.Message}{ex.StackTrace}");
              throw;
            }
        }
        /// <summary>
        /// 根据正则表达式判断是否为整数
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>        
        public static bool IsInteger(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }
            else
            {
                return Regex.IsMatch(value, @"^\d*$");
            }
        }

        public void ExcelImport(System.IO.Stream fileStream, string flieType, out List<ec_enginedataEntity> listEngineData)
        {
            listEngineData = new List<ec_enginedataEntity>();
            ISheet sheet = null;
            IWorkbook workbook;
            if (flieType == ".xls")
            {
                workbook = new HSSFWorkbook(fileStream);
            }
            else
            {
                workbook = new XSSFWorkbook(fileStream);
            }
            for (int s = 0; s < workbook.NumberOfSheets; s++)
            {
                sheet = workbook.GetSheetAt(s);
                if (!(sheet.GetRow(0) != null && sheet.GetRow(0).GetCell(1) != null && !string.IsNullOrEmpty(((ICell)sheet.GetRow(0).GetCell(1)).ToString())))
                {
                    continue;
                }
                if (sheet.SheetName == sheetName4enum)
                {
                    continue;
                }
                string propertyGroupName = "";
                for (int i = 4; i <= sheet.LastRowNum; i++)
                {
                    propertyGroupName = "";
                    ec_enginedataEntity entity = new ec_enginedataEntity();
                    entity.EngineDataProperty = new List<ec_enginedata_propertyEntity>();
                    IRow row = sheet.GetRow(i);
                    //下面三个条件满足其一则为空行跳出此次循环
                    if (!(row != null && row.GetCell(0) != null && !string.IsNullOrEmpty(((ICell)row.GetCell(0)).ToString())))
                    {
                        continue;
                    }
                    entity.TagNumber = ((ICell)row.GetCell(0)).ToString();
                    entity.FullPathCN = ((ICell)sheet.GetRow(0).GetCell(1)).ToString();
                    for (int j = 1; j < row.LastCellNum; j++)
                    {
                        if (sheet.GetRow(2).GetCell(j) == null || string.IsNullOrEmpty(((ICell)sheet.GetRow(2).GetCell(j)).ToString()))
                        {
                            continue;
                        }
                        else if (((ICell)sheet.GetRow(2).GetCell(j)).ToString() != propertyGroupName)
                        {
                            propertyGroupName = ((ICell)sheet.GetRow(2).GetCell(j)).ToString();
                        }
                        else
                        {
                            continue;
                        }
                        if (row.GetCell(j) != null && !string.IsNullOrEmpty(((ICell)row.GetCell(j)).ToString()))
                        {
                            ec_enginedata_propertyEntity addDetail1 = new ec_enginedata_propertyEntity();
                            addDetail1.PropertyName = propertyGroupName;
                            addDetail1.PropertyValue = ((ICell)row.GetCell(j)).ToString();
                            if (sheet.GetRow(3).GetCell(j + 1) != null && !string.IsNullOrEmpty(((ICell)sheet.GetRow(3).GetCell(j + 1)).ToString()))
                            {
                                if (((ICell)sheet.GetRow(3).GetCell(j + 1)).ToString() == "属性单位")
                                {
                                    addDetail1.MeasuringUnit = row.GetCell(j + 1)?.ToString();
                                }
                            }
                            entity.EngineDataProperty.Add(addDetail1);
                        }
                    }
                    listEngineData.Add(entity);
                }
            }
        }

        private void ExcelImport2(System.IO.Stream fileStream, string flieType, out List<ec_enginedataEntity> listEngineData)
        {
            try
            {
                listEngineData = new List<ec_enginedataEntity>();
                ISheet sheet = null;
                IWorkbook workbook;
                if (flieType == ".xls")
                {
                    workbook = new HSSFWorkbook(fileStream);
                }
                else
                {
                    workbook = new XSSFWorkbook(fileStream);
                }
                for (int s = 0; s < workbook.NumberOfSheets; s++)
                {
                    sheet = workbook.GetSheetAt(s);
                    if (!(sheet.GetRow(0) != null && sheet.GetRow(0).GetCell(1) != null && !string.IsNullOrEmpty(((ICell)sheet.GetRow(0).GetCell(1)).ToString())))
                    {
                        continue;
                    }
                    if (sheet.SheetName == sheetName4enum)
                    {
                        continue;
                    }
                    string propertyGroupName = "";
                    for (int i = 1; i <= sheet.LastRowNum; i++)
                    {
                        propertyGroupName = "";
                        ec_enginedataEntity entity = new ec_enginedataEntity();
                        entity.EngineDataProperty = new List<ec_enginedata_propertyEntity>();
                        IRow row = sheet.GetRow(i);
                        //下面三个条件满足其一则为空行跳出此次循环
                        if (!(row != null && row.GetCell(0) != null && !string.IsNullOrEmpty(((ICell)row.GetCell(0)).ToString())))
                        {
                            continue;
                        }
                        entity.TagNumber = ((ICell)row.GetCell(0)).ToString();
                        for (int j = 1; j < row.LastCellNum; j++)
                        {
                            if (row.GetCell(j) == null || string.IsNullOrEmpty(((ICell)row.GetCell(j)).ToString()))
                            {
                                continue;
                            }

                            if (sheet.GetRow(0).GetCell(j) == null || string.IsNullOrEmpty(((ICell)sheet.GetRow(0).GetCell(j)).ToString()))
                            {
                                continue;
                            }
                            propertyGroupName = ((ICell)sheet.GetRow(0).GetCell(j)).ToString();
                            ec_enginedata_propertyEntity addDetail1 = new ec_enginedata_propertyEntity();
                            addDetail1.PropertyName = propertyGroupName;
                            addDetail1.PropertyValue = ((ICell)row.GetCell(j)).ToString();
                            entity.EngineDataProperty.Add(addDetail1);


                        }
                        listEngineData.Add(entity);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.GetLogger("ERROR").Error($"属性导入问题 - {ex.Message}{ex.StackTrace}");
                throw;
            }
        }
        #endregion
    }
}
