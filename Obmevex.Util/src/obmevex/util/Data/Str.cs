/*
 * Builds text values: quoted lists for SQL IN clauses, GUID-based keys, base-32 codes from
 * integers, and random codes. The encoder and the random generators share Code32, so all their
 * codes use the same characters. GenText fills a byte array from a cryptographic random source and
 * maps each byte to one character of the chosen set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Obmevex.Util
{
    /// <summary>
    /// 字符串、编号生成
    /// </summary>
    public static partial class Str
    {
        /// <summary>编码用的 32 个字符（去掉易混的 I L O U）</summary>
        private const string Code32 = "0123456789ABCDEFGHJKMNPQRSTVWXYZ";

        /// <summary>
        /// 拼 SQL 的 IN 列表内容：'a','b'（值里的单引号写成两个）
        /// </summary>
        public static string GetWhereIds<T>(IEnumerable<T> ids)
        {
            // A null list gives an empty string, and an empty list also gives one through
            // string.Join.
            if (ids == null) return "";
            return string.Join(",", ids.Select(id => "'" + Convert.ToString(id).Replace("'", "''") + "'"));
        }

        /// <summary>
        /// 逗号分隔的 id 串拼成 IN 列表内容
        /// </summary>
        public static string GetWhereIds(string ids)
        {
            // RemoveEmptyEntries drops empty pieces, so "a,,b" gives 'a','b'. Spaces around the
            // ids are kept.
            return ids == null ? "" : GetWhereIds(ids.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>
        /// 新主键（32 位，无连字符）
        /// </summary>
        public static string GetNewId()
        {
            return Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// 整数编码成 32 进制文字（用于由自增号生成编码）；null 为空串
        /// </summary>
        public static string getEncode32(long? value)
        {
            if (!value.HasValue) return "";
            if (value.Value == 0) return "0";
            var sb = new StringBuilder();
            // A negative value is made positive through value+1 so long.MinValue cannot overflow.
            // -(MinValue+1) is MaxValue, and adding 1 as ulong gives 2^63.
            ulong v = value.Value < 0 ? (ulong)(-(value.Value + 1)) + 1 : (ulong)value.Value;
            while (v > 0)
            {
                // Digits are produced least significant first and prepended. For example, 100 =
                // 3*32+4 writes '4', then v becomes 3 and '3' goes in front, giving "34".
                sb.Insert(0, Code32[(int)(v % 32)]);
                v /= 32;
            }
            return (value.Value < 0 ? "-" : "") + sb;
        }

        /// <summary>
        /// 长整数编码成 32 进制文字
        /// </summary>
        public static string getLongEncode32(this long value)
        {
            return getEncode32(value);
        }

        /// <summary>
        /// 唯一编码：16 位大写字母数字
        /// </summary>
        public static string GenUniqueText()
        {
            return GenText(16, Code32);
        }

        /// <summary>
        /// 唯一编码：16 位，不含数字 0
        /// </summary>
        public static string GenUniqueNo0Text()
        {
            return GenText(16, Code32.Substring(1));
        }

        /// <summary>
        /// 6 位随机编码
        /// </summary>
        public static string GenUnique6Text()
        {
            return GenText(6, Code32);
        }

        private static string GenText(int length, string chars)
        {
            var bytes = new byte[length];
            using (var rng = RandomNumberGenerator.Create()) rng.GetBytes(bytes);
            var sb = new StringBuilder(length);
            // With 32 characters, each character gets exactly 8 of the 256 byte values. With the
            // 31-character set, 256 = 31*8+8, so the first 8 characters get 9 byte values each and
            // the rest get 8.
            foreach (var b in bytes) sb.Append(chars[b % chars.Length]);
            return sb.ToString();
        }
    }
}
