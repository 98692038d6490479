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
    }
}
