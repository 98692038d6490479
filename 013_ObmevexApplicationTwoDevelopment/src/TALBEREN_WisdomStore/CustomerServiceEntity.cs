using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// CustomerServiceEntity
    /// </summary>
    public class CustomerServiceEntity
    {
    }
}
