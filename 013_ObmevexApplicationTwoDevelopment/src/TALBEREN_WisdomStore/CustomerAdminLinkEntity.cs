using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// CustomerAdminLinkEntity
    /// </summary>
    public class CustomerAdminLinkEntity
    {
    }
}
