using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ResRoleMain
    /// </summary>
    public class ResRoleMain
    {
    }
}
