using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// CustomIgnoreScmConfigEntity
    /// </summary>
    public class CustomIgnoreScmConfigEntity
    {
    }
}
