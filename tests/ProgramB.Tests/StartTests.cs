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
            JObject users = fx.GetJson(client, "api/UserApi/GetList");
            Assert.Equal(200, (int)users["code"]);
            JObject valid = fx.GetJson(client, "api/LoginApi/ValidateLogin?token=" + res["data"]["Token"] + "&loginkey=" + res["data"]["LoginMark"]);
            Assert.Equal(1, (int)valid["data"]["stateCode"]);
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
            string fileId = JToken.Parse(client.PostAsync("api/AnnexesApi/UploadFile", form).Result.Content.ReadAsStringAsync().Result).ToString();
            JObject entity = fx.GetJson(client, "api/AnnexesApi/GetFileEntity?folderId=" + fileId);
            Assert.Equal("note.txt", (string)entity["data"]["F_FileName"]);
            Assert.Equal("annex body", client.GetStringAsync("api/AnnexesApi/DownFile?fileId=" + fileId).Result);
            Assert.Equal(400, (int)fx.GetJson(client, "api/AnnexesApi/DownFile?fileId=no-such-file")["code"]);
        }

        [Fact]
        public void Wrong_password_is_refused_and_the_api_stays_closed()
        {
            HttpClient client = fx.NewClient();
            JObject res = fx.Login(client, ProgramBFixture.Account, "wrong-password");
            Assert.Equal(400, (int)res["code"]);
            Assert.Equal("密码和账户名不匹配!", (string)res["info"]);
            Assert.Equal(410, (int)fx.GetJson(client, "api/UserApi/GetList")["code"]);
            Assert.Equal(400, (int)fx.Login(client, "nobody-here", "x")["code"]);
        }

        [Fact]
        public void LoginApi_opens_the_page_session()
        {
            HttpClient anonymous = fx.NewClient();
            Assert.Equal(410, (int)fx.GetJson(anonymous, "LR_OrganizationModule/Post/GetCompanyTree")["code"]);
            HttpClient client = fx.LoggedInClient();
            client.DefaultRequestHeaders.Remove("logintoken");
            client.DefaultRequestHeaders.Remove("loginkey");
            Assert.Equal(200, (int)fx.GetJson(client, "LR_OrganizationModule/Post/GetCompanyTree")["code"]);
            HttpResponseMessage page = client.GetAsync("LR_OrganizationModule/Post/Index").Result;
            Assert.Equal(HttpStatusCode.OK, page.StatusCode);
        }

        [Theory]
        [InlineData("Error/ErrorMessage", "系统错误")]
        [InlineData("Error/ErrorPath404", "404")]
        [InlineData("Error/ErrorBrowser", "浏览器")]
        public void Error_pages_render(string url, string text)
        {
            HttpResponseMessage reply = fx.NewClient().GetAsync(url).Result;
            Assert.Equal(HttpStatusCode.OK, reply.StatusCode);
            Assert.Contains(text, reply.Content.ReadAsStringAsync().Result);
        }
    }
}
