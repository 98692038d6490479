/*
 * Drives a running program B through its DORVADOR HTTP endpoints to check object types,
 * properties, engineering data (tags), relations, panels and Excel export and import. Each test
 * calls Setup first, which logs in, creates a fresh project and stores the client and project id
 * in fields that Save, Get and Id then read; calling those helpers before Setup leaves both null.
 * Id reads rows straight from the project's own tables, named by the table prefix plus the
 * project's ProjectIndex, so a test can check what an endpoint wrote. Dispose deletes the projects
 * listed by DorvadorProjectTests.NewProject after each test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ProgramB.Tests
{
    /// <summary>DORVADOR part 2 (object types, properties, engineering data, relations, export/import) on a running program B.</summary>
    [Collection("ProgramB")]
    public class DorvadorEngineeringDataTests : IDisposable
    {
        private readonly ProgramBFixture fx;
        public DorvadorEngineeringDataTests(ProgramBFixture fx) { this.fx = fx; }
        /// <summary>
        /// The project list is static and shared with DorvadorProjectTests, so disposing here also
        /// deletes any project that class's tests have listed and not yet removed.
        /// </summary>
        public void Dispose() { DorvadorProjectTests.DeleteProjects(fx); }

        /// <summary>
        /// Both fields stay null until Setup assigns them.
        /// </summary>
        private HttpClient client;
        private string pid;

        /// <summary>
        /// Posts the entity as JSON in strEntity with an empty keyValue and the current project id;
        /// entries in more replace those defaults through the indexer, so passing keyValue edits an
        /// existing record, and a null entity is sent as the text "null".
        /// </summary>
        private JObject Save(string controller, string action, object entity, Dictionary<string, string> more = null)
        {
            var fields = new Dictionary<string, string> { { "keyValue", "" }, { "ProjectId", pid }, { "strEntity", JsonConvert.SerializeObject(entity) } };
            foreach (var kv in more ?? new Dictionary<string, string>()) fields[kv.Key] = kv.Value;
            return fx.PostForm(client, "DORVADOR/ec_project/Form", "DORVADOR/" + controller + "/" + action, fields);
        }
        /// <summary>
        /// Returns only the "data" member of the JSON response.
        /// </summary>
        private JToken Get(string url) => fx.GetJson(client, url)["data"];
        /// <summary>
        /// Runs two queries: first the project's ProjectIndex, then idColumn from {table}_{index}
        /// where nameColumn equals name. For example, with index 5, ec_objecttype becomes
        /// ec_objecttype_5. No matching row gives null, which the deletion test checks.
        /// </summary>
        private string Id(string table, string nameColumn, string name, string idColumn)
            => (string)Db.Scalar($"SELECT {idColumn} FROM {table}_{Db.Scalar("SELECT ProjectIndex FROM ec_project WHERE ProjectId = '" + pid + "'")} WHERE {nameColumn} = '{name}'");

        /// <summary>A new project with type 设备 > 电机 (serial numbers), a group and two properties on 电机.</summary>
        private string Setup()
        {
            // Sets client and pid before any Save or Id call, because both helpers read these
            // fields.
            client = fx.LoggedInClient();
            pid = (string)DorvadorProjectTests.NewProject(fx, client)["ProjectId"];
            Save("ec_objecttype", "SaveForm", new { ObjectTypeName = "设备", ObjectTypeNameEN = "EQ" });
            // 电机 is saved after 设备 because its UpObjectTypeID is read back from the parent's row;
            // IsSerialNumber = 1 turns on the serial numbers that the later tests query.
            Save("ec_objecttype", "SaveForm", new { ObjectTypeName = "电机", ObjectTypeNameEN = "M", UpObjectTypeID = Id("ec_objecttype", "ObjectTypeName", "设备", "ObjectTypeID"), IsSerialNumber = 1 });
            Save("ec_propertyg", "SaveForm", new { PropertyGroupName = "电气参数" });
            // The group must exist before the properties can name its PropertyGID.
            string group = Id("ec_propertyg", "PropertyGroupName", "电气参数", "PropertyGID");
            Save("ec_property", "SaveForm", new { PropertyName = "额定电流", PropertyGID = group, PropertyType = "00002", DefaultValue = "10" });
            Save("ec_property", "SaveForm", new { PropertyName = "中文名称", PropertyGID = group, PropertyType = "00001" });
            string motor = Id("ec_objecttype", "ObjectTypeName", "电机", "ObjectTypeID");
            // SavePropertyO links each property to 电机 by id. Both links must return 200, so a
            // failed link stops the test here rather than at a later, less clear assertion.
            Assert.Equal(200, (int)Save("ec_property", "SavePropertyO", null, new Dictionary<string, string> { { "propertyID", Id("ec_property", "PropertyName", "额定电流", "PropertyID") }, { "objectTypeIDs", motor } })["code"]);
            Assert.Equal(200, (int)Save("ec_property", "SavePropertyO", null, new Dictionary<string, string> { { "propertyID", Id("ec_property", "PropertyName", "中文名称", "PropertyID") }, { "objectTypeIDs", motor } })["code"]);
            return motor;
        }

        [Fact]
        public void Layout_filter_rules_stay_when_a_new_set_is_refused()
        {
            Setup();
            // Posts the form directly instead of through Save, because this action takes spid,
            // Operator, projId and RulesJson rather than the usual entity fields.
            Func<string, JObject> saveRules = json => JObject.Parse(client.PostAsync("DORVADOR/ec_objecttype/SaveFilterRules", new FormUrlEncodedContent(new Dictionary<string, string>
                { { "spid", "f1" }, { "Operator", "OR" }, { "projId", pid }, { "RulesJson", json } })).Result.Content.ReadAsStringAsync().Result);
            // The first rule set is accepted.
            Assert.Equal(200, (int)saveRules("[{\"PropertyName\":\"额定电流\",\"Value\":\"10\"}]")["code"]);
            // The second set names 中文名称 twice and is refused with 400.
            Assert.Equal(400, (int)saveRules("[{\"PropertyName\":\"中文名称\"},{\"PropertyName\":\"中文名称\"}]")["code"]);
            // Reading rule set f1 back must still give only the first set's 额定电流 rule, so a
            // refused save must leave the stored rules in place.
            Assert.Equal("额定电流", (string)Get("DORVADOR/ec_objecttype/GetFilterRules?projId=" + pid + "&spid=f1").Single()["PropertyName"]);
        }

        [Fact]
        public void Object_types_get_paths_and_their_properties()
        {
            string motor = Setup();
            // FullPathCN joins the parent and child names with "/", giving 设备/电机.
            Assert.Equal("设备/电机", (string)Get("DORVADOR/ec_objecttype/GetFormData?keyValue=" + motor + "&ProjectId=" + pid)["entity"]["FullPathCN"]);
            JArray props = (JArray)Get("api/ObjectTypeApi/GetObjectTypePById?projectId=" + pid + "&objectTypeID=" + motor);
            // The names are sorted before comparing, so the order in which the API returns
            // properties does not matter.
            Assert.Equal(new[] { "中文名称", "额定电流" }, props.Select(p => (string)p["PropertyName"]).OrderBy(x => x).ToArray());
            Assert.All(props, p => Assert.Equal("电气参数", (string)p["PropertyGroupName"]));
            // A second property named 中文名称 in the same project is refused with 400.
            Assert.Equal(400, (int)Save("ec_property", "SaveForm", new { PropertyName = "中文名称" })["code"]);
            // No 电机 tag exists yet, so the next serial number is the English name "M" plus 1.
            Assert.Equal("M1", (string)Get("api/ObjectTypeApi/GetLatestSerialNumber?projectId=" + pid + "&objectTypeID=" + motor));
        }

        [Fact]
        public void Engineering_data_keeps_property_values_and_their_history()
        {
            string motor = Setup();
            // M1's 额定电流 is saved as 32, the old value that the history check expects.
            Assert.Equal(200, (int)Save("ec_enginedata", "SaveForm", new { TagNumber = "M1", ObjectTypeID = motor, ObjectTypeNameEN = "M", EngineDataProperty = new[] { new { PropertyName = "额定电流", PropertyValue = "32" } } })["code"]);
            // "m1" differs from M1 only in case and is refused with 400, so tag numbers clash
            // without regard to case.
            Assert.Equal(400, (int)Save("ec_enginedata", "SaveForm", new { TagNumber = "m1", ObjectTypeID = motor })["code"]);
            string tag = Id("ec_enginedata", "TagNumber", "M1", "EngineDataID");
            // SaveEngineProp takes an array of property values. keyValue and ProjectId are still
            // sent, because Save always adds them.
            Save("ec_enginedata_property", "SaveEngineProp", new[] { new { EngineDataID = tag, PropertyName = "额定电流", PropertyValue = "40" } });
            Assert.Equal("40", (string)Get("DORVADOR/ec_enginedata_property/GetEnginePropById?ProjectId=" + pid + "&EngineDataID=" + tag).Single(p => (string)p["PropertyName"] == "额定电流")["PropertyValue"]);
            // Changing 32 to 40 must leave exactly one history row. The Chinese property name is
            // escaped for the query string.
            JToken his = Get("api/ObjectTypeApi/GetHistoryData?projectId=" + pid + "&tagNumber=M1&propertyName=" + Uri.EscapeDataString("额定电流")).Single();
            Assert.Equal("32", (string)his["OldPropertyValue"]);
            Assert.Equal("40", (string)his["NewPropertyValue"]);
            // With M1 taken, the next serial number is M2.
            Assert.Equal("M2", (string)Get("api/ObjectTypeApi/GetLatestSerialNumber?projectId=" + pid + "&objectTypeID=" + motor));
            // "WL": the type tree with the tags not yet on any drawing
            Assert.Equal(new[] { "M1" }, Get("api/ObjectTypeApi/GetObjectTypeData?projectId=" + pid + "&dataType=WL").SelectTokens("$..ChildNodes[?(@.nodeType == '1')].text").Select(x => (string)x).ToArray());
        }

        [Fact]
        public void Cable_relations_and_panel_breakers_make_the_connection_list()
        {
            // A random prefix lets the finally block delete exactly the reference breakers this
            // test adds, using a LIKE match.
            string motor = Setup(), name = "CB" + Guid.NewGuid().ToString("N").Substring(0, 8) + "-";
            // Every tag carries 额定电流 = 40, the current that the chosen breaker must carry.
            foreach (var tag in new[] { "PDB1", "W1", "W2", "M1", "M2" }) Save("ec_enginedata", "SaveForm", new { TagNumber = tag, ObjectTypeID = motor, EngineDataProperty = new[] { new { PropertyName = "额定电流", PropertyValue = "40" } } });
            string pdb = Id("ec_enginedata", "TagNumber", "PDB1", "EngineDataID"), w1 = Id("ec_enginedata", "TagNumber", "W1", "EngineDataID"), w2 = Id("ec_enginedata", "TagNumber", "W2", "EngineDataID");
            // One call relates both W1 and W2 to PDB1. The next two relate M1 to W1 and M2 to W2,
            // making the four relations counted below.
            Save("ec_enginedata_rel", "SaveForm", new[] { w1, w2 }, new Dictionary<string, string> { { "RelTypeID", "rt-01" }, { "RelEngineData1ID", pdb } });
            Save("ec_enginedata_rel", "SaveForm", new[] { Id("ec_enginedata", "TagNumber", "M1", "EngineDataID") }, new Dictionary<string, string> { { "RelTypeID", "rt-01" }, { "RelEngineData1ID", w1 } });
            Save("ec_enginedata_rel", "SaveForm", new[] { Id("ec_enginedata", "TagNumber", "M2", "EngineDataID") }, new Dictionary<string, string> { { "RelTypeID", "rt-01" }, { "RelEngineData1ID", w2 } });
            Assert.Equal(4, Get("api/RelApi/GetRelCollection?ProjectId=" + pid + "&RelTypeId=rt-01").Count());
            // breaker QF1 of panel PDB1 feeds W1; W2 gets the smallest MCCB reference breaker that carries 40 A ("63", though "100" sorts first as text)
            Save("ec_panel", "SaveForm", new { EngineerDataID = pdb });
            // The response of SaveBreakers is not checked directly; the following GetBreakers
            // read-back confirms that QF1 was stored with W1.
            client.PostAsync("api/PDBApi/SaveBreakers?projId=" + pid + "&PDBId=" + pdb, new StringContent(JsonConvert.SerializeObject(new[] { new { Name = "QF1", Capacity = "63", CableIDs = new[] { w1 } } }), Encoding.UTF8, "application/json")).Wait();
            Assert.Equal("W1", (string)Get("api/PDBApi/GetBreakers?projId=" + pid + "&PDBId=" + pdb)["Breakers"].Single()["CableName"]);
            // "100" is saved before "63", so a text sort would put the larger breaker first.
            foreach (var max in new[] { "100", "63" })
                Assert.Equal(200, (int)fx.PostForm(client, "DORVADOR/RefCB/Form", "DORVADOR/RefCB/SaveForm", new Dictionary<string, string> { { "keyValue", "" }, { "strEntity", JsonConvert.SerializeObject(new { Name = name + max, breakerType = "MCCB", Capacity_Max = max }) } })["code"]);
            // The finally block removes the reference breakers even when an assertion fails. Their
            // table name carries no project index.
            try
            {
                // An empty breakerType is passed in the query.
                JToken cables = Get("api/EnginedataApi/GetTagCableConnsByIdAsync?projectId=" + pid + "&Enginedataid=" + pdb + "&breakerType=")["Cables"];
                Assert.Equal("QF1", (string)cables.Single(c => (string)c["CableTag"] == "W1")["BreakerName"]);
                Assert.Equal("M2", (string)cables.Single(c => (string)c["CableTag"] == "W2")["ToTagNumber"]);
                // The capacity is parsed as a number, and the range 40 to 63 is inclusive: "63"
                // passes and "100" fails.
                Assert.InRange(double.Parse((string)cables.Single(c => (string)c["CableTag"] == "W2")["BreakerCapacity"]), 40, 63);
            }
            finally { Db.Scalar("DELETE FROM ec_RefCircuitBreaker WHERE Name LIKE '" + name + "%'"); }
        }

        [Fact]
        public void Exported_template_with_data_imports_back()
        {
            string motor = Setup();
            // M7 gets 中文名称 = 主泵, the value that the import must bring back.
            Save("ec_enginedata", "SaveForm", new { TagNumber = "M7", ObjectTypeID = motor, EngineDataProperty = new[] { new { PropertyName = "中文名称", PropertyValue = "主泵" } } });
            string tag = Id("ec_enginedata", "TagNumber", "M7", "EngineDataID");
            // Linking M7 to drawing dwg1 lets the export, filtered by dwgIds=dwg1, include this
            // tag.
            Save("ec_enginedata_pixel", "SaveEnginePixel", new[] { new { DrawingFileID = "dwg1", PixelCode = "A1" } }, new Dictionary<string, string> { { "engineDataID", tag } });
            byte[] xlsx = client.GetByteArrayAsync("DORVADOR/ec_objecttype/ExportToExcel?ProjectId=" + pid + "&IsExportData=true&objectTypeIDs=" + motor + "&TagNumber=&dwgIds=dwg1").Result;
            // The stored value is overwritten with 'x' directly in the database, so only the
            // import can restore 主泵.
            Db.Scalar("UPDATE ec_enginedata_property_" + Db.Scalar("SELECT ProjectIndex FROM ec_project WHERE ProjectId = '" + pid + "'") + " SET PropertyValue = 'x' WHERE EngineDataID = '" + tag + "'");
            var form = new MultipartFormDataContent();
            form.Add(new ByteArrayContent(xlsx), "file", "tags.xlsx");
            string fileId = JToken.Parse(client.PostAsync("api/AnnexesApi/UploadFile", form).Result.Content.ReadAsStringAsync().Result).ToString();
            // The uploaded file's id and the project id are all the import needs to find the
            // workbook.
            JObject imported = JObject.Parse(client.PostAsync("DORVADOR/ec_objecttype/MuliteImport", new FormUrlEncodedContent(new Dictionary<string, string> { { "fileId", fileId }, { "ProjectId", pid } })).Result.Content.ReadAsStringAsync().Result);
            Assert.Equal(200, (int)imported["code"]);
            // Single() also asserts that the import added no second property row for M7.
            Assert.Equal("主泵", (string)Get("DORVADOR/ec_enginedata_property/GetEnginePropById?ProjectId=" + pid + "&EngineDataID=" + tag).Single()["PropertyValue"]);
        }

        [Fact]
        public void Renamed_tag_takes_its_serial_number_from_the_new_tag_number()
        {
            string motor = Setup();
            Save("ec_enginedata", "SaveForm", new { TagNumber = "M9", ObjectTypeID = motor, ObjectTypeNameEN = "M" });
            // M9 is renamed to M11 with isCover=0.
            Assert.Equal(200, (int)DorvadorDrawingTests.PostJson(client, "api/ObjectTypeApi/UpdateTagNumber?projectId=" + pid + "&oldTagNumber=M9&newTagNumber=M11&isCover=0", null)["code"]);
            // The next serial number follows the number in the new tag, 11 + 1 = 12, giving M12
            // rather than M10.
            Assert.Equal("M12", (string)Get("api/ObjectTypeApi/GetLatestSerialNumber?projectId=" + pid + "&objectTypeID=" + motor));
        }

        [Fact]
        public void Editing_a_tag_keeps_what_the_form_does_not_send()
        {
            string motor = Setup();
            Save("ec_enginedata", "SaveForm", new { TagNumber = "M1", ObjectTypeID = motor });
            string tag = Id("ec_enginedata", "TagNumber", "M1", "EngineDataID");
            // The lock is applied before the edit, so the edit must not undo it.
            DorvadorDrawingTests.PostJson(client, "api/EnginedataApi/LockTag?projectId=" + pid + "&Enginedataids=" + tag + "&action=lock", null);
            // The edit passes keyValue and sends only TagNumber, ObjectTypeID, ObjectTypeNameEN
            // and Remark.
            Assert.Equal(200, (int)Save("ec_enginedata", "SaveForm", new { TagNumber = "M1", ObjectTypeID = motor, ObjectTypeNameEN = "M", Remark = "备注" }, new Dictionary<string, string> { { "keyValue", tag } })["code"]);
            JToken saved = Get("DORVADOR/ec_enginedata/GetFormData?keyValue=" + tag + "&ProjectId=" + pid)["entity"];
            // Locked comes from the lock call and DataStatus was never sent by the form, yet both
            // must survive the edit next to the new Remark.
            Assert.Equal(new[] { "1", "00001", "备注" }, new[] { (string)saved["Locked"], (string)saved["DataStatus"], (string)saved["Remark"] });
        }

        [Fact]
        public void Deleting_a_panel_tag_by_either_id_deletes_the_panel_with_its_strips()
        {
            string motor = Setup();
            foreach (var t in new[] { "P1", "P2" })
            {
                Save("ec_enginedata", "SaveForm", new { TagNumber = t, ObjectTypeID = motor });
                // Each of P1 and P2 gets its own panel, keyed by the tag's EngineDataID.
                DorvadorDrawingTests.PostJson(client, "api/IOModuleApi/SavePanel?projId=" + pid, new { EngineerDataID = Id("ec_enginedata", "TagNumber", t, "EngineDataID"), systempanel = "Panel" });
            }
            // Reads the PanelID of P1's panel from ec_Panel through its EngineerDataID.
            string panel = Id("ec_Panel", "EngineerDataID", Id("ec_enginedata", "TagNumber", "P1", "EngineDataID"), "PanelID");
            DorvadorDrawingTests.PostJson(client, "api/IOModuleApi/SavePanelStrip?projId=" + pid, new { PanelID = panel, StripName = "DI-1" });
            // P1's panel is deleted by its PanelID.
            Assert.Equal("删除成功！", (string)DorvadorDrawingTests.PostJson(client, "api/IOModuleApi/DeletePanel?PanelID=" + panel + "&ProjectId=" + pid, null)["info"]);
            // P2's panel is deleted by passing the tag's EngineDataID in the PanelID parameter,
            // the second kind of id named in the test.
            DorvadorDrawingTests.PostJson(client, "api/IOModuleApi/DeletePanel?PanelID=" + Id("ec_enginedata", "TagNumber", "P2", "EngineDataID") + "&ProjectId=" + pid, null);
            Assert.Empty(Get("DORVADOR/ec_panel/GetList?queryJson=" + DorvadorDrawingTests.Q(new { ProjectId = pid })));
            // Id returns null when no row is found, so a leftover strip of the deleted panel would
            // fail here.
            Assert.Null(Id("ec_Panel_Strip", "PanelID", panel, "StripID"));
            // ?? yields null only when both tag lookups find nothing.
            Assert.Null(Id("ec_enginedata", "TagNumber", "P1", "EngineDataID") ?? Id("ec_enginedata", "TagNumber", "P2", "EngineDataID"));
        }
    }
}
