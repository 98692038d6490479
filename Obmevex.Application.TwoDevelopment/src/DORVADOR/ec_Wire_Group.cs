/*
 * Manages the signals of a project: filtered lists, a tree grouped by Signal_Group, checked add,
 * change and delete, and Excel import and export. Writes to signals in this class go through
 * SaveEntity, which DeleteEntity and Import also call. SaveEntity runs CanSaveEntity first, then
 * compares each Labels property as text (Text) with the stored row. It writes one history row per
 * changed property and calls Record, which logs the action and, for mode "0", notifies the other
 * department. Labels is both the list of tracked properties and the Excel column titles; HeaderRow
 * and Columns use it to find the header row and map columns to properties.
 */
using NPOI.SS.UserModel;
using Obmevex.Application.Base.SystemModule;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    public interface ec_Wire_GroupIBLL
    {
        List<TreeModel> GetTree(string ProjectId);
        List<ec_Wire_GroupEntity> GetList(string queryJson, bool Assigned = true, bool WithHis = false, bool ExcludeDeleted = true, Pagination pagination = null);
        ec_Wire_GroupEntity GetEntity(string keyValue, string ProjectId);
        string DeleteEntity(string ProjectId, string keyValue);
        string SaveEntity(string ProjectId, ref string keyValue, ec_Wire_GroupEntity entity, string mode);
    }

    /// <summary>
    /// Signals: every change is kept property by property (ec_wire_group_propertyhis), logged, and told to the
    /// other department (IO_WorkFlowService).
    /// </summary>
    public class ec_Wire_GroupBLL : ec_Wire_GroupIBLL
    {
        /// <summary>The column titles of the signal lists (import and export) by property.</summary>
        public static readonly Dictionary<string, string> Labels = new Dictionary<string, string>
        {
            { "Group_Name", "信号名称" }, { "Group_Desc", "中文描述" }, { "Group_Desc_EN", "英文描述" }, { "IO_Type", "信号类型" },
            { "Signal_Group", "信号的分组" }, { "Signal_SeqNo", "信号的序号" }, { "Code", "代码" }, { "Range_Min", "范围最小值" },
            { "Range_Max", "范围最大值" }, { "Unit", "单位" }, { "Alarm_LL", "报警下限1" }, { "Alarm_L", "报警下限2" },
            { "Alarm_H", "报警上限2" }, { "Alarm_HH", "报警上限1" }, { "AL_GRP", "延申报警组" }, { "BL_GRP", "抑制报警" },
            { "Time_Delay", "延时" }, { "Supplier", "供应商" }, { "EquipName", "设备名" }, { "SENSOR_CODE", "传感器代码" },
            { "VDR_Record", "VDR_Record" }, { "SLD", "slow down信号" }, { "SHD", "shut down信号" }, { "Remarks", "备注" },
            { "ElecOnly", "信号归属" }, { "CommunicationPoint", "通讯点" }, { "ECC", "ECC" }, { "WCC", "WCC" }, { "BCC", "BCC" },
            { "InOrOut", "IO类型" }, { "WHConsole", "驾驶室（控制台）" }, { "WHCPU", "驾驶室（计算机）" }, { "ECRConsole", "集控室（控制台）" },
            { "ECRCPU", "集控室（计算机）" }, { "ShipOfficeConsole", "船舶办公室（控制台）" }, { "ShipOfficeCPU", "船舶办公室（计算机）" },
            { "SafetyProt", "安全保护" }, { "CableName", "电缆位号" }, { "Status", "状态" }, { "LinkedID", "关联ID" }, { "PanelID", "箱柜ID" },
            { "StripID", "端子排ID" }, { "ChannelID", "通道ID" }, { "ParentID", "父亲" }, { "DeleteFlg", "删除标记" }, { "CableId", "母线ID" },
            { "WireGroupTemplateID", "信号模板ID" }
        };

        /// <summary>
        /// GetList uses this project when the query has no ProjectId; the parameterless constructor
        /// leaves it null.
        /// </summary>
        private readonly string projectId;
        public ec_Wire_GroupBLL() { }
        public ec_Wire_GroupBLL(string projId) { projectId = projId; }

        /// <summary>Signal groups (nodeType 0) with their signals (nodeType 1).</summary>
        public List<TreeModel> GetTree(string ProjectId)
        {
            // Uses GetList's defaults, so deleted signals are left out and every non-deleted
            // signal is included, assigned or not.
            var list = GetList("{ProjectId:\"" + ProjectId + "\"}");
            // Null and "" fall into one group node with id "group:" and the label 未分组; the other
            // groups are sorted by name.
            var nodes = list.Select(x => x.Signal_Group ?? "").Distinct().OrderBy(x => x)
                .Select(g => ec_drawing_catalogueBLL.Node("group:" + g, g == "" ? "未分组" : g, "", "0", g)).ToList();
            // Each signal node gets "group:" plus its group as its third argument, the same string
            // the group nodes use as id; this is how a signal lands under its group. For example,
            // Signal_Group "A" goes under "group:A".
            nodes.AddRange(list.Select(x => ec_drawing_catalogueBLL.Node(x.Wire_Group_ID, x.Group_Name, "group:" + (x.Signal_Group ?? ""), "1", x)));
            // Only group nodes have "" as their third argument, so they form the roots.
            return nodes.ToTree("");
        }

        /// <summary>
        /// Query keys: ProjectId, WireGroupTemplateID, Signal_Group, PanelID, StripID, ChannelID, Status, keyword (in name
        /// or description), CurWireGroupID (leaves out that signal and those linked under it). Assigned false: only
        /// signals with no channel. WithHis: each with its property history and logs.
        /// </summary>
        public List<ec_Wire_GroupEntity> GetList(string queryJson, bool Assigned = true, bool WithHis = false, bool ExcludeDeleted = true, Pagination pagination = null)
        {
            var args = ProjTable.Args(queryJson);
            // A ProjectId in the query wins over the one given to the constructor.
            string projId = args.Str("ProjectId") ?? projectId, template = args.Str("WireGroupTemplateID"), group = args.Str("Signal_Group"), panel = args.Str("PanelID"),
                strip = args.Str("StripID"), channel = args.Str("ChannelID"), keyword = args.Str("keyword"), cur = args.Str("CurWireGroupID"), status = args.Str("Status");
            var query = ProjectDb.Query<ec_Wire_GroupEntity>(projId)
                .WhereIF(ExcludeDeleted, x => x.DeleteFlg == false)
                .WhereIF(!Assigned, x => x.ChannelID == null || x.ChannelID == "")
                .WhereIF(!string.IsNullOrEmpty(template), x => x.WireGroupTemplateID == template)
                .WhereIF(!string.IsNullOrEmpty(group), x => x.Signal_Group == group)
                .WhereIF(!string.IsNullOrEmpty(panel), x => x.PanelID == panel)
                .WhereIF(!string.IsNullOrEmpty(strip), x => x.StripID == strip)
                .WhereIF(!string.IsNullOrEmpty(channel), x => x.ChannelID == channel)
                .WhereIF(!string.IsNullOrEmpty(keyword), x => x.Group_Name.Contains(keyword) || x.Group_Desc.Contains(keyword));
            // A Status that is not a number is ignored rather than rejected. For example, "4"
            // filters on Approved.
            if (int.TryParse(status, out int st)) { var s = (WireGroupStatusEnum)st; query = query.Where(x => x.Status == s); }
            List<ec_Wire_GroupEntity> list;
            // Without CurWireGroupID the database pages and sorts the rows.
            if (string.IsNullOrEmpty(cur)) list = ProjectSugarPage.Page(query, pagination, "OrderID ASC,Group_Name ASC");
            else
            {
                // The subtree is worked out over every matching row, so this branch ignores
                // pagination and returns the full filtered list.
                var all = ProjectSugarPage.Page(query, null, "OrderID ASC,Group_Name ASC");
                // Every id ProjTable.Subtree returns for cur, following LinkedID to Wire_Group_ID,
                // is removed from the result.
                var skip = ProjTable.Subtree(all, cur, x => x.Wire_Group_ID, x => x.LinkedID);
                list = all.Where(x => !skip.Contains(x.Wire_Group_ID)).ToList();
            }
            if (WithHis)
            {
                var ids = list.Select(x => x.Wire_Group_ID).ToList();
                // History and logs are loaded once for all listed signals, newest first, and then
                // split per signal in memory.
                var his = ProjectDb.Query<ec_wire_group_propertyhisEntity>(projId).Where(x => ids.Contains(x.WireGroupID)).OrderByDescending(x => x.CreateTime).ToList();
                var logs = ProjectDb.Query<ec_wire_group_logEntity>(projId).Where(x => ids.Contains(x.WireGroupID)).OrderByDescending(x => x.CreateTime).ToList();
                list.ForEach(x => { x.Propertyhis = his.Where(h => h.WireGroupID == x.Wire_Group_ID).ToList(); x.Logs = logs.Where(l => l.WireGroupID == x.Wire_Group_ID).ToList(); });
            }
            return list;
        }

        public ec_Wire_GroupEntity GetEntity(string keyValue, string ProjectId)
            => ProjTable.Get<ec_Wire_GroupEntity>(ProjectId, x => x.Wire_Group_ID == keyValue);

        /// <summary>
        /// Whether the signal may be added, changed or deleted: it needs a name no other signal of the project has,
        /// must exist to be changed, and must not sit on a channel to be deleted. "" when it may.
        /// </summary>
        public string CanSaveEntity(string projId, ec_Wire_GroupEntity signal, Action ActionType)
        {
            // An add has no id yet, so stored stays null.
            string id = signal.Wire_Group_ID ?? "", name = signal.Group_Name;
            var stored = id == "" ? null : GetEntity(id, projId);
            // Modify and Delete need a stored row, which also keeps the later uses of stored from
            // being null.
            if (ActionType != Action.Add && stored == null) return "信号不存在！";
            // Delete checks only the channel; the name checks below apply to Add and Modify.
            if (ActionType == Action.Delete)
                return string.IsNullOrEmpty(stored.ChannelID) ? "" : "信号【" + stored.Group_Name + "】已分配到通道，请先解除分配再删除！";
            if (ActionType == Action.Modify && name == null) name = stored.Group_Name; // an unset name keeps the stored one
            if (string.IsNullOrWhiteSpace(name)) return "信号名称不能为空！";
            // Deleted signals don't block a name. Excluding the signal's own id lets a change keep
            // its own name; an add has id "", which excludes nothing.
            bool taken = ProjectDb.Query<ec_Wire_GroupEntity>(projId).Where(x => x.Group_Name == name && x.DeleteFlg == false && x.Wire_Group_ID != id).Count() > 0;
            return taken ? "信号名称【" + name + "】已存在！" : "";
        }

        /// <summary>
        /// Adds (empty keyValue, which then holds the new id) or changes the signal (what it leaves unset keeps its stored value). mode "0" tells the other
        /// department; any other mode (the system's own updates, e.g. channel assignment) does not. Returns "" or why not.
        /// </summary>
        public string SaveEntity(string ProjectId, ref string keyValue, ec_Wire_GroupEntity entity, string mode)
        {
            // null or "" both mean add, and both reach CanSaveEntity as id "".
            bool add = string.IsNullOrEmpty(keyValue);
            entity.Wire_Group_ID = keyValue;
            string msg = CanSaveEntity(ProjectId, entity, add ? Action.Add : Action.Modify);
            if (msg != "") return msg;
            if (add)
            {
                entity.Create();
                // No WireGroupStatusEnum member is 0, so 0 means the caller left Status unset.
                if (entity.Status == 0) entity.Status = WireGroupStatusEnum.New;
                ProjectDb.Insert(ProjectId, entity);
                keyValue = entity.Wire_Group_ID;
                // An add writes no property history, only the log entry.
                Record(ProjectId, entity.Wire_Group_ID, Action.Add, "新增信号：" + entity.Group_Name, mode == "0");
                return "";
            }
            var old = GetEntity(keyValue, ProjectId);
            // This runs before the status line and the comparison below, so both see the entity
            // after ProjTable.KeepStored has run.
            ProjTable.KeepStored(entity, old);
            if (entity.Status == 0) entity.Status = old.Status; // a form that does not send the status keeps it
            // Every Labels key is looked up as a property and compared in Text form. For example,
            // Status Approved to ToDelete compares "4" with "1" and counts as one change named
            // Status; a null string and "" both read "", so that counts as no change.
            var changes = Labels.Keys.Select(k => typeof(ec_Wire_GroupEntity).GetProperty(k))
                .Select(p => new { p.Name, Old = Text(p.GetValue(old)), New = Text(p.GetValue(entity)) }).Where(c => c.Old != c.New).ToList();
            // With no change, nothing is updated, logged or noticed.
            if (changes.Count == 0) return "";
            entity.Modify(keyValue);
            // Modify sets only the id and update stamp; the create stamp is copied from the stored
            // row so the update keeps it.
            entity.CreateUserID = old.CreateUserID;
            entity.CreateTime = old.CreateTime;
            ProjectDb.Update(ProjectId, entity);
            // One row per changed property, with the old and new values in the same Text form used
            // to compare them.
            ProjectDb.Insert(ProjectId, changes.Select(c => new ec_wire_group_propertyhisEntity
            {
                WireGroupPropertyhisID = Guid.NewGuid().ToString(), WireGroupID = entity.Wire_Group_ID, PropertyName = c.Name,
                OldPropertyValue = c.Old, NewPropertyValue = c.New, CreateUserID = ProjTable.UserId, CreateTime = Time.MySqlTime
            }).ToList());
            // Approve and Reopen are chosen only when the status actually moves to that value.
            // Otherwise a DeleteFlg or ToDelete gives Delete. For example, Approved to ToDelete
            // gives Delete, and an edit to an already Approved signal gives Modify.
            var action = old.Status != entity.Status && entity.Status == WireGroupStatusEnum.Approved ? Action.Approve
                : old.Status != entity.Status && entity.Status == WireGroupStatusEnum.Reopen ? Action.Reopen
                : entity.DeleteFlg || entity.Status == WireGroupStatusEnum.ToDelete ? Action.Delete : Action.Modify;
            // The remark lists the column titles of the changed properties, such as 修改：信号名称，单位.
            Record(ProjectId, entity.Wire_Group_ID, action, "修改：" + string.Join("，", changes.Select(c => Labels[c.Name])), mode == "0");
            return "";
        }

        /// <summary>
        /// Enums become their number and bools "1" or "0", so history, comparison and export share
        /// one form. For example, WireGroupStatusEnum.New becomes "2".
        /// </summary>
        private static string Text(object value) => value == null ? "" : value is Enum ? Convert.ToInt32(value).ToString() : value is bool b ? (b ? "1" : "0") : value.ToString();

        private static void Record(string projectId, string wireGroupId, Action action, string remark, bool notice)
        {
            // The log row is written for every recorded action; only the notice depends on notice.
            ProjectDb.Insert(projectId, new ec_wire_group_logEntity { WireGroupLogID = Guid.NewGuid().ToString(), WireGroupID = wireGroupId, ActionID = action, Remark = remark, CreateUserID = ProjTable.UserId, CreateTime = Time.MySqlTime });
            if (notice) new IO_WorkFlowService().Notice(projectId, wireGroupId, action, remark);
        }

        /// <summary>
        /// The interface form always deletes for real.
        /// </summary>
        public string DeleteEntity(string ProjectId, string keyValue) => DeleteEntity(ProjectId, keyValue, false);

        /// <summary>
        /// Deletes the signal (onlyCheck: only says whether it may be). An approved signal first goes to
        /// ToDelete, for the other department to see; any other is marked deleted. Returns "" or why not.
        /// </summary>
        public string DeleteEntity(string projId, string id, bool onlyCheck)
        {
            // Only the id is passed, so the check looks only at the stored row's channel.
            string msg = CanSaveEntity(projId, new ec_Wire_GroupEntity { Wire_Group_ID = id }, Action.Delete);
            if (msg != "" || onlyCheck) return msg;
            var signal = GetEntity(id, projId);
            // An approved signal is not flagged deleted yet; going to ToDelete lets the other
            // department see it through the notice.
            if (signal.Status == WireGroupStatusEnum.Approved) signal.Status = WireGroupStatusEnum.ToDelete;
            else signal.DeleteFlg = true;
            // Deleting goes through SaveEntity with mode "0". The Status or DeleteFlg change
            // becomes history, and the action resolves to Delete and is noticed.
            return SaveEntity(projId, ref id, signal, "0");
        }

        public List<ec_wire_group_noticeEntity> ReadNotification(string ProjectId, List<string> NoticeIds)
            => new IO_WorkFlowService().Read(ProjectId, NoticeIds);

        /// <summary>
        /// singleColIndex matters only when mode is single.
        /// </summary>
        public string ImportSignals(string ProjectId, string WireGroupTemplateID, string fileId, ImportMode mode, int version, string singleColIndex = "")
            => Import(ProjectId, WireGroupTemplateID, fileId, mode, singleColIndex);

        /// <summary>
        /// Always imports in full mode with no single column, whatever mode is passed.
        /// </summary>
        public string ImportSignalsFullMode(string ProjectId, string WireGroupTemplateID, string fileId, ImportMode mode, int version)
            => Import(ProjectId, WireGroupTemplateID, fileId, ImportMode.full, "");

        /// <summary>
        /// Reads the signal list uploaded into annex folder fileId (columns by their titles, see Labels). add: only
        /// new names; update: only known names; single: only the column at singleColIndex of known names; full: new
        /// and known, and the template's signals missing from the list are deleted. Returns "" or the refusals.
        /// </summary>
        private string Import(string projId, string templateId, string fileId, ImportMode mode, string singleColIndex)
        {
            var file = new AnnexesFileBLL().GetByfolderIdEntity(fileId);
            // Returns the message when the folder has no file or the path does not exist on disk.
            if (string.IsNullOrEmpty(file?.F_FilePath) || !File.Exists(file.F_FilePath)) return "找不到导入的文件！";
            IWorkbook book;
            // FileShare.ReadWrite lets the file be read while another process still has it open
            // for writing.
            using (var fs = new FileStream(file.F_FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) book = WorkbookFactory.Create(fs);
            var sheet = book.GetSheetAt(0);
            // The header row is the one holding the 信号名称 title, so Group_Name is always among the
            // columns found below.
            int headerRow = HeaderRow(sheet);
            if (headerRow < 0) return "导入的文件中找不到【信号名称】列！";
            var columns = Columns(sheet.GetRow(headerRow));
            if (mode == ImportMode.single)
            {
                // Single mode needs a number that is one of the mapped columns; it then keeps that
                // column and the name column used to find the signal.
                if (!int.TryParse(singleColIndex, out int col) || !columns.ContainsKey(col)) return "请选择要导入的列！";
                columns = columns.Where(c => c.Key == col || c.Value == "Group_Name").ToDictionary(c => c.Key, c => c.Value);
            }
            // Existing non-deleted signals are loaded once, before any row is saved. A name
            // repeated in the file is therefore still unknown on its second row, and its save is
            // refused by the name check and reported.
            var stored = GetList("{ProjectId:\"" + projId + "\"}");
            var names = new List<string>();
            string error = "";
            // Data rows start right after the header; missing rows and rows with an empty name are
            // skipped.
            for (int r = headerRow + 1; r <= sheet.LastRowNum; r++)
            {
                var row = sheet.GetRow(r);
                if (row == null) continue;
                // Property name to cell text, for the mapped columns only.
                var values = columns.ToDictionary(c => c.Value, c => ExcelHelper.GetCellStringValue(row.GetCell(c.Key)));
                string name = values["Group_Name"];
                if (name == "") continue;
                // Every named row is collected, including the ones the mode skips, so full mode
                // deletes only signals the file does not name at all.
                names.Add(name);
                var signal = stored.FirstOrDefault(x => x.Group_Name == name);
                // add skips known names; update and single skip new ones; full takes both.
                if ((signal == null && (mode == ImportMode.update || mode == ImportMode.single)) || (signal != null && mode == ImportMode.add)) continue;
                string key = signal?.Wire_Group_ID;
                // A new signal is given the importing template; a known one is changed in place
                // and keeps its own template.
                signal = signal ?? new ec_Wire_GroupEntity { WireGroupTemplateID = templateId };
                // Mapped columns are string properties only (see Columns), so setting the cell
                // text directly fits each property.
                foreach (var v in values) typeof(ec_Wire_GroupEntity).GetProperty(v.Key).SetValue(signal, v.Value);
                string msg = SaveEntity(projId, ref key, signal, "0");
                // NPOI rows count from 0, so r + 1 is the row number shown in Excel. For example,
                // r = 1 is reported as 第2行.
                if (msg != "") error += "第" + (r + 1) + "行：" + msg + "\n";
            }
            // Only signals of this template are deleted. A deletion can be refused, for example
            // for a signal on a channel, and the refusal is added to the errors.
            if (mode == ImportMode.full)
                foreach (var gone in stored.Where(x => x.WireGroupTemplateID == templateId && !names.Contains(x.Group_Name)))
                {
                    string msg = DeleteEntity(projId, gone.Wire_Group_ID, false);
                    if (msg != "") error += msg + "\n";
                }
            return error;
        }

        private static int HeaderRow(ISheet sheet)
        {
            // Looks at no more than the first 11 rows. A row that is missing gives null, which ==
            // true treats as no match.
            for (int r = sheet.FirstRowNum; r <= Math.Min(sheet.LastRowNum, sheet.FirstRowNum + 10); r++)
                if (sheet.GetRow(r)?.Cells.Any(c => ExcelHelper.GetCellStringValue(c) == Labels["Group_Name"]) == true) return r;
            return -1;
        }

        /// <summary>Column index → property, for the text (not id) columns whose title is in Labels.</summary>
        private static Dictionary<int, string> Columns(IRow header)
        {
            // Ids, CableId, Status and DeleteFlg are left out, so import never sets them and
            // export never writes them.
            var byLabel = Labels.Where(l => typeof(ec_Wire_GroupEntity).GetProperty(l.Key).PropertyType == typeof(string) && !l.Key.EndsWith("ID") && l.Key != "CableId")
                .ToDictionary(l => l.Value, l => l.Key);
            // When a title appears twice, only its first column is used. Titles not in Labels are
            // ignored.
            return header.Cells.Select(c => new { c.ColumnIndex, Title = ExcelHelper.GetCellStringValue(c) }).Where(c => byLabel.ContainsKey(c.Title))
                .GroupBy(c => c.Title).ToDictionary(g => g.First().ColumnIndex, g => byLabel[g.Key]);
        }

        /// <summary>
        /// Fills the report template of annex folder folderId: below the row titled like Labels, one row per signal
        /// (deleted ones too when DeleteFlg); mode UpdateList lists instead the property changes between DateFrom and DateTo.
        /// </summary>
        public byte[] ExportSignals(string ProjectId, bool DeleteFlg, int mode, string folderId, string DateFrom, string DateTo)
        {
            // Uses the first file of the folder; when it is missing, the bytes of a message are
            // returned instead of a workbook.
            var file = new AnnexesFileBLL().GetList(folderId).FirstOrDefault();
            if (string.IsNullOrEmpty(file?.F_FilePath) || !File.Exists(file.F_FilePath))
                return System.Text.Encoding.UTF8.GetBytes("找不到报表的excel模板文件。");
            IWorkbook book;
            using (var fs = new FileStream(file.F_FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) book = WorkbookFactory.Create(fs);
            var sheet = book.GetSheetAt(0);
            // DeleteFlg true turns off ExcludeDeleted, so deleted signals are exported too.
            var signals = GetList("{ProjectId:\"" + ProjectId + "\"}", true, false, !DeleteFlg);
            int r = HeaderRow(sheet);
            if (mode == (int)ExportMode.UpdateList)
            {
                // An unreadable date leaves that side open. DateTo is moved to midnight after that
                // day, so changes made on the last day are included.
                DateTime from = DateTime.TryParse(DateFrom, out var f) ? f : DateTime.MinValue, to = DateTime.TryParse(DateTo, out var t) ? t.AddDays(1) : DateTime.MaxValue;
                var his = ProjectDb.Query<ec_wire_group_propertyhisEntity>(ProjectId).Where(x => x.CreateTime >= from && x.CreateTime < to).OrderBy(x => x.CreateTime).ToList();
                string[] titles = { Labels["Group_Name"], "属性", "原值", "新值", "修改时间" };
                // A template without a title row gets the five titles written on its first row.
                if (r < 0) { r = 0; Write(sheet.CreateRow(0), titles); }
                foreach (var h in his)
                    Write(sheet.CreateRow(++r), new[] { signals.FirstOrDefault(x => x.Wire_Group_ID == h.WireGroupID)?.Group_Name, Labels.TryGetValue(h.PropertyName, out var l) ? l : h.PropertyName, h.OldPropertyValue, h.NewPropertyValue, h.CreateTime?.ToString("yyyy-MM-dd HH:mm") });
            }
            else
            {
                // With no header row, all Labels titles are written, and Columns then maps the
                // text ones.
                if (r < 0) { r = 0; Write(sheet.CreateRow(0), Labels.Values.ToArray()); }
                var columns = Columns(sheet.GetRow(r));
                foreach (var signal in signals)
                {
                    // Template rows below the header are reused, so their formatting is kept;
                    // missing rows are created.
                    var row = sheet.GetRow(++r) ?? sheet.CreateRow(r);
                    foreach (var c in columns) (row.GetCell(c.Key) ?? row.CreateCell(c.Key)).SetCellValue(Text(typeof(ec_Wire_GroupEntity).GetProperty(c.Value).GetValue(signal)));
                }
            }
            using (var ms = new MemoryStream())
            {
                // The workbook is written to memory only; the template file on disk is not
                // changed.
                book.Write(ms);
                return ms.ToArray();
            }
        }

        private static void Write(IRow row, string[] values)
        {
            // Null values are written as empty cells.
            for (int i = 0; i < values.Length; i++) row.CreateCell(i).SetCellValue(values[i] ?? "");
        }
    }
}
