/*
 * Keeps the channels of terminal strips and moves the project's signal-to-channel assignments to
 * and from an Excel sheet. Channel reads attach terminals through WithTerms, which
 * ec_PanelStripBLL also uses. Deleting a channel first detaches its terminals and then removes the
 * row. IOModuleExportExcel walks panels, strips and channels in order and writes one row per
 * channel with the first signal assigned to it. IOModuleImportExcel reads the same first four
 * columns back and moves signals between channels through ec_Wire_GroupBLL.
 */
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Obmevex.Util;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>通道 of a strip: the terminals (Terms) one signal is wired to.</summary>
    [SugarTable("ec_Panel_Channel")]
    public class ec_PanelChannelEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string ChannelID { get; set; }
        public string StripID { get; set; }
        public string ChannelName { get; set; }
        public int? Channel_Seq { get; set; }
        public int? OrderID { get; set; }
        public string Remarks { get; set; }
        public string CreateUserID { get; set; }
        public DateTime? CreateTime { get; set; }
        public string UpdateUserID { get; set; }
        public DateTime? UpdateTime { get; set; }
        /// <summary>
        /// Not stored; WithTerms fills it in Term_Seq order.
        /// </summary>
        [SugarColumn(IsIgnore = true)] public List<ec_PanelStripTermEntity> Terms { get; set; }

        /// <summary>
        /// Gives a channel a fresh GUID key and stamps the creator and creation time. Modify keeps
        /// the given key and stamps the updater and update time.
        /// </summary>
        public void Create()
        {
            ChannelID = Guid.NewGuid().ToString();
            CreateUserID = ProjTable.UserId;
            CreateTime = Time.MySqlTime;
        }
        public void Modify(string keyValue)
        {
            ChannelID = keyValue;
            UpdateUserID = ProjTable.UserId;
            UpdateTime = Time.MySqlTime;
        }
    }

    public interface ec_PanelChannelIBLL
    {
        IEnumerable<ec_PanelChannelEntity> GetList(string queryJson, Pagination pagination = null);
        ec_PanelChannelEntity GetEntity(string keyValue, string ProjectId);
        void DeleteEntity(string ProjectId, string keyValue);
        string SaveEntity(string ProjectId, string keyValue, ec_PanelChannelEntity entity);
    }

    public class ec_PanelChannelBLL : ec_PanelChannelIBLL
    {
        /// <summary>
        /// Header of the exported sheet. The import reads cells by position, so column 0 must stay
        /// the panel tag, column 1 the strip, column 2 the channel and column 3 the signal name,
        /// matching the order of the export's values array.
        /// </summary>
        private static readonly string[] ioColumns = { "箱柜", "端子排", "通道", "信号名称", "中文描述", "英文描述", "信号类型" };

        /// <summary>Query keys: ProjectId, StripID.</summary>
        public IEnumerable<ec_PanelChannelEntity> GetList(string queryJson, Pagination pagination = null)
        {
            var args = ProjTable.Args(queryJson);
            string strip = args.Str("StripID");
            // Without a StripID every channel of the project is paged, ordered by Channel_Seq.
            return ProjectSugarPage.Page(ProjectDb.Query<ec_PanelChannelEntity>(args.Str("ProjectId")).WhereIF(!string.IsNullOrEmpty(strip), x => x.StripID == strip), pagination, "Channel_Seq ASC");
        }

        /// <summary>
        /// The interface order is (keyValue, ProjectId); this forwarder swaps to the public
        /// (ProjectId, keyValue) order.
        /// </summary>
        ec_PanelChannelEntity ec_PanelChannelIBLL.GetEntity(string keyValue, string ProjectId) => GetEntity(ProjectId, keyValue);

        /// <summary>The channel with its terminals.</summary>
        public ec_PanelChannelEntity GetEntity(string ProjectId, string keyValue)
        {
            var channel = ProjTable.Get<ec_PanelChannelEntity>(ProjectId, x => x.ChannelID == keyValue);
            return channel == null ? null : WithTerms(ProjectId, new List<ec_PanelChannelEntity> { channel })[0];
        }

        /// <summary>
        /// Loads the terminals of all the given channels in one query, ordered by Term_Seq, and
        /// gives each channel its own sub-list in that order. The passed list is filled in place
        /// and returned. A channel with no terminals gets an empty list.
        /// </summary>
        internal static List<ec_PanelChannelEntity> WithTerms(string projectId, List<ec_PanelChannelEntity> channels)
        {
            var ids = channels.Select(x => x.ChannelID).ToList();
            var terms = ProjectDb.Query<ec_PanelStripTermEntity>(projectId).Where(x => ids.Contains(x.ChannelID)).OrderBy(x => x.Term_Seq).ToList();
            channels.ForEach(c => c.Terms = terms.Where(t => t.ChannelID == c.ChannelID).ToList());
            return channels;
        }

        /// <summary>Deletes the channel; its terminals stay on the strip without a channel.</summary>
        public void DeleteEntity(string ProjectId, string keyValue)
        {
            // Terminals are detached before the channel row is removed, so none is left pointing
            // at a deleted ChannelID. They keep their StripID.
            TermTable(ProjectId).SetColumns(x => x.ChannelID == "").Where(x => x.ChannelID == keyValue).ExecuteCommand();
            ProjectDb.Delete<ec_PanelChannelEntity>(ProjectId, x => x.ChannelID == keyValue);
        }

        /// <summary>
        /// The update goes through the shared SqlSugar client and is redirected with AS to the term
        /// table name that ProjectSugar gives for this project.
        /// </summary>
        private static IUpdateable<ec_PanelStripTermEntity> TermTable(string projectId)
            => Obmevex.Util.SqlSugar.SqlSugarHelper.Db.Updateable<ec_PanelStripTermEntity>().AS(ProjectSugar.TableName<ec_PanelStripTermEntity>(projectId));

        /// <summary>Saves the channel and returns its id.</summary>
        public string SaveEntity(string ProjectId, string keyValue, ec_PanelChannelEntity entity)
        {
            ProjTable.Save(ProjectId, keyValue, entity, entity.Create, entity.Modify, x => x.ChannelID == keyValue);
            // ChannelID is read after the save, so a freshly generated key reaches the carried
            // terminals. They get it only in memory; ec_PanelStripBLL.SaveEntity saves them after
            // this call.
            entity.Terms?.ForEach(t => t.ChannelID = entity.ChannelID);
            return entity.ChannelID;
        }

        /// <summary>监测系统分配表: one row per channel of every panel, with the signal assigned to it.</summary>
        public byte[] IOModuleExportExcel(string ProjId)
        {
            // Panels are sorted by tag number. The strips, channels and live signals (DeleteFlg
            // false) of the whole project are each loaded once and matched in memory.
            var panels = new ec_PanelBLL().GetList("{ProjectId:\"" + ProjId + "\"}").OrderBy(x => x.TagNumber).ToList();
            var strips = ProjectDb.Query<ec_PanelStripEntity>(ProjId).ToList();
            var channels = ProjectDb.Query<ec_PanelChannelEntity>(ProjId).ToList();
            var signals = ProjectDb.Query<ec_Wire_GroupEntity>(ProjId).Where(x => x.DeleteFlg == false).ToList();
            IWorkbook book = new XSSFWorkbook();
            ISheet sheet = book.CreateSheet("监测系统分配表");
            var header = sheet.CreateRow(0);
            for (int i = 0; i < ioColumns.Length; i++) header.CreateCell(i).SetCellValue(ioColumns[i]);
            int r = 1;
            foreach (var panel in panels)
                foreach (var strip in strips.Where(x => x.PanelID == panel.PanelID).OrderBy(x => x.Panel_Strip_Seq))
                    foreach (var channel in channels.Where(x => x.StripID == strip.StripID).OrderBy(x => x.Channel_Seq))
                    {
                        // Only the first signal on a channel is written. A channel with no signal
                        // still gets a row, with its signal cells empty.
                        var signal = signals.FirstOrDefault(x => x.ChannelID == channel.ChannelID);
                        var row = sheet.CreateRow(r++);
                        string[] values = { panel.TagNumber, strip.StripName, channel.ChannelName, signal?.Group_Name, signal?.Group_Desc, signal?.Group_Desc_EN, signal?.IO_Type };
                        // Null values become empty strings so that every one of the seven cells is
                        // created.
                        for (int i = 0; i < values.Length; i++) row.CreateCell(i).SetCellValue(values[i] ?? "");
                    }
            ExcelHelper.AutoColumnWidth(sheet, ioColumns.Length);
            // The workbook is written to memory and returned as xlsx bytes.
            using (var ms = new MemoryStream())
            {
                book.Write(ms);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Reads a 监测系统分配表 back: each row assigns the named signal to the panel/strip/channel of the row
        /// (an empty signal name frees the channel). Returns what was assigned, freed and not found.
        /// </summary>
        public string IOModuleImportExcel(string ProjId, string filePath)
        {
            IWorkbook book;
            // FileShare.ReadWrite lets the file be read while another process holds it open.
            // WorkbookFactory detects the format from the content, and only the first sheet is
            // read.
            using (var fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) book = WorkbookFactory.Create(fs);
            ISheet sheet = book.GetSheetAt(0);
            var panels = new ec_PanelBLL().GetList("{ProjectId:\"" + ProjId + "\"}").ToList();
            var strips = ProjectDb.Query<ec_PanelStripEntity>(ProjId).ToList();
            var channels = ProjectDb.Query<ec_PanelChannelEntity>(ProjId).ToList();
            var signals = ProjectDb.Query<ec_Wire_GroupEntity>(ProjId).Where(x => x.DeleteFlg == false).ToList();
            var bll = new ec_Wire_GroupBLL(ProjId);
            int assigned = 0, freed = 0, missing = 0;
            // Row 0 is the header. LastRowNum is the zero-based index of the last row, hence <=.
            // Rows that do not exist are skipped.
            for (int r = 1; r <= sheet.LastRowNum; r++)
            {
                var row = sheet.GetRow(r);
                if (row == null) continue;
                string[] v = Enumerable.Range(0, 4).Select(i => ExcelHelper.GetCellStringValue(row.GetCell(i))).ToArray();
                // Panel, strip and channel are matched by name in turn, each within the one
                // before. A row that does not resolve to a channel counts as missing.
                var panel = panels.FirstOrDefault(x => x.TagNumber == v[0]);
                var strip = strips.FirstOrDefault(x => x.PanelID == panel?.PanelID && x.StripName == v[1]);
                var channel = channels.FirstOrDefault(x => x.StripID == strip?.StripID && x.ChannelName == v[2]);
                if (channel == null) { missing++; continue; }
                // Every other signal on this channel is freed first: its panel, strip and channel
                // are cleared and saved. The signals list changes in memory too, so later rows see
                // the freed state. For example, if a channel holds A and the sheet names B, A is
                // freed (freed 1) and then B is assigned (assigned 1).
                foreach (var old in signals.Where(x => x.ChannelID == channel.ChannelID && x.Group_Name != v[3]).ToList())
                {
                    old.PanelID = old.StripID = old.ChannelID = "";
                    string id = old.Wire_Group_ID;
                    bll.SaveEntity(ProjId, ref id, old, "1");
                    freed++;
                }
                // An empty name matches nothing, so an empty cell only frees the channel and is
                // not counted as missing. A name that is not found counts as missing, after the
                // channel has already been freed. With duplicate names the first signal wins.
                var signal = signals.FirstOrDefault(x => x.Group_Name == v[3] && !string.IsNullOrEmpty(v[3]));
                if (signal == null) { if (v[3] != "") missing++; continue; }
                // The signal is already on this channel, so nothing is saved and nothing is
                // counted.
                if (signal.ChannelID == channel.ChannelID) continue;
                // A signal taken from another channel is moved here, and its previous channel is
                // left without it.
                signal.PanelID = panel.PanelID;
                signal.StripID = strip.StripID;
                signal.ChannelID = channel.ChannelID;
                string key = signal.Wire_Group_ID;
                bll.SaveEntity(ProjId, ref key, signal, "1");
                assigned++;
            }
            // Summary text with the three counters: assigned, freed and not found.
            return $"分配{assigned}，释放{freed}，未找到{missing}";
        }
    }
}
