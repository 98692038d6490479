using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// CustomerAPPParameterEntity
    /// </summary>
    public class CustomerAPPParameterEntity
    {
    }
}
