using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// CustomerRoleEntity
    /// </summary>
    public class CustomerRoleEntity
    {
    }
}
