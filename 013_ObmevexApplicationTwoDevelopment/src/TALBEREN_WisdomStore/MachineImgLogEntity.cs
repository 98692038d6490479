using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// MachineImgLogEntity
    /// </summary>
    public class MachineImgLogEntity
    {
    }
}
