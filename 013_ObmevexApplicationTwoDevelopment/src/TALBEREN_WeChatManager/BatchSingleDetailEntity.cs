using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    /// <summary>
    /// BatchSingleDetailEntity
    /// </summary>
    public class BatchSingleDetailEntity
    {
    }
}
