using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ResVerifyClerkConfigModel 的参数或结果（成员取自调用处）
    /// </summary>
    public class ResVerifyClerkConfigModel
    {
    }
}
