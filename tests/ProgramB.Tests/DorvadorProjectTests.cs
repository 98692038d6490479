/*
 * Tests project lifecycle and project-scoped data in program B, and holds the helpers both test
 * classes share. NewProject saves a project under a random name, finds it again by that name in
 * the paged list and adds it to a static list. DeleteProjects, called from both classes' Dispose,
 * deletes every listed project under a lock and then empties the list. Db.Scalar opens a new MySQL
 * connection for each call, runs one statement and returns the first column of the first row, with
 * DBNull mapped to null. It is used both to seed rows and to check what the endpoints wrote.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ProgramB.Tests
{
    /// <summary>DORVADOR part 1 (projects, data dictionary, units, cases, export, backup) on a running program B.</summary>
    [Collection("ProgramB")]
    public class DorvadorProjectTests : IDisposable
    {
        private readonly ProgramBFixture fx;
        public DorvadorProjectTests(ProgramBFixture fx) { this.fx = fx; }
        /// <summary>
        /// Static, so projects made by either class, including the source and copy in the copy
        /// test, are deleted in one pass.
        /// </summary>
        private static readonly List<JToken> Created = new List<JToken>();

        /// <summary>Deletes the projects the tests made (their tables go with them).</summary>
        public void Dispose() { DeleteProjects(fx); }

        internal static void DeleteProjects(ProgramBFixture fx)
        {
            lock (Created)
            {
                // Returning early skips the login when nothing was created.
                if (Created.Count == 0) return;
                HttpClient client = fx.LoggedInClient();
                // Deletion needs both the project id and its ProjectIndex, which is why NewProject
                // keeps the whole list row.
                foreach (JToken p in Created)
                    Assert.Equal(200, (int)fx.PostForm(client, "DORVADOR/ec_project/Form", "DORVADOR/ec_project/DeleteForm", new Dictionary<string, string> { { "keyValue", (string)p["ProjectId"] }, { "projectIndex", (string)p["ProjectIndex"] } })["code"]);
                Created.Clear();
            }
        }

        /// <summary>
        /// A URL-encoded JSON pagination object: the first page of up to 50 rows.
        /// </summary>
        private const string Page = "pagination=%7B%22rows%22%3A50%2C%22page%22%3A1%7D";
        /// <summary>
        /// Serializes the object to JSON and escapes it for use in a query string.
        /// </summary>
        private static string Q(object o) => Uri.EscapeDataString(JsonConvert.SerializeObject(o));

        /// <summary>Creates a project through the project form; returns its id and index.</summary>
        internal static JToken NewProject(ProgramBFixture fx, HttpClient client, string sourceProjId = "")
        {
            // Eight random hex characters keep the keyword search below matched to this one
            // project; Single() fails otherwise.
            string name = "项目" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The copy test passes a source project id here.
            JObject saved = fx.PostForm(client, "DORVADOR/ec_project/Form", "DORVADOR/ec_project/SaveForm",
                new Dictionary<string, string> { { "keyValue", "" }, { "sourceProjId", sourceProjId }, { "strEntity", JsonConvert.SerializeObject(new { ProjectCode = name, ProjectName = name }) } });
            Assert.Equal(200, (int)saved["code"]);
            JToken project = fx.GetJson(client, "DORVADOR/ec_project/GetPageList?" + Page + "&queryJson=" + Q(new { keyword = name }))["data"]["rows"].Single();
            // The project is listed before it is returned, so cleanup covers it even if the
            // caller's assertions fail.
            lock (Created) Created.Add(project);
            return project;
        }

        private JObject Save(HttpClient client, string controller, string form, string action, Dictionary<string, string> fields)
            => fx.PostForm(client, "DORVADOR/" + controller + "/" + form, "DORVADOR/" + controller + "/" + action, fields);

        [Fact]
        public void Project_gets_its_tables_and_template_data_and_loses_them_on_delete()
        {
            HttpClient client = fx.LoggedInClient();
            JToken project = NewProject(fx, client);
            string id = (string)project["ProjectId"];
            // the base dictionary rows (IsCopyData) were copied into the new project's own tables
            JObject tree = fx.GetJson(client, "DORVADOR/ec_dataitem/GetClassifyTree?ProjectId=" + id);
            // The classify tree must contain a Be_DrawingType entry.
            Assert.Contains("Be_DrawingType", tree["data"].ToString());
            Assert.Contains(id, fx.GetJson(client, "api/ProjectApi/GetProjectSelectPageList?pageNo=1&pageSize=100")["data"].ToString());
            Assert.Equal(200, (int)Save(client, "ec_project", "Form", "DeleteForm", new Dictionary<string, string> { { "keyValue", id }, { "projectIndex", (string)project["ProjectIndex"] } })["code"]);
            // After deletion, the project lookup returns a null model.
            Assert.Equal(JTokenType.Null, fx.GetJson(client, "DORVADOR/ec_project/GetProjectById?ProjectId=" + id)["data"]["model"].Type);
            // Checks that the per-project table ec_dataitem_{index} is gone from the current
            // schema; Db.Scalar returns null when no row is found.
            Assert.Null(Db.Scalar("SELECT TABLE_NAME FROM information_schema.TABLES WHERE TABLE_SCHEMA = DATABASE() AND TABLE_NAME = 'ec_dataitem_" + project["ProjectIndex"] + "'"));
        }

        [Fact]
        public void New_project_gets_a_copy_of_the_default_role_with_its_user()
        {
            string id = (string)NewProject(fx, fx.LoggedInClient())["ProjectId"];
            // Joins the project's 项目成员 role to its user relation in the same project and expects
            // that user's account to be admin.
            Assert.Equal("admin", Db.Scalar("SELECT u.F_Account FROM lr_base_role r JOIN lr_base_userrelation ur ON ur.F_ObjectId = r.F_RoleId AND ur.ProjectId = r.ProjectId"
                + " JOIN lr_base_user u ON u.F_UserId = ur.F_UserId WHERE r.ProjectId = '" + id + "' AND r.F_FullName = '项目成员'"));
        }

        [Fact]
        public void Project_copied_from_another_gets_its_rows_and_own_copies_of_their_attachment_records()
        {
            HttpClient client = fx.LoggedInClient();
            JToken source = NewProject(fx, client);
            // A random GUID keeps the seeded folder id unique.
            string folder = Guid.NewGuid().ToString();
            // Seeds a library file row in the source project's table, pointing to the folder.
            Db.Scalar("INSERT INTO ec_library_file_" + source["ProjectIndex"] + " (LibraryFileID, FolderId) VALUES ('lf1', '" + folder + "')");
            // Adds an attachment record keyed by that folder.
            Db.Scalar("INSERT INTO lr_base_annexesfile (F_Id, F_FolderId, F_FileName) VALUES ('" + folder + "', '" + folder + "', 'a.dwg')");
            JToken copy = NewProject(fx, client, (string)source["ProjectId"]);
            // The copied library row must point to a new folder id whose attachment record carries
            // the same file name.
            string newFolder = (string)Db.Scalar("SELECT FolderId FROM ec_library_file_" + copy["ProjectIndex"] + " WHERE LibraryFileID = 'lf1'");
            Assert.NotEqual(folder, newFolder);
            Assert.Equal("a.dwg", Db.Scalar("SELECT F_FileName FROM lr_base_annexesfile WHERE F_FolderId = '" + newFolder + "'"));
            // Removes the attachment rows that this test and the copy added.
            Db.Scalar("DELETE FROM lr_base_annexesfile WHERE F_FolderId IN ('" + folder + "', '" + newFolder + "')");
        }

        [Fact]
        public void Data_items_are_saved_checked_for_duplicates_listed_and_exported()
        {
            HttpClient client = fx.LoggedInClient();
            string pid = (string)NewProject(fx, client)["ProjectId"];
            Save(client, "ec_dataitem", "ClassifyForm", "SaveForm", new Dictionary<string, string> { { "keyValue", "" }, { "ProjectId", pid }, { "strEntity", "{\"DataItemCode\":\"Color\",\"DataItemName\":\"颜色\"}" } });
            Assert.False((bool)fx.GetJson(client, "DORVADOR/ec_dataitem/ExistItemCode?keyValue=&DataItemCode=Color&ProjectId=" + pid)["data"]);
            JObject detail = Save(client, "ec_dataitem", "Form", "SaveDetailForm", new Dictionary<string, string> { { "keyValue", "" }, { "itemCode", "Color" }, { "ProjectId", pid }, { "strEntity", "{\"ItemCode\":\"Color\",\"DataItemCode\":\"R\",\"DataItemName\":\"红\"}" } });
            Assert.Equal(200, (int)detail["code"]);
            JToken red = fx.GetJson(client, "DORVADOR/ec_dataitem/GetDetailList?dataItemCode=Color&keyword=&ProjectId=" + pid)["data"].Single();
            Assert.Equal("红", (string)red["DataItemName"]);
            // IsEnabled is 1 even though the saved entity did not send it.
            Assert.Equal(1, (int)red["IsEnabled"]);
            JToken item = fx.GetJson(client, "DORVADOR/ec_dataitem/GetPageList?" + Page + "&queryJson=" + Q(new { ProjectId = pid, keyword = "Color" }))["data"]["rows"].Single();
            HttpResponseMessage xlsx = client.GetAsync("DORVADOR/ec_dataitem/exportSingle?ProjectId=" + pid + "&dataItemID=" + item["DataItemID"]).Result;
            byte[] bytes = xlsx.Content.ReadAsByteArrayAsync().Result;
            // An xlsx file is a ZIP archive, so its first two bytes are "PK".
            Assert.Equal("PK", System.Text.Encoding.ASCII.GetString(bytes, 0, 2));
        }

        [Fact]
        public void Units_and_cases_are_saved_and_paged_per_project()
        {
            HttpClient client = fx.LoggedInClient();
            string pid = (string)NewProject(fx, client)["ProjectId"];
            Save(client, "ec_measuring_unit", "Form", "SaveForm", new Dictionary<string, string> { { "keyValue", "" }, { "ProjectId", pid }, { "strEntity", "{\"MeasuringUnitTypeID\":\"mt-02\",\"MeasuringUnitCode\":\"kA\",\"MeasuringUnitName\":\"kA\"}" } });
            JArray units = (JArray)fx.GetJson(client, "api/DataItemApi/GetMeasuringUnitList?projectId=" + pid + "&measuringUnitTypeID=mt-02")["data"];
            // "A" was not saved by this test, so the new project already had it under mt-02; kA is
            // the one just added.
            Assert.Equal(new[] { "A", "kA" }, units.Select(x => (string)x["MeasuringUnitName"]).OrderBy(x => x).ToArray());
            Save(client, "ec_Case", "Form", "SaveForm", new Dictionary<string, string> { { "keyValue", "" }, { "ProjectId", pid }, { "strEntity", "{\"CaseName\":\"航行\",\"OrderID\":1}" } });
            JObject page = fx.GetJson(client, "DORVADOR/ec_Case/GetPageList?" + Page + "&queryJson=" + Q(new { ProjectId = pid }));
            // The count of records must be exactly the one case saved.
            Assert.Equal(1, (int)page["data"]["records"]);
            Assert.Equal("航行", (string)fx.GetJson(client, "api/CaseApi/GetCases?ProjectId=" + pid)["data"][0]["CaseName"]);
        }

        [Fact]
        public void Backup_makes_a_zip_with_the_sqlite_database_that_restores()
        {
            HttpClient client = fx.LoggedInClient();
            JToken project = NewProject(fx, client);
            string pid = (string)project["ProjectId"];
            // Starts the backup with a GET. The backup row appears later, so it is polled for
            // below.
            Assert.Equal(200, (int)fx.GetJson(client, "DORVADOR/ec_project_bakup/ProjectBackup?ProjectId=" + pid + "&ProjectIndex=" + project["ProjectIndex"] + "&ProjectName=x")["code"]);
            JToken backup = null;
            // Polls up to 60 times with a 500 ms sleep after each attempt, which is about 30
            // seconds at most.
            for (int i = 0; i < 60 && backup == null; i++, System.Threading.Thread.Sleep(500))
                backup = fx.GetJson(client, "DORVADOR/ec_project_bakup/GetPageList?" + Page + "&queryJson=" + Q(new { ProjectId = pid }))["data"]["rows"].FirstOrDefault();
            Assert.NotNull(backup);
            // editing the record through its form keeps the link to the zip
            Assert.Equal(200, (int)Save(client, "ec_project_bakup", "Form", "SaveForm", new Dictionary<string, string> { { "keyValue", (string)backup["ProjectBakupID"] }, { "strEntity", "{\"BakupName\":\"b\"}" } })["code"]);
            byte[] zip = client.GetByteArrayAsync("DORVADOR/ec_project_bakup/BackupDown?projectBakupID=" + backup["ProjectBakupID"]).Result;
            // ZIP archives store entry names uncompressed, so the path can be found in the raw
            // bytes decoded as text.
            Assert.Contains("dbbackup/sqlitebackup.db", System.Text.Encoding.UTF8.GetString(zip));
            // Restores into the same project, passing the backup's FolderId as fileId.
            JObject restored = JObject.Parse(client.PostAsync("DORVADOR/ec_project_bakup/ProjectRestore?ProjectIndex=" + project["ProjectIndex"] + "&fileId=" + backup["FolderId"], new StringContent("")).Result.Content.ReadAsStringAsync().Result);
            Assert.Equal(200, (int)restored["code"]);
            // ProjectIndex "1x" is not a number and must be refused with 400.
            string bad = client.PostAsync("DORVADOR/ec_project_bakup/ProjectRestore?ProjectIndex=1x&fileId=" + backup["FolderId"], new StringContent("")).Result.Content.ReadAsStringAsync().Result;
            Assert.Equal(400, (int)JObject.Parse(bad)["code"]);
            // After the restore, the dictionary tree still holds Be_DrawingType.
            Assert.Contains("Be_DrawingType", fx.GetJson(client, "DORVADOR/ec_dataitem/GetClassifyTree?ProjectId=" + pid)["data"].ToString());
        }

        [Fact]
        public void Lookup_table_rows_are_kept_by_record_number()
        {
            HttpClient client = fx.LoggedInClient();
            string pid = (string)NewProject(fx, client)["ProjectId"];
            Save(client, "ec_LookupTable", "Form", "SaveForm", new Dictionary<string, string> { { "objectTypeId", "t1" }, { "ProjectId", pid }, { "strEntity", "{\"Name\":\"LK\"}" } });
            // SP_ID is the lookup table's id.
            string lk = (string)fx.GetJson(client, "DORVADOR/ec_LookupTable/GetList?objectTypeId=t1&ProjectId=" + pid)["data"][0]["SP_ID"];
            Save(client, "ec_LookupTable", "Form", "SaveAttr", new Dictionary<string, string> { { "ProjectId", pid }, { "strEntity", "{\"lookupTableID\":\"" + lk + "\",\"PropertyName\":\"电压\"}" } });
            // The column's SP_ID becomes the JSON key for that column in each data row.
            string col = (string)fx.GetJson(client, "DORVADOR/ec_LookupTable/GetStructure?spid=" + lk + "&ProjectId=" + pid)["data"][0]["SP_ID"];
            // Two new rows are saved, 220 and 380.
            Save(client, "ec_LookupTable", "Form", "SaveData", new Dictionary<string, string> { { "ProjectId", pid }, { "lookupTableId", lk }, { "strEntity", "[{\"" + col + "\":\"220\"},{\"" + col + "\":\"380\"}]" } });
            // recordNumber 1 updates the first row in place rather than adding one, so 220 becomes
            // 230 and the row count stays 2.
            Save(client, "ec_LookupTable", "Form", "SaveData", new Dictionary<string, string> { { "ProjectId", pid }, { "lookupTableId", lk }, { "strEntity", "[{\"recordNumber\":\"1\",\"" + col + "\":\"230\"}]" } });
            JArray rows = (JArray)fx.GetJson(client, "DORVADOR/ec_LookupTable/GetDataRecord?ProjectId=" + pid + "&lookupTableId=" + lk)["data"];
            Assert.Equal(new[] { "230", "380" }, rows.Select(r => (string)r[col]).ToArray());
        }

        [Theory]
        [InlineData("DORVADOR/ec_project/Index")]
        [InlineData("DORVADOR/ec_dataitem/ClassifyIndex")]
        [InlineData("DORVADOR/ec_LookupTable/Structure")]
        [InlineData("DORVADOR/ec_project_bakup/Index")]
        [InlineData("DORVADOR/ec_objecttype/FormLayoutFilter")]
        [InlineData("DORVADOR/ec_enginedata/RecycleBin")]
        public void Pages_render(string url)
        {
            // Each page must render HTML that contains an h1 element.
            Assert.Contains("<h1>", fx.LoggedInClient().GetStringAsync(url).Result);
        }

        [Fact]
        public void Api_calls_are_counted_per_action()
        {
            HttpClient client = fx.LoggedInClient();
            // Reads the stored call count for this action. A missing row counts as 0, so the first
            // call makes it 1.
            Func<int> count = () => (int?)Db.Scalar("SELECT `Count` FROM ec_Action WHERE ControllerName = 'ProjectApi' AND ActionName = 'GetProjectSelectPageList'") ?? 0;
            int before = count();
            fx.GetJson(client, "api/ProjectApi/GetProjectSelectPageList?pageNo=1&pageSize=1");
            // A single API call must raise the count by exactly one.
            Assert.Equal(before + 1, count());
        }
    }

    /// <summary>The test database of program B (PROGRAMB_DB, default obmevex_web on 127.0.0.1).</summary>
    internal static class Db
    {
        /// <summary>
        /// Opens and closes a new connection for each statement and returns the first column of the
        /// first row, or null when there is no row.
        /// </summary>
        public static object Scalar(string sql)
        {
            // The PROGRAMB_DB environment variable replaces the default connection string.
            string cs = Environment.GetEnvironmentVariable("PROGRAMB_DB") ?? "Server=127.0.0.1;Database=obmevex_web;User ID=obmevex;Password=obmevex";
            using (var conn = new MySqlConnector.MySqlConnection(cs))
            {
                conn.Open();
                using (var cmd = new MySqlConnector.MySqlCommand(sql, conn))
                {
                    object v = cmd.ExecuteScalar();
                    // DBNull becomes null, so callers can use Assert.Null and ?? on database
                    // values directly.
                    return v is DBNull ? null : v;
                }
            }
        }
    }
}
