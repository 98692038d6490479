using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ResProductPromotionMainActivity
    /// </summary>
    public class ResProductPromotionMainActivity
    {
    }
}
