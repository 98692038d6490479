using System.Configuration;

namespace Obmevex.Util
{
    /// <summary>
    /// 读 Web.config / App.config 的 appSettings
    /// </summary>
    public static partial class Config
    {
        /// <summary>
        /// 取配置值；没有这个键时给空串
        /// </summary>
        public static string GetValue(string key)
        {
            return ConfigurationManager.AppSettings[key] ?? "";
        }

        /// <summary>
        /// 取配置值；没有这个键时给 defaultValue
        /// </summary>
        public static string GetValue(string key, string defaultValue)
        {
            return ConfigurationManager.AppSettings[key] ?? defaultValue;
        }
    }
}
