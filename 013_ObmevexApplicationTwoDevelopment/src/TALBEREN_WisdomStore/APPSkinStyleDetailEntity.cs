using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// APPSkinStyleDetailEntity
    /// </summary>
    public class APPSkinStyleDetailEntity
    {
    }
}
