/*
 * Serves the drawing-file pages and AJAX endpoints. View actions return pages, read actions wrap
 * results in Success, and write actions hand their arguments to one ec_drawing_fileBLL instance
 * and reply with Success or Fail. GetTreeData and ReportToExcel skip the BLL and query per-project
 * tables directly through SqlSugarHelper.Db, passing the table name ProjectSugar.TableName builds
 * from ProjectId to AS. GetTreeData builds the catalogue and drawing tree. ReportToExcel exports
 * the tags of one drawing that appear on no layout drawing.
 */
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Util;
using Obmevex.Util.SqlSugar;
using Microsoft.CSharp.RuntimeBinder;
using NPOI.XSSF.UserModel;
using NPOI.SS.UserModel;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Obmevex.Application.Web.Areas.DORVADOR.Controllers
{
    public class ec_drawing_fileController : MvcControllerBase
    {
        /// <summary>
        /// One BLL instance per controller instance, shared by every action below that delegates to
        /// it.
        /// </summary>
        private ec_drawing_fileBLL ec_drawing_fileIBLL = new ec_drawing_fileBLL();

        /// <summary>
        /// Index, Form, SelectIndex and RecycleBin only return the view of the same name; their
        /// data comes from the AJAX actions below.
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
        public ActionResult SelectIndex()
        {
            return View();
        }

        [HttpGet]
        public ActionResult RecycleBin()
        {
            return View();
        }

        /// <summary>
        /// Builds an .xlsx of tags placed in drawing dwgId that have no non-deleted pixel on any
        /// other drawing of the 布置图 type. For example, if the drawing holds tags A, B and C, A is
        /// on a layout drawing, B only has a pixel with DeleteFlg 1 on one, and C is on none, then
        /// B goes to row 1 and C to row 2.
        /// </summary>
        public void ReportToExcel(string ProjectId, string dwgId)
        {
            IWorkbook book = new XSSFWorkbook();
            ISheet sheet = book.CreateSheet("未在布置图上出现的位号");

            IRow rowTitle = sheet.CreateRow(0);
            rowTitle.CreateCell(0).SetCellValue("对象类型");
            rowTitle.CreateCell(1).SetCellValue("位号");

            int curRow = 2;
            // JavaScriptStringEncode escapes quotes and backslashes in ProjectId, so the value
            // cannot break the hand-built JSON query string.
            var ecProjectEntitys = new ec_projectBLL().GetList('{' + $"ProjectId:\"{HttpUtility.JavaScriptStringEncode(ProjectId)}\"" + '}');
            var ec_project = ecProjectEntitys.FirstOrDefault();

            //table
            string drawingFileTableName = ProjectSugar.TableName<ec_drawing_fileEntity>(ProjectId);
            string pixelTableName = ProjectSugar.TableName<ec_enginedata_pixelEntity>(ProjectId);
            string dataitemTableName = ProjectSugar.TableName<ec_dataitemEntity>(ProjectId);
            string dataitemDetailTableName = ProjectSugar.TableName<ec_dataitemdetailEntity>(ProjectId);
            string enginedataTableName = ProjectSugar.TableName<ec_enginedataEntity>(ProjectId);
            // The drawing types are the detail rows of the data item coded Be_DrawingType. The
            // layout type is the one whose DataItemName is 布置图.
            var dwgType = SqlSugarHelper.Db.Queryable<ec_dataitemEntity>().AS(dataitemTableName).First(x => x.DataItemCode == "Be_DrawingType");
            var dwgTypeDetails = SqlSugarHelper.Db.Queryable<ec_dataitemdetailEntity>().AS(dataitemDetailTableName).Where(x => x.DataItemID == dwgType.DataItemID).ToList();

            var layoutDetail = dwgTypeDetails.FirstOrDefault(x => x.DataItemName == "布置图");
            var allDrawingFiles = SqlSugarHelper.Db.Queryable<ec_drawing_fileEntity>().AS(drawingFileTableName).ToList();
            // These are the IDs of drawings whose DrawingType is the layout detail's ID. They are
            // used to test whether a tag's pixel sits on a layout drawing.
            var allLayoutDwgs = allDrawingFiles.Where(x => x.DrawingType == layoutDetail.DataItemDetailID).Select(x => x.DrawingFileID).Distinct().ToList();

            var allPixels = SqlSugarHelper.Db.Queryable<ec_enginedata_pixelEntity>().AS(pixelTableName).ToList();
            // Pixels of the current drawing are taken whatever their DeleteFlg, so a tag counts as
            // placed here even when its pixel is flagged deleted.
            var pixelsInCurDwg = allPixels.Where(x => x.DrawingFileID == dwgId).ToList();

            var TagIds = pixelsInCurDwg.Select(x => x.EngineDataID).Distinct().ToList();
            // Excluding dwgId itself means that, when the current drawing is itself a layout
            // drawing, its own pixels do not count as the tag being on a layout.
            var pixelsAboutCurTags = allPixels.Where(x => TagIds.Contains(x.EngineDataID) && x.DrawingFileID != dwgId && allLayoutDwgs.Contains(x.DrawingFileID) && x.DeleteFlg != 1).ToList();

            var tagIdsOccurOnLayout = pixelsAboutCurTags.Select(x => x.EngineDataID).Distinct().ToList();

            var allEngineDatas = SqlSugarHelper.Db.Queryable<ec_enginedataEntity>().AS(enginedataTableName).ToList();

            var tagIdsOccurOnlyInDwg = TagIds.Where(x => !tagIdsOccurOnLayout.Contains(x)).ToList();

            // Data rows start at 1, directly under the header row 0, and follow the order of
            // TagIds.
            int i = 1;
            foreach (var tagId in tagIdsOccurOnlyInDwg)
            {
                var engineData = allEngineDatas.FirstOrDefault(x => x.EngineDataID == tagId);
                rowTitle = sheet.CreateRow(i);
                rowTitle.CreateCell(0).SetCellValue(engineData.ObjectTypeID);
                rowTitle.CreateCell(1).SetCellValue(engineData.TagNumber);
                i++;
            }
            // The file name is a fixed prefix plus a yyMMddHHmmss timestamp. The action returns
            // void, so the workbook is handed to ExcelHelper together with the .xlsx extension.
            var fileName = "系统图图纸检查_" + DateTime.Now.ToString("yyMMddHHmmss");
            ExcelHelper.DownloadIWorkbook(book, fileName, ".xlsx");
        }

        #region 获取数据

        [HttpGet]
        [AjaxOnly]
        public ActionResult GetList(string queryJson)
        {
            var data = ec_drawing_fileIBLL.GetList(queryJson);
            return Success(data);
        }

        [HttpGet]
        [AjaxOnly]
        public ActionResult GetPageList(string pagination, string queryJson, string engineDataID = "")
        {
            // GetList receives the same Pagination object, and its total, page and records are
            // read back after the call.
            Pagination paginationobj = pagination.ToObject<Pagination>();
            var data = ec_drawing_fileIBLL.GetList(queryJson, engineDataID, paginationobj);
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
            var data = ec_drawing_fileIBLL.GetEntity(keyValue, ProjectId);
            var jsonData = new
            {
                entity = data
            };
            return Success(jsonData);
        }

        /// <summary>
        /// Catalogue nodes hang under UpDrawingCatalogueID. Drawing nodes hang under their
        /// catalogue, or under a synthetic root when no counted pixel is on them. ToTree("") then
        /// nests everything from the empty-string parent.
        /// </summary>
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetTreeData(string ProjectId, bool isShowCheck)
        {
            string drawingFileTableName = ProjectSugar.TableName<ec_drawing_fileEntity>(ProjectId);
            string drawingCatalogueTableName = ProjectSugar.TableName<ec_drawing_catalogueEntity>(ProjectId);
            string pixelTableName = ProjectSugar.TableName<ec_enginedata_pixelEntity>(ProjectId);
            // Catalogues named 材料表 are dropped. Files are fetched only when their catalogue
            // survived, so drawings in that catalogue never reach the tree.
            var catalogues = SqlSugarHelper.Db.Queryable<ec_drawing_catalogueEntity>().AS(drawingCatalogueTableName).Where(x => x.DrawingCatalogueName != "材料表").ToList();
            var DrawingCatalogueIDs = catalogues.Select(x => x.DrawingCatalogueID).ToList();
            var files = SqlSugarHelper.Db.Queryable<ec_drawing_fileEntity>().AS(drawingFileTableName).Where(x => DrawingCatalogueIDs.Contains(x.DrawingCatalogueID)).ToList();

            files = files.Where(x => x.IsDelete != 1).ToList();

            // Files with IsEngineDWG null or any value other than 1 are excluded.
            files = files.Where(x => x.IsEngineDWG.HasValue).Where(X => X.IsEngineDWG.GetValueOrDefault() == 1).ToList();
            // The inner joins drop pixels whose engine data or object type row is missing. Pixels
            // whose object type FullPathCN ends in 电缆, 图框 or 基点 are also ignored. A drawing
            // holding only such pixels therefore counts as having no content.
            var pixels = SqlSugarHelper.Db.Queryable<ec_enginedata_pixelEntity>().AS(pixelTableName).InnerJoin<ec_enginedataEntity>(
                (x, y) => x.EngineDataID == y.EngineDataID).AS<ec_enginedataEntity>(ProjectSugar.TableName<ec_enginedataEntity>(ProjectId)).InnerJoin<ec_objecttypeEntity>(
                (x, y, z) => y.ObjectTypeID == z.ObjectTypeID).AS<ec_objecttypeEntity>(ProjectSugar.TableName<ec_objecttypeEntity>(ProjectId)).Where((x, y, z) => x.DeleteFlg != 1 && files.Select(yy => yy.DrawingFileID).Contains(x.DrawingFileID) && !z.FullPathCN.EndsWith("电缆") && !z.FullPathCN.EndsWith("图框")
                && !z.FullPathCN.EndsWith("基点")).Select(
                    (x, y, z) =>
                        new
                        {
                            x.DrawingFileID,
                            x.PixelCode,
                            y.EngineDataID,
                            z.FullPathCN
                        }).ToList();
            var dwghavingPixels = pixels.Select(x => x.DrawingFileID).Distinct().ToList();
            var dwghavingNoPixels = files.Where(x => !dwghavingPixels.Contains(x.DrawingFileID)).ToList();

            var data = new List<TreeModel>();
            foreach (var item in catalogues)
            {
                TreeModel node = new TreeModel();
                node.id = item.DrawingCatalogueID;
                node.text = item.DrawingCatalogueName;
                node.value = item.DrawingCatalogueID;
                node.showcheck = isShowCheck;
                node.checkstate = 0;
                node.isexpand = false;
                node.parentId = item.UpDrawingCatalogueID;
                node.NodeExtData = item;
                data.Add(node);
            }
            {
                data.Add(new TreeModel
                {
                    id = "☆图面暂无内容☆",
                    text = "☆图面暂无内容☆",
                    value = "☆图面暂无内容☆",
                    showcheck = isShowCheck,
                    checkstate = 0,
                    isexpand = false,
                    parentId = ""
                });
            }


            foreach (var item in files)
            {
                // An emptied file gets a prefixed name and is reparented to the synthetic root.
                // This only changes the in-memory entity; nothing here saves it.
                if (dwghavingNoPixels.Any(x => x.DrawingFileID == item.DrawingFileID))
                {
                    item.DrawingFileName = $"【☆图面暂无内容☆】{item.DrawingFileName}";
                    item.DrawingCatalogueID = "☆图面暂无内容☆";
                }
                TreeModel node = new TreeModel();
                node.id = item.DrawingFileID;
                node.text = item.DrawingFileName;
                node.value = item.DrawingFileID;
                node.showcheck = isShowCheck;
                node.checkstate = 0;
                node.isexpand = false;
                node.parentId = item.DrawingCatalogueID;
                node.NodeExtData = item;
                data.Add(node);
            }

            var treeList = data.ToTree("");
            return Success(treeList);
        }
        #endregion

        #region 提交数据

        [HttpPost]
        [AjaxOnly]
        public ActionResult DeleteForm(string keyValue, string ProjectId, bool deleteTags)
        {
            // deleteTags is accepted but not passed to the BLL.
            ec_drawing_fileIBLL.DeleteEntity(keyValue, ProjectId);
            return Success("删除成功！");
        }

        [HttpPost]
        [AjaxOnly]
        public ActionResult LogicDelete(string keyValue, string ProjectId)
        {
            ec_drawing_fileIBLL.LogicDelete(keyValue, ProjectId);
            return Success("删除成功！");
        }

        [HttpPost]
        [AjaxOnly]
        public ActionResult RepeatLogicDelete(string keyValue, string ProjectId)
        {
            // The reply text says the item was restored, pairing this action with LogicDelete for
            // the recycle bin view.
            ec_drawing_fileIBLL.RepeatLogicDelete(keyValue, ProjectId);
            return Success("还原成功！");
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly]
        public ActionResult SaveForm(string keyValue, string strEntity, string ProjectId)
        {
            var entity = strEntity.ToObject<ec_drawing_fileEntity>();
            // The lookup matches posted entities in the same catalogue and project whose
            // DrawingFileNameFull equals the posted name, with each value escaped for the JSON
            // string.
            var preDwgInCata = ec_drawing_fileIBLL.GetList('{' + $"DrawingCatalogueID:\"{HttpUtility.JavaScriptStringEncode(entity.DrawingCatalogueID)}\",ProjectId:\"{HttpUtility.JavaScriptStringEncode(ProjectId)}\",DrawingFileNameFull:\"{HttpUtility.JavaScriptStringEncode(entity.DrawingFileName)}\"" + '}').ToList();

            // On create, any match rejects the save. On edit, a match is allowed only when it is
            // the edited record itself, so renaming a file to its current name passes.
            if (preDwgInCata != null && preDwgInCata.Count > 0)
            {
                if (!string.IsNullOrEmpty(keyValue))
                {
                    if (preDwgInCata.Find(x => x.DrawingFileID != keyValue) != null)
                        return Fail("同一目录下不允许有名称相同的图纸文件！");
                }
                else
                    return Fail("同一目录下不允许有名称相同的图纸文件！");
            }

            var data = entity;
            // On edit the stored entity is reloaded and only the listed fields are copied from the
            // post. Other fields, including DrawingCatalogueID, keep their stored values even
            // though the duplicate check used the posted catalogue.
            if (!string.IsNullOrEmpty(keyValue))
            {
                data = ec_drawing_fileIBLL.GetEntity(keyValue, ProjectId);
                data.DrawingFileName = entity.DrawingFileName;
                data.DrawingType = entity.DrawingType;
                data.DrawingSystem = entity.DrawingSystem;
                data.MaterialCensus = entity.MaterialCensus;
                data.MaterialRange = entity.MaterialRange;
                data.FileVersion = entity.FileVersion;
                data.OrderID = entity.OrderID;
                data.IsEngineDWG = entity.IsEngineDWG;
                data.Describe1 = entity.Describe1;
                data.Describe2 = entity.Describe2;
                data.Describe3 = entity.Describe3;
            }
            ec_drawing_fileIBLL.SaveEntity(keyValue, data, ProjectId);
            return Success("保存成功！");
        }

        [HttpPost]
        [AjaxOnly]
        public ActionResult FreeDrawingFile(string keyValue, string ProjectId)
        {
            ec_drawing_fileIBLL.FreeDrawingFile(keyValue, ProjectId);
            return Success("释放成功！");
        }

        [HttpPost]
        [AjaxOnly]
        public ActionResult ImportDrawing(string drawingCatalogueID, string ProjectId, string strEntity)
        {
            var res = ec_drawing_fileIBLL.ImportDrawing(drawingCatalogueID, ProjectId, strEntity);
            // ImportDrawing reports success with a null or empty string, and any other string is
            // returned as the failure message.
            return string.IsNullOrEmpty(res) ? Success("导入成功！") : Fail(res);
        }
        #endregion
    }
}
