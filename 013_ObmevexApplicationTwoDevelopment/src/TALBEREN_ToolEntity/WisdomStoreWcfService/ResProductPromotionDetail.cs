using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ResProductPromotionDetail
    /// </summary>
    public class ResProductPromotionDetail
    {
    }
}
