using System.Security.Cryptography;
using System.Text;

namespace Obmevex.Util
{
    /// <summary>
    /// MD5 摘要（小写十六进制）
    /// </summary>
    public static partial class Md5Helper
    {
        /// <summary>
        /// 文字按 UTF-8 取 MD5；length 16 取中间 16 位，否则 32 位
        /// </summary>
        public static string Encrypt(string str, int length = 32)
        {
            return Encrypt(Encoding.UTF8.GetBytes(str ?? ""), length);
        }

        /// <summary>
        /// 字节取 MD5；length 16 取中间 16 位，否则 32 位
        /// </summary>
        public static string Encrypt(byte[] data, int length = 32)
        {
            byte[] hash;
            using (var md5 = MD5.Create()) hash = md5.ComputeHash(data);
            var sb = new StringBuilder(32);
            foreach (var b in hash) sb.Append(b.ToString("x2"));
            string result = sb.ToString();
            return length == 16 ? result.Substring(8, 16) : result;
        }
    }
}
