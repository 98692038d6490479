using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    /// <summary>
    /// CallBackBizEntity
    /// </summary>
    public class CallBackBizEntity
    {
    }
}
