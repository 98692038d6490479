using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// CustomerAPPExpandEntity
    /// </summary>
    public class CustomerAPPExpandEntity
    {
    }
}
