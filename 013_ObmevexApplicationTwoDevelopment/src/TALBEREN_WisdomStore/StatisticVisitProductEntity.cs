using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// StatisticVisitProductEntity
    /// </summary>
    public class StatisticVisitProductEntity
    {
    }
}
