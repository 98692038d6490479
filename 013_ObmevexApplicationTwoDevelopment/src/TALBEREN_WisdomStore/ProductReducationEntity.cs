using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// ProductReducationEntity
    /// </summary>
    public class ProductReducationEntity
    {
    }
}
