using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// APPSkinStyleEntity
    /// </summary>
    public class APPSkinStyleEntity
    {
    }
}
