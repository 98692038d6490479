using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// StatisticVisitServiceEntity
    /// </summary>
    public class StatisticVisitServiceEntity
    {
    }
}
