using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// CommonConfigDetailEntity
    /// </summary>
    public class CommonConfigDetailEntity
    {
    }
}
