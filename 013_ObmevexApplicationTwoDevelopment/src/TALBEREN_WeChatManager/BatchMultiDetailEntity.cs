using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    /// <summary>
    /// BatchMultiDetailEntity
    /// </summary>
    public class BatchMultiDetailEntity
    {
    }
}
