using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_StoreActivity
{
    /// <summary>
    /// VerifyClerkConfigEntity
    /// </summary>
    public class VerifyClerkConfigEntity
    {
    }
}
