using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ReqVisitModel
    /// </summary>
    public class ReqVisitModel
    {
        public int? Category { get; set; }
        public string ConsumerMainId { get; set; }
        public string CustomerClerkId { get; set; }
        public string CustomerId { get; set; }
        public int? DateType { get; set; }
    }
}
