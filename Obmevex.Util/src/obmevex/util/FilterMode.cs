namespace Obmevex.Util
{
    /// <summary>
    /// Enforce is zero, so an unset FilterMode defaults to Enforce.
    /// </summary>
    public enum FilterMode
    {
        /// <summary>
        /// 422.1 (MisdirectedRequest)
        /// </summary>
        Enforce = 0,

        /// <summary>
        /// 404 (NotFound)
        /// </summary>
        Ignore = 1,

        /// <summary>
        /// 须登录，同 Enforce
        /// </summary>
        Login = Enforce
    }
}
