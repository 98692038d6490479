using Newtonsoft.Json;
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
            var exp = DateTimeOffset.UtcNow.AddHours(config.JwtExp).ToUnixTimeSeconds();
            var header = Base64Url(Encoding.UTF8.GetBytes("{\"alg\":\"HS256\",\"typ\":\"JWT\"}"));
            var payload = Base64Url(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { userId, realName, account, exp })));
            var signature = HMACSHA256.HashData(Encoding.UTF8.GetBytes(config.JwtSecret), Encoding.UTF8.GetBytes(header + "." + payload));
            return header + "." + payload + "." + Base64Url(signature);
        }
        private static string Base64Url(byte[] bytes)
        {
            return Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }
    }
}
