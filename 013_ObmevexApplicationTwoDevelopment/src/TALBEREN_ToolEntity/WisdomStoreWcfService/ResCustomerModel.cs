using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ResCustomerModel
    /// </summary>
    public class ResCustomerModel
    {
        public string CustomerAdminLinkId { get; set; }
        public string CustomerAdminMainId { get; set; }
    }
}
