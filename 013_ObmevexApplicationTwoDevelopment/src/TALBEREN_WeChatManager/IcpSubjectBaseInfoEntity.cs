using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    /// <summary>
    /// IcpSubjectBaseInfoEntity
    /// </summary>
    public class IcpSubjectBaseInfoEntity
    {
    }
}
