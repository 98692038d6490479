/*
 * Drives post (organization) records through HTTP against a running program B, using the shared
 * ProgramBFixture for login, JSON GETs and anti-forgery form posts. The first test saves one
 * uniquely named post under a fixed company and project. It finds that post through the page list,
 * the entity lookups and three tree endpoints, then deletes it and confirms the list no longer
 * returns it. The second test requests each listed page with a fresh, not logged-in client and
 * expects it to render.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ProgramB.Tests
{
    /// <summary>LR_OrganizationModule/Post and the EvdeRia pages on a running program B.</summary>
    [Collection("ProgramB")]
    public class OrganizationTests
    {
        /// <summary>
        /// The fixture instance is shared by every test in the "ProgramB" collection, so tests must
        /// not leave state on it; each test builds its own HttpClient.
        /// </summary>
        private readonly ProgramBFixture fx;
        public OrganizationTests(ProgramBFixture fx) { this.fx = fx; }

        [Fact]
        public void Post_is_saved_found_in_the_trees_and_deleted()
        {
            // The page session alone (no token headers) carries the user who saves.
            HttpClient client = fx.LoggedInClient();
            // Login adds these two headers after a successful reply; dropping them leaves the
            // cookie from that login as the only credential.
            client.DefaultRequestHeaders.Remove("logintoken");
            client.DefaultRequestHeaders.Remove("loginkey");
            // The random eight-character suffix keeps the name unique, so the keyword search below
            // matches only this run's row. The test expects the code "5" to come back as "05".
            string code = "5", name = "岗位" + Guid.NewGuid().ToString("N").Substring(0, 8), company = "c0000000-0000-0000-0000-000000000001";
            // PostForm first loads the Form page to get the anti-forgery token, then posts. An
            // empty keyValue is sent, and the new row's id is read from the list afterwards rather
            // than from this reply.
            JObject saved = fx.PostForm(client, "LR_OrganizationModule/Post/Form", "LR_OrganizationModule/Post/SaveForm",
                new Dictionary<string, string> { { "keyValue", "" }, { "F_EnCode", code }, { "F_Name", name }, { "F_CompanyId", company }, { "F_ParentId", "0" }, { "ProjectId", "p-test" } });
            Assert.Equal(200, (int)saved["code"]);

            // Both query arguments are JSON strings and must be URL-escaped; the keyword is the
            // unique name.
            JObject page = fx.GetJson(client, "LR_OrganizationModule/Post/GetPageList?pagination=" + Uri.EscapeDataString("{\"rows\":10,\"page\":1}") + "&queryJson=" + Uri.EscapeDataString("{\"keyword\":\"" + name + "\"}"));
            // Single throws on zero or several rows, so this also asserts that exactly one post
            // matches.
            JToken post = page["data"].Single();
            Assert.Equal("05", (string)post["F_EnCode"]); // single-digit codes are padded
            Assert.Equal("u0000000-0000-0000-0000-000000000001", (string)post["F_CreateUserId"]);
            string id = (string)post["F_PostId"];

            Assert.Equal(name, (string)fx.GetJson(client, "LR_OrganizationModule/Post/GetEntity?keyValue=" + id)["data"]["F_Name"]);
            Assert.Equal(name, (string)fx.GetJson(client, "LR_OrganizationModule/Post/GetFormData?keyValue=" + id)["data"]["data"]["F_Name"]);
            Assert.Equal(name, (string)fx.GetJson(client, "LR_OrganizationModule/Post/GetEntityName?keyValue=" + id)["data"]);
            Assert.Equal("", (string)fx.GetJson(client, "LR_OrganizationModule/Post/GetEntityName?keyValue=0")["data"]);
            // GetStringAsync throws on a non-success HTTP status, so this only passes if the error
            // arrives in a successful response whose JSON code is 500.
            Assert.Equal(500, (int)fx.GetJson(client, "LR_OrganizationModule/Post/GetEntityName?keyValue=no-such-post")["code"]); // HandlerError answers AJAX with JSON
            Assert.Contains(name, fx.GetJson(client, "LR_OrganizationModule/Post/GetSelectTree?companyId=" + company)["data"].ToString());
            Assert.Empty(fx.GetJson(client, "LR_OrganizationModule/Post/GetSelectTree?companyId=")["data"]);
            // The tree is filtered by the same ProjectId that was sent when saving.
            Assert.Contains(name, fx.GetJson(client, "LR_OrganizationModule/Post/GetOrganizationTree?ProjectId=p-test")["data"].ToString());
            // First throws if no top-level node has the company id.
            JToken companyNode = fx.GetJson(client, "LR_OrganizationModule/Post/GetCompanyTree")["data"].First(x => (string)x["id"] == company);
            Assert.Contains(name, companyNode.ToString());

            JObject deleted = fx.PostForm(client, "LR_OrganizationModule/Post/Form", "LR_OrganizationModule/Post/DeletePostForm", new Dictionary<string, string> { { "keyValue", id } });
            Assert.Equal(200, (int)deleted["code"]);
            // The same list query as before now returns no rows.
            Assert.Empty(fx.GetJson(client, "LR_OrganizationModule/Post/GetPageList?pagination=" + Uri.EscapeDataString("{\"rows\":10,\"page\":1}") + "&queryJson=" + Uri.EscapeDataString("{\"keyword\":\"" + name + "\"}"))["data"]);
        }

        [Theory]
        [InlineData("LR_OrganizationModule/Post/Index")]
        [InlineData("LR_OrganizationModule/Post/Form")]
        [InlineData("LR_OrganizationModule/Post/SelectForm")]
        [InlineData("LR_OrganizationModule/Post/PlatIndex")]
        [InlineData("LR_OrganizationModule/Post/PostForm")]
        [InlineData("EvdeRia/Icon/Index")]
        [InlineData("EvdeRia/Icon/AppIndex")]
        [InlineData("EvdeRia/PluginDemo/Index")]
        [InlineData("EvdeRia/TemplateAPP/Index")]
        public void Pages_render(string url)
        {
            // NewClient has no session and does not follow redirects, so a redirect to a login
            // page shows up as a non-OK status and fails the test.
            HttpResponseMessage reply = fx.NewClient().GetAsync(url).Result;
            Assert.Equal(HttpStatusCode.OK, reply.StatusCode);
            Assert.Contains("<h1>", reply.Content.ReadAsStringAsync().Result);
        }
    }
}
