using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// CustomerAPPParameterEntity 的参数或结果（成员取自调用处）
    /// </summary>
    public class CustomerAPPParameterEntity
    {
    }
}
