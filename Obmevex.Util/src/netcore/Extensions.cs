using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Reflection;

namespace obmevex.util
{
    /// <summary>
    /// 转换扩展
    /// </summary>
    public static class Extensions
    {
        private static readonly IsoDateTimeConverter timeConverter = new IsoDateTimeConverter { DateTimeFormat = "yyyy-MM-dd HH:mm:ss" };

        /// <summary>对象转json, dates as yyyy-MM-dd HH:mm:ss</summary>
        public static string ToJson(this object obj)
        {
            return JsonConvert.SerializeObject(obj, timeConverter);
        }

        /// <summary>json转对象; null gives default</summary>
        public static T ToObject<T>(this string json)
        {
            return json == null ? default(T) : JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>对象转对象 through json</summary>
        public static T ToObject<T>(this object obj)
        {
            return obj == null ? default(T) : obj.ToJson().ToObject<T>();
        }

        /// <summary>json转JObject; empty text gives an empty JObject</summary>
        public static JObject ToJObject(this string json)
        {
            return string.IsNullOrEmpty(json) ? new JObject() : JObject.Parse(json.Replace("&nbsp;", ""));
        }

        /// <summary>null, an empty or white-space text (JSON null included) is empty</summary>
        public static bool IsEmpty(this object value)
        {
            if (value is JToken token && token.Type == JTokenType.Null)
            {
                return true;
            }
            return value == null || string.IsNullOrWhiteSpace(value.ToString());
        }

        /// <summary>转int; what does not parse gives 0</summary>
        public static int ToInt(this object value)
        {
            int.TryParse(value?.ToString(), out int result);
            return result;
        }

        /// <summary>转时间; what does not parse gives DateTime.MinValue</summary>
        public static DateTime ToDate(this object value)
        {
            DateTime.TryParse(value?.ToString(), out DateTime result);
            return result;
        }

        /// <summary>枚举的Description, else its name</summary>
        public static string GetDescription(this Enum value)
        {
            string name = value.ToString();
            var attribute = value.GetType().GetField(name)?.GetCustomAttribute<DescriptionAttribute>();
            return attribute == null ? name : attribute.Description;
        }
    }
}
