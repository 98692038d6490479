using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// ProductTopDetailsEntity
    /// </summary>
    public class ProductTopDetailsEntity
    {
    }
}
