/*
 * Issues and checks signed login tokens. EncodeToken builds a header, a payload and an HMAC-SHA256
 * signature, each base64url encoded and joined by dots. DecodeToken recomputes the signature over
 * the first two parts with the same configured secret, checks the exp claim, then rebuilds a
 * UserEntity. Both depend on Base64Url producing identical text for identical bytes.
 */
using Newtonsoft.Json;
using obmevex.iapplication;
using obmevex.operat;
using obmevex.util;
using System;
using System.Security.Cryptography;
using System.Text;

namespace obmevex.appdev
{
    /// <summary>
    /// 登录令牌：HS256 签名的 JWT，密钥为 ServerOp.JwtSecret，JwtExp 小时后过期
    /// </summary>
    public class Operator : IOperator
    {
        public string EncodeToken(string userId, string realName, string account)
        {
            var config = ConfigHelper.GetConfig();
            // exp is in Unix seconds; with a JwtExp of 8 it lands 28800 seconds after now.
            var exp = DateTimeOffset.UtcNow.AddHours(config.JwtExp).ToUnixTimeSeconds();
            var header = Base64Url(Encoding.UTF8.GetBytes("{\"alg\":\"HS256\",\"typ\":\"JWT\"}"));
            var payload = Base64Url(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { userId, realName, account, exp })));
            var signature = HMACSHA256.HashData(Encoding.UTF8.GetBytes(config.JwtSecret), Encoding.UTF8.GetBytes(header + "." + payload));
            return header + "." + payload + "." + Base64Url(signature);
        }
        public UserEntity DecodeToken(string token)
        {
            var parts = (token ?? "").Split('.');
            // A null token becomes an empty string and fails the three-part check. A token whose
            // signature text differs in any character from the recomputed one is rejected with
            // null.
            if (parts.Length != 3 || Base64Url(HMACSHA256.HashData(Encoding.UTF8.GetBytes(ConfigHelper.GetConfig().JwtSecret), Encoding.UTF8.GetBytes(parts[0] + "." + parts[1]))) != parts[2])
            {
                return null;
            }
            var payload = Encoding.UTF8.GetString(System.Buffers.Text.Base64Url.DecodeFromChars(parts[1])).ToJObject();
            // A token counts as expired from the exact second exp is reached.
            if ((long)payload["exp"] <= DateTimeOffset.UtcNow.ToUnixTimeSeconds())
            {
                return null;
            }
            return new UserEntity { F_UserId = (string)payload["userId"], F_RealName = (string)payload["realName"], F_Account = (string)payload["account"] };
        }
        private static string Base64Url(byte[] bytes)
        {
            // Standard Base64 made URL-safe: padding is dropped and + and / are replaced, so
            // "a+/=" becomes "a-_".
            return Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }
    }
}
