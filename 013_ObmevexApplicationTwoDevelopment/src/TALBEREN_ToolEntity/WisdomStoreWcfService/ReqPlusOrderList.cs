using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ReqPlusOrderList
    /// </summary>
    public class ReqPlusOrderList
    {
        public DateTime? ConversionOrderTime { get; set; }
        public string CustomerAdminMainId { get; set; }
        public string CustomerClerkId { get; set; }
        public string CustomerClerkIds { get; set; }
        public string CustomerId { get; set; }
        public int? OrderLinkMark { get; set; }
        public OrderSearchModel OrderSearch { get; set; }
        public string UniqueId { get; set; }
    }
}
