using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// CustomerAdminMainEntity
    /// </summary>
    public class CustomerAdminMainEntity
    {
    }
}
