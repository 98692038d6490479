using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// ShopAdCategoryEntity
    /// </summary>
    public class ShopAdCategoryEntity
    {
    }
}
