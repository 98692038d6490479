/*
 * Keeps the terminal strips of panels and saves or removes them together with their channels and
 * terminals. GetList and GetEntity can attach channels, which ec_PanelChannelBLL.WithTerms fills
 * with terminals. The save overload with HaveChannel writes that same tree back through the
 * channel and terminal classes, pushing the strip's key down to each child. DeleteEntity removes
 * the tree bottom-up, starting with the wire connections of the strip's terminals, and
 * SwitchPanelStrip moves a strip under another panel.
 */
using Obmevex.Util;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>端子排 (IO module) in a panel; its channels group its terminals.</summary>
    [SugarTable("ec_Panel_Strip")]
    public class ec_PanelStripEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string StripID { get; set; }
        public string PanelID { get; set; }
        public string StripName { get; set; }
        public int? Panel_Strip_Seq { get; set; }
        public string IO_Type { get; set; }
        public int? OrderID { get; set; }
        public string Remarks { get; set; }
        public string CreateUserID { get; set; }
        public DateTime? CreateTime { get; set; }
        public string UpdateUserID { get; set; }
        public DateTime? UpdateTime { get; set; }
        /// <summary>Channels with no connection, connected with a signal, connected without one (filled by the panel tree).</summary>
        [SugarColumn(IsIgnore = true)] public int ChannelsSpared { get; set; }
        [SugarColumn(IsIgnore = true)] public int ChannelsUsed { get; set; }
        [SugarColumn(IsIgnore = true)] public int ChannelsUsedNoSignal { get; set; }
        /// <summary>
        /// Not stored; filled in Channel_Seq order when channels are requested.
        /// </summary>
        [SugarColumn(IsIgnore = true)] public List<ec_PanelChannelEntity> Channels { get; set; }

        /// <summary>
        /// Gives a strip a fresh GUID key and stamps the creator and creation time. Modify keeps
        /// the given key and stamps the updater and update time.
        /// </summary>
        public void Create()
        {
            StripID = Guid.NewGuid().ToString();
            CreateUserID = ProjTable.UserId;
            CreateTime = Time.MySqlTime;
        }
        public void Modify(string keyValue)
        {
            StripID = keyValue;
            UpdateUserID = ProjTable.UserId;
            UpdateTime = Time.MySqlTime;
        }
    }

    public interface ec_PanelStripIBLL
    {
        IEnumerable<ec_PanelStripEntity> GetList(string queryJson, Pagination pagination = null, bool HaveChannel = false);
        ec_PanelStripEntity GetEntity(string keyValue, string ProjectId);
        void DeleteEntity(string ProjectId, string keyValue);
        void SaveEntity(string ProjectId, string keyValue, ec_PanelStripEntity entity, ref string newStripID);
    }

    public class ec_PanelStripBLL : ec_PanelStripIBLL
    {
        /// <summary>Query keys: ProjectId, PanelID. With HaveChannel each strip carries its channels (with terminals).</summary>
        public IEnumerable<ec_PanelStripEntity> GetList(string queryJson, Pagination pagination = null, bool HaveChannel = false)
        {
            var args = ProjTable.Args(queryJson);
            string projectId = args.Str("ProjectId"), panel = args.Str("PanelID");
            // Without a PanelID all of the project's strips are paged, ordered by Panel_Strip_Seq.
            var list = ProjectSugarPage.Page(ProjectDb.Query<ec_PanelStripEntity>(projectId).WhereIF(!string.IsNullOrEmpty(panel), x => x.PanelID == panel), pagination, "Panel_Strip_Seq ASC");
            if (HaveChannel)
            {
                var ids = list.Select(x => x.StripID).ToList();
                // The channels of every strip on the page come from one channel query and one
                // terminal query inside WithTerms, then are split per strip. A strip with no
                // channels gets an empty list.
                var channels = ec_PanelChannelBLL.WithTerms(projectId, ProjectDb.Query<ec_PanelChannelEntity>(projectId).Where(x => ids.Contains(x.StripID)).OrderBy(x => x.Channel_Seq).ToList());
                list.ForEach(s => s.Channels = channels.Where(c => c.StripID == s.StripID).ToList());
            }
            return list;
        }

        /// <summary>
        /// Matches the interface's (keyValue, ProjectId) order and forwards with channels included.
        /// </summary>
        public ec_PanelStripEntity GetEntity(string keyValue, string ProjectId) => GetEntity(ProjectId, keyValue, false, true);

        /// <summary>The strip, with its channels (and their terminals) when HaveChannel. OnlySelf: the strip's own values only (it has no inherited ones).</summary>
        public ec_PanelStripEntity GetEntity(string projId, string StripID, bool OnlySelf, bool HaveChannel)
        {
            var strip = ProjTable.Get<ec_PanelStripEntity>(projId, x => x.StripID == StripID);
            // A strip that is not found comes back null, and the channel query is skipped.
            if (strip != null && HaveChannel)
                strip.Channels = ec_PanelChannelBLL.WithTerms(projId, ProjectDb.Query<ec_PanelChannelEntity>(projId).Where(x => x.StripID == StripID).OrderBy(x => x.Channel_Seq).ToList());
            return strip;
        }

        /// <summary>Deletes the strip with its channels, terminals and their wire connections.</summary>
        public void DeleteEntity(string ProjectId, string keyValue)
        {
            // Terminal ids are read before anything is deleted because the wire connections are
            // found through them. After that, terminals, channels and the strip are removed in
            // child-to-parent order.
            var termIds = ProjectDb.Query<ec_PanelStripTermEntity>(ProjectId).Where(x => x.StripID == keyValue).Select(x => x.TermID).ToList();
            ProjectDb.Delete<ec_WireTerminalEntity>(ProjectId, x => termIds.Contains(x.TermID));
            ProjectDb.Delete<ec_PanelStripTermEntity>(ProjectId, x => x.StripID == keyValue);
            ProjectDb.Delete<ec_PanelChannelEntity>(ProjectId, x => x.StripID == keyValue);
            ProjectDb.Delete<ec_PanelStripEntity>(ProjectId, x => x.StripID == keyValue);
        }

        public void SaveEntity(string ProjectId, string keyValue, ec_PanelStripEntity entity, ref string newStripID)
        {
            // The interface overload saves the strip alone, without its channels, and returns the
            // key through its ref parameter.
            SaveEntity(ProjectId, keyValue, entity, out string id, false);
            newStripID = id;
        }

        /// <summary>Saves the strip; with HaveChannel also the channels it carries, each with its terminals.</summary>
        public void SaveEntity(string projId, string keyValue, ec_PanelStripEntity entity, out string newStripID, bool HaveChannel)
        {
            // StripID is read after the save, so a freshly generated key reaches both the caller
            // and the children below.
            ProjTable.Save(projId, keyValue, entity, entity.Create, entity.Modify, x => x.StripID == keyValue);
            newStripID = entity.StripID;
            // Without HaveChannel, or when no channels are carried, only the strip itself is
            // saved.
            if (!HaveChannel || entity.Channels == null) return;
            var channelBLL = new ec_PanelChannelBLL();
            var termBLL = new ec_PanelStripTermBLL();
            foreach (var channel in entity.Channels)
            {
                channel.StripID = entity.StripID;
                // The channel is saved under its current ChannelID, and the id it holds afterwards
                // is the one its terminals receive below.
                channelBLL.SaveEntity(projId, channel.ChannelID, channel);
                // A channel without a terminal list is treated as having no terminals.
                foreach (var term in channel.Terms ?? new List<ec_PanelStripTermEntity>())
                {
                    term.StripID = entity.StripID;
                    term.ChannelID = channel.ChannelID;
                    termBLL.SaveEntity(projId, term.TermID, term);
                }
            }
        }

        /// <summary>Moves the strip into another panel.</summary>
        public void SwitchPanelStrip(string StripID, string PanelID, string ProjectId)
        {
            // Throws when the strip does not exist. Modify keeps the key and stamps the updater
            // before the row is updated with the new PanelID.
            var strip = ProjTable.Get<ec_PanelStripEntity>(ProjectId, x => x.StripID == StripID) ?? throw new Exception("端子排不存在！");
            strip.PanelID = PanelID;
            strip.Modify(StripID);
            ProjectDb.Update(ProjectId, strip);
        }
    }
}
