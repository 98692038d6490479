using cd.dapper.extension;
using System.Threading.Tasks;

namespace obmevex.iapplication
{
    /// <summary>
    /// 用户（登录）。The program creates it; it is not an IBLL.
    /// </summary>
    public interface UserIBLL
    {
        /// <summary>
        /// 按账号取用户，没有时为 null
        /// </summary>
        Task<UserEntity> GetEntityByAccount(string account);
        /// <summary>
        /// md5Password（密码的小写 MD5）加上用户的密钥后是否与保存的密码相符
        /// </summary>
        bool IsPasswordOk(string password, string md5Password, string secretkey);
    }

    /// <summary>
    /// 用户：F_Password 为小写十六进制 MD5(密码的小写 MD5 + F_Secretkey)
    /// </summary>
    [Table("lr_base_user")]
    public class UserEntity
    {
        [Key]
        public string F_UserId { get; set; }
        public string F_Account { get; set; }
        public string F_RealName { get; set; }
        public string F_Password { get; set; }
        public string F_Secretkey { get; set; }
        /// <summary>1 有效，其他为锁定</summary>
        public int? F_EnabledMark { get; set; }
    }
}
