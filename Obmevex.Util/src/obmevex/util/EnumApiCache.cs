namespace Obmevex.Util
{
    /// <summary>
    /// Each member sets its number explicitly, so reordering members keeps its value.
    /// </summary>
    public enum EnumApiCache
    {
        /// <summary>
        /// 小程序token
        /// </summary>
        Token = 1000,
        /// <summary>
        /// 金价
        /// </summary>
        GoldPrice = 2000
    }
}
