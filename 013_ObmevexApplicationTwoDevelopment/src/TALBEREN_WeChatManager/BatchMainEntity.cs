using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    /// <summary>
    /// BatchMainEntity
    /// </summary>
    public class BatchMainEntity
    {
    }
}
