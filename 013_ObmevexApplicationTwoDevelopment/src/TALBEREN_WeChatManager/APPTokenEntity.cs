using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    /// <summary>
    /// APPTokenEntity
    /// </summary>
    public class APPTokenEntity
    {
    }
}
