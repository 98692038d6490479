using System;
using System.Security.Cryptography;
using System.Text;

namespace obmevex.util
{
    /// <summary>
    /// AES加解密 (CBC, PKCS7, base64 text; key and iv as UTF-8 text, cut or zero-padded to 32 and 16 bytes)
    /// </summary>
    public class AESHelper
    {
        public static string AesDecrypt(string text, string key, string iv)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = Fit(key, 32);
                aes.IV = Fit(iv, 16);
                byte[] data = Convert.FromBase64String(text);
                return Encoding.UTF8.GetString(aes.DecryptCbc(data, aes.IV));
            }
        }

        private static byte[] Fit(string value, int length)
        {
            byte[] bytes = new byte[length];
            byte[] src = Encoding.UTF8.GetBytes(value ?? "");
            Array.Copy(src, bytes, Math.Min(src.Length, length));
            return bytes;
        }
    }
}
