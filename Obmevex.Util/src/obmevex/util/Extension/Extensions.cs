/*
 * Extension methods that convert loosely typed values to numbers, booleans and dates without
 * throwing, test for emptiness, turn dates and names into text, and convert between objects and
 * JSON with Newtonsoft.Json. The converters parse ToString() with the current culture. On failure
 * they fall back to 0, false, null or DateTime.MinValue.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obmevex.Util
{
    /// <summary>
    /// 常用扩展：类型转换、判空、JSON
    /// </summary>
    public static partial class Extensions
    {
        #region 转换
        /// <summary>
        /// 转整数；空值或不能转时为 0（小数取整数部分）
        /// </summary>
        public static int ToInt(this object data)
        {
            if (data == null) return 0;
            int result;
            // int.TryParse runs first so plain integers keep their exact value. "12.7" fails this
            // step and is handled by the decimal step.
            if (int.TryParse(data.ToString(), out result)) return result;
            decimal d;
            // The decimal cast truncates toward zero: "12.7" gives 12 and "-12.7" gives -12. A
            // decimal outside the int range throws OverflowException here.
            if (decimal.TryParse(data.ToString(), out d)) return (int)d;
            return 0;
        }

        /// <summary>
        /// 转可空整数；空值或不能转时为 null
        /// </summary>
        public static int? ToIntOrNull(this object data)
        {
            int result;
            // Unlike ToInt, there is no decimal fallback, so "12.7" gives null rather than 12.
            return data != null && int.TryParse(data.ToString(), out result) ? result : (int?)null;
        }

        /// <summary>
        /// 转双精度；不能转时为 0
        /// </summary>
        public static double ToDouble(this object data)
        {
            double result;
            return data != null && double.TryParse(data.ToString(), out result) ? result : 0;
        }

        /// <summary>
        /// 转十进制数；不能转时为 0
        /// </summary>
        public static decimal ToDecimal(this object data)
        {
            decimal result;
            return data != null && decimal.TryParse(data.ToString(), out result) ? result : 0;
        }

        /// <summary>
        /// 转布尔；"1"、"true"（不分大小写）为真
        /// </summary>
        public static bool ToBool(this object data)
        {
            if (data == null) return false;
            string s = data.ToString().Trim();
            bool result;
            // bool.TryParse accepts "true" and "false" in any case. After that, "1" is the only
            // other true value, so "0", "yes" and anything else give false.
            if (bool.TryParse(s, out result)) return result;
            return s == "1";
        }

        /// <summary>
        /// 转时间；不能转时为 DateTime.MinValue
        /// </summary>
        public static DateTime ToDate(this object data)
        {
            if (data == null) return DateTime.MinValue;
            // A DateTime is returned as it is, with no round trip through ToString and parsing.
            if (data is DateTime) return (DateTime)data;
            DateTime result;
            return DateTime.TryParse(data.ToString(), out result) ? result : DateTime.MinValue;
        }

        /// <summary>
        /// 以 time 为起点推一段时间，给 "yyyy-MM-dd HH:mm:ss" 文本。
        /// datePart：1 年，2 月，3 日，4 时，5 分，6 秒
        /// </summary>
        public static string ToPeriodDate(this DateTime time, int datePart, int value)
        {
            // Any datePart outside 1 to 6 leaves time unchanged, so the result is just time
            // formatted.
            switch (datePart)
            {
                case 1: time = time.AddYears(value); break;
                case 2: time = time.AddMonths(value); break;
                case 3: time = time.AddDays(value); break;
                case 4: time = time.AddHours(value); break;
                case 5: time = time.AddMinutes(value); break;
                case 6: time = time.AddSeconds(value); break;
            }
            return time.ToString("yyyy-MM-dd HH:mm:ss");
        }
        /// <summary>
        /// 按分隔符拆开的名字转帕斯卡写法："order_no" 为 "OrderNo"
        /// </summary>
        public static string ToPascalNameRoll(this string name, string separator)
        {
            if (string.IsNullOrEmpty(name)) return name;
            var parts = name.Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries);
            // Only the first letter of each piece is uppercased and the rest keep their case, so
            // "ORDER_no" gives "ORDERNo". RemoveEmptyEntries ensures no piece is empty, so p[0]
            // always exists.
            return string.Concat(parts.Select(p => char.ToUpperInvariant(p[0]) + p.Substring(1)));
        }
        #endregion

        #region 判空
        /// <summary>
        /// null、DBNull 或空串为空
        /// </summary>
        public static bool IsEmpty(this object value)
        {
            // A value whose ToString() is empty counts as empty. A string of only spaces does not.
            return value == null || value is DBNull || string.IsNullOrEmpty(value.ToString());
        }

        /// <summary>
        /// 与 IsEmpty 相反
        /// </summary>
        public static bool IsNotEmpty(this object value)
        {
            return !IsEmpty(value);
        }

        /// <summary>
        /// 列表不为 null 且至少有一项
        /// </summary>
        public static bool IsNotEmptyList<T>(this IEnumerable<T> list)
        {
            return list != null && list.Any();
        }
        #endregion

        #region JSON
        /// <summary>
        /// 对象转 JSON（时间按 yyyy-MM-dd HH:mm:ss）
        /// </summary>
        public static string ToJson(this object obj)
        {
            // A new converter is made on each call. It applies this format to the DateTime values
            // it writes.
            var timeConverter = new IsoDateTimeConverter { DateTimeFormat = "yyyy-MM-dd HH:mm:ss" };
            return JsonConvert.SerializeObject(obj, timeConverter);
        }

        /// <summary>
        /// JSON 转 T
        /// </summary>
        public static T ToObject<T>(this string json)
        {
            return json == null ? default(T) : JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>
        /// JSON 数组转列表
        /// </summary>
        public static List<T> ToList<T>(this string json)
        {
            return json == null ? null : JsonConvert.DeserializeObject<List<T>>(json);
        }

        /// <summary>
        /// JSON 转 JObject；空串给空对象
        /// </summary>
        public static JObject ToJObject(this string json)
        {
            // Blank or whitespace text gives an empty JObject. Other text that is not a JSON
            // object makes JObject.Parse throw.
            return string.IsNullOrWhiteSpace(json) ? new JObject() : JObject.Parse(json);
        }
        #endregion
    }
}
