using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// MachineRunningEntity
    /// </summary>
    public class MachineRunningEntity
    {
    }
}
