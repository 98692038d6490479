using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ResCustomerRole
    /// </summary>
    public class ResCustomerRole
    {
    }
}
