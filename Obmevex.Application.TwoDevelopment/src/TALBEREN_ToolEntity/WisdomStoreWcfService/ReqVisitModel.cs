/*
 * Carries visit query inputs: string ids for consumer, clerk and customer, with a nullable
 * Category and DateType.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ReqVisitModel 的参数或结果（成员取自调用处）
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
