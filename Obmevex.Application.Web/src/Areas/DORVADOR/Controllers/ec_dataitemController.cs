/*
 * Serves the data-dictionary pages: the view actions return their views, and the data actions
 * either pass request parameters to ec_dataitemIBLL or query the item and detail tables directly
 * through SqlSugarHelper.Db. Every direct query targets a per-project table whose name
 * ProjectSugar.TableName builds from ProjectId, so the same entity type maps to a different table
 * for each project. exportSingle and ExcelImport form a round trip. The export writes the item ID
 * into cell (0,1), a header into row 2 and one detail per row from row 3. The import reads that
 * same layout back and updates, inserts or disables details. Results go back to the page through
 * Success or Fail.
 */
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Util;
using Obmevex.Util.SqlSugar;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace Obmevex.Application.Web.Areas.DORVADOR.Controllers
{
    public class ec_dataitemController : MvcControllerBase
    {
        /// <summary>
        /// One business-layer instance per controller instance; exportSingle, ExcelImport and
        /// GetTreeData query the database directly, and every other data action goes through it.
        /// </summary>
        private ec_dataitemIBLL ec_dataitemIBLL = new ec_dataitemBLL();

        #region 视图功能

        [HttpGet]
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// 数据字典表单
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public ActionResult Form()
        {
            return View();
        }

        [HttpGet]
        public ActionResult ClassifyIndex()
        {
            return View();
        }


        [HttpGet]
        public ActionResult ClassifyForm()
        {
            return View();
        }

        /// <summary>
        /// Writes one dictionary item and all its details to a single-sheet .xlsx and hands it to
        /// ExcelHelper.DownloadIWorkbook instead of returning an ActionResult. The layout must stay
        /// in step with ExcelImport, which reads the ID from row 0 column 1, starts at row 3 and
        /// maps columns 0 to 5 in the same order.
        /// </summary>
        public void exportSingle(string ProjectId,string dataItemID)
        {
           var workbook=new XSSFWorkbook ();
           var tableName = ProjectSugar.TableName<ec_dataitemEntity>(ProjectId);
           var tableName2 = ProjectSugar.TableName<ec_dataitemdetailEntity>(ProjectId);
           // First returns null when no row matches, and the next check turns that into an
           // exception, so an empty file is never produced.
           var itemEntity= SqlSugarHelper.Db.Queryable<ec_dataitemEntity>().AS(tableName).First(x=>x.DataItemID==dataItemID);
            if (itemEntity == null)
            {
                throw new System.Exception("无效的dataItemID");
            }
            var detailList = SqlSugarHelper.Db.Queryable<ec_dataitemdetailEntity>().AS(tableName2).Where(x => x.DataItemID == dataItemID).ToList();

            var sheet = (ISheet)null;
            // NPOI's CreateSheet throws for a name Excel does not accept, such as one that is too
            // long or contains characters like ':' or '/'. In that case the sheet gets a fixed
            // name instead, and the item name still appears in the file name.
            try
            {
                sheet = workbook.CreateSheet(itemEntity.DataItemName);
            }
            catch(System.Exception)
            {
                sheet = workbook.CreateSheet("数据字典");
            }
            // Row 0 holds the item ID that ExcelImport uses to find the item; row 1 is left empty.
            var row=sheet.CreateRow (0);
            row.CreateCell(0).SetCellValue("数据字典内部ID（勿改）");
            row.CreateCell(1).SetCellValue(dataItemID);

            // Row 2 is the header. Column 5 carries the detail ID, which the import uses to tell
            // an update (the ID is found) from an insert (the ID is blank or unknown).
            row=sheet.CreateRow (2);
            row.CreateCell(0).SetCellValue("中文名称（不能重复）");
            row.CreateCell(1).SetCellValue("英文名称");
            row.CreateCell(2).SetCellValue("编号（不能重复）");
            row.CreateCell(3).SetCellValue("是否有效(0无效，1有效）");
            row.CreateCell(4).SetCellValue("备注");
            row.CreateCell(5).SetCellValue("ID（勿改，新增的行留空即可）");

            // Details start at row 3, the same row ExcelImport starts from; that row comes back
            // with OrderID 3 - 2 = 1.
            int rowId=3;

            foreach (var detail in detailList)
            {
                row = sheet.CreateRow(rowId);
                row.CreateCell(0).SetCellValue(detail.DataItemName);
                row.CreateCell(1).SetCellValue(detail.DataItemNameEN);
                row.CreateCell(2).SetCellValue(detail.DataItemCode);
                // IsEnabled is written as text, e.g. 1 becomes "1"; on import a detail is enabled
                // only when the cell text equals "1".
                row.CreateCell(3).SetCellValue(detail.IsEnabled.ToString());
                row.CreateCell(4).SetCellValue(detail.Remark);
                row.CreateCell(5).SetCellValue(detail.DataItemDetailID);
                rowId++;
            }

            // The suffix is a twelve-digit yyMMddHHmmss stamp, so repeated exports of the same
            // item get distinct names down to the second.
            string fileName = "数据字典_" + itemEntity.DataItemName + "_" + System.DateTime.Now.ToString("yyMMddHHmmss");
           ExcelHelper.DownloadIWorkbook(workbook, fileName, ".xlsx");
        }
        #endregion

        #region 获取数据

        /// <summary>
        /// 获取数据字典列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetPageList(string pagination, string queryJson)
        {
            // total, page and records are read from paginationobj after GetList runs, so they
            // carry whatever GetList set on that object.
            Pagination paginationobj = pagination.ToObject<Pagination>();
            var data = ec_dataitemIBLL.GetList(queryJson, true, paginationobj);
            var JsonData = new
            {
                rows = data,
                paginationobj.total,
                paginationobj.page,
                paginationobj.records
            };
            return Success(JsonData);
        }
        /// <summary>
        /// 获取数据字典列表
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetList(string queryJson)
        {
            // The same query without paging: the flag is false and no Pagination object is passed.
            var data = ec_dataitemIBLL.GetList(queryJson,false,null);
            
            return Success(data);
        }
        /// <summary>
        /// 获取数据字典表单
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        [HttpGet]
        [AjaxOnly(false)]        
        public ActionResult GetFormData(string keyValue,string ProjectId)
        {
            // data5 is looked up using the DataItemID of the first result as its key, so the first
            // call must return an entity for keyValue or this line throws.
            var data =ec_dataitemIBLL.GetEntity(keyValue, ProjectId);
            var data5 = ec_dataitemIBLL.GetEntity(data.DataItemID, ProjectId);
            var JsonData = new
            {
                formData =data,
                formData5 = data5,
            };
            return Success(JsonData);
        }

        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetClassifyTree(string ProjectId)
        {
            var data = ec_dataitemIBLL.GetClassifyTree(ProjectId);
            return Success(data);
        }

        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult ExistItemCode(string keyValue, string DataItemCode, string ProjectId)
        {
            var data = ec_dataitemIBLL.ExistItemCode(keyValue, DataItemCode, ProjectId);
            return Success(data);
        }


        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult ExistItemName(string keyValue, string DataItemName, string ProjectId)
        {
            var data = ec_dataitemIBLL.ExistItemName(keyValue, DataItemName, ProjectId);
            return Success(data);
        }

        /// <summary>
        /// Reads the uploaded workbook found by keyValue and syncs one item's details with it. A
        /// row whose column 5 matches an existing detail updates that detail; any other row becomes
        /// a new detail unless its name already exists. Existing details not listed in the sheet
        /// are disabled, not removed, and the reported 'deleted' count is this number of disabled
        /// details.
        /// </summary>
        [HttpPost]
        [AjaxOnly(false)]
        public ActionResult ExcelImport(string keyValue, string ProjectId)
        {
            var fileEntity= new Base.SystemModule.AnnexesFileBLL().GetByfolderIdEntity(keyValue);

            
            // fileEntity may be null, so both lookups use ?.; a missing record and a blank path
            // produce the same failure.
            if (string.IsNullOrWhiteSpace(fileEntity?.F_FilePath))
            {
                return Fail("找不到文件"+fileEntity?.F_FilePath);
            }

             string filePath = fileEntity?.F_FilePath;

            int newItem = 0;
            int deleted = 0;

            using (var file = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            {
                // XSSFWorkbook reads only the .xlsx format, and only the first sheet is used,
                // matching the single sheet written by exportSingle.
                IWorkbook workbook = new XSSFWorkbook(file);

                ISheet sheet = workbook.GetSheetAt(0); // 读取第一个工作表
                System.Console.WriteLine("📄 Sheet: " + sheet.SheetName);

                var tableName = ProjectSugar.TableName<ec_dataitemEntity>(ProjectId);
                var tableName2 = ProjectSugar.TableName<ec_dataitemdetailEntity>(ProjectId);

                // Cell (0,1) is where exportSingle writes the item ID.
                var id = sheet.GetRow(0).GetCell(1).ToString();

                var itemEntity= SqlSugarHelper.Db.Queryable<ec_dataitemEntity>().AS(tableName).First(x=>x.DataItemID==id);
            

                var detailList = SqlSugarHelper.Db.Queryable<ec_dataitemdetailEntity>().AS(tableName2).Where(X=>X.DataItemID==id).ToList();
                 // idList starts with every existing detail ID. Each processed row removes its
                 // column-5 ID, so the IDs left at the end belong to details missing from the
                 // sheet.
                 var idList = detailList.Select(x => x.DataItemDetailID).ToList();//剩下的就是需要设置为0的

                // With an unknown id, detailList is simply empty, and this check fails the import
                // before any write.
                if(itemEntity==null)
                {
                    return Fail("单元格（0，1）为无效的id");
                }

                // LastRowNum is zero-based and inclusive, so the loop reaches the last row; rows
                // that were never created come back as null and are skipped.
                for (int i = 3; i <= sheet.LastRowNum; i++)
                {
                    var row=sheet.GetRow(i);
                    if(row is null)
                     continue;
                    var name=(ExcelHelper.GetCellStringValue(row.GetCell(0)));
                    var enname = ExcelHelper.GetCellStringValue(row.GetCell(1));
                    var code = ExcelHelper.GetCellStringValue(row.GetCell(2));
                    var isenabled = ExcelHelper.GetCellStringValue(row.GetCell(3));
                    var remark = ExcelHelper.GetCellStringValue(row.GetCell(4));
                    var detailId = ExcelHelper.GetCellStringValue(row.GetCell(5));

                    // Rows without a name or a code are skipped before the idList removal, so an
                    // existing detail on such a row stays in idList and gets disabled.
                    if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(code))
                    {
                        continue;
                    }

                    // A blank or unknown column-5 value finds no match and takes the insert path.
                    var oldDetail=detailList.FirstOrDefault(x=>x.DataItemDetailID==detailId);
                    if(oldDetail != null)
                    {
                        oldDetail.DataItemName = name;
                        oldDetail.DataItemNameEN = enname;
                        oldDetail.DataItemCode = code;
                        if(isenabled=="1")
                        {
                            oldDetail.IsEnabled = 1;
                        }
                        else
                        {
                            oldDetail.IsEnabled = 0;
                        }
                        oldDetail.Remark = remark;
                        // OrderID follows the sheet position: sheet row i gets i - 2, e.g. the
                        // first data row (3) gets 1. Reordering rows in Excel therefore reorders
                        // the details.
                        oldDetail.OrderID = i - 2;
                        SqlSugarHelper.Db.Updateable(oldDetail).AS(tableName2).ExecuteCommand();
                    }else
                    {
                        // The name check only covers details loaded before the loop; detailList is
                        // never extended, so two new rows with the same name are both inserted.
                        if (detailList.Any(X => X.DataItemName == name))
                        {//名称不能重复
                            continue;
                        }
                        var entity = new ec_dataitemdetailEntity();
                        entity.Create();
                        entity.DataItemName = name;
                        entity.DataItemNameEN = enname;
                        entity.DataItemCode = code;
                        if(isenabled=="1")
                        {
                            entity.IsEnabled = 1;
                        }
                        else
                        {
                            entity.IsEnabled = 0;
                        }
                        entity.Remark = remark;
                        entity.DataItemID = id;
                        entity.OrderID = i - 2;
                        newItem++;
                        SqlSugarHelper.Db.Insertable(entity).AS(tableName2).ExecuteCommand();

                        
                    }
                    // For an inserted row detailId is blank or unknown, so Remove finds nothing;
                    // for a matched row it marks that detail as kept.
                    idList.Remove(detailId);
                    

                }

                // Every ID here came from detailList, so the lookup finds the entity. Each one is
                // disabled and stamped with the current user and time instead of being removed.
                foreach (var item in idList)//这里是需要设置为0的
                {
                    var entity = detailList.FirstOrDefault(x => x.DataItemDetailID == item);
                    entity.IsEnabled = 0;
                    entity.UpdateTime = System.DateTime.Now;
                    entity.UpdateUserID = LoginUserInfo.Get().userId;
                    SqlSugarHelper.Db.Updateable(entity).AS(tableName2).ExecuteCommand();

                    
                }
                deleted = idList.Count;

            }
            return Success(string.Format("导入成功！合计新建【{0}】个，删除【{1}】个", newItem, deleted));
        }
        /// <summary>
        /// Imports a part-number workbook into the item stored under the literal key "Part Number";
        /// reading the file itself is done by PartNumberDetailImport.
        /// </summary>
        [HttpPost]
        [AjaxOnly(false)]
        public ActionResult ExcelImport3D(string keyValue, string ProjectId)
        {
            var fileEntity= new Base.SystemModule.AnnexesFileBLL().GetByfolderIdEntity(keyValue);

                if (string.IsNullOrWhiteSpace(fileEntity?.F_FilePath))
                {
                    return Fail("找不到文件" + fileEntity?.F_FilePath);
                }

                string filePath = fileEntity?.F_FilePath;

                var parEntity=ec_dataitemIBLL.GetEntity("Part Number", ProjectId);

                // If no such item exists, the failure asks the user to create a node named Part
                // Number in the classify tree first.
                if(parEntity.IsEmpty())
                {
                    return Fail("请先在分类树中建立一个节点为Part Number的节点");
                }

                var id = parEntity.DataItemID;
                ec_dataitemIBLL.PartNumberDetailImport(id, filePath,ProjectId);
        

            
            return Success("导入成功！");
        }

        /// <summary>
        /// 删除数据字典
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        [HttpPost]
        [AjaxOnly(false)]
        public ActionResult DeleteForm(string keyValue, string ProjectId)
        {
            ec_dataitemIBLL.DeleteEntity(keyValue, ProjectId);
            return Success("删除成功！");
        }

        /// <summary>
        /// 保存数据字典表单（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly(false)]
        public ActionResult SaveForm(string keyValue, string strEntity,string ProjectId)
        {
            var entity = strEntity.ToObject<ec_dataitemEntity>();
            ec_dataitemIBLL.SaveEntity(keyValue, entity, ProjectId);
            return Success("保存成功！");
        }


        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetDetailList(string dataItemCode,string keyword, string ProjectId)
        {
            var data = ec_dataitemIBLL.GetDetailList(dataItemCode, keyword, ProjectId,true);
            return Success(data);
        }

        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetDetailTree(string itemCode,string ProjectId)
        {
            var data = ec_dataitemIBLL.GetDetailTree(itemCode, ProjectId);
            return Success(data);
        }


        /// <summary>
        /// Returns an item's details as a tree that leaves out the node DataItemDetailID and all of
        /// its descendants.
        /// </summary>
        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetTreeData(string ProjectId,bool isShowCheck,string DataItemID, string DataItemDetailID)
        {
            var tableName = ProjectSugar.TableName<ec_dataitemdetailEntity>(ProjectId);

            var list = SqlSugarHelper.Db.Queryable<ec_dataitemdetailEntity>().AS(tableName).Where(x => x.DataItemID == DataItemID).ToList();
            // ToChildList follows UpDataItemDetailID downward from DataItemDetailID across the
            // whole table, and the true argument includes the start node itself.
            var tree = SqlSugarHelper.Db.Queryable<ec_dataitemdetailEntity>().AS(tableName).ToChildList(it => it.UpDataItemDetailID, DataItemDetailID, true);
            // A subtree node that is not in list gives d as null, and Remove(null) does nothing,
            // so only nodes of this item are dropped.
            tree.ForEach(x => { var d = list.FirstOrDefault(y => y.DataItemDetailID == x.DataItemDetailID); list.Remove(d); });
            List<TreeModel> treeList = new List<TreeModel>();
            foreach (ec_dataitemdetailEntity item in list)
            {
                TreeModel tree1 = new TreeModel();
                tree1.id = item.DataItemDetailID;
                tree1.text = item.DataItemName;
                tree1.value = item.DataItemDetailID;
                tree1.showcheck = isShowCheck;
                tree1.checkstate = 0;
                tree1.isexpand = false;
                // parentId links each node to its parent detail, and ToTree below assembles the
                // nodes from these links.
                tree1.parentId = item.UpDataItemDetailID;
                tree1.NodeExtData = item;
                treeList.Add(tree1);
            }
            var treeData = treeList.ToTree("");
            var res = Success(treeData);
            return res;
        }

        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult ExistDetailItemCode(string keyValue, string DataItemCode, string itemCode, string ProjectId)
        {
            var data = ec_dataitemIBLL.ExistDetailItemCode(keyValue, DataItemCode, itemCode, ProjectId);
            return Success(data);
        }

        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult ExistDetailItemName(string keyValue, string DataItemName, string itemCode, string ProjectId)
        {
            var data = ec_dataitemIBLL.ExistDetailItemName(keyValue, DataItemName, itemCode, ProjectId);
            return Success(data);
        }

        [HttpPost]
        [AjaxOnly(false)]
        [ValidateAntiForgeryToken]
        public ActionResult SaveDetailForm(string keyValue, string itemCode, string strEntity, string ProjectId)
        {
            var entity = strEntity.ToObject<ec_dataitemdetailEntity>();
            ec_dataitemIBLL.SaveDetailEntity(keyValue, entity, ProjectId);
            return Success("保存成功！");
        }

        [HttpPost]
        [AjaxOnly(false)]
        public ActionResult DeleteDetailForm(string keyValue, string ProjectId)
        {
            ec_dataitemIBLL.DeleteDetail(keyValue, ProjectId);
            return Success("删除成功！");
        }

        #endregion
    }

    
}
