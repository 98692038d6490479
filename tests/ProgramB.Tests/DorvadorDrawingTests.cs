/*
 * Drives a running program B over HTTP as a logged-in user. It covers drawing folders and files
 * through check-in, check-out, publishing, download and the recycle bin, library, template and
 * report files kept once per name per folder, the published list, library files linked to an
 * object type, and the relation sheet of the report export. Each test first makes its own project
 * with NewProject and passes that project id on every call, so the single-row assertions see only
 * that test's data. Helpers shared by the tests and other classes build query strings, post JSON
 * bodies and save entities through the fixture's form posting.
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
    /// <summary>DORVADOR drawings, libraries, templates and reports on a running program B.</summary>
    [Collection("ProgramB")]
    public class DorvadorDrawingTests
    {
        /// <summary>
        /// Shared fixture for the ProgramB collection; it supplies the logged-in client and the
        /// GET/POST helpers.
        /// </summary>
        private readonly ProgramBFixture fx;
        public DorvadorDrawingTests(ProgramBFixture fx) { this.fx = fx; }

        /// <summary>A new project made through ec_project/SaveForm (which makes its tables); returns its id.</summary>
        internal static string NewProject(ProgramBFixture fx, HttpClient client)
        {
            // A fixed prefix plus the first 8 hex digits of a Guid, so the keyword search below
            // finds only this project.
            string name = "项目" + Guid.NewGuid().ToString("N").Substring(0, 8);
            JObject saved = fx.PostForm(client, "DORVADOR/ec_project/Form", "DORVADOR/ec_project/SaveForm", new Dictionary<string, string>
                { { "keyValue", "" }, { "sourceProjId", "" }, { "strEntity", JsonConvert.SerializeObject(new { ProjectName = name, ProjectCode = name }) } });
            // On failure the message shows the whole response.
            Assert.True((int)saved["code"] == 200, saved.ToString());
            // Finds the project by keyword in the first page. Single fails unless exactly one
            // project has this name.
            return (string)fx.GetJson(client, "DORVADOR/ec_project/GetPageList?pagination=" + Q(new { rows = 10, page = 1 }) + "&queryJson=" + Q(new { keyword = name }))["data"]["rows"].Single()["ProjectId"];
        }

        /// <summary>
        /// Serializes to JSON and percent-escapes the result, so { rows = 10, page = 1 } becomes
        /// %7B%22rows%22%3A10%2C%22page%22%3A1%7D for pagination or queryJson.
        /// </summary>
        internal static string Q(object o) => Uri.EscapeDataString(JsonConvert.SerializeObject(o));

        /// <summary>
        /// Blocks on the post and the read. A null body is serialized as the JSON text null.
        /// </summary>
        internal static JObject PostJson(HttpClient client, string url, object body)
            => JObject.Parse(client.PostAsync(url, new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json")).Result.Content.ReadAsStringAsync().Result);

        /// <summary>
        /// Passes the controller's Form page and SaveForm action to the fixture's PostForm, with
        /// ProjectId and the entity as JSON in strEntity. keyValue defaults to empty, as every call
        /// in this class makes a new record.
        /// </summary>
        private JObject Save(HttpClient client, string controller, string projectId, object entity, string keyValue = "")
            => fx.PostForm(client, "DORVADOR/" + controller + "/Form", "DORVADOR/" + controller + "/SaveForm", new Dictionary<string, string>
                { { "keyValue", keyValue }, { "ProjectId", projectId }, { "strEntity", JsonConvert.SerializeObject(entity) } });

        [Fact]
        public void Drawing_in_a_folder_tree_is_checked_in_published_and_downloaded()
        {
            HttpClient client = fx.LoggedInClient();
            string p = NewProject(fx, client);
            // A top-level folder has an empty parent id.
            Assert.Equal(200, (int)Save(client, "ec_drawing_catalogue", p, new { DrawingCatalogueName = "电气", UpDrawingCatalogueID = "" })["code"]);
            // A second save under the same name and the same empty parent is answered with this
            // info text instead of a new folder.
            Assert.Equal("该图纸目录名称已经存在！", (string)Save(client, "ec_drawing_catalogue", p, new { DrawingCatalogueName = "电气", UpDrawingCatalogueID = "" })["info"]);
            // Single proves the refused duplicate left exactly one top node.
            string top = (string)fx.GetJson(client, "DORVADOR/ec_drawing_catalogue/GetTreeData?ProjectId=" + p)["data"].Single()["id"];
            // The API adds a subfolder under top and returns it with its id and path.
            JObject sub = PostJson(client, "api/DrawingCatalogueApi/AddDrawingCatalogue?projectId=" + p, new { DrawingCatalogueName = "系统图", UpDrawingCatalogueID = top });
            string folder = (string)sub["data"]["DrawingCatalogueID"];
            // FullPath joins the parent id and the child id with a comma, so a parent t and a
            // child f give "t,f".
            Assert.Equal(top + "," + folder, (string)sub["data"]["FullPath"]);
            // The tree nests the subfolder in the top node's ChildNodes.
            Assert.Equal(folder, (string)fx.GetJson(client, "DORVADOR/ec_drawing_catalogue/GetTreeData?ProjectId=" + p)["data"].Single()["ChildNodes"].Single()["id"]);

            // upload the file, add the drawing (it starts checked out to its creator), check it in with a new file
            var form = new MultipartFormDataContent { { new ByteArrayContent(Encoding.UTF8.GetBytes("DWG v1")), "file", "A.dwg" } };
            // The upload answers with a quoted JSON string; trimming the quotes leaves the id that
            // AddDrawingFile takes as FolderId.
            string folderId = client.PostAsync("api/AnnexesApi/UploadFile", form).Result.Content.ReadAsStringAsync().Result.Trim('"');
            JObject added = PostJson(client, "api/DrawingFileApi/AddDrawingFile?projectId=" + p, new { DrawingFileName = "A.dwg", DrawingCatalogueID = folder, FolderId = folderId, IsEngineDWG = 1 });
            string dwg = (string)added["data"]["DrawingFileID"];
            // A newly added drawing starts checked out.
            Assert.Equal(1, (int)added["data"]["IsCheckOut"]);
            // Reusing the name in the same folder is refused even without a file.
            Assert.Equal("同一目录下不允许有名称相同的图纸文件！", (string)PostJson(client, "api/DrawingFileApi/AddDrawingFile?projectId=" + p, new { DrawingFileName = "A.dwg", DrawingCatalogueID = folder })["info"]);
            var form2 = new MultipartFormDataContent { { new ByteArrayContent(Encoding.UTF8.GetBytes("DWG v2")), "file", "A.dwg" } };
            // A second upload gives the new content that the check-in below attaches.
            string folder2 = client.PostAsync("api/AnnexesApi/UploadFile", form2).Result.Content.ReadAsStringAsync().Result.Trim('"');
            // Drawing id, new file id, MD5 and the users to notify go in the query string; the
            // check-in remark goes in the body under data.
            Assert.Equal(200, (int)PostJson(client, "api/DrawingFileApi/CheckInDrawingMsg?projectId=" + p + "&drawingFileID=" + dwg + "&folderId=" + folder2 + "&fileMD5=md5&UsersNotified=", new { data = new { Remark = "第一次检入" } })["code"]);
            JObject file = fx.GetJson(client, "api/DrawingFileApi/GetEntity?projectId=" + p + "&drawingFileID=" + dwg);
            // Checking in clears IsCheckOut.
            Assert.Equal(0, (int)file["data"]["IsCheckOut"]);
            Assert.Equal("第一次检入", (string)fx.GetJson(client, "api/DrawingFileApi/GetCheckInLog?projectId=" + p + "&drawingFileID=" + dwg)["data"].Single()["Remark"]);
            // Checking out again, then freeing, adds two more operation-log entries.
            Assert.Equal(200, (int)PostJson(client, "api/DrawingFileApi/CheckOutDrawingFile?projectId=" + p + "&drawingFileID=" + dwg + "&PCInfo=pc1", null)["code"]);
            Assert.Equal(200, (int)PostJson(client, "api/DrawingFileApi/FreeDrawingFile?projectId=" + p + "&drawingFileID=" + dwg, null)["code"]);

            Assert.Equal(200, (int)PostJson(client, "api/DrawingFileApi/PublishDrawingFile?projectId=" + p + "&drawingFileID=" + dwg + "&revision=A&version=1&remark=r", null)["code"]);
            // The publish log keeps the revision passed to PublishDrawingFile.
            Assert.Equal("A", (string)PostJson(client, "api/DrawingFileApi/GetPublishLog?projectId=" + p + "&drawingFileID=" + dwg, null)["data"].Single()["FileRevision"]);
            Assert.Equal(4, PostJson(client, "api/DrawingFileApi/GetOperateLog?projectId=" + p + "&drawingFileID=" + dwg, null)["data"].Count()); // 检入, 检出, 释放, 发布

            // FileId is read from the entity fetched after check-in. StartsWith expects the
            // check-in to have replaced the v1 content with v2.
            string download = client.GetStringAsync("api/AnnexesApi/DownFile?fileId=" + (string)file["data"]["FileId"]).Result;
            Assert.StartsWith("DWG v2", download);

            // recycle bin: deleted engine drawings leave the list and come back
            Assert.Equal(200, (int)PostJson(client, "api/DrawingFileApi/DeleteDrawingFile?projectId=" + p + "&drawingFileID=" + dwg, null)["code"]);
            // The queryJson value is appended per call, with or without the deleted flag.
            string page = "DORVADOR/ec_drawing_file/GetPageList?pagination=" + Q(new { rows = 10, page = 1 }) + "&queryJson=";
            // After the delete the drawing leaves the normal list.
            Assert.Empty(fx.GetJson(client, page + Q(new { ProjectId = p }))["data"]["rows"]);
            // With IsDelete "1" the list shows the deleted drawing.
            Assert.Single(fx.GetJson(client, page + Q(new { ProjectId = p, IsDelete = "1" }))["data"]["rows"]);
            // RepeatLogicDelete restores the drawing, which returns it to the normal list.
            Assert.Equal(200, (int)fx.PostForm(client, "DORVADOR/ec_drawing_file/RecycleBin", "DORVADOR/ec_drawing_file/RepeatLogicDelete", new Dictionary<string, string> { { "keyValue", dwg }, { "ProjectId", p } })["code"]);
            Assert.Single(fx.GetJson(client, page + Q(new { ProjectId = p }))["data"]["rows"]);
        }

        [Theory]
        [InlineData("library", "Library", "api/LibraryFileApi/GetTemplateCatalogue")]
        [InlineData("template", "Template", "api/TemplateFileApi/GetTemplateCatalogue")]
        [InlineData("report", "Report", null)]
        public void File_is_saved_in_a_folder_once_per_name(string kind, string name, string treeApi)
        {
            HttpClient client = fx.LoggedInClient();
            string p = NewProject(fx, client);
            // JObject keys are built from name, because the field names differ for each kind.
            var folder = new JObject { [name + "CatalogueName"] = "目录1", ["Up" + name + "CatalogueID"] = "" };
            Assert.Equal(200, (int)Save(client, "ec_" + kind + "_catalogue", p, folder)["code"]);
            // The new project has one folder, so Single yields its id.
            string folderId = (string)fx.GetJson(client, "DORVADOR/ec_" + kind + "_catalogue/GetTreeData?ProjectId=" + p)["data"].Single()["id"];
            var file = new JObject { [name + "CatalogueID"] = folderId, [name + "FileName"] = "文件1" };
            Assert.Equal(200, (int)Save(client, "ec_" + kind + "_file", p, file)["code"]);
            // The repeated save is refused with a message whose start is shared by all three
            // kinds.
            Assert.StartsWith("同一目录下不允许有名称相同的", (string)Save(client, "ec_" + kind + "_file", p, file)["info"]);
            JToken row = fx.GetJson(client, "DORVADOR/ec_" + kind + "_file/GetPageList?pagination=" + Q(new { rows = 10, page = 1 }) + "&queryJson=" + Q(new { ProjectId = p }))["data"]["rows"].Single();
            Assert.Equal("文件1", (string)row[name + "FileName"]);
            // Only library and template files are checked as leaves of their folder in the
            // catalogue tree.
            if (treeApi != null)
                Assert.Equal("文件1", (string)fx.GetJson(client, treeApi + "?projectId=" + p)["data"].Single()["ChildNodes"].Single()["text"]);
            // deleting the folder takes its files with it
            Assert.Equal(200, (int)fx.PostForm(client, "DORVADOR/ec_" + kind + "_catalogue/Form", "DORVADOR/ec_" + kind + "_catalogue/DeleteForm", new Dictionary<string, string> { { "keyValue", folderId }, { "ProjectId", p } })["code"]);
            // The folder's files are gone from the project's file list.
            Assert.Empty(fx.GetJson(client, "DORVADOR/ec_" + kind + "_file/GetPageList?pagination=" + Q(new { rows = 10, page = 1 }) + "&queryJson=" + Q(new { ProjectId = p }))["data"]["rows"]);
        }

        [Fact]
        public void Published_list_keeps_the_stage_revisions_and_check_in_passes_a_publish_without_revision()
        {
            HttpClient client = fx.LoggedInClient();
            string p = NewProject(fx, client);
            Save(client, "ec_drawing_catalogue", p, new { DrawingCatalogueName = "电气", UpDrawingCatalogueID = "" });
            // The save's result goes unchecked here; Single on the tree confirms the folder
            // exists.
            string folder = (string)fx.GetJson(client, "DORVADOR/ec_drawing_catalogue/GetTreeData?ProjectId=" + p)["data"].Single()["id"];
            var form = new MultipartFormDataContent { { new ByteArrayContent(Encoding.UTF8.GetBytes("DWG")), "file", "A.dwg" } };
            string folderId = client.PostAsync("api/AnnexesApi/UploadFile", form).Result.Content.ReadAsStringAsync().Result.Trim('"');
            string dwg = (string)PostJson(client, "api/DrawingFileApi/AddDrawingFile?projectId=" + p, new { DrawingFileName = "A.dwg", DrawingCatalogueID = folder, FolderId = folderId, IsEngineDWG = 1 })["data"]["DrawingFileID"];
            // 详细设计 is a drawing stage (Be_DrawingStage) that lists published drawings, X is not one
            foreach (string revision in new[] { "详细设计", "X", "" })
                Assert.Equal(200, (int)PostJson(client, "api/DrawingFileApi/PublishDrawingFile?projectId=" + p + "&drawingFileID=" + dwg + "&revision=" + Uri.EscapeDataString(revision) + "&version=1&remark=r", null)["code"]);
            // Three publishes of the same drawing leave a single entry in the published list.
            JToken pub = fx.GetJson(client, "api/DrawingFileApi/GetPublishedDwg?projectId=" + p)["data"].Single();
            // Expected name for drawing A.dwg published at version 1.
            Assert.Equal("A - 1.dwg", (string)pub["PubDrawingName"]);
            // A check-in after publishes that include an empty revision still succeeds; it reuses
            // the first upload's id.
            Assert.Equal(200, (int)PostJson(client, "api/DrawingFileApi/CheckInDrawingMsg?projectId=" + p + "&drawingFileID=" + dwg + "&folderId=" + folderId + "&fileMD5=md5&UsersNotified=", new { data = new { Remark = "r" } })["code"]);
        }

        /// <summary>Saves the object type 电机 (M) in the project; returns its id.</summary>
        private string NewObjectType(HttpClient client, string p, string page)
        {
            // The page filter is the new project, so Single finds the one type just saved.
            Save(client, "ec_objecttype", p, new { ObjectTypeName = "电机", ObjectTypeNameEN = "M" });
            return (string)fx.GetJson(client, "DORVADOR/ec_objecttype/GetPageList" + page)["data"]["rows"].Single()["ObjectTypeID"];
        }

        [Fact]
        public void Library_files_of_an_object_type_are_the_ones_linked_to_it()
        {
            HttpClient client = fx.LoggedInClient();
            // page is built before NewObjectType, which needs it to find the type.
            string p = NewProject(fx, client), page = "?pagination=" + Q(new { rows = 10, page = 1 }) + "&queryJson=" + Q(new { ProjectId = p }), type = NewObjectType(client, p, page);
            Save(client, "ec_library_catalogue", p, new { LibraryCatalogueName = "图库", UpLibraryCatalogueID = "" });
            string folder = (string)fx.GetJson(client, "DORVADOR/ec_library_catalogue/GetTreeData?ProjectId=" + p)["data"].Single()["id"];
            // Two library files, of which only the first is linked to the type.
            foreach (string name in new[] { "电机图例", "泵图例" }) Save(client, "ec_library_file", p, new { LibraryCatalogueID = folder, LibraryFileName = name });
            string file = (string)fx.GetJson(client, "DORVADOR/ec_library_file/GetPageList" + page)["data"]["rows"].Single(x => (string)x["LibraryFileName"] == "电机图例")["LibraryFileID"];
            // Posted directly rather than through PostForm, and the response is not checked.
            // strEntity is a JSON array of objects that hold the file ids to link.
            client.PostAsync("DORVADOR/ec_objecttypelib/SaveObjectTypeLib", new FormUrlEncodedContent(new Dictionary<string, string>
                { { "ProjectId", p }, { "objectTypeID", type }, { "strEntity", JsonConvert.SerializeObject(new[] { new { LibraryFileID = file } }) } })).Wait();
            // Only the linked file comes back for the type.
            Assert.Equal("电机图例", (string)fx.GetJson(client, "api/ObjectTypeApi/GetLibraryDataById?projectId=" + p + "&objectTypeID=" + type)["data"].Single()["LibraryFileName"]);
            // An unknown type id gives an empty list rather than an error.
            Assert.Empty(fx.GetJson(client, "api/ObjectTypeApi/GetLibraryDataById?projectId=" + p + "&objectTypeID=none")["data"]);
        }

        [Fact]
        public void Report_export_lists_only_the_chosen_relation_types()
        {
            HttpClient client = fx.LoggedInClient();
            string p = NewProject(fx, client), page = "?pagination=" + Q(new { rows = 10, page = 1 }) + "&queryJson=" + Q(new { ProjectId = p }), type = NewObjectType(client, p, page);
            // Three engine data entries of the one object type.
            foreach (string tag in new[] { "M1", "M2", "W1" }) Save(client, "ec_enginedata", p, new { TagNumber = tag, ObjectTypeID = type });
            // Maps each tag to its EngineDataID for the relation posts.
            var tags = fx.GetJson(client, "DORVADOR/ec_enginedata/GetPageList" + page)["data"]["rows"].ToDictionary(x => (string)x["TagNumber"], x => (string)x["EngineDataID"]);
            Save(client, "ec_reltype", p, new { RelTypeName = "控制", RelType = "1" });
            // The relation type's id is looked up by its name in the project's list.
            string control = (string)fx.GetJson(client, "DORVADOR/ec_reltype/GetList?queryJson=" + Q(new { ProjectId = p }))["data"].Single(x => (string)x["RelTypeName"] == "控制")["RelTypeID"];
            // Two relations from M1: "rt-01" to W1 and the new type to M2. rt-01 is not saved in
            // this test, and the export lists it under a fixed label.
            foreach (var rel in new[] { new[] { "rt-01", "W1" }, new[] { control, "M2" } })
                client.PostAsync("DORVADOR/ec_enginedata_rel/SaveForm", new FormUrlEncodedContent(new Dictionary<string, string>
                    { { "ProjectId", p }, { "RelTypeID", rel[0] }, { "RelEngineData1ID", tags["M1"] }, { "strEntity", JsonConvert.SerializeObject(new[] { tags[rel[1]] }) } })).Wait();
            // An empty workbook with one sheet serves as the uploaded report template.
            var template = new NPOI.XSSF.UserModel.XSSFWorkbook();
            template.CreateSheet("报表");
            var bytes = new System.IO.MemoryStream();
            template.Write(bytes);
            // The upload's trimmed response is the id ExportToExcel takes as folderId.
            string folderId = client.PostAsync("api/AnnexesApi/UploadFile", new MultipartFormDataContent { { new ByteArrayContent(bytes.ToArray()), "file", "报表.xlsx" } }).Result.Content.ReadAsStringAsync().Result.Trim('"');
            // The first pass asks for rt-01 alone, the second for rt-01 and the new type,
            // comma-separated.
            foreach (var relTypeIDs in new[] { "rt-01", "rt-01," + control })
            {
                // No property ids are asked for; only the object type and the relation types
                // filter the export.
                byte[] xlsx = client.GetByteArrayAsync("DORVADOR/ec_report_file/ExportToExcel?ProjectId=" + p + "&folderId=" + folderId + "&reportFileName=r&objectTypeIDs=" + type + "&propertyIDs=&relTypeIDs=" + relTypeIDs).Result;
                // The sheet is read back from the returned bytes by its name.
                var sheet = new NPOI.XSSF.UserModel.XSSFWorkbook(new System.IO.MemoryStream(xlsx)).GetSheet("关联关系");
                // Rows 1 through LastRowNum skip the header at row 0. Column 1 holds the relation
                // type name, reduced to distinct values and sorted.
                var types = Enumerable.Range(1, sheet.LastRowNum).Select(r => sheet.GetRow(r).GetCell(1).StringCellValue).Distinct().OrderBy(x => x).ToArray();
                // Both sides are sorted alike. rt-01 alone must yield only its label, so the M1–M2
                // relation of the other type is left out.
                Assert.Equal(relTypeIDs == "rt-01" ? new[] { "设备_电缆" } : new[] { "控制", "设备_电缆" }.OrderBy(x => x).ToArray(), types);
            }
        }
    }
}
