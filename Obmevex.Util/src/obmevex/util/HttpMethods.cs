/*
 * Wraps HttpClient in static helpers that each send one GET, POST, PUT or DELETE request and
 * return the response body as text. Every helper first builds a fresh client through
 * CreateHttpClient, which parses the URL, seeds any cookies for that URI and, for https addresses,
 * installs a certificate check. The helper then adds any extra headers, builds the body and sends.
 * The send is waited on synchronously with .Result, so the call blocks until the response headers
 * arrive and only the body read is returned as a Task. No helper checks the status code, so error
 * responses yield their body text just like successes.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Security;
using System.Threading.Tasks;

namespace obmevex.util
{

    /// <summary>
    /// Overloads without a timeout use 100 seconds, the same as HttpClient's own default. Every
    /// Post overload goes through PostAndRead, while Get, Put and Delete read the response
    /// directly.
    /// </summary>
    public class HttpMethods
    {
        /// <summary>
        /// 创建http客户端
        /// </summary>
        /// <param name="url">url，用于获取域名，设置cookie</param>
        /// <param name="timeout">超时时间</param>
        /// <param name="cookies">cookie，可空，若空则不添加</param>
        /// <returns></returns>
        public static HttpClient CreateHttpClient(string url, TimeSpan timeout, System.Collections.Generic.IDictionary<string, string> cookies = null)
        {
            HttpClient _httpclient;
            var handler = new HttpClientHandler();
            // new Uri throws UriFormatException for a relative or malformed URL, so every helper
            // fails here before any request is made.
            var myUri = new Uri(url);
            if (cookies != null)
            {
                foreach (var key in cookies.Keys)
                {
                    // Each pair becomes a Set-Cookie style string, e.g. key "sid" and value "42"
                    // give "sid=42", stored for the host of myUri so the handler sends it on
                    // requests to that host.
                    string txt = key + "=" + cookies[key];
                    handler.CookieContainer.SetCookies(myUri, txt);
                }
            }
            //校验SSL证书
            if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
            {
                // The handler starts with no callback, so combining with null yields just this
                // lambda: a certificate is accepted only when the platform reported no policy
                // errors.
                handler.ServerCertificateCustomValidationCallback = handler.ServerCertificateCustomValidationCallback +
                    ((sender, cert, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None);
                _httpclient = new HttpClient(handler);
            }
            else
            {
                // Plain http needs no certificate callback; the client is otherwise built the same
                // way.
                _httpclient = new HttpClient(handler);
            }
            // HttpClient throws InvalidOperationException if Timeout is changed after a request
            // has started, so it is set here before the client is handed out.
            _httpclient.Timeout = timeout;

            return _httpclient;
        }

        /// <summary>
        /// Posts content and returns the reading of the body; client, content and response are disposed once it is read.
        /// </summary>
        private static Task<string> PostAndRead(HttpClient client, string url, HttpContent content)
        {
            // .Result blocks until the response headers arrive; a failure or timeout surfaces here
            // as an AggregateException rather than in the returned task.
            var response = client.PostAsync(url, content).Result;
            var result = response.Content.ReadAsStringAsync();
            // The continuation runs when the read finishes, whether it succeeded or faulted, and
            // disposes the response, content and client. The caller receives the read task itself,
            // not this continuation.
            result.ContinueWith(t => { response.Dispose(); content.Dispose(); client.Dispose(); });
            return result;
        }

        /// <summary>
        /// Post 请求
        /// </summary>
        /// <param name="url">url</param>
        /// <param name="jsonData">数据</param>
        /// <returns></returns>
        public static Task<string> Post(string url, string jsonData, TimeSpan timeout)
        {
            var _httpclient = CreateHttpClient(url, timeout);
            var theContent = new StringContent(jsonData);
            // Parsing replaces the text/plain utf-8 header that StringContent sets by default, so
            // the sent type is application/json with no charset parameter, though the body is
            // still UTF-8 encoded.
            theContent.Headers.ContentType = MediaTypeHeaderValue.Parse("application/json");
            var result_class = PostAndRead(_httpclient, url, theContent);
            return result_class;
        }

        public static Task<string> Post(string url, string jsonData)
        {
            return Post(url, jsonData, TimeSpan.FromSeconds(100));
        }

        /// <summary>
        /// post 空数据
        /// </summary>
        /// <param name="url"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public static Task<string> Post(string url, TimeSpan timeout)
        {
            var _httpclient = CreateHttpClient(url, timeout);
            // An empty body is still sent with a JSON content type and a zero length.
            var theContent = new StringContent("");
            theContent.Headers.ContentType = MediaTypeHeaderValue.Parse("application/json");
            var result_class = PostAndRead(_httpclient, url, theContent);
            return result_class;
        }

        public static Task<string> Post(string url)
        {
            var _httpclient = CreateHttpClient(url, TimeSpan.FromSeconds(100));
            var theContent = new StringContent("");
            theContent.Headers.ContentType = MediaTypeHeaderValue.Parse("application/json");
            var result_class = PostAndRead(_httpclient, url, theContent);
            return result_class;
        }

        /// <summary>
        /// post 字节流
        /// </summary>
        /// <returns></returns>
        public static Task<string> Post(string url, byte[] req, TimeSpan timeout)
        {
            var _httpclient = CreateHttpClient(url, timeout);
            // ByteArrayContent sets no Content-Type, so the raw bytes go out without one.
            var theContent = new ByteArrayContent(req);
            var result_class = PostAndRead(_httpclient, url, theContent);
            return result_class;
        }


        public static Task<string> Post(string url, byte[] req)
        {
            var _httpclient = CreateHttpClient(url, TimeSpan.FromSeconds(100));
            var theContent = new ByteArrayContent(req);
            var result_class = PostAndRead(_httpclient, url, theContent);
            return result_class;
        }


        /// <summary>
        /// Get 请求
        /// </summary>
        /// <param name="url">url</param>
        /// <returns></returns>
        public static Task<string> Get(string url, TimeSpan timeout)
        {
            var _httpclient = CreateHttpClient(url, timeout);
            // The request has already completed when this returns; only reading the body is still
            // asynchronous.
            var data = _httpclient.GetAsync(url).Result.Content.ReadAsStringAsync();
            return data;
        }

        public static Task<string> Get(string url)
        {
            var _httpclient = CreateHttpClient(url, TimeSpan.FromSeconds(100));
            var data = _httpclient.GetAsync(url).Result.Content.ReadAsStringAsync();
            return data;
        }

        /// <summary>
        /// 获取
        /// </summary>
        /// <param name="url"></param>
        /// <param name="headers">header头</param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public static Task<string> Get(string url, System.Collections.Generic.Dictionary<string, string> headers, TimeSpan timeout)
        {
            var _httpclient = CreateHttpClient(url, timeout);

            if (headers != null)
            {
                foreach (var item in headers)
                {
                    // DefaultRequestHeaders.Add validates names and throws for content headers
                    // such as Content-Type, which belong on HttpContent instead. A null headers
                    // dictionary simply sends no extra headers.
                    _httpclient.DefaultRequestHeaders.Add(item.Key, item.Value);
                }
            }
            var data = _httpclient.GetAsync(url).Result.Content.ReadAsStringAsync();
            return data;
        }

        public static Task<string> Get(string url, System.Collections.Generic.Dictionary<string, string> headers)
        {
            var _httpclient = CreateHttpClient(url, TimeSpan.FromSeconds(100));

            if (headers != null)
            {
                foreach (var item in headers)
                {
                    _httpclient.DefaultRequestHeaders.Add(item.Key, item.Value);
                }
            }
            var data = _httpclient.GetAsync(url).Result.Content.ReadAsStringAsync();
            return data;
        }



        public static Task<string> Post(string url, System.Collections.Generic.Dictionary<string, string> headers, string ContentType, string jsonData, TimeSpan timeout)
        {
            var _httpclient = CreateHttpClient(url, timeout);
            if (headers != null)
            {
                foreach (var item in headers)
                {
                    _httpclient.DefaultRequestHeaders.Add(item.Key, item.Value);
                }
            }
            var theContent = new StringContent(jsonData);
            // MediaTypeHeaderValue.Parse throws FormatException for a malformed ContentType, e.g.
            // "json" without a slash, before anything is sent.
            theContent.Headers.ContentType = MediaTypeHeaderValue.Parse(ContentType);
            var result_class = PostAndRead(_httpclient, url, theContent);
            return result_class;
        }

        public static Task<string> Post(string url, System.Collections.Generic.Dictionary<string, string> headers, string ContentType, string jsonData)
        {
            var _httpclient = CreateHttpClient(url, TimeSpan.FromSeconds(100));
            if (headers != null)
            {
                foreach (var item in headers)
                {
                    _httpclient.DefaultRequestHeaders.Add(item.Key, item.Value);
                }
            }
            var theContent = new StringContent(jsonData);
            theContent.Headers.ContentType = MediaTypeHeaderValue.Parse(ContentType);
            var result_class = PostAndRead(_httpclient, url, theContent);
            return result_class;
        }

        public static Task<string> Put(string url, System.Collections.Generic.Dictionary<string, string> headers, string ContentType, string jsonData, TimeSpan timeout)
        {
            var _httpclient = CreateHttpClient(url, timeout);
            if (headers != null)
            {
                foreach (var item in headers)
                {
                    _httpclient.DefaultRequestHeaders.Add(item.Key, item.Value);
                }
            }
            var theContent = new StringContent(jsonData);
            theContent.Headers.ContentType = MediaTypeHeaderValue.Parse(ContentType);
            // PUT reads the body straight from the response rather than going through PostAndRead.
            var result_class = _httpclient.PutAsync(url, theContent).Result.Content.ReadAsStringAsync();
            return result_class;
        }

        public static Task<string> Put(string url, System.Collections.Generic.Dictionary<string, string> headers, string ContentType, string jsonData)
        {
            var _httpclient = CreateHttpClient(url, TimeSpan.FromSeconds(100));
            if (headers != null)
            {
                foreach (var item in headers)
                {
                    _httpclient.DefaultRequestHeaders.Add(item.Key, item.Value);
                }
            }
            var theContent = new StringContent(jsonData);
            theContent.Headers.ContentType = MediaTypeHeaderValue.Parse(ContentType);
            var result_class = _httpclient.PutAsync(url, theContent).Result.Content.ReadAsStringAsync();
            return result_class;
        }





        public static Task<string> Delete(string url, System.Collections.Generic.Dictionary<string, string> headers, TimeSpan timeout)
        {
            var _httpclient = CreateHttpClient(url, timeout);

            if (headers != null)
            {
                foreach (var item in headers)
                {
                    _httpclient.DefaultRequestHeaders.Add(item.Key, item.Value);
                }
            }
            // DELETE sends no body; any extra headers were attached to the client above.
            var data = _httpclient.DeleteAsync(url).Result.Content.ReadAsStringAsync();
            return data;
        }

        public static Task<string> Delete(string url, System.Collections.Generic.Dictionary<string, string> headers)
        {
            var _httpclient = CreateHttpClient(url, TimeSpan.FromSeconds(100));

            if (headers != null)
            {
                foreach (var item in headers)
                {
                    _httpclient.DefaultRequestHeaders.Add(item.Key, item.Value);
                }
            }
            var data = _httpclient.DeleteAsync(url).Result.Content.ReadAsStringAsync();
            return data;
        }
    }
}
