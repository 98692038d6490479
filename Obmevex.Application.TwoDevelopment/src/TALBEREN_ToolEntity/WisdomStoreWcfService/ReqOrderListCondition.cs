/*
 * Carries order list conditions with a nested OrderSearchModel that is null until set. Its members
 * match ReqPlusOrderList one for one.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ReqOrderListCondition 的参数或结果（成员取自调用处）
    /// </summary>
    public class ReqOrderListCondition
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
