/*
 * Looks up login users by account and checks passwords. UserService returns the first user row
 * whose F_Account matches, or null, and IsPasswordOk compares a supplied string with a salted MD5
 * digest.
 */
using obmevex.application;
using obmevex.iapplication;
using System;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace obmevex.appdev
{
    /// <summary>
    /// 描 述：用户（登录）
    /// </summary>
    public class UserBLL : BLLBase, UserIBLL
    {
        private readonly UserService userService = new UserService();

        public Task<UserEntity> GetEntityByAccount(string account)
        {
            return userService.GetEntityByAccount(account);
        }
        public bool IsPasswordOk(string password, string md5Password, string secretkey)
        {
            // Hashes md5Password with secretkey appended, then compares the 32-character lowercase
            // hex form with password, case-sensitively.
            var hash = MD5.HashData(Encoding.UTF8.GetBytes(md5Password + secretkey));
            return string.Equals(password, Convert.ToHexString(hash).ToLower(), StringComparison.Ordinal);
        }
    }

    public class UserService : ServiceBase
    {
        public async Task<UserEntity> GetEntityByAccount(string account)
        {
            // Returns the first matching row only; an account with no row yields null.
            foreach (var user in await this.BaseRepository().FindList<UserEntity>(new { F_Account = account }))
            {
                return user;
            }
            return null;
        }
    }
}
