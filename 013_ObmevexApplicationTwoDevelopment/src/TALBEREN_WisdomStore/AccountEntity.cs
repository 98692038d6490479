using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// AccountEntity
    /// </summary>
    public class AccountEntity
    {
    }
}
