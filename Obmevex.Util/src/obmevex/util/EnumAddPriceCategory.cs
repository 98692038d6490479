namespace Obmevex.Util
{
    /// <summary>
    /// 加价类型（加价，倍数比，混合加价）
    /// </summary>
    public enum EnumAddPriceCategory
    {
        /// <summary>
        /// 加价发布
        /// </summary>
        addition = 1,

        /// <summary>
        /// 倍数比发布
        /// </summary>
        product = 2,

        /// <summary>
        /// 是/否混合加价类型（加价费）
        /// </summary>
        Mixing_addition = 11,

        /// <summary>
        /// 是/否混合加价类型（倍数比）
        /// </summary>
        Mixing_Magnification = 12
    }
}
