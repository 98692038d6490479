using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ReqConsumerTagMainModel
    /// </summary>
    public class ReqConsumerTagMainModel
    {
        public string ConsumerMainIds { get; set; }
        public string ConsumerTagMainId { get; set; }
        public string CustomerId { get; set; }
        public int? DeleteMark { get; set; }
    }
}
