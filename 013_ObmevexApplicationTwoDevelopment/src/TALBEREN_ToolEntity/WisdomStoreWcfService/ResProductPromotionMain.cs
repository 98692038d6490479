using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ResProductPromotionMain
    /// </summary>
    public class ResProductPromotionMain
    {
    }
}
