/*
 * Maintains a per-project data dictionary through ProjectDb, keyed by ProjectId. Categories form a
 * tree through UpDataItemID with root "0". Details belong to a category through DataItemID and
 * form their own tree through UpDataItemDetailID. GetDetailList finds the categories first, by
 * code or all of them, and then their details. The detail tree and the detail uniqueness checks
 * both build on it. The Exist* checks return true when the value is free, the reverse of their
 * names. PartNumberDetailImport reads an Excel sheet with NPOI and inserts or updates details by
 * code in one category.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NPOI.SS.UserModel;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    public interface ec_dataitemIBLL
    {
        List<ec_dataitemEntity> GetList(string queryJson, bool enabledOnly = false, Pagination pagination = null);
        ec_dataitemEntity GetEntity(string keyValue, string ProjectId);
        List<TreeModel> GetClassifyTree(string ProjectId);
        bool ExistItemCode(string keyValue, string DataItemCode, string ProjectId);
        bool ExistItemName(string keyValue, string DataItemName, string ProjectId);
        void SaveEntity(string keyValue, ec_dataitemEntity entity, string ProjectId);
        void DeleteEntity(string keyValue, string ProjectId);
        List<ec_dataitemdetailEntity> GetDetailList(string itemCode, string keyword, string ProjectId, bool enabledOnly = false);
        List<TreeModel> GetDetailTree(string itemCode, string ProjectId);
        bool ExistDetailItemCode(string keyValue, string DataItemCode, string itemCode, string ProjectId);
        bool ExistDetailItemName(string keyValue, string DataItemName, string itemCode, string ProjectId);
        string SaveDetailEntity(string keyValue, ec_dataitemdetailEntity entity, string ProjectId);
        void DeleteDetail(string keyValue, string ProjectId);
        void PartNumberDetailImport(string dataItemID, string filePath, string ProjectId);
    }

    /// <summary>
    /// 项目数据字典：分类（UpDataItemID 成树，根为 "0"）与明细
    /// </summary>
    public class ec_dataitemBLL : ec_dataitemIBLL
    {
        #region 分类
        /// <summary>
        /// 分类列表；queryJson：ProjectId、keyword（编号或名称）；enabledOnly 只取有效的
        /// </summary>
        public List<ec_dataitemEntity> GetList(string queryJson, bool enabledOnly = false, Pagination pagination = null)
        {
            // ProjectId selects the project's table; keyword filters code or name by substring.
            var queryParam = queryJson.ToJObject();
            string projectId = queryParam["ProjectId"]?.ToString();
            string keyword = queryParam["keyword"]?.ToString();
            var query = ProjectDb.Query<ec_dataitemEntity>(projectId)
                .WhereIF(!string.IsNullOrEmpty(keyword), x => x.DataItemCode.Contains(keyword) || x.DataItemName.Contains(keyword))
                .WhereIF(enabledOnly, x => x.IsEnabled == 1);
            return ProjectSugarPage.Page(query, pagination, "OrderID ASC");
        }

        /// <summary>
        /// 按主键，或按编号、名称取分类
        /// </summary>
        public ec_dataitemEntity GetEntity(string keyValue, string ProjectId)
        {
            // keyValue is tried as id, code and name in one query.
            var list = ProjectDb.Query<ec_dataitemEntity>(ProjectId).Where(x => x.DataItemID == keyValue || x.DataItemCode == keyValue || x.DataItemName == keyValue).ToList();
            // Picks by priority: an id match, then a code match, then any remaining row, which is
            // a name match. If "X" is one row's name and another row's code, the code match wins.
            return list.FirstOrDefault(x => x.DataItemID == keyValue) ?? list.FirstOrDefault(x => x.DataItemCode == keyValue) ?? list.FirstOrDefault();
        }

        public List<TreeModel> GetClassifyTree(string ProjectId)
        {
            var list = ProjectDb.Query<ec_dataitemEntity>(ProjectId).OrderBy(x => x.OrderID).ToList();
            // Each category becomes a node whose value is its code and whose parent is
            // UpDataItemID. The tree is built from root "0", the value SaveEntity puts on new
            // top-level categories.
            return list.Select(x => new TreeModel { id = x.DataItemID, text = x.DataItemName, value = x.DataItemCode, parentId = x.UpDataItemID, isexpand = true, NodeExtData = x }).ToList().ToTree("0");
        }

        /// <summary>
        /// 编号未被别的分类占用时为 true
        /// </summary>
        public bool ExistItemCode(string keyValue, string DataItemCode, string ProjectId)
        {
            // The Any test runs in memory after loading every row with that code. When keyValue is
            // null or empty, as for a new category, any existing row with the code makes the
            // result false. When editing, the row's own id is excluded.
            return !ProjectDb.Query<ec_dataitemEntity>(ProjectId).Where(x => x.DataItemCode == DataItemCode).ToList().Any(x => x.DataItemID != keyValue);
        }
        public bool ExistItemName(string keyValue, string DataItemName, string ProjectId)
        {
            return !ProjectDb.Query<ec_dataitemEntity>(ProjectId).Where(x => x.DataItemName == DataItemName).ToList().Any(x => x.DataItemID != keyValue);
        }

        public void SaveEntity(string keyValue, ec_dataitemEntity entity, string ProjectId)
        {
            // An empty keyValue means insert. Missing parent and enabled values default to "0"
            // (top level) and 1 (enabled).
            if (string.IsNullOrEmpty(keyValue))
            {
                entity.Create();
                if (string.IsNullOrEmpty(entity.UpDataItemID)) entity.UpDataItemID = "0";
                if (entity.IsEnabled == null) entity.IsEnabled = 1;
                ProjectDb.Insert(ProjectId, entity);
            }
            else
            {
                // GetEntity also matches by code or name, so a keyValue equal to another row's
                // code could return that row. The stored creator fields are copied back so the
                // update keeps them.
                var old = GetEntity(keyValue, ProjectId);
                entity.Modify(keyValue);
                entity.CreateTime = old?.CreateTime;
                entity.CreateUserID = old?.CreateUserID;
                entity.CreateUserName = old?.CreateUserName;
                ProjectDb.Update(ProjectId, entity);
            }
        }

        /// <summary>
        /// 删除分类及它的明细
        /// </summary>
        public void DeleteEntity(string keyValue, string ProjectId)
        {
            // Details are removed first, then the category. Sub-categories whose UpDataItemID
            // points here are not deleted.
            ProjectDb.Delete<ec_dataitemdetailEntity>(ProjectId, x => x.DataItemID == keyValue);
            ProjectDb.Delete<ec_dataitemEntity>(ProjectId, x => x.DataItemID == keyValue);
        }
        #endregion

        #region 明细
        /// <summary>
        /// 分类 itemCode（空则全部分类）下的明细，按 OrderID；keyword 比对名称或编号
        /// </summary>
        public List<ec_dataitemdetailEntity> GetDetailList(string itemCode, string keyword, string ProjectId, bool enabledOnly = false)
        {
            // With an empty itemCode every category is loaded. If the project has no category, or
            // none has that code, the result is empty before any detail is queried.
            var items = ProjectDb.Query<ec_dataitemEntity>(ProjectId).WhereIF(!string.IsNullOrEmpty(itemCode), x => x.DataItemCode == itemCode).ToList();
            if (items.Count == 0) return new List<ec_dataitemdetailEntity>();
            var ids = items.Select(x => x.DataItemID).ToList();
            var list = ProjectDb.Query<ec_dataitemdetailEntity>(ProjectId)
                .WhereIF(!string.IsNullOrEmpty(itemCode), x => ids.Contains(x.DataItemID))
                .WhereIF(!string.IsNullOrEmpty(keyword), x => x.DataItemName.Contains(keyword) || x.DataItemCode.Contains(keyword))
                .WhereIF(enabledOnly, x => x.IsEnabled == 1)
                .OrderBy(x => x.OrderID).ToList();
            // Fills the ignored ItemCode property by matching each detail's DataItemID to the
            // loaded categories in memory; unmatched details get null.
            list.ForEach(x => x.ItemCode = items.FirstOrDefault(i => i.DataItemID == x.DataItemID)?.DataItemCode);
            return list;
        }

        public List<TreeModel> GetDetailTree(string itemCode, string ProjectId)
        {
            var list = GetDetailList(itemCode, "", ProjectId);
            // Details are nested by UpDataItemDetailID under root "0", the default that
            // SaveDetailEntity gives new details.
            return list.Select(x => new TreeModel { id = x.DataItemDetailID, text = x.DataItemName, value = x.DataItemCode, parentId = x.UpDataItemDetailID, isexpand = true, NodeExtData = x }).ToList().ToTree("0");
        }

        /// <summary>
        /// 编号在分类 itemCode 内未被别的明细占用时为 true
        /// </summary>
        public bool ExistDetailItemCode(string keyValue, string DataItemCode, string itemCode, string ProjectId)
        {
            // The scope is the category with code itemCode; an empty itemCode checks across all
            // categories. A null keyValue makes any row with the code count as taken.
            return !GetDetailList(itemCode, "", ProjectId).Any(x => x.DataItemCode == DataItemCode && x.DataItemDetailID != keyValue);
        }
        public bool ExistDetailItemName(string keyValue, string DataItemName, string itemCode, string ProjectId)
        {
            return !GetDetailList(itemCode, "", ProjectId).Any(x => x.DataItemName == DataItemName && x.DataItemDetailID != keyValue);
        }

        /// <summary>
        /// 保存明细，返回主键；没有 DataItemID 时按 ItemCode 找分类
        /// </summary>
        public string SaveDetailEntity(string keyValue, ec_dataitemdetailEntity entity, string ProjectId)
        {
            // A caller may send only the category code in ItemCode. It is resolved through
            // GetEntity, which also accepts an id or name, and DataItemID stays null if nothing
            // matches.
            if (string.IsNullOrEmpty(entity.DataItemID) && !string.IsNullOrEmpty(entity.ItemCode))
            {
                entity.DataItemID = GetEntity(entity.ItemCode, ProjectId)?.DataItemID;
            }
            if (string.IsNullOrEmpty(keyValue))
            {
                entity.Create();
                if (string.IsNullOrEmpty(entity.UpDataItemDetailID)) entity.UpDataItemDetailID = "0";
                if (entity.IsEnabled == null) entity.IsEnabled = 1;
                if (entity.OrderID == null)
                {
                    string itemId = entity.DataItemID;
                    // The next order number in the category is the largest OrderID plus one. Max
                    // over no rows, or over only null values, is null and becomes 0, so the first
                    // detail gets 1. With a current maximum of 5, the new detail gets 6.
                    entity.OrderID = (ProjectDb.Query<ec_dataitemdetailEntity>(ProjectId).Where(x => x.DataItemID == itemId).ToList().Max(x => x.OrderID) ?? 0) + 1;
                }
                ProjectDb.Insert(ProjectId, entity);
            }
            else
            {
                // The stored row supplies the creator fields, and supplies OrderID and parent when
                // the caller left them null, so a partial post keeps its place in the tree and
                // order.
                var old = ProjectDb.Query<ec_dataitemdetailEntity>(ProjectId).First(x => x.DataItemDetailID == keyValue);
                entity.Modify(keyValue);
                entity.CreateTime = old?.CreateTime;
                entity.CreateUserID = old?.CreateUserID;
                entity.CreateUserName = old?.CreateUserName;
                if (entity.OrderID == null) entity.OrderID = old?.OrderID;
                if (entity.UpDataItemDetailID == null) entity.UpDataItemDetailID = old?.UpDataItemDetailID;
                ProjectDb.Update(ProjectId, entity);
            }
            // Returns the key: the new GUID on insert, or keyValue on update.
            return entity.DataItemDetailID;
        }

        public void DeleteDetail(string keyValue, string ProjectId)
        {
            // Only the one detail is removed; details whose UpDataItemDetailID points to it stay.
            ProjectDb.Delete<ec_dataitemdetailEntity>(ProjectId, x => x.DataItemDetailID == keyValue);
        }

        /// <summary>
        /// 从 Excel（第一张表，首行为表头；列：编号、名称、英文名称、备注）导入零件号明细：编号已有的改名称，没有的新增
        /// </summary>
        public void PartNumberDetailImport(string dataItemID, string filePath, string ProjectId)
        {
            // The category's details are held in memory and grow as new rows are inserted. A code
            // repeated further down the sheet therefore updates the detail inserted earlier in
            // this run instead of adding a second one.
            var details = ProjectDb.Query<ec_dataitemdetailEntity>(ProjectId).Where(x => x.DataItemID == dataItemID).ToList();
            // New details continue numbering after the highest existing OrderID. With a maximum of
            // 7, two new codes get 8 and 9; an empty category starts at 1.
            int order = details.Max(x => x.OrderID) ?? 0;
            using (var file = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                ISheet sheet = WorkbookFactory.Create(file).GetSheetAt(0);
                // Row 0 is the header; LastRowNum is the last row index, so the loop includes it.
                for (int i = 1; i <= sheet.LastRowNum; i++)
                {
                    IRow row = sheet.GetRow(i);
                    // A missing row reads as a null cell, and rows with no code are skipped.
                    string code = ExcelHelper.GetCellStringValue(row?.GetCell(0));
                    if (string.IsNullOrEmpty(code)) continue;
                    string name = ExcelHelper.GetCellStringValue(row.GetCell(1));
                    var detail = details.FirstOrDefault(x => x.DataItemCode == code);
                    bool isNew = detail == null;
                    if (isNew)
                    {
                        // New details go at the top level of the detail tree ("0") and are
                        // enabled.
                        detail = new ec_dataitemdetailEntity { DataItemID = dataItemID, DataItemCode = code, UpDataItemDetailID = "0", IsEnabled = 1, OrderID = ++order };
                        detail.Create();
                        details.Add(detail);
                    }
                    else
                    {
                        // Existing details keep their id and get new update stamps.
                        detail.Modify(detail.DataItemDetailID);
                    }
                    // An empty name cell falls back to the code.
                    detail.DataItemName = string.IsNullOrEmpty(name) ? code : name;
                    // The English name and the remark are overwritten even when their cells are
                    // empty, clearing earlier values on existing details.
                    detail.DataItemNameEN = ExcelHelper.GetCellStringValue(row.GetCell(2));
                    detail.Remark = ExcelHelper.GetCellStringValue(row.GetCell(3));
                    // Each row is written as soon as it is read, so rows before a failure stay
                    // saved.
                    if (isNew) ProjectDb.Insert(ProjectId, detail); else ProjectDb.Update(ProjectId, detail);
                }
            }
        }
        #endregion
    }
}
