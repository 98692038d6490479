using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// CouponQuantityEntity
    /// </summary>
    public class CouponQuantityEntity
    {
    }
}
