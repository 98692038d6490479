/*
 * Carries consumer ids as one string, a tag id, a customer id and a nullable DeleteMark.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ReqConsumerTagMainModel 的参数或结果（成员取自调用处）
    /// </summary>
    public class ReqConsumerTagMainModel
    {
        public string ConsumerMainIds { get; set; }
        public string ConsumerTagMainId { get; set; }
        public string CustomerId { get; set; }
        public int? DeleteMark { get; set; }
    }
}
