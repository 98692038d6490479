using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// StyleParamSettingEntity
    /// </summary>
    public class StyleParamSettingEntity
    {
    }
}
