/*
 * Checks how a running server lets clients in and turns them away. The cases are an API login, API
 * access opened either by the token headers or by the session cookie alone, logout, a wrong
 * password or unknown account, file upload and download, and how errors reach browser page
 * requests. Each test makes its own client from the shared fixture, so cookies and headers are not
 * shared between tests.
 */
using System.Net;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ProgramB.Tests
{
    /// <summary>Program B's start: login (API token and page session), refusals, error pages.</summary>
    [Collection("ProgramB")]
    public class StartTests
    {
        private readonly ProgramBFixture fx;
        public StartTests(ProgramBFixture fx) { this.fx = fx; }

        [Fact]
        public void LoginApi_gives_a_token_that_opens_the_api()
        {
            HttpClient client = fx.NewClient();
            JObject res = fx.Login(client);
            Assert.Equal(200, (int)res["code"]);
            Assert.Equal(ProgramBFixture.Account, (string)res["data"]["Account"]);
            // the password goes in the posted form, not in a URL that logs keep
            Assert.Equal(HttpStatusCode.MethodNotAllowed, fx.NewClient().GetAsync("api/LoginApi/CheckLogin?username=admin&password=000000").Result.StatusCode);
            JObject users = fx.GetJson(client, "api/UserApi/GetList");
            Assert.Equal(200, (int)users["code"]);
            // ValidateLogin takes the token and login key as query values rather than headers, and
            // answers stateCode 1 for a live login.
            JObject valid = fx.GetJson(client, "api/LoginApi/ValidateLogin?token=" + res["data"]["Token"] + "&loginkey=" + res["data"]["LoginMark"]);
            Assert.Equal(1, (int)valid["data"]["stateCode"]);
            // After OutLogin the client still sends the old token headers, yet the API answers
            // 410, so logout ends the login on the server side.
            JObject bye = JObject.Parse(client.PostAsync("api/LoginApi/OutLogin", new StringContent("")).Result.Content.ReadAsStringAsync().Result);
            Assert.Equal(200, (int)bye["code"]);
            Assert.Equal(410, (int)fx.GetJson(client, "api/UserApi/GetList")["code"]);
        }

        [Fact]
        public void Annexes_upload_is_found_and_downloaded()
        {
            HttpClient client = fx.LoggedInClient();
            var form = new MultipartFormDataContent();
            form.Add(new ByteArrayContent(System.Text.Encoding.UTF8.GetBytes("annex body")), "file", "note.txt");
            // The upload reply is a bare JSON value whose text is the new file id, which
            // GetFileEntity accepts as folderId.
            string fileId = JToken.Parse(client.PostAsync("api/AnnexesApi/UploadFile", form).Result.Content.ReadAsStringAsync().Result).ToString();
            JObject entity = fx.GetJson(client, "api/AnnexesApi/GetFileEntity?folderId=" + fileId);
            Assert.Equal("note.txt", (string)entity["data"]["F_FileName"]);
            Assert.Equal("annex body", client.GetStringAsync("api/AnnexesApi/DownFile?fileId=" + fileId).Result);
            // An unknown file id gets a JSON reply with code 400 instead of file content.
            Assert.Equal(400, (int)fx.GetJson(client, "api/AnnexesApi/DownFile?fileId=no-such-file")["code"]);
        }

        [Fact]
        public void Wrong_password_is_refused_and_the_api_stays_closed()
        {
            HttpClient client = fx.NewClient();
            JObject res = fx.Login(client, ProgramBFixture.Account, "wrong-password");
            Assert.Equal(400, (int)res["code"]);
            Assert.Equal("密码和账户名不匹配!", (string)res["info"]);
            // 410 is what the API answers to a client that has no valid login.
            Assert.Equal(410, (int)fx.GetJson(client, "api/UserApi/GetList")["code"]);
            // An unknown account is refused with the same code 400 as a wrong password.
            Assert.Equal(400, (int)fx.Login(client, "nobody-here", "x")["code"]);
        }

        [Fact]
        public void LoginApi_opens_the_session_without_token_headers()
        {
            HttpClient client = fx.LoggedInClient();
            // With the token headers removed, only the session cookie from the login is left, and
            // it alone opens the API.
            client.DefaultRequestHeaders.Remove("logintoken");
            client.DefaultRequestHeaders.Remove("loginkey");
            Assert.Equal(200, (int)fx.GetJson(client, "api/UserApi/GetList")["code"]);
        }

        [Fact]
        public void A_page_error_is_shown_on_the_error_page()
        {
            HttpClient client = fx.LoggedInClient();
            var form = new MultipartFormDataContent();
            form.Add(new ByteArrayContent(System.Text.Encoding.UTF8.GetBytes("not a workbook")), "file", "bad.xlsx");
            string fileId = JToken.Parse(client.PostAsync("api/AnnexesApi/UploadFile", form).Result.Content.ReadAsStringAsync().Result).ToString();
            client.DefaultRequestHeaders.Remove("X-Requested-With"); // a browser's page request
            // The uploaded bytes are not a workbook, so the import fails. Without the
            // XMLHttpRequest header the server answers with a redirect to the error page, and
            // because AllowAutoRedirect is false the test can read the Location header.
            HttpResponseMessage reply = client.GetAsync("DORVADOR/ec_Wire_Group/IOModuleImportExcel?ProjId=x&keyValue=" + fileId).Result;
            Assert.Equal("/Error/ErrorMessage", reply.Headers.Location.ToString());
            // The error page fetched next by the same client, and so in the same session, names
            // the failing action.
            Assert.Contains("IOModuleImportExcel", client.GetStringAsync("Error/ErrorMessage").Result);
        }

        [Theory]
        [InlineData("Error/ErrorMessage", "系统错误")]
        [InlineData("Error/ErrorPath404", "404")]
        [InlineData("Error/ErrorBrowser", "浏览器")]
        [InlineData("Login/Index", "登录")]
        public void Error_pages_render(string url, string text)
        {
            // Each page is fetched by a new client that has not logged in, so these pages must
            // open without a login.
            HttpResponseMessage reply = fx.NewClient().GetAsync(url).Result;
            Assert.Equal(HttpStatusCode.OK, reply.StatusCode);
            Assert.Contains(text, reply.Content.ReadAsStringAsync().Result);
        }
    }
}
