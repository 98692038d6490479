using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// CustomerClerkLinkEntity
    /// </summary>
    public class CustomerClerkLinkEntity
    {
    }
}
