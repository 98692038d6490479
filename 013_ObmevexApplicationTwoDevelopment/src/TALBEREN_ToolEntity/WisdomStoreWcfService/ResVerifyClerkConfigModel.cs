using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ResVerifyClerkConfigModel
    /// </summary>
    public class ResVerifyClerkConfigModel
    {
    }
}
