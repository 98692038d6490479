using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    /// <summary>
    /// IcpMaterialsEntity
    /// </summary>
    public class IcpMaterialsEntity
    {
    }
}
