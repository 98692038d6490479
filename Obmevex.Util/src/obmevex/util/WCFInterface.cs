/*
 * Static helpers that create GUID tokens, build cache key names from the RedisPrev setting and
 * prefix image URLs; both image prefixes are read once by the type initializer.
 */
using System;
using System.Configuration;

namespace Obmevex.Util
{
    public static class WCFInterface
    {
        static string InteV1ImgPrefix = Config.GetValue("InteV1ImgPrefix");
        static string InteV2ImgPrefix = Config.GetValue("InteV2ImgPrefix");


        public static string CreateToken()
        {
            return Guid.NewGuid().ToString();
        }

        public static string CacheTokenName(string token, string customStr = "")
        {
            // E.g. RedisPrev "p:", token "abc" and customStr "X" give "p:V1TokenX_abc".
            string RedisPrev = ConfigurationManager.AppSettings["RedisPrev"] + "V1Token" + customStr;
            return RedisPrev + "_" + token;
        }

        public static string CacheKeyName(string token)
        {
            string RedisPrev = ConfigurationManager.AppSettings["RedisPrev"] + "V1TokenKey";
            return RedisPrev + "_" + token;
        }

        public static string GetV1ImgUrl(string imgUrl)
        {
            if (!string.IsNullOrEmpty(imgUrl))
            {
                return InteV1ImgPrefix + imgUrl;
            }
            return "";
        }

        public static string GetV2ImgUrl(string imgUrl, int resize = 0)
        {
            // A positive resize appends a square fill-resize query, e.g. 200 gives w_200,h_200;
            // zero or negative adds nothing.
            var sizeStr = resize > 0 ? string.Format("?x-oss-process=image/resize,m_fill,w_{0},h_{1}", resize, resize) : "";
            if (!string.IsNullOrEmpty(imgUrl))
            {
                return InteV2ImgPrefix + imgUrl + sizeStr;
            }
            return "";
        }

        public static string GetTimeStamp()
        {
            // Whole seconds since the Unix epoch in UTC, returned as a decimal string.
            return new DateTimeOffset(DateTime.UtcNow).ToUnixTimeSeconds().ToString();
        }

    }
}
