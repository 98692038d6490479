using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// CommonAPPVersionEntity
    /// </summary>
    public class CommonAPPVersionEntity
    {
    }
}
