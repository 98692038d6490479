using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// CommonAPPShareFileEntity
    /// </summary>
    public class CommonAPPShareFileEntity
    {
    }
}
