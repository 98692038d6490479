/*
 * Exercises a running server's panel module over HTTP, with every test logging in through the
 * shared fixture and creating its own project with NewProject so its rows are kept under that
 * project id. Panels, strips, channels, terminals, signals and cables are built under the project
 * and then read back through both the api/IOModuleApi JSON endpoints and the DORVADOR page
 * controllers. Page actions go through fx.PostForm, which fetches the anti-forgery token first,
 * while API actions go through PostJson and rely on the token headers that Login puts on the
 * client. NewPanel and NewStrip build the panel, strip, channel and terminal hierarchy that
 * several tests start from. The signal test also opens MySQL directly to read a per-project notice
 * table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using MySqlConnector;
using Newtonsoft.Json.Linq;
using Xunit;
using static ProgramB.Tests.DorvadorDrawingTests;

namespace ProgramB.Tests
{
    /// <summary>DORVADOR panels, strips, channels, terminals, signals and cables on a running program B.</summary>
    [Collection("ProgramB")]
    public class DorvadorPanelTests
    {
        /// <summary>
        /// One fixture instance is shared by every class in the ProgramB collection, and tests in
        /// one xUnit collection run one after another rather than in parallel.
        /// </summary>
        private readonly ProgramBFixture fx;
        public DorvadorPanelTests(ProgramBFixture fx) { this.fx = fx; }

        /// <summary>
        /// Saves a panel tagged with the given EngineerDataID, then lists the project's panels and
        /// picks the generated PanelID of the one with that tag. Single throws if the tag is
        /// missing or appears twice, so tags must be unique within a project, as P1 and P2 are.
        /// </summary>
        private string NewPanel(HttpClient client, string p, string tag)
        {
            Assert.Equal(200, (int)PostJson(client, "api/IOModuleApi/SavePanel?projId=" + p, new { EngineerDataID = tag, systempanel = "Panel" })["code"]);
            return (string)fx.GetJson(client, "DORVADOR/ec_panel/GetList?queryJson=" + Q(new { ProjectId = p }))["data"].Single(x => (string)x["EngineerDataID"] == tag)["PanelID"];
        }

        /// <summary>
        /// Saves strip DI-1 together with channel CH1 and its terminals 1 and 2 in one call.
        /// Returns the strip as the server echoes it, which carries the generated StripID,
        /// ChannelID and TermID values that callers read.
        /// </summary>
        private JObject NewStrip(HttpClient client, string p, string panelId)
        {
            var strip = new { PanelID = panelId, StripName = "DI-1", Panel_Strip_Seq = 1, Channels = new[] { new { ChannelName = "CH1", Channel_Seq = 1, Terms = new[] { new { Term_No = "1", Term_Seq = 1 }, new { Term_No = "2", Term_Seq = 2 } } } } };
            JObject saved = PostJson(client, "api/IOModuleApi/SavePanelStrip?projId=" + p, strip);
            // The whole reply is the assertion message, so a refused save shows the server's own
            // error text.
            Assert.True((int)saved["code"] == 200, saved.ToString());
            return (JObject)saved["data"];
        }

        [Fact]
        public void Panel_holds_strips_with_channels_and_terminals()
        {
            HttpClient client = fx.LoggedInClient();
            // Two panels are made so the strip can later be moved from the first to the second.
            string p = NewProject(fx, client), panel = NewPanel(client, p, "P1"), other = NewPanel(client, p, "P2");
            JObject strip = NewStrip(client, p, panel);
            // NewStrip saves exactly one channel, so Single picks it; its id is needed for the
            // delete below.
            string stripId = (string)strip["StripID"], channelId = (string)strip["Channels"].Single()["ChannelID"];
            Assert.Equal(new[] { "1", "2" }, strip["Channels"].Single()["Terms"].Select(t => (string)t["Term_No"]));
            JToken got = fx.GetJson(client, "api/IOModuleApi/GetPanel?PanelID=" + panel + "&projId=" + p)["data"];
            Assert.Equal("DI-1", (string)got["Strips"].Single()["StripName"]);
            // The page controller's GetFormData nests the same strip under data.panel, so both
            // read paths must agree on it.
            Assert.Equal("DI-1", (string)fx.GetJson(client, "DORVADOR/ec_panel/GetFormData?keyValue=" + panel + "&ProjectId=" + p)["data"]["panel"]["Strips"].Single()["StripName"]);

            // a deleted channel leaves its terminals on the strip
            Assert.Equal(200, (int)fx.PostForm(client, "DORVADOR/ec_PanelChannel/Form", "DORVADOR/ec_PanelChannel/DeleteForm", new Dictionary<string, string> { { "keyValue", channelId }, { "ProjectId", p } })["code"]);
            // Terminals are listed by StripID, not by channel, so they can still be found after
            // their channel is gone.
            JToken terms = fx.GetJson(client, "DORVADOR/ec_PanelStripTerm/GetList?queryJson=" + Q(new { ProjectId = p, StripID = stripId }))["data"];
            Assert.Equal(2, terms.Count());
            // ChannelID comes back as an empty string on each terminal, not as the deleted
            // channel's id.
            Assert.All(terms, t => Assert.Equal("", (string)t["ChannelID"]));

            // SwitchPanelStrip takes all its arguments in the query string and posts no body.
            // Afterwards the source panel lists no strips and the target lists exactly one.
            Assert.Equal(200, (int)PostJson(client, "api/IOModuleApi/SwitchPanelStrip?StripID=" + stripId + "&PanelID=" + other + "&ProjectId=" + p, null)["code"]);
            Assert.Empty(fx.GetJson(client, "api/IOModuleApi/GetPanel?PanelID=" + panel + "&projId=" + p)["data"]["Strips"]);
            Assert.Single(fx.GetJson(client, "api/IOModuleApi/GetPanel?PanelID=" + other + "&projId=" + p)["data"]["Strips"]);
        }

        [Fact]
        public void Signal_from_a_template_keeps_its_history_and_tells_the_other_department()
        {
            HttpClient client = fx.LoggedInClient();
            // A random suffix of 8 hex characters keeps names unique across runs, because the
            // template list below is fetched without any project filter and is then searched by
            // name.
            string p = NewProject(fx, client), name = "T" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Assert.Equal(200, (int)fx.PostForm(client, "DORVADOR/ec_Wire_Group_Template/Form", "DORVADOR/ec_Wire_Group_Template/SaveForm", new Dictionary<string, string>
                { { "keyValue", "" }, { "ProjectId", "" }, { "strEntity", "{\"TemplateName\":\"" + name + "\"}" } })["code"]);
            string template = (string)fx.GetJson(client, "api/WireGroupTemplateApi/GetList")["data"].Single(x => (string)x["TemplateName"] == name)["WireGroupTemplateID"];
            // The signal is tied to the template through WireGroupTemplateID, which is why copying
            // the template brings it into the project.
            Assert.Equal(200, (int)fx.PostForm(client, "DORVADOR/ec_Wire_Group/Form", "DORVADOR/ec_Wire_Group/SaveForm", new Dictionary<string, string>
                { { "keyValue", "" }, { "ProjectId", "" }, { "strEntity", "{\"Group_Name\":\"" + name + "-AL\",\"Group_Desc\":\"高温报警\",\"WireGroupTemplateID\":\"" + template + "\"}" } })["code"]);

            // Copying the template into project p must add exactly one signal to p, otherwise
            // Single below fails.
            Assert.Equal(200, (int)PostJson(client, "api/WireGroupTemplateApi/InitProjectWireGroupTemplate?WireGroupTemplateID=" + template + "&projId=" + p, null)["code"]);
            JToken signal = fx.GetJson(client, "api/WireGroupApi/GetSignals?projId=" + p)["data"].Single();
            string id = (string)signal["Wire_Group_ID"];
            Assert.Equal(2, (int)signal["Status"]); // New

            // SaveStatus is posted as a plain form without the anti-forgery token. Its result is
            // judged by the info text, not by a code.
            HttpResponseMessage status = client.PostAsync("DORVADOR/ec_Wire_Group/SaveStatus", new FormUrlEncodedContent(new Dictionary<string, string> { { "ProjectId", p }, { "keyValue", id }, { "status", "4" } })).Result;
            Assert.Equal("修改成功！", (string)JObject.Parse(status.Content.ReadAsStringAsync().Result)["info"]);
            JToken his = fx.GetJson(client, "api/WireGroupApi/GetSignalPropertyhis?projId=" + p + "&wireGroupIds=" + id)["data"].Single();
            // The change to status 4 is recorded as a single history row in display text: the
            // property name, then the old and new values.
            Assert.Equal(new[] { "状态", "新增的", "已审核" }, new[] { (string)his["PropertyNameDec"], (string)his["OldPropertyValue"], (string)his["NewPropertyValue"] });

            // the seeded user's company is not 轮机, so the notice goes to the machinery side (0) and not to the user
            List<string> notices = new List<string>();
            // The database is read directly because the notice is not addressed to this user, so
            // GetNotification cannot show it.
            using (var db = new MySqlConnection("Server=127.0.0.1;Database=obmevex_web;Uid=obmevex;Pwd=obmevex"))
            {
                db.Open();
                // The notice table's name ends in the project's ProjectIndex, so the index is read
                // from ec_project first.
                var index = new MySqlCommand("SELECT ProjectIndex FROM ec_project WHERE ProjectId = @p", db) { Parameters = { new MySqlParameter("@p", p) } }.ExecuteScalar();
                // Every notice must carry CompanyID 0, and its id is kept for ReadNotification.
                using (var r = new MySqlCommand("SELECT WireGroupNoticeID, CompanyID FROM ec_wire_group_notice_" + index, db).ExecuteReader())
                    while (r.Read()) { Assert.Equal(0, r.GetInt32(1)); notices.Add(r.GetString(0)); }
            }
            // One status change writes exactly one notice.
            Assert.Single(notices);
            Assert.Empty(fx.GetJson(client, "api/WireGroupApi/GetNotification?projId=" + p)["data"]);
            // ReadNotification takes the list of notice ids as its JSON body and answers with the
            // notices, which now have CheckFLG true.
            Assert.True((bool)PostJson(client, "api/WireGroupApi/ReadNotification?projId=" + p, notices)["data"].Single()["CheckFLG"]);

            // the form sends no status: the signal stays approved; GetPageList answers with and without pagination
            Assert.Equal(200, (int)fx.PostForm(client, "DORVADOR/ec_Wire_Group/Form", "DORVADOR/ec_Wire_Group/SaveForm", new Dictionary<string, string>
                { { "keyValue", id }, { "ProjectId", p }, { "strEntity", "{\"Group_Name\":\"" + name + "-AL\",\"Group_Desc\":\"超温报警\"}" } })["code"]);
            // Without pagination GetPageList answers with a plain array in data. With a pagination
            // parameter, data is an object whose rows hold the entries, so the two calls below
            // index the reply differently.
            string list = "DORVADOR/ec_Wire_Group/GetPageList?queryJson=" + Q(new { ProjectId = p });
            // Status 4, set through SaveStatus, survives a SaveForm whose entity carries no
            // Status.
            Assert.Equal(4, (int)fx.GetJson(client, list)["data"].Single()["Status"]);
            Assert.Equal("超温报警", (string)fx.GetJson(client, list + "&pagination=" + Q(new { rows = 10, page = 1 }))["data"]["rows"].Single()["Group_Desc"]);

            // a signal on a channel cannot be deleted
            signal = fx.GetJson(client, "api/WireGroupApi/GetSignals?projId=" + p)["data"].Single();
            // Setting ChannelID on the fetched signal and saving it back assigns the signal to
            // that channel; this test makes no channel with the id ch-1.
            signal["ChannelID"] = "ch-1";
            Assert.Equal(200, (int)PostJson(client, "api/WireGroupApi/SaveSignals?projId=" + p, new { Signals = new[] { signal } })["code"]);
            // The refusal is read from the info text, which must contain 已分配到通道.
            Assert.Contains("已分配到通道", (string)PostJson(client, "api/WireGroupApi/CanDeleteSignals?projId=" + p + "&WireGroupID=" + id, null)["info"]);
            // Assigned=false leaves out signals that have a ChannelID, and the project's only
            // signal now has one.
            Assert.Empty(fx.GetJson(client, "api/WireGroupApi/GetSignals?projId=" + p + "&Assigned=false")["data"]);
        }

        [Fact]
        public void Monitoring_table_import_tells_what_it_did()
        {
            HttpClient client = fx.LoggedInClient();
            string p = NewProject(fx, client);
            // Builds the workbook in memory with NPOI: a sheet named 监测系统分配表, a header cell in row
            // 0, and one data row holding panel, strip, channel and tag.
            var book = new NPOI.XSSF.UserModel.XSSFWorkbook();
            var sheet = book.CreateSheet("监测系统分配表");
            sheet.CreateRow(0).CreateCell(0).SetCellValue("盘柜");
            var row = sheet.CreateRow(1);
            string[] cells = { "P9", "DI-1", "CH1", "TE-101" }; // a panel the project does not have
            for (int i = 0; i < cells.Length; i++) row.CreateCell(i).SetCellValue(cells[i]);
            // The workbook is written to a memory stream and uploaded through the annex API. The
            // reply parses as a bare JSON token whose text is the file id.
            var file = new System.IO.MemoryStream();
            book.Write(file);
            var form = new MultipartFormDataContent();
            form.Add(new ByteArrayContent(file.ToArray()), "file", "io.xlsx");
            string fileId = JToken.Parse(client.PostAsync("api/AnnexesApi/UploadFile", form).Result.Content.ReadAsStringAsync().Result).ToString();
            // The import reads the uploaded file by its id and reports in info what it did; with
            // panel P9 absent from the fresh project, the text must contain 未找到1.
            Assert.Contains("未找到1", (string)fx.GetJson(client, "DORVADOR/ec_Wire_Group/IOModuleImportExcel?ProjId=" + p + "&keyValue=" + fileId)["info"]);
        }

        [Fact]
        public void New_channel_carries_the_terminals_saved_with_it()
        {
            HttpClient client = fx.LoggedInClient();
            // Starts from NewStrip, whose channel CH1 already holds terminals 1 and 2.
            string p = NewProject(fx, client), panel = NewPanel(client, p, "P1"), strip = (string)NewStrip(client, p, panel)["StripID"];
            // SavePanelChannel saves one channel with its terminals and echoes them back under
            // data.Terms.
            JObject one = PostJson(client, "api/IOModuleApi/SavePanelChannel?projId=" + p, new { StripID = strip, ChannelName = "CH2", Channel_Seq = 2, Terms = new[] { new { StripID = strip, Term_No = "3", Term_Seq = 3 } } });
            Assert.Equal("3", (string)one["data"]["Terms"].Single()["Term_No"]);
            // SavePanelChannels takes a JSON array of channels rather than a single object.
            Assert.Equal(200, (int)PostJson(client, "api/IOModuleApi/SavePanelChannels?projId=" + p, new[] { new { StripID = strip, ChannelName = "CH3", Channel_Seq = 3, Terms = new[] { new { StripID = strip, Term_No = "4", Term_Seq = 4 } } } })["code"]);
            JToken channels = fx.GetJson(client, "api/IOModuleApi/GetPanel?PanelID=" + panel + "&projId=" + p)["data"]["Strips"].Single()["Channels"];
            // Each channel is flattened to its name and its terminal numbers, so CH1 with
            // terminals 1 and 2 becomes CH1:1,2. The expected array also requires the order CH1,
            // CH2, CH3.
            Assert.Equal(new[] { "CH1:1,2", "CH2:3", "CH3:4" }, channels.Select(c => (string)c["ChannelName"] + ":" + string.Join(",", c["Terms"].Select(t => (string)t["Term_No"]))));
        }

        [Fact]
        public void Signal_changed_without_its_name_keeps_the_name()
        {
            HttpClient client = fx.LoggedInClient();
            // Both saves use the same SaveSignals URL. The first, without a Wire_Group_ID, creates
            // a signal; the second, with one, changes it.
            string p = NewProject(fx, client), url = "api/WireGroupApi/SaveSignals?projId=" + p;
            string id = (string)PostJson(client, url, new { Signals = new[] { new { Group_Name = "TE-101", Alarm_HH = "90" } } })["data"].Single()["Wire_Group_ID"];
            // The change sends only the id and the new Alarm_HH, leaving Group_Name out of the
            // JSON altogether.
            JObject changed = PostJson(client, url, new { Signals = new[] { new { Wire_Group_ID = id, Alarm_HH = "95" } } });
            Assert.True((int)changed["code"] == 200, changed.ToString());
            JToken signal = fx.GetJson(client, "api/WireGroupApi/GetSignals?projId=" + p)["data"].Single();
            // The name from the first save is still there, while Alarm_HH has gone from 90 to 95.
            Assert.Equal(new[] { "TE-101", "95" }, new[] { (string)signal["Group_Name"], (string)signal["Alarm_HH"] });
        }

        [Fact]
        public void Renamed_case_catalogue_entry_keeps_its_order_and_parent()
        {
            HttpClient client = fx.LoggedInClient();
            // Catalogue entries are read back through the data-item detail list for item code
            // Be_CaseCatalogue, scoped to project p.
            string p = NewProject(fx, client), list = "DORVADOR/ec_dataitem/GetDetailList?dataItemCode=Be_CaseCatalogue&ProjectId=" + p;
            foreach (string name in new[] { "A", "B" })
                Assert.Equal(200, (int)PostJson(client, "api/CaseApi/SaveLoadCatalogue?ProjectId=" + p + "&Id=&Name=" + name, null)["code"]);
            JToken details = fx.GetJson(client, list)["data"];
            // details[0] is taken as A and details[1] as B, so this relies on the list returning
            // entries in the order they were saved.
            string a = (string)details[0]["DataItemDetailID"], b = (string)details[1]["DataItemDetailID"];
            // B is given OrderID 7 and parent A through the data-item form, so the rename below
            // has values other than defaults to keep.
            Assert.Equal(200, (int)PostJson(client, "api/DataItemApi/SaveDetailForm?ProjectId=" + p, new { DataItemDetailID = b, ItemCode = "Be_CaseCatalogue", DataItemCode = "B", DataItemName = "B", UpDataItemDetailID = a, OrderID = 7 })["code"]);
            // Passing B's id to SaveLoadCatalogue renames B to B2 instead of adding a third entry.
            Assert.Equal(200, (int)PostJson(client, "api/CaseApi/SaveLoadCatalogue?ProjectId=" + p + "&Id=" + b + "&Name=B2", null)["code"]);
            JToken renamed = fx.GetJson(client, list)["data"].Single(x => (string)x["DataItemDetailID"] == b);
            // OrderID is compared as text, so the JSON value 7 reads as "7".
            Assert.Equal(new[] { "B2", "7", a }, new[] { (string)renamed["DataItemName"], (string)renamed["OrderID"], (string)renamed["UpDataItemDetailID"] });
        }

        [Fact]
        public void Cable_wire_is_connected_to_a_terminal()
        {
            HttpClient client = fx.LoggedInClient();
            // The test makes the cable id itself, so it can later delete the cable by that id and
            // check the cable id on the connection.
            string p = NewProject(fx, client), cable = Guid.NewGuid().ToString();
            // The terminal used is the first of NewStrip's single channel, on a new panel P1.
            string term = (string)NewStrip(client, p, NewPanel(client, p, "P1"))["Channels"].Single()["Terms"].First()["TermID"];
            // A cable profile nests sets of wires: here one set named 1 holding wire 1 with
            // polarity + and wire 2 with polarity -.
            var profile = new { CableID = cable, EngineerDataID = "W1", Sets = new[] { new { CableSetName = "1", Wires = new[] { new { Wire_Tag = "1", Polarity = "+" }, new { Wire_Tag = "2", Polarity = "-" } } } } };
            Assert.Equal(200, (int)PostJson(client, "api/IOModuleApi/SaveCable?projId=" + p, profile)["code"]);
            // Reading the cable back by its EngineerDataID yields the WireID values the server
            // gave the wires.
            JToken wires = fx.GetJson(client, "api/IOModuleApi/GetCableByEngID?EngineerDataID=W1&projId=" + p)["data"]["Sets"].Single()["Wires"];
            Assert.Equal(new[] { "+", "-" }, wires.Select(w => (string)w["Polarity"]));

            // Connects the + wire to the terminal. The request names no cable, yet the reply
            // carries the cable id taken from the wire, along with a WireTerminalID.
            JObject conns = PostJson(client, "api/IOModuleApi/SaveConnections?projId=" + p, new { Conns = new[] { new { TermID = term, WireID = (string)wires[0]["WireID"] } } });
            JToken conn = conns["data"].Single();
            Assert.Equal(cable, (string)conn["CableID"]);
            Assert.Equal(term, (string)fx.GetJson(client, "api/IOModuleApi/GetConnections?projId=" + p + "&ID=" + (string)conn["WireTerminalID"])["data"]["TermID"]);

            Assert.Equal(200, (int)PostJson(client, "api/IOModuleApi/DeleteCableProfile?CableID=" + cable + "&ProjectId=" + p, null)["code"]);
            // After the cable profile is deleted, the same connection lookup answers with data as
            // JSON null, so the connection went with the cable.
            Assert.Equal(JTokenType.Null, fx.GetJson(client, "api/IOModuleApi/GetConnections?projId=" + p + "&ID=" + (string)conn["WireTerminalID"])["data"].Type);
        }
    }
}
