using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ReqCustomerAdminModel 的参数或结果（成员取自调用处）
    /// </summary>
    public class ReqCustomerAdminModel
    {
    }
}
