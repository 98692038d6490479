using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ReqCustomerAdminModel
    /// </summary>
    public class ReqCustomerAdminModel
    {
    }
}
