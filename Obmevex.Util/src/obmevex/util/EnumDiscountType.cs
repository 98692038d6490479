namespace Obmevex.Util
{
    /// <summary>
    /// 优惠券类型
    /// </summary>
    public enum EnumDiscountType
    {
        /// <summary>
        /// 无门槛券
        /// </summary>
        无门槛券 = 1,

        /// <summary>
        /// 满减券
        /// </summary>
        满减券 = 2,

        /// <summary>
        /// 折扣券
        /// </summary>
        折扣券 = 3
    }
}
