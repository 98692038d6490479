using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ProgramB.Tests
{
    /// <summary>
    /// Talks to a running program B (Obmevex.Application.Web/run.sh) at PROGRAMB_URL,
    /// default http://127.0.0.1:8088. The seeded user is admin / 000000 (sql/01_framework.sql).
    /// </summary>
    public class ProgramBFixture
    {
        public const string Account = "admin";
        public const string Password = "000000";
        public readonly Uri BaseUrl = new Uri((Environment.GetEnvironmentVariable("PROGRAMB_URL") ?? "http://127.0.0.1:8088").TrimEnd('/') + "/");

        /// <summary>A client with its own cookies (its own session).</summary>
        public HttpClient NewClient()
        {
            var handler = new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false };
            var client = new HttpClient(handler) { BaseAddress = BaseUrl, Timeout = TimeSpan.FromMinutes(3) };
            client.DefaultRequestHeaders.Add("X-Requested-With", "XMLHttpRequest");
            return client;
        }

        /// <summary>GET, the body as JSON.</summary>
        public JObject GetJson(HttpClient client, string url)
        {
            return JObject.Parse(client.GetStringAsync(url).Result);
        }

        /// <summary>
        /// Logs in through api/LoginApi/CheckLogin; the client keeps the session cookie (pages) and
        /// gets the token headers (API calls). Returns the reply.
        /// </summary>
        public JObject Login(HttpClient client, string account = Account, string password = Password)
        {
            var form = new FormUrlEncodedContent(new Dictionary<string, string> { ["username"] = account, ["password"] = password });
            JObject res = JObject.Parse(client.PostAsync("api/LoginApi/CheckLogin", form).Result.Content.ReadAsStringAsync().Result);
            if ((int)res["code"] == 200)
            {
                client.DefaultRequestHeaders.Remove("logintoken");
                client.DefaultRequestHeaders.Remove("loginkey");
                client.DefaultRequestHeaders.Add("logintoken", (string)res["data"]["Token"]);
                client.DefaultRequestHeaders.Add("loginkey", (string)res["data"]["LoginMark"]);
            }
            return res;
        }

        /// <summary>A client already logged in as the seeded user.</summary>
        public HttpClient LoggedInClient()
        {
            HttpClient client = NewClient();
            JObject res = Login(client);
            Assert.True((int)res["code"] == 200, res.ToString());
            return client;
        }

        /// <summary>
        /// POSTs a form to an action with [ValidateAntiForgeryToken]: the token comes from the form
        /// page (its cookie stays in the client).
        /// </summary>
        public JObject PostForm(HttpClient client, string formPage, string action, Dictionary<string, string> fields)
        {
            string html = client.GetStringAsync(formPage).Result;
            Match m = Regex.Match(html, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"");
            Assert.True(m.Success, "no anti-forgery token on " + formPage);
            var form = fields.ToDictionary(x => x.Key, x => x.Value);
            form["__RequestVerificationToken"] = m.Groups[1].Value;
            HttpResponseMessage reply = client.PostAsync(action, new FormUrlEncodedContent(form)).Result;
            return JObject.Parse(reply.Content.ReadAsStringAsync().Result);
        }
    }

    [CollectionDefinition("ProgramB")]
    public class ProgramBCollection : ICollectionFixture<ProgramBFixture> { }
}
