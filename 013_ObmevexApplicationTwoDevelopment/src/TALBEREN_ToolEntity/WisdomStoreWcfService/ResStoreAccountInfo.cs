using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ResStoreAccountInfo
    /// </summary>
    public class ResStoreAccountInfo
    {
    }
}
