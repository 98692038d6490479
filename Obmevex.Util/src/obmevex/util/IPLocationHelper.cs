/*
 * Turns an IP address into a coarse location string by querying an external JSON lookup service,
 * and caches each answer per IP in a process-wide dictionary. GetLocation checks a configuration
 * switch, then the cache, then calls HttpGet and maps the JSON onto the nested obj and dataone
 * shapes. Lookup failures are swallowed and yield an empty string.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace obmevex.util
{
    public static class IPLocationHelper
    {
        /// <summary>
        /// Keyed by the IP text and shared across threads. Empty answers are stored too, but only a
        /// non-empty hit returns early, so such an IP is queried again on each call while TryAdd
        /// keeps the first stored value.
        /// </summary>
        static readonly ConcurrentDictionary<string, string> ipList = new ConcurrentDictionary<string, string>();
        /// <summary>校验Https证书</summary>
        private static bool CheckValidationResult(object sender, X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors errors)
        {
            return errors == SslPolicyErrors.None;
        }

        /// <summary>
        /// Http_Get请求
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        private static string HttpGet(string url)
        {
            HttpWebRequest webrequest;
            #region 创建请求
            //如果是发送HTTPS请求  
            if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
            {
                // ServicePointManager holds this callback for every HttpWebRequest in the process,
                // not just this one.
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);//验证服务器证书回调
                webrequest = WebRequest.Create(url) as HttpWebRequest;
                webrequest.ProtocolVersion = HttpVersion.Version10;
            }
            else
            {
                webrequest = WebRequest.Create(url) as HttpWebRequest;
            }
            webrequest.Method = "GET";
            webrequest.Accept = "*/*";
            // 15000 ms gives a 15-second limit, and redirect responses are not followed.
            webrequest.Timeout = 15000;
            webrequest.AllowAutoRedirect = false;
            #endregion
            WebResponse webResponse = null;
            string responseString = null;
            try
            {
                webResponse = webrequest.GetResponse();
                if (webResponse != null)
                {
                    StreamReader reader = new StreamReader(webResponse.GetResponseStream());
                    responseString = reader.ReadToEnd();
                    reader.Close();
                }
            }
            catch (Exception)
            {
                // A bare throw keeps the original stack trace; GetLocation catches it.
                throw;
            }
            return responseString;
        }

        /// <summary>
        /// 根据ip获取大致位置信息
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public static string GetLocation(string ip)
        {
            // When lookups are switched off in config, no request is made and the cache is not
            // touched.
            if (ConfigHelper.GetConfig().GetIpNameClosed)
            {
                return "";
            }
            string address = "";
            //修复多次调用百度查询接口快速返回，若配置了超时时间的话,就会导致此接口超时。通过缓存减少向百度查询一个ip地址的次数
            ipList.TryGetValue(ip, out address);
            if (!string.IsNullOrEmpty(address))
            {
                return address;
            }
            try
            {
                string Url = "https://sp0.baidu.com/8aQDcjqpAAV3otqbppnN2DJv/api.php?query=" + ip + "&resource_id=6006&ie=utf8&oe=utf8&format=json";
                address = HttpGet(Url);
                var data = address.ToObject<obj>();
                // An empty data array yields the fixed Chinese label instead of a location;
                // otherwise only the first entry's location is used.
                if (data.data.Count == 0)
                {
                    address = "内网地址";
                }
                else
                {
                    address = data.data[0].location;
                }
            }
            catch
            {
                // Any exception from the request, deserialization or indexing ends here as an
                // empty result.
                address = "";
            }
            ipList.TryAdd(ip, address);
            return address;
        }
        /// <summary>
        /// Mirrors the response JSON: a top-level data array whose items carry a location string.
        /// </summary>
        class obj
        {
            public System.Collections.Generic.List<dataone> data { get; set; }
        }
        class dataone
        {
            public string location { get; set; }
        }
    }
}
