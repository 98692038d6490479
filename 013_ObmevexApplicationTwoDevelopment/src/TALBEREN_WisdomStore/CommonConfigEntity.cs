using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// CommonConfigEntity
    /// </summary>
    public class CommonConfigEntity
    {
    }
}
