using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    /// <summary>
    /// APPVersionEntity
    /// </summary>
    public class APPVersionEntity
    {
    }
}
