namespace obmevex.operat
{
    /// <summary>
    /// 登录者。The program creates it.
    /// </summary>
    public interface IOperator
    {
        /// <summary>
        /// 登录令牌（以 ServerOp.JwtSecret 签名，JwtExp 小时后过期）
        /// </summary>
        string EncodeToken(string userId, string realName, string account);
        /// <summary>
        /// 令牌的登录者（F_UserId、F_RealName、F_Account）；令牌不是 EncodeToken 所签或已过期时为 null
        /// </summary>
        obmevex.iapplication.UserEntity DecodeToken(string token);
    }
}
