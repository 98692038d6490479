using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// CustomSpecialStyleEntity
    /// </summary>
    public class CustomSpecialStyleEntity
    {
    }
}
