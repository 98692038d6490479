using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// ProductReducationEntity 的参数或结果（成员取自调用处）
    /// </summary>
    public class ProductReducationEntity
    {
    }
}
