using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    /// <summary>
    /// CommonEntity
    /// </summary>
    public class CommonEntity
    {
    }
}
