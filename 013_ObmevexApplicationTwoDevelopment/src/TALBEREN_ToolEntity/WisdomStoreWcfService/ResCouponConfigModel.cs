using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ResCouponConfigModel
    /// </summary>
    public class ResCouponConfigModel
    {
    }
}
