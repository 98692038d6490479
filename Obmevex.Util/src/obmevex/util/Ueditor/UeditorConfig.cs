/*
 * Reads the editor's JSON configuration file from the web application's ~/Content/ueditor/config
 * path and offers typed lookups by key. Because noCache is true, every access to Items rereads and
 * reparses the file, and _Items only holds the latest parse.
 */
using Newtonsoft.Json.Linq;
using System.Linq;
using System.Web;

namespace Obmevex.Util.Ueditor
{
    public static class UeditorConfig
    {
        private static bool noCache = true;

        static JObject _Items;
        static JObject BuildItems()
        {
            // MapPath goes through HttpContext.Current, so this works only while an ASP.NET
            // request is being handled.
            var json = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath("~/Content/ueditor/config/config.json"));
            return JObject.Parse(json);
        }
        public static JObject Items
        {
            get
            {
                if (noCache || _Items == null) {
                    _Items = BuildItems();
                }
                return _Items;
            }
        }

        public static T GetValue<T>(string key)
        {
            return Items[key].Value<T>();
        }

        public static string[] GetStringList(string key)
        {
            // The key's value must be a JSON array; each element is read as a string.
            return Items[key].Select(x => x.Value<string>()).ToArray();
        }

        public static string GetString(string key)
        {
            return GetValue<string>(key);
        }
        public static int GetInt(string key)
        {
            return GetValue<int>(key);
        }



    }
}
