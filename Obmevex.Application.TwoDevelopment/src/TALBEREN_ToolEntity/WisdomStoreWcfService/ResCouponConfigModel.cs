using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ResCouponConfigModel 的参数或结果（成员取自调用处）
    /// </summary>
    public class ResCouponConfigModel
    {
    }
}
