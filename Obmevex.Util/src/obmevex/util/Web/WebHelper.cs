using System.Web;

namespace Obmevex.Util
{
    /// <summary>
    /// 当前请求的常用操作（Session、请求项、URL 编码）
    /// </summary>
    public static partial class WebHelper
    {
        /// <summary>
        /// URL 解码
        /// </summary>
        public static string UrlDecode(string str)
        {
            return HttpUtility.UrlDecode(str);
        }

        /// <summary>
        /// 取本次请求的 Items 项，没有时给空串
        /// </summary>
        public static string GetHttpItems(string key)
        {
            var context = HttpContext.Current;
            var value = context == null ? null : context.Items[key];
            return value == null ? "" : value.ToString();
        }

        /// <summary>
        /// 写本次请求的 Items 项
        /// </summary>
        public static void WriteHttpItems(string key, object value)
        {
            if (HttpContext.Current != null) HttpContext.Current.Items[key] = value;
        }

        /// <summary>
        /// 取 Session 值；没有 Session 或没有该键时给空串
        /// </summary>
        public static string GetSession(string key)
        {
            var session = HttpContext.Current == null ? null : HttpContext.Current.Session;
            var value = session == null ? null : session[key];
            return value == null ? "" : value.ToString();
        }

        /// <summary>
        /// 写 Session 值（本次请求没有 Session 时不写）
        /// </summary>
        public static void WriteSession(string key, object value)
        {
            var session = HttpContext.Current == null ? null : HttpContext.Current.Session;
            if (session != null) session[key] = value;
        }

        /// <summary>
        /// 删 Session 值
        /// </summary>
        public static void RemoveSession(string key)
        {
            var session = HttpContext.Current == null ? null : HttpContext.Current.Session;
            if (session != null) session.Remove(key);
        }
    }
}
