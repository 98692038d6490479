/*
 * Sends JSON by POST through one shared HttpClient and returns the reply body whatever the status
 * code; only a failed send throws.
 */
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace obmevex.webapi.Controllers.Oem
{
    /// <summary>
    /// HTTP 工具：向外部（MES）接口 POST JSON
    /// </summary>
    public static class TagHttpTUtillools
    {
        /// <summary>
        /// Shared by all calls, since creating a client per call can use up sockets.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// POST json 到 url（token 放在 token 头），返回应答正文
        /// </summary>
        public static async Task<string> HttpPostBack(string url, string json, string token)
        {
            using var request = new HttpRequestMessage(HttpMethod.Post, url);
            request.Content = new StringContent(json, Encoding.UTF8, "application/json");
            // With a null or empty token, no token header is sent.
            if (!string.IsNullOrEmpty(token))
            {
                request.Headers.TryAddWithoutValidation("token", token);
            }
            using var response = await client.SendAsync(request);
            return await response.Content.ReadAsStringAsync();
        }
    }
}
