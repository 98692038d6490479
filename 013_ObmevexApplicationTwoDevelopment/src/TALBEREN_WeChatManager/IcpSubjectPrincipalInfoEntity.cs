using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    /// <summary>
    /// IcpSubjectPrincipalInfoEntity
    /// </summary>
    public class IcpSubjectPrincipalInfoEntity
    {
    }
}
