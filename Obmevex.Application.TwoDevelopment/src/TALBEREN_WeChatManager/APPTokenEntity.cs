using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    /// <summary>
    /// APPMainService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class APPTokenEntity
    {
    }
}
