namespace Obmevex.Util
{
    /// <summary>
    /// 系统参数 1000开始
    /// </summary>
    public enum EnumParameter
    {
        /// <summary>
        /// 交收类型
        /// </summary>
        CategoryId = 1000,

        /// <summary>
        /// 商场账号ID
        /// </summary>
        GoldId = 1002
    }
}
