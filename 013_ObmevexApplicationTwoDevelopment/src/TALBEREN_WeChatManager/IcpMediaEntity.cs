using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    /// <summary>
    /// IcpMediaEntity
    /// </summary>
    public class IcpMediaEntity
    {
    }
}
