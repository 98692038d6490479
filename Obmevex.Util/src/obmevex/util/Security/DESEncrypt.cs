/*
 * Encrypts text with DES using an 8-byte key derived from the MD5 of the given key, and returns
 * the ciphertext as uppercase hex.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Obmevex.Util
{
    /// <summary>
    /// DES 加解密：密钥与向量取 key 的 MD5 前 8 位，密文为大写十六进制
    /// </summary>
    public static partial class DESEncrypt
    {
        public static string Encrypt(string text, string key)
        {
            using (var des = Create(key))
            using (var ms = new MemoryStream())
            {
                // The CryptoStream is disposed before ms is read, so the final padded block has
                // been written.
                using (var cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    byte[] input = Encoding.UTF8.GetBytes(text ?? "");
                    cs.Write(input, 0, input.Length);
                }
                var sb = new StringBuilder();
                foreach (byte b in ms.ToArray()) sb.Append(b.ToString("X2"));
                return sb.ToString();
            }
        }

        private static DES Create(string key)
        {
            var des = DES.Create();
            // The first 8 hex characters of the MD5, uppercased and taken as ASCII, give exactly
            // the 8 bytes DES needs. The same bytes are also used as the IV.
            byte[] k = Encoding.ASCII.GetBytes(Md5Helper.Encrypt(key ?? "", 32).Substring(0, 8).ToUpper());
            des.Key = k;
            des.IV = k;
            return des;
        }
    }
}
