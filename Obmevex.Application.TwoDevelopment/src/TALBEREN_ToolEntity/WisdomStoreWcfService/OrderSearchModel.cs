/*
 * Carries order list search conditions. SearchKey is a plain int, so it is 0 when unset, while the
 * other numbers are nullable. The two date bounds are strings that nothing here parses.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// 订单列表的搜索条件
    /// </summary>
    public class OrderSearchModel
    {
        public int? OrderType { get; set; }
        public int SearchKey { get; set; }
        public string SearchValue { get; set; }
        public string SearchString { get; set; }
        public string CreateDateStart { get; set; }
        public string CreateDateEnd { get; set; }
        public int? AcceptType { get; set; }
        public string CustomerEmployeeId { get; set; }
        public int? ExpressState { get; set; }
        public int? PaymentState { get; set; }
        public int? OrderState { get; set; }
        public int? PayMark { get; set; }
    }
}
